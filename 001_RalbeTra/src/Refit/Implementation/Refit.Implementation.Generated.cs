/*
 * Exposes each RalbeTra API interface as a Refit client that works the same way in every method.
 * The parameters are packed into an object array, and the shared IRequestBuilder is asked for a
 * request function keyed by method name and parameter-type list. That function is invoked with the
 * stored HttpClient, and its object result is cast to the declared Task type. Instances hold only
 * a get-only Client and a read-only builder, so no state changes after construction and calls need
 * no particular order. RalbeTraServicesApiIApi answers the aggregate IApi plus six section
 * interfaces, while IConfigApi is served only by its own class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Threading.Tasks;
using Refit;
#nullable disable
#pragma warning disable
#pragma warning disable 612,618
#pragma warning disable 649
#pragma warning disable 1591
#pragma warning disable 8073
#pragma warning disable IDE1006 // Naming Styles
#pragma warning restore 649
namespace Refit.Implementation {
    using Refit;
    using RalbeTra.Services.Api;
    
    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [global::RalbeTraRefitInternalGenerated.Preserve]
    [global::System.Reflection.Obfuscation(Exclude=true)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class GeneratedRalbeTra
    {
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIApi : global::RalbeTra.Services.Api.IApi, global::RalbeTra.Services.Api.IApplicationApi, global::RalbeTra.Services.Api.IBasketApi, global::RalbeTra.Services.Api.ICatalogueApi, global::RalbeTra.Services.Api.IContentApi, global::RalbeTra.Services.Api.IElectionApi, global::RalbeTra.Services.Api.IMemberApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// Source of every request function this class runs. It is read-only after the
            /// constructor, and every name passed below is looked up through this one builder,
            /// including section-interface methods such as Countries or Login.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Stored as given, with no null check. Each request function below receives this
                // exact instance as its first argument, so whatever configuration it carries
                // applies to every call made through this class.
                Client = client;
                // Kept private, unlike Client, so callers can reach the transport but cannot
                // replace how requests are described.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.SettingsResponse>> Settings()
            {
                // A parameterless method still passes an array. The built function always takes an
                // HttpClient and an object array, and here that array has length zero to match the
                // empty Type list.
                var arguments = new object[] {  };
                // Resolves the request function by the name Settings plus an empty parameter-type
                // list. The lookup runs on every call, because nothing in this class keeps the
                // returned function.
                var func = requestBuilder.BuildRestResultFuncForMethod("Settings", new Type[] {  }                    );
                // The function's result is typed object, so it is cast to this signature's Task
                // type. If the builder produced a task of another result type, the cast throws
                // InvalidCastException right here, before the caller awaits anything.
                return (Task<ApiResponse<global::RalbeTra.Models.SettingsResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit IApi.Settings. Calls made through an IApi reference land here rather than
            /// on the public Settings above, because an explicit implementation takes precedence in
            /// the interface mapping; both bodies send the same request.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.SettingsResponse>> global::RalbeTra.Services.Api.IApi.Settings()
            {
                var arguments = new object[] {  };
                // Passes the same name-and-types key as the public Settings. The two entry points
                // only diverge if one of these literals is edited without the other.
                var func = requestBuilder.BuildRestResultFuncForMethod("Settings", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SettingsResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// An IApplicationApi member answered by this aggregate class. It has no public twin
            /// here, so it is reachable only through the interface, and the name Countries is
            /// resolved by this instance's builder.
            /// </summary>
            Task<ApiResponse<List<global::RalbeTra.Models.Country>>> global::RalbeTra.Services.Api.IApplicationApi.Countries()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Countries", new Type[] {  }                    );
                // The expected task wraps a List of Country. The cast checks only the task's type,
                // not whether the list inside is empty or absent.
                return (Task<ApiResponse<List<global::RalbeTra.Models.Country>>>)func(Client, arguments);
            }

            /// <summary>
            /// Home follows the same path as Countries: an empty argument array, a lookup by name,
            /// then invocation with the stored Client.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.HomeContent>> global::RalbeTra.Services.Api.IApplicationApi.Home()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Home", new Type[] {  }                    );
                // If the builder's function for Home yields anything other than a task of
                // ApiResponse of HomeContent, the mismatch surfaces as InvalidCastException at
                // this return.
                return (Task<ApiResponse<global::RalbeTra.Models.HomeContent>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.MenuResponse>> global::RalbeTra.Services.Api.IApplicationApi.Menu()
            {
                var arguments = new object[] {  };
                // The string Menu must match the interface method's name exactly. Being a plain
                // literal, a misspelling would not be caught at compile time.
                var func = requestBuilder.BuildRestResultFuncForMethod("Menu", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MenuResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// ClearBasket returns the raw HttpResponseMessage rather than an ApiResponse. Status,
            /// headers and content therefore come back unwrapped, and disposing the message is left
            /// to the caller.
            /// </summary>
            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IBasketApi.ClearBasket()
            {
                // No argument is passed; the request is defined entirely by what the builder holds
                // for the name ClearBasket.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("ClearBasket", new Type[] {  }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <summary>
            /// paymentReference is placed in the array unchanged. A null string becomes a null
            /// element, and how the built function treats it is up to the request builder.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.CompletePaymentResponse>> global::RalbeTra.Services.Api.IBasketApi.CompletePayment(string paymentReference)
            {
                var arguments = new object[] { paymentReference };
                // typeof(string) sits at index 0, just as paymentReference does in the arguments
                // array; the two arrays are matched by position.
                var func = requestBuilder.BuildRestResultFuncForMethod("CompletePayment", new Type[] { typeof(string), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.CompletePaymentResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Parameterless basket read. SynchroniseBasket returns the same Basket model, so both
            /// calls give results of the same shape.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.Basket>> global::RalbeTra.Services.Api.IBasketApi.GetBasket()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasket", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.Basket>>)func(Client, arguments);
            }

            /// <summary>
            /// Returns BasketCustomisations, the same model type PostBasketCustomisations accepts
            /// as its only argument.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.BasketCustomisations>> global::RalbeTra.Services.Api.IBasketApi.GetBasketCustomisations()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketCustomisations", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketCustomisations>>)func(Client, arguments);
            }

            /// <summary>
            /// Returns BasketFulfilment, which is both the argument type and the result type of
            /// PostBasketDeliveryInformation.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>> global::RalbeTra.Services.Api.IBasketApi.GetBasketFulfilment()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketFulfilment", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>>)func(Client, arguments);
            }

            /// <summary>
            /// Returns a BasketAgreement, the model PostBasketSubmissionAgreement takes as its
            /// single argument.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.BasketAgreement>> global::RalbeTra.Services.Api.IBasketApi.GetBasketSubmissionRequirements()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketSubmissionRequirements", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketAgreement>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ProductRequirementsResponse>> global::RalbeTra.Services.Api.IBasketApi.GetProductRequirements(int productId)
            {
                // productId is boxed into the object array. For productId 42 the array holds one
                // boxed Int32 and the Type list holds typeof(int), which is what separates this
                // signature from a same-named one with another parameter type.
                var arguments = new object[] { productId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetProductRequirements", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ProductRequirementsResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// The customisations object travels as the single array element. The result type,
            /// BasketCustomisationResult, differs from the argument type.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.BasketCustomisationResult>> global::RalbeTra.Services.Api.IBasketApi.PostBasketCustomisations(global::RalbeTra.Models.BasketCustomisations answersDto)
            {
                var arguments = new object[] { answersDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketCustomisations", new Type[] { typeof(global::RalbeTra.Models.BasketCustomisations), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketCustomisationResult>>)func(Client, arguments);
            }

            /// <summary>
            /// Argument and result both use BasketFulfilment. The cast on the return line checks
            /// only the wrapping task type, not the object inside.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>> global::RalbeTra.Services.Api.IBasketApi.PostBasketDeliveryInformation(global::RalbeTra.Models.BasketFulfilment deliveryDto)
            {
                var arguments = new object[] { deliveryDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketDeliveryInformation", new Type[] { typeof(global::RalbeTra.Models.BasketFulfilment), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>>)func(Client, arguments);
            }

            /// <summary>
            /// userAgreement goes in as the one element, and the answer is a SubmissionStatus
            /// wrapped in ApiResponse.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.SubmissionStatus>> global::RalbeTra.Services.Api.IBasketApi.PostBasketSubmissionAgreement(global::RalbeTra.Models.BasketAgreement userAgreement)
            {
                var arguments = new object[] { userAgreement };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketSubmissionAgreement", new Type[] { typeof(global::RalbeTra.Models.BasketAgreement), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SubmissionStatus>>)func(Client, arguments);
            }

            /// <summary>
            /// Takes a Customer and yields a RegisterPaymentResponse. Like every method here it
            /// returns the task without awaiting it, so exceptions raised inside that task appear
            /// only when the caller awaits.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.RegisterPaymentResponse>> global::RalbeTra.Services.Api.IBasketApi.RegisterPayment(global::RalbeTra.Models.Customer customer)
            {
                var arguments = new object[] { customer };
                var func = requestBuilder.BuildRestResultFuncForMethod("RegisterPayment", new Type[] { typeof(global::RalbeTra.Models.Customer), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.RegisterPaymentResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Sends a SynchroniseBasketRequest but expects a Basket back, the same result type as
            /// GetBasket.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.Basket>> global::RalbeTra.Services.Api.IBasketApi.SynchroniseBasket(global::RalbeTra.Models.SynchroniseBasketRequest basket)
            {
                var arguments = new object[] { basket };
                var func = requestBuilder.BuildRestResultFuncForMethod("SynchroniseBasket", new Type[] { typeof(global::RalbeTra.Models.SynchroniseBasketRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.Basket>>)func(Client, arguments);
            }

            Task<ApiResponse<IEnumerable<global::RalbeTra.Models.CatalogueListItemDto>>> global::RalbeTra.Services.Api.ICatalogueApi.GetCatalogues(Dictionary<string, string> dynamicParams)
            {
                // The whole dictionary is one element of the array, not its entries spread out. An
                // empty dictionary still yields an array of length one.
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogues", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.CatalogueListItemDto>>>)func(Client, arguments);
            }

            Task<ApiResponse<IEnumerable<global::RalbeTra.Models.Product>>> global::RalbeTra.Services.Api.ICatalogueApi.GetCatalogueItems(int catalogueId, Dictionary<string, string> dynamicParams)
            {
                // Two parameters in declaration order. With catalogueId 7 and a dictionary d,
                // arguments is {7, d} and the Type list is {int, Dictionary<string, string>},
                // aligned index by index.
                var arguments = new object[] { catalogueId, dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogueItems", new Type[] { typeof(int), typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.Product>>>)func(Client, arguments);
            }

            /// <summary>
            /// GetCatalogueItem differs from GetCatalogueItems by one letter, and this literal
            /// alone decides which interface method's request function is built.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.CatalogueProductDto>> global::RalbeTra.Services.Api.ICatalogueApi.GetCatalogueItem(int productId)
            {
                var arguments = new object[] { productId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogueItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.CatalogueProductDto>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.NewsListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.News(Dictionary<string, string> dynamicParams)
            {
                // News takes only the dictionary, so the one-element array holds dynamicParams
                // itself, including null if the caller passes null.
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("News", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.NewsListItemsResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// id is boxed once into the array, and the response is expected as a
            /// NewsArticleResponse.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.NewsArticleResponse>> global::RalbeTra.Services.Api.IContentApi.NewsArticle(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("NewsArticle", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.NewsArticleResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Events shares its result type with EventsLocation; only the name and the parameter
            /// list distinguish the two lookups.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.Events(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Events", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.EventsLocation(double lat, double lng)
            {
                // lat and lng are boxed as Double in that order. Both Type entries are
                // typeof(double), so swapping them would still resolve the same method but would
                // exchange the two values in the request.
                var arguments = new object[] { lat, lng };
                var func = requestBuilder.BuildRestResultFuncForMethod("EventsLocation", new Type[] { typeof(double), typeof(double), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// EventDetail takes one int, like NewsArticle and OrganisationDetail; the name literal
            /// is the only thing that picks among them.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.EventDetailResponse>> global::RalbeTra.Services.Api.IContentApi.EventDetail(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("EventDetail", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventDetailResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Organisations, in the plural, is the list call taking a dictionary.
            /// OrganisationDetail below is the single-item call taking an id.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.OrganisationsListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.Organisations(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Organisations", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.OrganisationsListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.OrganisationsDetailResponse>> global::RalbeTra.Services.Api.IContentApi.OrganisationDetail(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("OrganisationDetail", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.OrganisationsDetailResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// The election list comes back as IEnumerable of ElectionListItemDto inside
            /// ApiResponse, and the cast must name exactly this generic type.
            /// </summary>
            Task<ApiResponse<IEnumerable<global::RalbeTra.Models.ElectionListItemDto>>> global::RalbeTra.Services.Api.IElectionApi.Elections(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Elections", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.ElectionListItemDto>>>)func(Client, arguments);
            }

            /// <summary>
            /// One int argument, boxed. The ApiResponse of ElectionItem matches what
            /// GetReferendumItem does for referendums.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.ElectionItem>> global::RalbeTra.Services.Api.IElectionApi.GetElectionItem(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionItem>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IElectionApi.AcceptTerms(string endpoint, int id)
            {
                // The string comes first, then the int, so arguments is {endpoint, id}, matching
                // typeof(string) then typeof(int). The raw HttpResponseMessage is returned
                // unwrapped.
                var arguments = new object[] { endpoint, id };
                var func = requestBuilder.BuildRestResultFuncForMethod("AcceptTerms", new Type[] { typeof(string), typeof(int), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <summary>
            /// GetElectionBallot and GetElectionCandidates share parameter types (int, int) and the
            /// ElectionBallot result. Only the method name tells the builder which request to
            /// build.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>> global::RalbeTra.Services.Api.IElectionApi.GetElectionBallot(int id, int postId)
            {
                var arguments = new object[] { id, postId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionBallot", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>> global::RalbeTra.Services.Api.IElectionApi.VoteForElectionPost(int id, int postId, global::RalbeTra.Models.ElectionVoteCard voteCard)
            {
                // Three arguments: with id 3, postId 5 and a vote card v, the array is {3, 5, v}.
                // id and postId are both int, so passing them in the wrong order would still
                // resolve and would send the values swapped.
                var arguments = new object[] { id, postId, voteCard };
                var func = requestBuilder.BuildRestResultFuncForMethod("VoteForElectionPost", new Type[] { typeof(int), typeof(int), typeof(global::RalbeTra.Models.ElectionVoteCard), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>> global::RalbeTra.Services.Api.IElectionApi.GetElectionCandidates(int id, int postId)
            {
                var arguments = new object[] { id, postId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionCandidates", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>>)func(Client, arguments);
            }

            /// <summary>
            /// Returns an ElectionProfile, the same type PostElectionProfile later sends with its
            /// id.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.ElectionProfile>> global::RalbeTra.Services.Api.IElectionApi.GetElectionProfile(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionProfile", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionProfile>>)func(Client, arguments);
            }

            /// <summary>
            /// The manifesto is fetched by a single int id and cast to ApiResponse of
            /// ElectionCandidateManifesto.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.ElectionCandidateManifesto>> global::RalbeTra.Services.Api.IElectionApi.GetElectionCandidateManifesto(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionCandidateManifesto", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionCandidateManifesto>>)func(Client, arguments);
            }

            /// <summary>
            /// The profile post returns the raw HttpResponseMessage, so whether it succeeded has to
            /// be read from the message by the caller.
            /// </summary>
            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IElectionApi.PostElectionProfile(int id, global::RalbeTra.Models.ElectionProfile profile)
            {
                var arguments = new object[] { id, profile };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostElectionProfile", new Type[] { typeof(int), typeof(global::RalbeTra.Models.ElectionProfile), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ReferendumItem>> global::RalbeTra.Services.Api.IElectionApi.GetReferendumItem(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetReferendumItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ReferendumItem>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ReferendumMotionBallot>> global::RalbeTra.Services.Api.IElectionApi.GetReferendumMotionBallot(int id, int motionId)
            {
                // motionId takes the second slot, where postId sits in the election ballot calls;
                // both slots are typed int.
                var arguments = new object[] { id, motionId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetReferendumMotionBallot", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ReferendumMotionBallot>>)func(Client, arguments);
            }

            /// <summary>
            /// Returns ElectionBallotResponse, the same result type as VoteForElectionPost,
            /// although the body argument here is a ReferendumVote.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>> global::RalbeTra.Services.Api.IElectionApi.VoteForReferendumPost(int id, int motionId, global::RalbeTra.Models.ReferendumVote selectedChoice)
            {
                var arguments = new object[] { id, motionId, selectedChoice };
                var func = requestBuilder.BuildRestResultFuncForMethod("VoteForReferendumPost", new Type[] { typeof(int), typeof(int), typeof(global::RalbeTra.Models.ReferendumVote), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// ChangePin returns a SessionResponse, the same result type Login and PreRegister use.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> global::RalbeTra.Services.Api.IMemberApi.ChangePin(global::RalbeTra.Models.ChangePinRequest changePinRequest)
            {
                var arguments = new object[] { changePinRequest };
                var func = requestBuilder.BuildRestResultFuncForMethod("ChangePin", new Type[] { typeof(global::RalbeTra.Models.ChangePinRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// No arguments, and the result is the raw HttpResponseMessage rather than an
            /// ApiResponse.
            /// </summary>
            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IMemberApi.GetRegistrationHelpUrl()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetRegistrationHelpUrl", new Type[] {  }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <summary>
            /// Login and Logout both take one Member, and their keys differ only in the name. Login
            /// expects an ApiResponse of SessionResponse, while Logout gets the raw message.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> global::RalbeTra.Services.Api.IMemberApi.Login(global::RalbeTra.Models.Member member)
            {
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IMemberApi.Logout(global::RalbeTra.Models.Member member)
            {
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("Logout", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <summary>
            /// The literal names the interface method MemberDetails, which shares its name with the
            /// result model type MemberDetails.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.MemberDetails>> global::RalbeTra.Services.Api.IMemberApi.MemberDetails()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberDetails", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MemberDetails>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.PurchaseHistoryResponse>> global::RalbeTra.Services.Api.IMemberApi.MemberPurchaseHistory()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberPurchaseHistory", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.PurchaseHistoryResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// MembershipList is parameterless, and its result is a
            /// MembershipHistoryListItemsResponse wrapped in ApiResponse.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.MembershipHistoryListItemsResponse>> global::RalbeTra.Services.Api.IMemberApi.MembershipList()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MembershipList", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MembershipHistoryListItemsResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// PreRegister takes the same Member argument type as Login and expects the same
            /// SessionResponse.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> global::RalbeTra.Services.Api.IMemberApi.PreRegister(global::RalbeTra.Models.Member member)
            {
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("PreRegister", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.RequestInviteResponse>> global::RalbeTra.Services.Api.IMemberApi.RequestInvite(global::RalbeTra.Models.InviteRequest inviteRequest)
            {
                var arguments = new object[] { inviteRequest };
                var func = requestBuilder.BuildRestResultFuncForMethod("RequestInvite", new Type[] { typeof(global::RalbeTra.Models.InviteRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.RequestInviteResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// The device info object is sent as the only argument, and the raw response is handed
            /// back to the caller.
            /// </summary>
            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IMemberApi.UpdateDeviceInfo(global::RalbeTra.Models.PushTokenDto deviceInfo)
            {
                var arguments = new object[] { deviceInfo };
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateDeviceInfo", new Type[] { typeof(global::RalbeTra.Models.PushTokenDto), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <summary>
            /// The last member in the aggregate class. It is parameterless and expects an
            /// ApiResponse of MemberIdentifier.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.MemberIdentifier>> global::RalbeTra.Services.Api.IMemberApi.MemberIdentifiers()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberIdentifiers", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MemberIdentifier>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIApplicationApi : global::RalbeTra.Services.Api.IApplicationApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// Like the aggregate class, this one holds only Client and this builder, and it covers
            /// just the three IApplicationApi methods.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIApplicationApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Assigned once to the get-only property, so using a different HttpClient means
                // building a new instance.
                Client = client;
                // The builder is fixed for this object's lifetime; all three names below resolve
                // through it.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<List<global::RalbeTra.Models.Country>>> Countries()
            {
                // A new empty array is allocated on every call rather than shared, so each
                // invocation hands the built function its own array.
                var arguments = new object[] {  };
                // Resolved through this class's builder. The aggregate class resolves the same
                // name Countries through its own, separate field.
                var func = requestBuilder.BuildRestResultFuncForMethod("Countries", new Type[] {  }                    );
                return (Task<ApiResponse<List<global::RalbeTra.Models.Country>>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.HomeContent>> Home()
            {
                // Same shape as Countries: no parameters, so an empty array and an empty Type
                // list.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Home", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.HomeContent>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.MenuResponse>> Menu()
            {
                // Menu is resolved the same way and cast to ApiResponse of MenuResponse.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Menu", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MenuResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit IApplicationApi.Countries is what interface callers reach. The public
            /// Countries above is reached only when the concrete class type is used.
            /// </summary>
            Task<ApiResponse<List<global::RalbeTra.Models.Country>>> global::RalbeTra.Services.Api.IApplicationApi.Countries()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Countries", new Type[] {  }                    );
                // Same key and cast as the public Countries, so both paths issue identical
                // requests.
                return (Task<ApiResponse<List<global::RalbeTra.Models.Country>>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit Home mirrors the public one line for line.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.HomeContent>> global::RalbeTra.Services.Api.IApplicationApi.Home()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Home", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.HomeContent>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit Menu also mirrors its public twin. Any change to one of these pairs has
            /// to be made to both.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.MenuResponse>> global::RalbeTra.Services.Api.IApplicationApi.Menu()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("Menu", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MenuResponse>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIBasketApi : global::RalbeTra.Services.Api.IBasketApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// The only field besides Client. All eleven basket names below are resolved through
            /// it.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIBasketApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Stored without validation, so a null client is kept and handed to every request
                // function.
                Client = client;
                // Fixed here and never reassigned, because the field is readonly.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<HttpResponseMessage> ClearBasket()
            {
                // Clearing the basket carries no arguments, so the array is empty.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("ClearBasket", new Type[] {  }                    );
                // The raw HttpResponseMessage is returned as is, with no ApiResponse wrapper
                // around it.
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.CompletePaymentResponse>> CompletePayment(string paymentReference)
            {
                var arguments = new object[] { paymentReference };
                // The Type list has one entry, typeof(string), mirroring the single
                // paymentReference element.
                var func = requestBuilder.BuildRestResultFuncForMethod("CompletePayment", new Type[] { typeof(string), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.CompletePaymentResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.Basket>> GetBasket()
            {
                var arguments = new object[] {  };
                // GetBasket's key is its name plus an empty Type list.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasket", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.Basket>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.BasketCustomisations>> GetBasketCustomisations()
            {
                var arguments = new object[] {  };
                // The result is cast to ApiResponse of BasketCustomisations, the type
                // PostBasketCustomisations sends back in.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketCustomisations", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketCustomisations>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>> GetBasketFulfilment()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketFulfilment", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.BasketAgreement>> GetBasketSubmissionRequirements()
            {
                var arguments = new object[] {  };
                // The submission requirements arrive as a BasketAgreement, which is also what
                // PostBasketSubmissionAgreement expects.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketSubmissionRequirements", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketAgreement>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ProductRequirementsResponse>> GetProductRequirements(int productId)
            {
                // The productId is boxed as Int32 in the only array slot.
                var arguments = new object[] { productId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetProductRequirements", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ProductRequirementsResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.BasketCustomisationResult>> PostBasketCustomisations(global::RalbeTra.Models.BasketCustomisations answersDto)
            {
                // answersDto is passed as the single element, null included.
                var arguments = new object[] { answersDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketCustomisations", new Type[] { typeof(global::RalbeTra.Models.BasketCustomisations), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketCustomisationResult>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>> PostBasketDeliveryInformation(global::RalbeTra.Models.BasketFulfilment deliveryDto)
            {
                // deliveryDto is passed through untouched; this method neither copies nor checks
                // it.
                var arguments = new object[] { deliveryDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketDeliveryInformation", new Type[] { typeof(global::RalbeTra.Models.BasketFulfilment), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.SubmissionStatus>> PostBasketSubmissionAgreement(global::RalbeTra.Models.BasketAgreement userAgreement)
            {
                var arguments = new object[] { userAgreement };
                // The key pairs the name with typeof(BasketAgreement), matching the one
                // userAgreement element.
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketSubmissionAgreement", new Type[] { typeof(global::RalbeTra.Models.BasketAgreement), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SubmissionStatus>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.RegisterPaymentResponse>> RegisterPayment(global::RalbeTra.Models.Customer customer)
            {
                var arguments = new object[] { customer };
                // The Customer argument is looked up under typeof(Customer); changing the
                // parameter type here without changing the interface would break the match.
                var func = requestBuilder.BuildRestResultFuncForMethod("RegisterPayment", new Type[] { typeof(global::RalbeTra.Models.Customer), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.RegisterPaymentResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.Basket>> SynchroniseBasket(global::RalbeTra.Models.SynchroniseBasketRequest basket)
            {
                // The SynchroniseBasketRequest is sent as the only argument, and the reply is cast
                // to ApiResponse of Basket.
                var arguments = new object[] { basket };
                var func = requestBuilder.BuildRestResultFuncForMethod("SynchroniseBasket", new Type[] { typeof(global::RalbeTra.Models.SynchroniseBasketRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.Basket>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit ClearBasket is what an IBasketApi reference calls; its body matches the
            /// public method above.
            /// </summary>
            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IBasketApi.ClearBasket()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("ClearBasket", new Type[] {  }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.CompletePaymentResponse>> global::RalbeTra.Services.Api.IBasketApi.CompletePayment(string paymentReference)
            {
                // The same single-string array as the public CompletePayment.
                var arguments = new object[] { paymentReference };
                var func = requestBuilder.BuildRestResultFuncForMethod("CompletePayment", new Type[] { typeof(string), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.CompletePaymentResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit GetBasket repeats the public key and cast exactly.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.Basket>> global::RalbeTra.Services.Api.IBasketApi.GetBasket()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasket", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.Basket>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.BasketCustomisations>> global::RalbeTra.Services.Api.IBasketApi.GetBasketCustomisations()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketCustomisations", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketCustomisations>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>> global::RalbeTra.Services.Api.IBasketApi.GetBasketFulfilment()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketFulfilment", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.BasketAgreement>> global::RalbeTra.Services.Api.IBasketApi.GetBasketSubmissionRequirements()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetBasketSubmissionRequirements", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketAgreement>>)func(Client, arguments);
            }

            /// <summary>
            /// productId is boxed the same way as in the public GetProductRequirements, so both
            /// produce the same request.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.ProductRequirementsResponse>> global::RalbeTra.Services.Api.IBasketApi.GetProductRequirements(int productId)
            {
                var arguments = new object[] { productId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetProductRequirements", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ProductRequirementsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.BasketCustomisationResult>> global::RalbeTra.Services.Api.IBasketApi.PostBasketCustomisations(global::RalbeTra.Models.BasketCustomisations answersDto)
            {
                var arguments = new object[] { answersDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketCustomisations", new Type[] { typeof(global::RalbeTra.Models.BasketCustomisations), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketCustomisationResult>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit PostBasketDeliveryInformation pairs typeof(BasketFulfilment) with
            /// deliveryDto by position.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>> global::RalbeTra.Services.Api.IBasketApi.PostBasketDeliveryInformation(global::RalbeTra.Models.BasketFulfilment deliveryDto)
            {
                var arguments = new object[] { deliveryDto };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketDeliveryInformation", new Type[] { typeof(global::RalbeTra.Models.BasketFulfilment), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.BasketFulfilment>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.SubmissionStatus>> global::RalbeTra.Services.Api.IBasketApi.PostBasketSubmissionAgreement(global::RalbeTra.Models.BasketAgreement userAgreement)
            {
                var arguments = new object[] { userAgreement };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostBasketSubmissionAgreement", new Type[] { typeof(global::RalbeTra.Models.BasketAgreement), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SubmissionStatus>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit RegisterPayment uses the Customer key, identical to the public one.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.RegisterPaymentResponse>> global::RalbeTra.Services.Api.IBasketApi.RegisterPayment(global::RalbeTra.Models.Customer customer)
            {
                var arguments = new object[] { customer };
                var func = requestBuilder.BuildRestResultFuncForMethod("RegisterPayment", new Type[] { typeof(global::RalbeTra.Models.Customer), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.RegisterPaymentResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.Basket>> global::RalbeTra.Services.Api.IBasketApi.SynchroniseBasket(global::RalbeTra.Models.SynchroniseBasketRequest basket)
            {
                // The last explicit basket member; its arguments, key and cast repeat those of the
                // public SynchroniseBasket.
                var arguments = new object[] { basket };
                var func = requestBuilder.BuildRestResultFuncForMethod("SynchroniseBasket", new Type[] { typeof(global::RalbeTra.Models.SynchroniseBasketRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.Basket>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiICatalogueApi : global::RalbeTra.Services.Api.ICatalogueApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// The builder for the three catalogue calls; it is read-only and shared by the public
            /// methods and their explicit twins.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiICatalogueApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The same HttpClient instance serves all catalogue requests from this object.
                Client = client;
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<IEnumerable<global::RalbeTra.Models.CatalogueListItemDto>>> GetCatalogues(Dictionary<string, string> dynamicParams)
            {
                // One dictionary element, whatever number of entries it holds.
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogues", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.CatalogueListItemDto>>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<IEnumerable<global::RalbeTra.Models.Product>>> GetCatalogueItems(int catalogueId, Dictionary<string, string> dynamicParams)
            {
                // catalogueId at index 0 and dynamicParams at index 1, with the Type list in the
                // same order.
                var arguments = new object[] { catalogueId, dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogueItems", new Type[] { typeof(int), typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.Product>>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.CatalogueProductDto>> GetCatalogueItem(int productId)
            {
                var arguments = new object[] { productId };
                // The single-item lookup takes an int productId, unlike the list calls that take a
                // dictionary.
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogueItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.CatalogueProductDto>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit ICatalogueApi.GetCatalogues is the version interface callers reach, and its
            /// body equals the public one.
            /// </summary>
            Task<ApiResponse<IEnumerable<global::RalbeTra.Models.CatalogueListItemDto>>> global::RalbeTra.Services.Api.ICatalogueApi.GetCatalogues(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogues", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.CatalogueListItemDto>>>)func(Client, arguments);
            }

            Task<ApiResponse<IEnumerable<global::RalbeTra.Models.Product>>> global::RalbeTra.Services.Api.ICatalogueApi.GetCatalogueItems(int catalogueId, Dictionary<string, string> dynamicParams)
            {
                // With catalogueId 12 and an empty dictionary, the array is {12, empty
                // dictionary}; the dictionary still occupies index 1.
                var arguments = new object[] { catalogueId, dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogueItems", new Type[] { typeof(int), typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.Product>>>)func(Client, arguments);
            }

            /// <summary>
            /// The explicit GetCatalogueItem resolves the same name and type list as the public
            /// method.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.CatalogueProductDto>> global::RalbeTra.Services.Api.ICatalogueApi.GetCatalogueItem(int productId)
            {
                var arguments = new object[] { productId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetCatalogueItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.CatalogueProductDto>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIConfigApi : global::RalbeTra.Services.Api.IConfigApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// IConfigApi is implemented only by this class; the aggregate class does not list it,
            /// so institutions are fetched through an instance of this type.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIConfigApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Stored as given, and handed to the one request function this class builds.
                Client = client;
                // The builder is kept for the single GetInstitutions lookup.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<List<global::RalbeTra.Models.Institution>>> GetInstitutions()
            {
                // A parameterless call, so the array and the Type list are both empty.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetInstitutions", new Type[] {  }                    );
                // The cast expects ApiResponse of a List of Institution; any other task type
                // throws InvalidCastException here.
                return (Task<ApiResponse<List<global::RalbeTra.Models.Institution>>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit IConfigApi.GetInstitutions is the one reached through the interface; it
            /// repeats the public body.
            /// </summary>
            Task<ApiResponse<List<global::RalbeTra.Models.Institution>>> global::RalbeTra.Services.Api.IConfigApi.GetInstitutions()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetInstitutions", new Type[] {  }                    );
                return (Task<ApiResponse<List<global::RalbeTra.Models.Institution>>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIContentApi : global::RalbeTra.Services.Api.IContentApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// Backs the six content calls, which split into list calls taking a dictionary and
            /// detail calls taking an int id.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIContentApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Client is exposed read-only, so callers can inspect the transport this instance
                // uses.
                Client = client;
                // Set once; all six names below resolve through it.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.NewsListItemsResponse>> News(Dictionary<string, string> dynamicParams)
            {
                // The dictionary goes in whole as element 0, matching typeof(Dictionary<string,
                // string>).
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("News", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.NewsListItemsResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.NewsArticleResponse>> NewsArticle(int id)
            {
                // id is boxed at index 0 for the article lookup.
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("NewsArticle", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.NewsArticleResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>> Events(Dictionary<string, string> dynamicParams)
            {
                // Events uses the same one-dictionary shape as News, with EventListItemsResponse
                // as the result.
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Events", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>> EventsLocation(double lat, double lng)
            {
                // For lat 51.5 and lng -0.1, the array is {51.5, -0.1}, in the order the Type list
                // declares.
                var arguments = new object[] { lat, lng };
                var func = requestBuilder.BuildRestResultFuncForMethod("EventsLocation", new Type[] { typeof(double), typeof(double), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.EventDetailResponse>> EventDetail(int id)
            {
                // The event is fetched by id and cast to ApiResponse of EventDetailResponse.
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("EventDetail", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventDetailResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.OrganisationsListItemsResponse>> Organisations(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                // The organisation list key is the name plus the dictionary type.
                var func = requestBuilder.BuildRestResultFuncForMethod("Organisations", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.OrganisationsListItemsResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.OrganisationsDetailResponse>> OrganisationDetail(int id)
            {
                var arguments = new object[] { id };
                // The single organisation is fetched by int id.
                var func = requestBuilder.BuildRestResultFuncForMethod("OrganisationDetail", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.OrganisationsDetailResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit IContentApi.News, the body that interface callers run. It matches the
            /// public News.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.NewsListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.News(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("News", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.NewsListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.NewsArticleResponse>> global::RalbeTra.Services.Api.IContentApi.NewsArticle(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("NewsArticle", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.NewsArticleResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.Events(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Events", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.EventsLocation(double lat, double lng)
            {
                // The explicit EventsLocation keeps lat before lng, the same order as the public
                // method.
                var arguments = new object[] { lat, lng };
                var func = requestBuilder.BuildRestResultFuncForMethod("EventsLocation", new Type[] { typeof(double), typeof(double), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.EventDetailResponse>> global::RalbeTra.Services.Api.IContentApi.EventDetail(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("EventDetail", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.EventDetailResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.OrganisationsListItemsResponse>> global::RalbeTra.Services.Api.IContentApi.Organisations(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Organisations", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.OrganisationsListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.OrganisationsDetailResponse>> global::RalbeTra.Services.Api.IContentApi.OrganisationDetail(int id)
            {
                // The explicit OrganisationDetail closes this class, with the same key and cast as
                // its public twin.
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("OrganisationDetail", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.OrganisationsDetailResponse>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIElectionApi : global::RalbeTra.Services.Api.IElectionApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// Resolves the eleven election and referendum calls for this class; it is never
            /// reassigned after the constructor.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIElectionApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // The HttpClient passed in is used unchanged for every ballot, profile and vote
                // request.
                Client = client;
                // The builder is captured once, and every method below depends on it.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<IEnumerable<global::RalbeTra.Models.ElectionListItemDto>>> Elections(Dictionary<string, string> dynamicParams)
            {
                // The dictionary is the only argument, and the list result is typed as
                // IEnumerable.
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Elections", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.ElectionListItemDto>>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionItem>> GetElectionItem(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionItem>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> AcceptTerms(string endpoint, int id)
            {
                // The arguments are ordered string then int, and the Type list follows the same
                // order.
                var arguments = new object[] { endpoint, id };
                var func = requestBuilder.BuildRestResultFuncForMethod("AcceptTerms", new Type[] { typeof(string), typeof(int), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>> GetElectionBallot(int id, int postId)
            {
                // id and postId, both boxed ints, in that order.
                var arguments = new object[] { id, postId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionBallot", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>> VoteForElectionPost(int id, int postId, global::RalbeTra.Models.ElectionVoteCard voteCard)
            {
                // The vote card is the third element, after the two int ids.
                var arguments = new object[] { id, postId, voteCard };
                var func = requestBuilder.BuildRestResultFuncForMethod("VoteForElectionPost", new Type[] { typeof(int), typeof(int), typeof(global::RalbeTra.Models.ElectionVoteCard), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>> GetElectionCandidates(int id, int postId)
            {
                // The same (int, int) shape as GetElectionBallot, told apart only by the name
                // literal.
                var arguments = new object[] { id, postId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionCandidates", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionProfile>> GetElectionProfile(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionProfile", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionProfile>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionCandidateManifesto>> GetElectionCandidateManifesto(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionCandidateManifesto", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionCandidateManifesto>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> PostElectionProfile(int id, global::RalbeTra.Models.ElectionProfile profile)
            {
                // id first, then the profile object; the response comes back unwrapped.
                var arguments = new object[] { id, profile };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostElectionProfile", new Type[] { typeof(int), typeof(global::RalbeTra.Models.ElectionProfile), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ReferendumItem>> GetReferendumItem(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetReferendumItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ReferendumItem>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ReferendumMotionBallot>> GetReferendumMotionBallot(int id, int motionId)
            {
                // The referendum ballot is keyed by id and motionId, both int.
                var arguments = new object[] { id, motionId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetReferendumMotionBallot", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ReferendumMotionBallot>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>> VoteForReferendumPost(int id, int motionId, global::RalbeTra.Models.ReferendumVote selectedChoice)
            {
                // selectedChoice is the third element, typed ReferendumVote in the Type list.
                var arguments = new object[] { id, motionId, selectedChoice };
                var func = requestBuilder.BuildRestResultFuncForMethod("VoteForReferendumPost", new Type[] { typeof(int), typeof(int), typeof(global::RalbeTra.Models.ReferendumVote), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit IElectionApi.Elections is reached through the interface and mirrors the
            /// public method.
            /// </summary>
            Task<ApiResponse<IEnumerable<global::RalbeTra.Models.ElectionListItemDto>>> global::RalbeTra.Services.Api.IElectionApi.Elections(Dictionary<string, string> dynamicParams)
            {
                var arguments = new object[] { dynamicParams };
                var func = requestBuilder.BuildRestResultFuncForMethod("Elections", new Type[] { typeof(Dictionary<string, string>), }                    );
                return (Task<ApiResponse<IEnumerable<global::RalbeTra.Models.ElectionListItemDto>>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionItem>> global::RalbeTra.Services.Api.IElectionApi.GetElectionItem(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionItem>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IElectionApi.AcceptTerms(string endpoint, int id)
            {
                // The explicit AcceptTerms keeps endpoint at index 0 and id at index 1.
                var arguments = new object[] { endpoint, id };
                var func = requestBuilder.BuildRestResultFuncForMethod("AcceptTerms", new Type[] { typeof(string), typeof(int), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>> global::RalbeTra.Services.Api.IElectionApi.GetElectionBallot(int id, int postId)
            {
                var arguments = new object[] { id, postId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionBallot", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>> global::RalbeTra.Services.Api.IElectionApi.VoteForElectionPost(int id, int postId, global::RalbeTra.Models.ElectionVoteCard voteCard)
            {
                // Same three-element array as the public VoteForElectionPost, so both entry points
                // send identical votes.
                var arguments = new object[] { id, postId, voteCard };
                var func = requestBuilder.BuildRestResultFuncForMethod("VoteForElectionPost", new Type[] { typeof(int), typeof(int), typeof(global::RalbeTra.Models.ElectionVoteCard), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>> global::RalbeTra.Services.Api.IElectionApi.GetElectionCandidates(int id, int postId)
            {
                var arguments = new object[] { id, postId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionCandidates", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallot>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionProfile>> global::RalbeTra.Services.Api.IElectionApi.GetElectionProfile(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionProfile", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionProfile>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionCandidateManifesto>> global::RalbeTra.Services.Api.IElectionApi.GetElectionCandidateManifesto(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetElectionCandidateManifesto", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionCandidateManifesto>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IElectionApi.PostElectionProfile(int id, global::RalbeTra.Models.ElectionProfile profile)
            {
                // The explicit PostElectionProfile returns the raw message, just like the public
                // one.
                var arguments = new object[] { id, profile };
                var func = requestBuilder.BuildRestResultFuncForMethod("PostElectionProfile", new Type[] { typeof(int), typeof(global::RalbeTra.Models.ElectionProfile), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ReferendumItem>> global::RalbeTra.Services.Api.IElectionApi.GetReferendumItem(int id)
            {
                var arguments = new object[] { id };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetReferendumItem", new Type[] { typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ReferendumItem>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ReferendumMotionBallot>> global::RalbeTra.Services.Api.IElectionApi.GetReferendumMotionBallot(int id, int motionId)
            {
                var arguments = new object[] { id, motionId };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetReferendumMotionBallot", new Type[] { typeof(int), typeof(int), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ReferendumMotionBallot>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>> global::RalbeTra.Services.Api.IElectionApi.VoteForReferendumPost(int id, int motionId, global::RalbeTra.Models.ReferendumVote selectedChoice)
            {
                // The explicit VoteForReferendumPost ends this class with the same arguments and
                // key as its public twin.
                var arguments = new object[] { id, motionId, selectedChoice };
                var func = requestBuilder.BuildRestResultFuncForMethod("VoteForReferendumPost", new Type[] { typeof(int), typeof(int), typeof(global::RalbeTra.Models.ReferendumVote), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.ElectionBallotResponse>>)func(Client, arguments);
            }
        }
        
        /// <inheritdoc />
        [ExcludeFromCodeCoverage]
        [DebuggerNonUserCode]
        [global::RalbeTraRefitInternalGenerated.Preserve]
        [global::System.Reflection.Obfuscation(Exclude=true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        class RalbeTraServicesApiIMemberApi : global::RalbeTra.Services.Api.IMemberApi
        {
            /// <inheritdoc />
            public HttpClient Client { get; }
            /// <summary>
            /// The builder behind the ten member calls, read-only after construction.
            /// </summary>
            readonly IRequestBuilder requestBuilder;
            
            /// <inheritdoc />
            public RalbeTraServicesApiIMemberApi(HttpClient client, IRequestBuilder requestBuilder)
            {
                // Kept as given; login, logout and the other member requests all go through this
                // client.
                Client = client;
                // Fixed for the object's lifetime; nothing in this class changes it.
                this.requestBuilder = requestBuilder;
            }
            

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> ChangePin(global::RalbeTra.Models.ChangePinRequest changePinRequest)
            {
                // The ChangePinRequest is the single element and is looked up under its own type.
                var arguments = new object[] { changePinRequest };
                var func = requestBuilder.BuildRestResultFuncForMethod("ChangePin", new Type[] { typeof(global::RalbeTra.Models.ChangePinRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> GetRegistrationHelpUrl()
            {
                // No arguments, and the raw HttpResponseMessage is returned.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetRegistrationHelpUrl", new Type[] {  }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> Login(global::RalbeTra.Models.Member member)
            {
                // The Member object is passed as is; the result is wrapped as ApiResponse of
                // SessionResponse.
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> Logout(global::RalbeTra.Models.Member member)
            {
                // Logout uses the same Member argument as Login but gets the unwrapped message
                // back.
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("Logout", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.MemberDetails>> MemberDetails()
            {
                // The literal MemberDetails refers to this method, while the cast below names the
                // model type of the same name.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberDetails", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MemberDetails>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.PurchaseHistoryResponse>> MemberPurchaseHistory()
            {
                // Purchase history is parameterless, so both arrays are empty.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberPurchaseHistory", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.PurchaseHistoryResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.MembershipHistoryListItemsResponse>> MembershipList()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MembershipList", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MembershipHistoryListItemsResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> PreRegister(global::RalbeTra.Models.Member member)
            {
                // PreRegister shares Login's argument and result types; only the name separates
                // the two requests.
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("PreRegister", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.RequestInviteResponse>> RequestInvite(global::RalbeTra.Models.InviteRequest inviteRequest)
            {
                // The InviteRequest is sent as the one element, and the result is a
                // RequestInviteResponse.
                var arguments = new object[] { inviteRequest };
                var func = requestBuilder.BuildRestResultFuncForMethod("RequestInvite", new Type[] { typeof(global::RalbeTra.Models.InviteRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.RequestInviteResponse>>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<HttpResponseMessage> UpdateDeviceInfo(global::RalbeTra.Models.PushTokenDto deviceInfo)
            {
                // The PushTokenDto deviceInfo is the only argument, and the response is returned
                // raw.
                var arguments = new object[] { deviceInfo };
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateDeviceInfo", new Type[] { typeof(global::RalbeTra.Models.PushTokenDto), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            /// <inheritdoc />
            public Task<ApiResponse<global::RalbeTra.Models.MemberIdentifier>> MemberIdentifiers()
            {
                // MemberIdentifiers is parameterless and expects an ApiResponse of
                // MemberIdentifier.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberIdentifiers", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MemberIdentifier>>)func(Client, arguments);
            }

            /// <summary>
            /// Explicit IMemberApi.ChangePin is the body interface callers run; it matches the
            /// public ChangePin.
            /// </summary>
            Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> global::RalbeTra.Services.Api.IMemberApi.ChangePin(global::RalbeTra.Models.ChangePinRequest changePinRequest)
            {
                var arguments = new object[] { changePinRequest };
                var func = requestBuilder.BuildRestResultFuncForMethod("ChangePin", new Type[] { typeof(global::RalbeTra.Models.ChangePinRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IMemberApi.GetRegistrationHelpUrl()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("GetRegistrationHelpUrl", new Type[] {  }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> global::RalbeTra.Services.Api.IMemberApi.Login(global::RalbeTra.Models.Member member)
            {
                // The explicit Login puts member in the one slot, under the same key as the public
                // Login.
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("Login", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IMemberApi.Logout(global::RalbeTra.Models.Member member)
            {
                // The explicit Logout returns the raw message, as the public one does.
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("Logout", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.MemberDetails>> global::RalbeTra.Services.Api.IMemberApi.MemberDetails()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberDetails", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MemberDetails>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.PurchaseHistoryResponse>> global::RalbeTra.Services.Api.IMemberApi.MemberPurchaseHistory()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberPurchaseHistory", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.PurchaseHistoryResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.MembershipHistoryListItemsResponse>> global::RalbeTra.Services.Api.IMemberApi.MembershipList()
            {
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MembershipList", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MembershipHistoryListItemsResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.SessionResponse>> global::RalbeTra.Services.Api.IMemberApi.PreRegister(global::RalbeTra.Models.Member member)
            {
                var arguments = new object[] { member };
                var func = requestBuilder.BuildRestResultFuncForMethod("PreRegister", new Type[] { typeof(global::RalbeTra.Models.Member), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.SessionResponse>>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.RequestInviteResponse>> global::RalbeTra.Services.Api.IMemberApi.RequestInvite(global::RalbeTra.Models.InviteRequest inviteRequest)
            {
                var arguments = new object[] { inviteRequest };
                var func = requestBuilder.BuildRestResultFuncForMethod("RequestInvite", new Type[] { typeof(global::RalbeTra.Models.InviteRequest), }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.RequestInviteResponse>>)func(Client, arguments);
            }

            Task<HttpResponseMessage> global::RalbeTra.Services.Api.IMemberApi.UpdateDeviceInfo(global::RalbeTra.Models.PushTokenDto deviceInfo)
            {
                // The explicit UpdateDeviceInfo pairs deviceInfo with typeof(PushTokenDto) by
                // position.
                var arguments = new object[] { deviceInfo };
                var func = requestBuilder.BuildRestResultFuncForMethod("UpdateDeviceInfo", new Type[] { typeof(global::RalbeTra.Models.PushTokenDto), }                    );
                return (Task<HttpResponseMessage>)func(Client, arguments);
            }

            Task<ApiResponse<global::RalbeTra.Models.MemberIdentifier>> global::RalbeTra.Services.Api.IMemberApi.MemberIdentifiers()
            {
                // The final explicit member. Its empty arrays and cast repeat the public
                // MemberIdentifiers, so both paths build the same request.
                var arguments = new object[] {  };
                var func = requestBuilder.BuildRestResultFuncForMethod("MemberIdentifiers", new Type[] {  }                    );
                return (Task<ApiResponse<global::RalbeTra.Models.MemberIdentifier>>)func(Client, arguments);
            }
        }
    }
}
#pragma warning restore 1591
#pragma warning restore IDE1006 // Naming Styles
#pragma warning restore 8073
#pragma warning restore 612,618
#pragma warning restore 105
#nullable restore
