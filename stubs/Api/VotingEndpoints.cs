// Stand-in for the app's back-end server: IElectionApi, elections and referendums under /voting.
// The catalogue is data.json's "elections" section; terms accepted, self-definitions and votes are
// kept by the Store (Store.Voting.cs), which also holds the voting rules. Every refusal carries its
// text twice: as the HTTP reason phrase (the only text the app shows for a refused vote or ballot)
// and as a JSON body {success:false, message} (what the app shows for terms and profile errors).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    /// <summary>
    /// Registers the voting routes on a WebApplication and answers them from one shared Store. Each
    /// handler looks up the poll through Find, which returns null when the id belongs to the other
    /// type, so an election id sent to a referendum route gets the same 404 as an unknown id.
    /// Responses are built as anonymous objects, or for the two detail views as a Header dictionary
    /// to which posts or motions are then added. Status and polling fields come from
    /// Store.PollingState each time a request arrives. Vote casting, terms acceptance and saving
    /// self-definitions are left to Store methods, and their refusals become responses through
    /// Refuse and Frame.Refuse. The list is sorted by PollingOrder (open 0, pending 1, anything
    /// else 2), then by id, before it is paged.
    /// </summary>
    public static class VotingEndpoints
    {
        public const int ElectionContentType = 17;
        public const int ReferendumContentType = 40;

        public static void Map(WebApplication app, Store store)
        {
            // Reads and checks the "elections" section now, so bad data stops the server at start.
            _ = store.VotingElections;

            // GET /voting/list → [ElectionListItemDto]. Query: pageNumber (1-based; past the end []),
            // containsText (title, case-insensitive), menu parameters organisationId
            // (+ includeChildOrganisations=True) and type (0/Election, 1/Referendum); others ignored.
            // Open polls first, then pending, then closed.
            app.MapGet("/voting/list", (HttpContext ctx) =>
            {
                var q = ctx.Request;
                if (!q.TryQueryInt("pageNumber", out var page) || !q.TryQueryInt("organisationId", out var orgId))
                    return Refuse(400, "pageNumber and organisationId must be whole numbers");

                var items = store.VotingElections
                    .Containing(q.Query["containsText"].ToString().Trim(), e => e.Title)
                    .OfOrganisation(q, store, orgId, e => e.OrganisationId);

                var type = q.Query["type"].ToString().Trim();
                if (type.Length > 0)
                {
                    int? wanted = type.ToLowerInvariant() switch
                    {
                        "0" or "election" => Store.ElectionTypeElection,
                        "1" or "referendum" => Store.ElectionTypeReferendum,
                        _ => null,
                    };
                    if (wanted == null)
                        return Refuse(400, "type must be 0 (Election) or 1 (Referendum)");
                    items = items.Where(e => e.Type == wanted);
                }

                return Results.Json(items.OrderBy(e => PollingOrder(store.PollingState(e).PollingStatus)).ThenBy(e => e.Id)
                    .Page(page, store.Data.PageSize).Select(e => ListItem(ctx, store, e)).ToList());
            });

            // GET /voting/election/{id}/posts → ElectionItem for the signed-in member.
            app.MapGet("/voting/election/{id:int}/posts", (HttpContext ctx, int id) =>
            {
                var e = Find(store, id, Store.ElectionTypeElection);
                if (e == null)
                    return Refuse(404, "There is no such election");
                var memberId = ctx.Member().Id;
                var item = Header(ctx, store, e, memberId);
                item["posts"] = e.Posts.Select(p => new
                {
                    id = p.Id,
                    title = p.Title,
                    name = p.Title,
                    description = p.Description ?? string.Empty,
                    places = p.Places,
                    candidates = p.Candidates.Count,
                    voterStatus = VoterStatus(store, memberId, e, p),
                }).ToList();
                item["howToStandUrl"] = HowToStand(ctx, e);
                return Results.Json(item);
            }).RequireMember();

            // GET /voting/referendum/{id}/motions → ReferendumItem for the signed-in member.
            app.MapGet("/voting/referendum/{id:int}/motions", (HttpContext ctx, int id) =>
            {
                var e = Find(store, id, Store.ElectionTypeReferendum);
                if (e == null)
                    return Refuse(404, "There is no such referendum");
                var memberId = ctx.Member().Id;
                var item = Header(ctx, store, e, memberId);
                item["motions"] = e.Motions.Select(m => new
                {
                    id = m.Id,
                    title = m.Title,
                    description = m.Description ?? string.Empty,
                    voterStatus = VoterStatus(store, memberId, e, m),
                }).ToList();
                return Results.Json(item);
            }).RequireMember();

            // POST /voting/{election|referendum}/{id}/terms (no body): remembers the member's acceptance,
            // so termsRequireAcceptance is false for them from now on.
            app.MapPost("/voting/election/{id:int}/terms", (HttpContext ctx, int id) => AcceptTerms(ctx, store, id, Store.ElectionTypeElection)).RequireMember();
            app.MapPost("/voting/referendum/{id:int}/terms", (HttpContext ctx, int id) => AcceptTerms(ctx, store, id, Store.ElectionTypeReferendum)).RequireMember();
            // Any other segment: a 404 with a message (the app reads an empty error body as success).
            app.MapPost("/voting/{endpoint}/{id}/terms", (string endpoint, string id) =>
                Refuse(404, $"There is no {endpoint} {id} with terms to accept"));

            // GET /voting/election/{id}/profile → {helpText, selfDefinitions:[{id, name, isMember}]};
            // 404 for an election without a self-definition step.
            app.MapGet("/voting/election/{id:int}/profile", (HttpContext ctx, int id) =>
            {
                var e = Find(store, id, Store.ElectionTypeElection);
                if (e == null)
                    return Refuse(404, "There is no such election");
                if (e.Profile == null)
                    return Refuse(404, "This election has no profile");
                var chosen = store.SelfDefinitions(ctx.Member().Id, id);
                return Results.Json(new
                {
                    helpText = ctx.Expand(e.Profile.HelpText) ?? string.Empty,
                    selfDefinitions = (e.Profile.SelfDefinitions ?? new List<SelfDefinitionData>()).Select(d => new
                    {
                        id = d.Id,
                        name = ctx.Expand(d.Name),
                        isMember = chosen.Contains(d.Id),
                    }).ToList(),
                });
            }).RequireMember();

            // POST /voting/election/{id}/profile {HelpText, SelfDefinitions:[{Id, Name, IsMember}]}: stores
            // the ids with IsMember true as the member's self-definitions (replacing earlier ones).
            app.MapPost("/voting/election/{id:int}/profile", async (HttpContext ctx, int id) =>
            {
                var e = Find(store, id, Store.ElectionTypeElection);
                if (e == null)
                    return Refuse(404, "There is no such election");
                if (e.Profile == null)
                    return Refuse(404, "This election has no profile");
                var body = await ctx.Request.ReadBody<ProfileBody>();
                if (body?.SelfDefinitions == null)
                    return Refuse(400, "The profile could not be read. Please try again.");
                var error = store.SaveSelfDefinitions(ctx.Member().Id, id, body.SelfDefinitions.Where(d => d != null && d.IsMember).Select(d => d.Id));
                return error != null
                    ? Refuse(400, error)
                    : Results.Json(new { success = true, message = "Your profile has been saved." });
            }).RequireMember();

            // GET /voting/election/{candidateId}/manifesto → {id, name, manifesto{image, slogan, text}, post{name}, slate{name}}.
            app.MapGet("/voting/election/{candidateId:int}/manifesto", (HttpContext ctx, int candidateId) =>
            {
                var (_, post, c) = store.FindCandidate(candidateId);
                if (c == null)
                    return Refuse(404, "There is no such candidate");
                if (!c.HasManifesto)
                    return Refuse(404, $"{c.Name} has not published a manifesto");
                return Results.Json(new
                {
                    id = c.Id,
                    name = c.Name,
                    manifesto = new
                    {
                        image = c.Manifesto.Image ?? c.ImageUrl,
                        slogan = c.Manifesto.Slogan ?? c.Slogan ?? string.Empty,
                        text = ctx.Expand(c.Manifesto.Text),
                    },
                    post = new { id = post.Id, name = post.Title, title = post.Title },
                    slate = Slate(c),
                });
            });

            // The manifesto as a web page, for elections whose manifestoOptions.viewOption is 1 (WebView).
            app.MapGet("/pages/manifesto/{candidateId:int}", (HttpContext ctx, int candidateId) =>
            {
                var (_, post, c) = store.FindCandidate(candidateId);
                if (c == null || !c.HasManifesto)
                    return ctx.HtmlPage("Manifesto not found", "<p>There is no manifesto for this candidate.</p>", StatusCodes.Status404NotFound);
                var body = $"<p><strong>Candidate for {WebUtility.HtmlEncode(post.Title)}</strong></p>" +
                           (string.IsNullOrEmpty(Slate(c).Name) ? string.Empty : $"<p>{WebUtility.HtmlEncode(Slate(c).Name)}</p>") +
                           $"<p><em>{WebUtility.HtmlEncode(c.Manifesto.Slogan ?? c.Slogan ?? string.Empty)}</em></p>" + c.Manifesto.Text;
                return ctx.HtmlPage(c.Name, body);
            });

            // GET /voting/election/{id}/{postId}/ballot and /candidates → ElectionBallot (id = the post id).
            app.MapGet("/voting/election/{id:int}/{postId:int}/ballot", (HttpContext ctx, int id, int postId) => Ballot(ctx, store, id, postId, true));
            app.MapGet("/voting/election/{id:int}/{postId:int}/candidates", (HttpContext ctx, int id, int postId) => Ballot(ctx, store, id, postId, false));

            // POST /voting/election/{id}/{postId}/ballot {Preferences:[{CandidateId, Preference}]} → {nextId, status}.
            app.MapPost("/voting/election/{id:int}/{postId:int}/ballot", async (HttpContext ctx, int id, int postId) =>
            {
                var card = await ctx.Request.ReadBody<VoteCardBody>();
                var prefs = card?.Preferences?.Select(p => p == null ? (0, 0) : (p.CandidateId, p.Preference)).ToList();
                var refusal = store.CastElectionVote(ctx.Member().Id, id, postId, prefs, out var nextId, out var status);
                return refusal != null ? Refuse(refusal) : Results.Json(new { nextId, status });
            }).RequireMember();

            // GET /voting/referendum/{id}/{motionId}/ballot → {id, title, description, rubric, choices:[{code, choice, argument}]}.
            app.MapGet("/voting/referendum/{id:int}/{motionId:int}/ballot", (HttpContext ctx, int id, int motionId) =>
            {
                var e = Find(store, id, Store.ElectionTypeReferendum);
                if (e == null)
                    return Refuse(404, "There is no such referendum");
                var m = e.Motions.FirstOrDefault(x => x.Id == motionId);
                if (m == null)
                    return Refuse(404, "There is no such motion in this referendum");
                return Results.Json(new
                {
                    id = m.Id,
                    title = m.Title,
                    description = ctx.Expand(m.Description) ?? string.Empty,
                    rubric = ctx.Expand(m.Rubric) ?? string.Empty,
                    choices = m.Choices.Select(c => new { code = c.Code, choice = c.Choice, argument = ctx.Expand(c.Argument) ?? string.Empty }).ToList(),
                });
            });

            // POST /voting/referendum/{id}/{motionId}/ballot {Choice:{Code}} → {nextId, status}.
            app.MapPost("/voting/referendum/{id:int}/{motionId:int}/ballot", async (HttpContext ctx, int id, int motionId) =>
            {
                var vote = await ctx.Request.ReadBody<ReferendumVoteBody>();
                var refusal = store.CastReferendumVote(ctx.Member().Id, id, motionId, vote?.Choice?.Code, out var nextId, out var status);
                return refusal != null ? Refuse(refusal) : Results.Json(new { nextId, status });
            }).RequireMember();
        }

        // ------------------------------------------------------------------ shapes

        static int PollingOrder(int pollingStatus) => pollingStatus switch
        {
            Store.PollingOpen => 0,
            Store.PollingPending => 1,
            _ => 2,
        };

        static VotingElectionData Find(Store store, int id, int type)
        {
            var e = store.FindVoting(id);
            return e != null && e.Type == type ? e : null;
        }

        static object Polling(Store store, VotingElectionData e) => new
        {
            starts = e.Polling.Starts,
            ends = e.Polling.Ends,
            status = store.PollingState(e).PollingStatus,
        };

        static object Status(Store store, VotingElectionData e)
        {
            var (_, value, message) = store.PollingState(e);
            return new { value, message = message ?? string.Empty };
        }

        static object ContentType(VotingElectionData e) => new
        {
            id = e.ContentType != 0 ? e.ContentType : e.Type == Store.ElectionTypeReferendum ? ReferendumContentType : ElectionContentType,
            name = e.Type == Store.ElectionTypeReferendum ? "Referendum" : "Election",
        };

        static object ListItem(HttpContext ctx, Store store, VotingElectionData e) => new
        {
            id = e.Id,
            contentType = ContentType(e),
            title = e.Title,
            description = e.Description ?? string.Empty,
            imageUrl = e.ImageUrl,
            organisationId = e.OrganisationId,
            organisationName = store.FindOrganisation(e.OrganisationId)?.Name ?? string.Empty,
            statusMessage = store.PollingState(e).Message ?? string.Empty,
            type = e.Type,
            statusValue = store.PollingState(e).StatusValue,
            status = Status(store, e),
            polling = Polling(store, e),
        };

        /// <summary>What ElectionItem and ReferendumItem share.</summary>
        static Dictionary<string, object> Header(HttpContext ctx, Store store, VotingElectionData e, int memberId) => new Dictionary<string, object>
        {
            ["id"] = e.Id,
            ["contentType"] = ContentType(e),
            ["title"] = e.Title,
            ["description"] = e.Description ?? string.Empty,
            ["imageUrl"] = e.ImageUrl,
            ["organisationId"] = e.OrganisationId,
            ["organisationName"] = store.FindOrganisation(e.OrganisationId)?.Name ?? string.Empty,
            ["statusMessage"] = store.PollingState(e).Message ?? string.Empty,
            ["polling"] = Polling(store, e),
            ["status"] = Status(store, e),
            ["terms"] = new { text = ctx.Expand(e.Terms) ?? string.Empty },
            ["termsRequireAcceptance"] = store.TermsRequireAcceptance(memberId, e),
            ["votingCompletionMessage"] = ctx.Expand(e.VotingCompletionMessage) ?? string.Empty,
        };

        static string HowToStand(HttpContext ctx, VotingElectionData e) =>
            ctx.Expand(string.IsNullOrEmpty(e.HowToStandUrl) ? "{base}/pages/how-to-stand?instance={theme}" : e.HowToStandUrl);

        static object VoterStatus(Store store, int memberId, VotingElectionData e, IVotingBallotData ballot)
        {
            var (status, description, voteDate) = store.VoterStatus(memberId, e, ballot);
            return new { status, description, voteDate };
        }

        /// <summary>Never null: an independent candidate has a slate with an empty name.</summary>
        static SlateOut Slate(VotingCandidateData c) => new SlateOut { Id = c.Slate?.Id ?? 0, Name = c.Slate?.Name ?? string.Empty };

        static IResult Ballot(HttpContext ctx, Store store, int id, int postId, bool isBallot)
        {
            var e = Find(store, id, Store.ElectionTypeElection);
            if (e == null)
                return Refuse(404, "There is no such election");
            var post = e.Posts.FirstOrDefault(p => p.Id == postId);
            if (post == null)
                return Refuse(404, "There is no such post in this election");

            var rubric = ctx.Expand(post.Rubric);
            if (string.IsNullOrEmpty(rubric))
                rubric = post.BallotType == Store.BallotFptp ? "Choose one candidate." : $"Rank up to {post.Places} candidates in order of preference.";
            return Results.Json(new
            {
                id = post.Id,
                title = post.Title,
                description = ctx.Expand(post.Description) ?? string.Empty,
                rubric = isBallot ? rubric
                    : post.Candidates.Count == 0 ? $"Nobody has stood for {post.Title} yet."
                    : $"The candidates standing for {post.Title}.",
                abstentionConfirmationText = ctx.Expand(post.AbstentionConfirmationText ?? e.AbstentionConfirmationText) ??
                                             "You have not chosen any candidate. Do you want to abstain?",
                ballotType = post.BallotType,
                places = post.Places,
                manifestoOptions = new { hasManifesto = post.Candidates.Any(c => c.HasManifesto), viewOption = e.ManifestoView },
                candidates = post.Candidates.Select(c => new
                {
                    id = c.Id,
                    name = c.Name,
                    slogan = c.Slogan ?? string.Empty,
                    imageUrl = c.ImageUrl,
                    hasManifesto = c.HasManifesto,
                    manifestoUrl = c.HasManifesto ? ctx.BaseUrl() + "/pages/manifesto/" + c.Id : null,
                    slate = Slate(c),
                    isRon = c.IsRon,
                }).ToList(),
            });
        }

        static IResult AcceptTerms(HttpContext ctx, Store store, int id, int type)
        {
            var e = Find(store, id, type);
            if (e == null)
                return Refuse(404, type == Store.ElectionTypeReferendum ? "There is no such referendum" : "There is no such election");
            store.AcceptTerms(ctx.Member().Id, id);
            return Results.Json(new { success = true, message = "Thank you for accepting the terms." });
        }

        // ------------------------------------------------------------------ refusals

        static IResult Refuse(VoteRefusal r) => Refuse(r.StatusCode, r.Reason);

        static IResult Refuse(int statusCode, string reason) => Frame.Refuse(statusCode, reason);

        // ------------------------------------------------------------------ request bodies (PascalCase from the app)

        sealed class SlateOut
        {
            public int Id { get; set; }
            public string Name { get; set; }
        }

        sealed class ProfileBody
        {
            public string HelpText { get; set; }
            public List<SelfDefinitionBody> SelfDefinitions { get; set; }
        }

        sealed class SelfDefinitionBody
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public bool IsMember { get; set; }
        }

        sealed class VoteCardBody
        {
            public List<PreferenceBody> Preferences { get; set; }
        }

        sealed class PreferenceBody
        {
            public int CandidateId { get; set; }
            public int Preference { get; set; }
        }

        sealed class ReferendumVoteBody
        {
            public ChoiceBody Choice { get; set; }
        }

        sealed class ChoiceBody
        {
            public string Code { get; set; }
        }
    }
}
