/*
 * Wraps the election and referendum endpoints of the injected API service: listings, detail items,
 * ballots, profiles, manifestos and vote submission. Reads follow one rule: success returns the
 * body, a 404 returns null, and other failures rethrow the API error. Ballot fetches and votes
 * instead throw a new exception carrying the HTTP reason phrase, and the vote calls never return
 * null. Term acceptance and profile posting return a string: empty on success, otherwise the
 * message read from the JSON error body.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Refit;
using RalbeTra.Models;
using RalbeTra.Services.Api;

namespace RalbeTra.Services.Election
{
    public class ElectionService : IElectionService
    {
        private readonly IApiService apiService;

        public ElectionService(IApiService apiService)
        {
            this.apiService = apiService;
        }

        public async Task<IEnumerable<ElectionListItemDto>> Elections(Dictionary<string, string> parameters = null, bool forceRefresh = false)
        {
            var apiContent = await apiService.Api.Elections(parameters).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        public async Task<ElectionItem> ElectionItem(int id, bool forceRefresh = false)
        {
            var apiContent = await apiService.Api.GetElectionItem(id).ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// isReferendum chooses the endpoint segment: true sends "referendum" and false sends
        /// "election", with the same id. No failing status throws here; an empty string means
        /// acceptance, and any other value is the server's message.
        /// </summary>
        public async Task<string> AcceptElectionTerms(int id, bool isReferendum)
        {
            var endpoint = isReferendum ? "referendum" : "election";
            var apiContent = await apiService.Api.AcceptTerms(endpoint, id).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return string.Empty;
            }
            else
            {
                // The error body is read as text and parsed as an ErrorMessage. If parsing yields
                // null, a fresh ErrorMessage is used so that reading Message does not throw.
                var content = await apiContent.Content.ReadAsStringAsync();
                var message = JsonConvert.DeserializeObject<ErrorMessage>(content) ?? new ErrorMessage();
                return message.Message;
            }
        }

        /// <summary>
        /// isBallot chooses between the ballot and the candidate list for the same id and postId.
        /// Both return an ElectionBallot, so the rest of the method is shared.
        /// </summary>
        public async Task<ElectionBallot> GetElectionBallot(int id, int postId, bool isBallot)
        {
            ApiResponse<ElectionBallot> apiContent;

            if (isBallot)
            {
                apiContent = await apiService.Api.GetElectionBallot(id, postId).ConfigureAwait(false);
            }
            else
            {
                apiContent = await apiService.Api.GetElectionCandidates(id, postId).ConfigureAwait(false);
            }

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }

            if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            // Failures other than a 404 throw a new exception built from the reason phrase, so the
            // response body is not carried along.
            throw new System.Exception(apiContent.ReasonPhrase);
        }

        /// <summary>
        /// The definitions list is wrapped in an ElectionProfile and posted for the given id. The
        /// result follows the same rule as AcceptElectionTerms: empty on success, otherwise the
        /// message from the error body.
        /// </summary>
        public async Task<string> PostElectionProfile(int id, List<SelfDefinition> definitions)
        {
            var request = new ElectionProfile
            {
                SelfDefinitions = definitions
            };

            var apiContent = await apiService.Api.PostElectionProfile(id, request).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return string.Empty;
            }
            else
            {
                var content = await apiContent.Content.ReadAsStringAsync();
                var message = JsonConvert.DeserializeObject<ErrorMessage>(content) ?? new ErrorMessage();
                return message.Message;
            }
        }

        /// <summary>
        /// A 404 returns null, which keeps a missing profile distinct from other failures, which
        /// throw.
        /// </summary>
        public async Task<ElectionProfile> GetElectionProfile(int id)
        {
            var apiContent = await apiService.Api.GetElectionProfile(id).ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        public async Task<ElectionCandidateManifesto> GetElectionCandidateManifesto(int id)
        {
            var apiContent = await apiService.Api.GetElectionCandidateManifesto(id).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Every failing status, 404 included, throws an exception carrying the reason phrase. A
        /// returned value is therefore always a success response's body.
        /// </summary>
        public async Task<ElectionBallotResponse> VoteForElectionPost(int ballotId, int postId, ElectionVoteCard voteCard)
        {
            var apiContent = await apiService.Api.VoteForElectionPost(ballotId, postId, voteCard).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                throw new System.Exception(apiContent?.ReasonPhrase);
            }
        }

        public async Task<ReferendumItem> ReferendumItem(int id, bool forceRefresh = false)
        {
            var apiContent = await apiService.Api.GetReferendumItem(id).ConfigureAwait(false);
            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// motionId selects a motion within referendum id. A 404 returns null, and other failures
        /// rethrow.
        /// </summary>
        public async Task<ReferendumMotionBallot> GetReferendumBallot(int id, int motionId)
        {
            var apiContent = await apiService.Api.GetReferendumMotionBallot(id, motionId).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else
            {
                if (apiContent.StatusCode == HttpStatusCode.NotFound)
                {
                    return null;
                }

                throw apiContent.Error;
            }
        }

        /// <summary>
        /// Like VoteForElectionPost, a failure of any status throws with the reason phrase, and
        /// success returns the body.
        /// </summary>
        public async Task<ElectionBallotResponse> VoteForReferendumPost(int currentReferendumId, int motionId, ReferendumVote selectedChoice)
        {
            var apiContent = await apiService.Api.VoteForReferendumPost(currentReferendumId, motionId, selectedChoice).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent.Content;
            }
            else
            {
                throw new System.Exception(apiContent?.ReasonPhrase);
            }
        }
    }
}
