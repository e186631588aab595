/*
 * Declares the Refit HTTP contract for voting: listing elections, loading posts, motions, ballots,
 * candidates, profiles and manifestos, accepting terms and casting votes. Braced placeholders in
 * each route are filled from the method parameter of the same name, and parameters marked [Body]
 * become the request body.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;

namespace RalbeTra.Services.Api
{
    public interface IElectionApi
    {
        /// <summary>
        /// The entries in dynamicParams match no route placeholder, so Refit sends them as query
        /// string parameters on /voting/list.
        /// </summary>
        [Get("/voting/list")]
        Task<ApiResponse<IEnumerable<ElectionListItemDto>>> Elections(Dictionary<string, string> dynamicParams);

        [Get("/voting/election/{id}/posts")]
        Task<ApiResponse<ElectionItem>> GetElectionItem(int id);

        /// <summary>
        /// endpoint fills the first path segment, which in the other routes here is either election
        /// or referendum, so one method serves both kinds of terms.
        /// </summary>
        [Post("/voting/{endpoint}/{id}/terms")]
        Task<HttpResponseMessage> AcceptTerms(string endpoint, int id);

        [Get("/voting/election/{id}/{postId}/ballot")]
        Task<ApiResponse<ElectionBallot>> GetElectionBallot(int id, int postId);

        [Post("/voting/election/{id}/{postId}/ballot")]
        Task<ApiResponse<ElectionBallotResponse>> VoteForElectionPost(int id, int postId, [Body] ElectionVoteCard voteCard);

        [Get("/voting/election/{id}/{postId}/candidates")]
        Task<ApiResponse<ElectionBallot>> GetElectionCandidates(int id, int postId);

        [Get("/voting/election/{id}/profile")]
        Task<ApiResponse<ElectionProfile>> GetElectionProfile(int id);

        [Get("/voting/election/{id}/manifesto")]
        Task<ApiResponse<ElectionCandidateManifesto>> GetElectionCandidateManifesto(int id);

        [Post("/voting/election/{id}/profile")]
        Task<HttpResponseMessage> PostElectionProfile(int id, [Body] ElectionProfile profile);

        [Get("/voting/referendum/{id}/motions")]
        Task<ApiResponse<ReferendumItem>> GetReferendumItem(int id);

        [Get("/voting/referendum/{id}/{motionId}/ballot")]
        Task<ApiResponse<ReferendumMotionBallot>> GetReferendumMotionBallot(int id, int motionId);

        [Post("/voting/referendum/{id}/{motionId}/ballot")]
        Task<ApiResponse<ElectionBallotResponse>> VoteForReferendumPost(int id, int motionId, [Body] ReferendumVote selectedChoice);
    }
}
