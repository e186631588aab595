/*
 * Service layer over voting. It lists elections, loads election and referendum items, ballots,
 * profiles and manifestos, accepts terms and casts votes. AcceptElectionTerms and
 * PostElectionProfile return a string rather than a model.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentValidation;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using TinyIoC;

namespace RalbeTra.Services.Election
{
    public interface IElectionService
    {
        /// <summary>
        /// A single terms method covers both elections and referendums, and isReferendum tells the
        /// two apart.
        /// </summary>
        Task<string> AcceptElectionTerms(int id, bool isReferendum);
        Task<ElectionItem> ElectionItem(int id, bool forceRefresh = false);
        Task<IEnumerable<ElectionListItemDto>> Elections(Dictionary<string, string> parameters = null, bool forceRefresh = false);
        /// <summary>
        /// isBallot comes alongside id and postId. The API offers both a ballot route and a
        /// candidates route that return ElectionBallot.
        /// </summary>
        Task<ElectionBallot> GetElectionBallot(int id, int postId, bool isBallot);
        Task<ElectionCandidateManifesto> GetElectionCandidateManifesto(int id);
        Task<ElectionProfile> GetElectionProfile(int id);
        /// <summary>
        /// PostElectionProfile takes a list of SelfDefinition rather than a whole ElectionProfile.
        /// </summary>
        Task<string> PostElectionProfile(int id, List<SelfDefinition> definitions);
        Task<ElectionBallotResponse> VoteForElectionPost(int ballotId, int postId, ElectionVoteCard ballot);
        Task<ReferendumItem> ReferendumItem(int id, bool forceRefresh = false);
        Task<ReferendumMotionBallot> GetReferendumBallot(int id, int motionId);
        Task<ElectionBallotResponse> VoteForReferendumPost(int currentReferendumId, int motionId, ReferendumVote selectedChoice);
    }
}
