/*
 * Maps each view model type to a page type and moves between pages in a Xamarin.Forms app. The
 * root can be a MainView flyout with a NavigationPage detail, a plain NavigationPage, or another
 * page, with Rg.Plugins popups layered over it. Each forward navigation builds its page in
 * CreateAndBindPage, which resolves the view model from IoCProvider, calls Prepare on it and binds
 * it. The page is then placed according to the current MainPage, and InitialiseAsync runs last.
 * Changes to non-popup pages happen inside MainThread.InvokeOnMainThreadAsync. Popup Popping and
 * Popped events toggle a flag that NavigateBackAsync checks. NavigateToUrl turns invite and
 * content links into these navigations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using RalbeTra.Common;
using RalbeTra.Controls;
using RalbeTra.Ioc;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.ViewModels;
using RalbeTra.ViewModels.Base;
using RalbeTra.Views;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace RalbeTra.Services.Navigation
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// Keyed by view model type and filled once in the constructor. A view model with no entry
        /// cannot be navigated to, and two view models may share one page type, as EventsView does.
        /// </summary>
        private readonly Dictionary<Type, Type> _mappings;

        public NavigationService()
        {
            _mappings = new Dictionary<Type, Type>();

            CreatePageViewModelMappings();

            // These handlers keep _IsPoppingPopup in step with popup close animations, so
            // NavigateBackAsync can tell when a popup is already leaving.
            PopupNavigation.Instance.Popping += Instance_Popping;
            PopupNavigation.Instance.Popped += Instance_Popped;
        }

        protected Xamarin.Forms.Application CurrentApplication => Xamarin.Forms.Application.Current;

        /// <summary>
        /// True from a popup's Popping event until its Popped event.
        /// </summary>
        private bool _IsPoppingPopup = false;

        public Task NavigateToAsync<TViewModel>() where TViewModel : IViewModel
        {
            // A null parameter makes CreateAndBindPage and the initialise step treat the view
            // model as a parameterless ViewModelBase.
            return InternalNavigateToAsync<object>(typeof(TViewModel), null);
        }

        public Task NavigateToAsync<TViewModel, TParameter>(TParameter parameter) where TViewModel : IViewModel<TParameter>
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter);
        }

        /// <summary>
        /// Menu navigation passes isDetail, which replaces the whole detail stack of a MainView
        /// instead of pushing onto it.
        /// </summary>
        public Task NavigateFromMenuToAsync<TViewModel, TParameter>(TParameter parameter) where TViewModel : IViewModel<TParameter>
        {
            return InternalNavigateToAsync(typeof(TViewModel), parameter, true);
        }

        public Task NavigateFromMenuToAsync<TViewModel>() where TViewModel : IViewModel
        {
            return InternalNavigateToAsync<object>(typeof(TViewModel), null, true);
        }

        public async Task NavigateBackAsync()
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                // Popups go first, then modals, then the detail stack. While a popup is still
                // animating out, the back request is spent on it and pops nothing.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    if (!_IsPoppingPopup)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }
                }
                else if (CurrentApplication.MainPage is MainView mainPage)
                {
                    if (mainPage.Navigation.ModalStack.Count > 0)
                    {
                        await mainPage.Navigation.PopModalAsync(true);
                    }
                    else if (mainPage.Detail is NavigationPage navigationPage)
                    {
                        await navigationPage.PopAsync().ConfigureAwait(false);
                    }
                }
                else
                {
                    // Runs for any root that is not a MainView, including a plain NavigationPage:
                    // a modal is popped if present, otherwise the root's own stack.
                    if (CurrentApplication.MainPage.Navigation.ModalStack.Count > 0)
                    {
                        await CurrentApplication.MainPage.Navigation.PopModalAsync(true);
                    }
                    else
                    {
                        await CurrentApplication.MainPage.Navigation.PopAsync(true);
                    }
                }
            });
        }

        /// <summary>
        /// Blank links are ignored, as are links with neither known prefix and content links that
        /// arrive with no session id.
        /// </summary>
        public async Task NavigateToUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return;
            }

            if (url.StartsWith("teldetor-invite:"))
            {
                var invite = new ParameterInvite();

                Regex pattern = new Regex(@"teldetor-invite://(?<identifier>[A-f0-9-]*)/\?instance=(?<instance>[A-z\-]*)");
                Match match = pattern.Match(url);

                invite.Code = match.Success
                    ? match.Groups["identifier"].Value
                    : string.Empty;

                invite.Instance = match.Success
                    ? match.Groups["instance"].Value
                    : string.Empty;

                await NavigateToAsync<InvitedViewModel, ParameterInvite>(invite);
            }
            else if (url.StartsWith("ralbetra-content") && !string.IsNullOrWhiteSpace(Settings.SessionId))
            {
                var queryParameters = new Dictionary<string, string>();

                var query = url.Substring(url.IndexOf('?') + 1);
                var queryParams = query.Split('&');

                foreach (var param in queryParams)
                {
                    var parts = param.Split('=');

                    // A pair that does not split into exactly two parts is skipped, such as a bare
                    // flag or a value containing '='. A repeated key keeps its last value.
                    if (parts.Length == 2)
                    {
                        var key = Uri.UnescapeDataString(parts[0]);
                        var value = Uri.UnescapeDataString(parts[1]);

                        queryParameters[key] = value;
                    }
                }

                // A missing "id" or "type" key throws KeyNotFoundException, which the empty catch
                // swallows, so a malformed link does nothing. An id that is not a positive integer
                // also does nothing. Any other failure is reported.
                try
                {
                    int.TryParse(queryParameters["id"], out int bundleId);
                    if (bundleId > 0)
                    {
                        var bundle = new ParameterId { Id = bundleId };

                        // A type value not listed below falls through the switch without
                        // navigating.
                        switch (queryParameters["type"])
                        {
                            case "news":
                                await NavigateToAsync<NewsArticleViewModel, ParameterId>(bundle);
                                break;
                            case "event":
                                await NavigateToAsync<EventDetailViewModel, ParameterId>(bundle);
                                break;
                            case "organisation":
                                await NavigateToAsync<OrganisationDetailViewModel, ParameterId>(bundle);
                                break;
                            case "product":
                                // Products take a ParameterKey instead of a ParameterId, built
                                // from the same number.
                                await NavigateToAsync<ProductDetailViewModel, ParameterKey>(new ParameterKey { Id = bundleId });
                                break;
                            case "election":
                                await NavigateToAsync<ElectionPostViewModel, ParameterId>(bundle);
                                break;
                            case "referenda":
                                await NavigateToAsync<ReferendumViewModel, ParameterId>(bundle);
                                break;
                        }
                    }
                }
                catch (KeyNotFoundException) { }
                catch (Exception ex)
                {
                    IoCProvider.Resolve<IAnalyticsService>().TrackException(ex);
                }
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one leaves open popups in place and has no menu or
        /// detail path. It returns only when the view model's Result task completes, so the caller
        /// awaits the page's outcome and not just its display.
        /// </summary>
        public async Task<TResult> NavigateToAsync<TViewModel, TParameter, TResult>(TParameter parameter, bool animate = true) where TViewModel : ViewModelBase<TParameter, TResult>
        {
            var page = CreateAndBindPage(typeof(TViewModel), parameter);

            var pageModel = page.BindingContext as ViewModelBase<TParameter, TResult>;

            if (page is PopupPage popupPage)
            {
                // Popups honour the animate argument; the other page paths below do not use it.
                await PopupNavigation.Instance.PushAsync(popupPage, animate);
            }
            else
            {
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    if (page is MainView)
                    {
                        CurrentApplication.MainPage = page;
                    }
                    else if (CurrentApplication.MainPage is MainView mainPage)
                    {
                        if (mainPage.Detail is NavigationPage currentNavPage)
                        {
                            // On a MainView, a page of the same type as the one on top of the
                            // detail stack is not pushed. The initialise and Result steps below
                            // still run for its view model.
                            if (currentNavPage.CurrentPage.GetType() != page.GetType())
                            {
                                await currentNavPage.PushAsync(page).ConfigureAwait(false);
                            }
                        }
                    }
                    else if (CurrentApplication.MainPage is NavigationPage navigationPage)
                    {
                        // With a plain NavigationPage root, ShowPage decides between a push, a
                        // modal or a replacement.
                        await ShowPage(navigationPage, page).ConfigureAwait(false);
                    }
                });
            }

            await pageModel.InitialiseAsync(parameter).ConfigureAwait(false);
            return await pageModel.Result;
        }

        protected async Task InternalNavigateToAsync<TParameter>(Type viewModelType, TParameter parameter, bool isDetail = false)
        {
            // Shared path for the overloads that return no result. The page is created and its
            // view model prepared before anything is shown.
            Page page = CreateAndBindPage(viewModelType, parameter);

            if (page is PopupPage popupPage)
            {
                await PopupNavigation.Instance.PushAsync(popupPage, true);
            }
            else
            {
                // Open popups are closed without animation before a regular page is shown, so the
                // new page does not appear beneath them.
                if (PopupNavigation.Instance.PopupStack.Any())
                {
                    await PopupNavigation.Instance.PopAllAsync(false);
                }

                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    // A MainView or LoginView becomes the root, replacing the whole existing page
                    // hierarchy and its history.
                    if (page is MainView || page is LoginView)
                    {
                        CurrentApplication.MainPage = page;
                    }
                    else if (CurrentApplication.MainPage != null)
                    {
                        if (CurrentApplication.MainPage is MainView mainPage)
                        {
                            if (isDetail)
                            {
                                // For menu navigation an open modal is dismissed first. The detail
                                // is then replaced by a new navigation page rooted at the target,
                                // which drops the previous detail history.
                                if (mainPage.Navigation.ModalStack.Count > 0)
                                {
                                    await mainPage.Navigation.PopModalAsync(true);
                                }

                                mainPage.Detail = new CustomNavigationPage(page);

                                if (Device.RuntimePlatform == Device.Android)
                                {
                                    // On Android the code yields for one millisecond between
                                    // replacing the detail and closing the flyout; other platforms
                                    // close it at once.
                                    await Task.Delay(1);
                                }

                                mainPage.IsPresented = false;
                            }
                            else if (mainPage.Detail is NavigationPage currentNavPage)
                            {
                                await ShowPage(currentNavPage, page).ConfigureAwait(false);
                            }
                        }
                        else if (CurrentApplication.MainPage is NavigationPage currentNavPage)
                        {
                            await ShowPage(currentNavPage, page).ConfigureAwait(false);
                        }
                        else
                        {
                            // A root that is neither a MainView nor a NavigationPage, or no root
                            // at all below, is replaced by a new navigation page with the target
                            // at its base.
                            CurrentApplication.MainPage = new CustomNavigationPage(page);
                        }
                    }
                    else
                    {
                        CurrentApplication.MainPage = new CustomNavigationPage(page);
                    }
                });
            }

            // Initialisation runs after the page is placed. The null check matches the one in
            // CreateAndBindPage, so InitialiseAsync takes the same form that Prepare did.
            if (parameter != null)
            {
                await (((Page)page).BindingContext as ViewModelBase<TParameter>).InitialiseAsync(parameter).ConfigureAwait(false);
            }
            else
            {
                await (((Page)page).BindingContext as ViewModelBase).InitialiseAsync().ConfigureAwait(false);
            }
        }

        private async Task ShowPage(NavigationPage navigation, Page page)
        {
            // The payment and web views are shown modally, each in its own navigation page so they
            // get a navigation bar. Other pages are pushed; one of the same type on top is
            // replaced, so duplicates do not stack.
            if (page is Views.Basket.BasketPaymentView || page is WebviewView)
            {
                await navigation.Navigation.PushModalAsync(new CustomNavigationPage(page));
            }
            else if (navigation.CurrentPage.GetType() != page.GetType())
            {
                await navigation.PushAsync(page).ConfigureAwait(false);
            }
            else
            {
                var replaced = navigation.CurrentPage;
                // The new page is pushed before the old one is removed, so the stack keeps a
                // current page throughout and the transition starts from the old page.
                await navigation.PushAsync(page);
                navigation.Navigation.RemovePage(replaced);
            }
        }

        private Type GetPageTypeForViewModel(Type viewModelType)
        {
            // Throws KeyNotFoundException when the view model has no entry in the map.
            if (!_mappings.ContainsKey(viewModelType))
            {
                throw new KeyNotFoundException($"No map for ${viewModelType} was found on navigation mappings");
            }

            return _mappings[viewModelType];
        }

        private Page CreateAndBindPage<TParameter>(Type viewModelType, TParameter parameter)
        {
            Type pageType = GetPageTypeForViewModel(viewModelType);

            if (pageType == null)
            {
                throw new Exception($"Mapping type for {viewModelType} is not a page");
            }

            // Each navigation creates a new page through its public parameterless constructor. A
            // mapped type that is not a Page gives null here.
            Page page = Activator.CreateInstance(pageType) as Page;

            if (parameter != null)
            {
                // The view model comes from the container, so whether it is new or shared depends
                // on its registration there. Prepare always runs before the page is shown, and
                // InitialiseAsync runs afterwards.
                var viewModel = IoCProvider.Resolve(viewModelType) as ViewModelBase<TParameter>;
                viewModel.Prepare(parameter);
                page.BindingContext = viewModel;
            }
            else
            {
                var viewModel = IoCProvider.Resolve(viewModelType) as ViewModelBase;
                viewModel.Prepare();
                page.BindingContext = viewModel;
            }

            return page;
        }

        private void CreatePageViewModelMappings()
        {
            // Dictionary.Add throws on a duplicate key when the constructor runs, so each view
            // model may appear only once. A new screen needs its pair added here before it can be
            // navigated to.
            _mappings.Add(typeof(AccountViewModel), typeof(AccountView));
            _mappings.Add(typeof(AreYouSureViewModel), typeof(AreYouSureView));
            _mappings.Add(typeof(BasketViewModel), typeof(Views.Basket.BasketView));
            _mappings.Add(typeof(BasketAgreementsViewModel), typeof(Views.Basket.BasketAgreementsView));
            _mappings.Add(typeof(BasketCustomisationViewModel), typeof(Views.Basket.BasketCustomisationView));
            _mappings.Add(typeof(BasketNextOfKinViewModel), typeof(Views.Basket.BasketNextOfKinView));
            _mappings.Add(typeof(BasketCheckoutViewModel), typeof(Views.Basket.BasketCheckoutView));
            _mappings.Add(typeof(BasketDeliveryInformationViewModel), typeof(Views.Basket.BasketDeliveryInformationView));
            _mappings.Add(typeof(BasketBillingViewModel), typeof(Views.Basket.BasketBillingView));
            _mappings.Add(typeof(BasketRequirementsViewModel), typeof(Views.Basket.BasketRequirementsView));
            _mappings.Add(typeof(CataloguesViewModel), typeof(CataloguesView));
            _mappings.Add(typeof(ChangePinViewModel), typeof(ChangePinView));
            _mappings.Add(typeof(EventsViewModel), typeof(EventsView));
            _mappings.Add(typeof(EventLocationServicesViewModel), typeof(EventsView));
            _mappings.Add(typeof(EventDetailViewModel), typeof(EventDetailView));
            _mappings.Add(typeof(ElectionsViewModel), typeof(ElectionsView));
            _mappings.Add(typeof(ElectionBallotViewModel), typeof(ElectionBallotView));
            _mappings.Add(typeof(ElectionConfirmVoteViewModel), typeof(ElectionConfirmVoteView));
            _mappings.Add(typeof(ElectionManifestoViewModel), typeof(ElectionManifestoView));
            _mappings.Add(typeof(ElectionProfileViewModel), typeof(ElectionProfileView));
            _mappings.Add(typeof(ElectionPostViewModel), typeof(ElectionPostView));
            _mappings.Add(typeof(ElectionTermsViewModel), typeof(ElectionTermsView));
            _mappings.Add(typeof(HomeViewModel), typeof(HomeView));
            _mappings.Add(typeof(InstitutionSelectViewModel), typeof(InstitutionSelectView));
            _mappings.Add(typeof(InvitedViewModel), typeof(InvitedView));
            _mappings.Add(typeof(LoginViewModel), typeof(LoginView));
            _mappings.Add(typeof(MainViewModel), typeof(MainView));
            _mappings.Add(typeof(MembershipHistoryViewModel), typeof(MembershipHistoryView));
            _mappings.Add(typeof(MembershipSelectionViewModel), typeof(MembershipSelectionView));
            _mappings.Add(typeof(NewsViewModel), typeof(NewsView));
            _mappings.Add(typeof(NewsArticleViewModel), typeof(NewsArticleView));
            _mappings.Add(typeof(MessagePopupViewModel), typeof(MessagePopupView));
            _mappings.Add(typeof(OrganisationsViewModel), typeof(OrganisationsView));
            _mappings.Add(typeof(OrganisationDetailViewModel), typeof(OrganisationDetailView));
            _mappings.Add(typeof(BasketPaymentViewModel), typeof(Views.Basket.BasketPaymentView));
            _mappings.Add(typeof(ProductsViewModel), typeof(ProductsView));
            _mappings.Add(typeof(ProductDetailViewModel), typeof(ProductDetailView));
            _mappings.Add(typeof(PurchaseHistoryViewModel), typeof(PurchaseHistoryView));
            _mappings.Add(typeof(ReferendumViewModel), typeof(ReferendumView));
            _mappings.Add(typeof(ReferendumBallotViewModel), typeof(ReferendumBallotView));
            _mappings.Add(typeof(ReferendumConfirmViewModel), typeof(ReferendumConfirmView));
            _mappings.Add(typeof(QrCodeScanViewModel), typeof(QrCodeScanView));
            _mappings.Add(typeof(RequestInviteViewModel), typeof(RequestInviteView));
            _mappings.Add(typeof(StudentBarcodeViewModel), typeof(StudentBarcodeView));
            _mappings.Add(typeof(TicketSelectionViewModel), typeof(TicketSelectionView));
            _mappings.Add(typeof(TransactionDetailViewModel), typeof(TransactionDetailView));
            _mappings.Add(typeof(WebViewInternalViewModel), typeof(WebViewInternal));
            _mappings.Add(typeof(WebviewViewModel), typeof(WebviewView));
        }

        private void Instance_Popped(object sender, PopupNavigationEventArgs e)
        {
            // Clearing the flag lets the next back request pop a popup again.
            _IsPoppingPopup = false;
        }

        private void Instance_Popping(object sender, PopupNavigationEventArgs e)
        {
            _IsPoppingPopup = true;
        }
    }
}
