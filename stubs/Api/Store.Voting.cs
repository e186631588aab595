// Stand-in for the app's back-end server: elections and referendums (IElectionApi). The catalogue
// (elections, posts, candidates, motions, terms, profiles) comes from data.json's "elections"
// section; what members do (terms accepted, self-definitions, votes) is kept here in memory under the
// Store's `gate` lock. The rules the app leaves to the server live here: eligibility per post or
// motion (member id lists), one vote per member per post or motion, polls open, and the ballot
// paper's preferences (count against places, one choice for FPTP, unique candidates, ranks 1..n).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Api
{
    public sealed partial class Store
    {
        // Numbers as the app's enums have them (RalbeTra.Enumerations, ElectionEnum.cs).
        public const int ElectionTypeElection = 0;
        public const int ElectionTypeReferendum = 1;
        public const int StatusPollingOpen = 7;
        public const int StatusPollingClosed = 11;
        public const int PollingOpen = 0;
        public const int PollingPending = 1;
        public const int PollingClosed = 2;
        public const int VoterEligible = 1;
        public const int VoterNotEligible = 2;
        public const int VoterAlreadyVoted = 3;
        public const int BallotFptp = 1;

        List<VotingElectionData> votingElections;
        readonly HashSet<(int ElectionId, int MemberId)> termsAccepted = new HashSet<(int, int)>();
        readonly Dictionary<(int ElectionId, int MemberId), SortedSet<int>> selfDefinitions = new Dictionary<(int, int), SortedSet<int>>();
        readonly Dictionary<(int ElectionId, int BallotId, int MemberId), VoteRecord> votes = new Dictionary<(int, int, int), VoteRecord>();

        // ------------------------------------------------------------------ catalogue

        /// <summary>
        /// Every election and referendum of data.json's "elections" section with its posts or motions
        /// (read and checked once: ids of elections, posts, motions and candidates must be unique).
        /// </summary>
        public IReadOnlyList<VotingElectionData> VotingElections
        {
            get
            {
                lock (gate)
                {
                    if (votingElections == null)
                        LoadVoting();
                    return votingElections;
                }
            }
        }

        void LoadVoting()
        {
            var list = ReadSection<List<VotingElectionData>>("elections") ?? new List<VotingElectionData>();
            var electionIds = new HashSet<int>();
            var ballotIds = new HashSet<int>();
            var candidateIds = new HashSet<int>();
            foreach (var e in list)
            {
                e.Posts ??= new List<VotingPostData>();
                e.Motions ??= new List<VotingMotionData>();
                e.Status ??= new ElectionStatusData();
                e.Polling ??= new PollingData();
                if (!electionIds.Add(e.Id))
                    throw new InvalidDataException($"data.json: election id {e.Id} appears twice");
                foreach (var p in e.Posts)
                {
                    p.Candidates ??= new List<VotingCandidateData>();
                    if (!ballotIds.Add(p.Id))
                        throw new InvalidDataException($"data.json: post/motion id {p.Id} appears twice");
                    if (p.Places < 1)
                        throw new InvalidDataException($"data.json: post {p.Id} needs at least one place");
                    foreach (var c in p.Candidates)
                    {
                        if (!candidateIds.Add(c.Id))
                            throw new InvalidDataException($"data.json: candidate id {c.Id} appears twice (candidate ids are unique across elections)");
                    }

                    foreach (var memberId in p.VotedMemberIds ?? new List<int>())
                        votes[(e.Id, p.Id, memberId)] = new VoteRecord { ElectionId = e.Id, BallotId = p.Id, MemberId = memberId, Seeded = true, Abstained = true, Cast = e.Polling.Starts };
                }

                foreach (var m in e.Motions)
                {
                    m.Choices ??= new List<VotingChoiceData>();
                    if (!ballotIds.Add(m.Id))
                        throw new InvalidDataException($"data.json: post/motion id {m.Id} appears twice");
                    foreach (var memberId in m.VotedMemberIds ?? new List<int>())
                        votes[(e.Id, m.Id, memberId)] = new VoteRecord { ElectionId = e.Id, BallotId = m.Id, MemberId = memberId, Seeded = true, Cast = e.Polling.Starts };
                }
            }

            votingElections = list;
        }

        /// <summary>The election or referendum with this id (posts, motions, terms...), or null.</summary>
        public VotingElectionData FindVoting(int id) => VotingElections.FirstOrDefault(e => e.Id == id);

        /// <summary>The candidate with this id (unique across elections) with its election and post; nulls if none.</summary>
        public (VotingElectionData Election, VotingPostData Post, VotingCandidateData Candidate) FindCandidate(int candidateId)
        {
            foreach (var e in VotingElections)
            foreach (var p in e.Posts)
            {
                var c = p.Candidates.FirstOrDefault(x => x.Id == candidateId);
                if (c != null)
                    return (e, p, c);
            }

            return (null, null, null);
        }

        // ------------------------------------------------------------------ polls

        /// <summary>The election's polling status, status value and message, as data.json has them.</summary>
        public (int PollingStatus, int StatusValue, string Message) PollingState(VotingElectionData e) =>
            (e.Polling.Status, e.Status.Value, e.Status.Message ?? string.Empty);

        /// <summary>Null when votes are taken now, else the reason (as the user reads it).</summary>
        public string PollsRefusal(VotingElectionData e)
        {
            var (polling, value, _) = PollingState(e);
            if (polling == PollingOpen && value == StatusPollingOpen)
                return null;
            if (polling == PollingClosed || value == StatusPollingClosed)
                return "The polls have closed for this " + Noun(e);
            return "Voting has not opened yet for this " + Noun(e);
        }

        static string Noun(VotingElectionData e) => e.Type == ElectionTypeReferendum ? "referendum" : "election";

        // ------------------------------------------------------------------ eligibility and status

        /// <summary>A post or motion is open to every member unless it lists eligibleMemberIds.</summary>
        public static bool IsEligible(IVotingBallotData ballot, int memberId) =>
            ballot.EligibleMemberIds == null || ballot.EligibleMemberIds.Contains(memberId);

        public bool HasVoted(int memberId, int electionId, int postOrMotionId)
        {
            lock (gate)
            {
                _ = VotingElections;
                return votes.ContainsKey((electionId, postOrMotionId, memberId));
            }
        }

        /// <summary>The member's vote on a post or motion, or null.</summary>
        public VoteRecord GetVote(int memberId, int electionId, int postOrMotionId)
        {
            lock (gate)
            {
                _ = VotingElections;
                return votes.TryGetValue((electionId, postOrMotionId, memberId), out var v) ? v.Copy() : null;
            }
        }

        /// <summary>Every vote recorded so far (seeded ones from data.json included), oldest first.</summary>
        public IReadOnlyList<VoteRecord> Votes
        {
            get
            {
                lock (gate)
                {
                    _ = VotingElections;
                    return votes.Values.OrderBy(v => v.Cast).ThenBy(v => v.BallotId).Select(v => v.Copy()).ToArray();
                }
            }
        }

        /// <summary>VoterStatusType number (1 Eligible, 2 NotEligible, 3 AlreadyVoted) and its description.</summary>
        public (int Status, string Description, DateTime? VoteDate) VoterStatus(int memberId, VotingElectionData e, IVotingBallotData ballot)
        {
            var vote = GetVote(memberId, e.Id, ballot.Id);
            if (vote != null)
                return (VoterAlreadyVoted, vote.Abstained && !vote.Seeded ? "You abstained" : "You have voted", vote.Cast);
            if (!IsEligible(ballot, memberId))
                return (VoterNotEligible, "You are not eligible to vote for this " + (e.Type == ElectionTypeReferendum ? "motion" : "post"), null);

            var (polling, value, _) = PollingState(e);
            if (polling == PollingOpen && value == StatusPollingOpen)
                return (VoterEligible, "You can vote", null);
            if (polling == PollingClosed || value == StatusPollingClosed)
                return (VoterEligible, "The polls have closed", null);
            return (VoterEligible, "Voting opens on " + e.Polling.Starts.ToString("d MMMM yyyy", CultureInfo.InvariantCulture), null);
        }

        // ------------------------------------------------------------------ terms and profile

        public bool HasAcceptedTerms(int memberId, int electionId)
        {
            lock (gate)
            {
                return termsAccepted.Contains((electionId, memberId));
            }
        }

        /// <summary>Remembers that the member accepted the terms of this election or referendum.</summary>
        public void AcceptTerms(int memberId, int electionId)
        {
            bool added;
            lock (gate)
            {
                added = termsAccepted.Add((electionId, memberId));
            }

            if (added)
                Log($"terms accepted: member {memberId}, {Noun(FindVoting(electionId))} {electionId}");
        }

        /// <summary>True while the member still has to accept the terms (the election requires it and they have not).</summary>
        public bool TermsRequireAcceptance(int memberId, VotingElectionData e) =>
            e.TermsRequireAcceptance && !HasAcceptedTerms(memberId, e.Id);

        /// <summary>The ids of the self-definitions the member chose for this election (empty if none).</summary>
        public IReadOnlyList<int> SelfDefinitions(int memberId, int electionId)
        {
            lock (gate)
            {
                return selfDefinitions.TryGetValue((electionId, memberId), out var s) ? s.ToArray() : Array.Empty<int>();
            }
        }

        /// <summary>Stores the member's self-definitions (ids of the election's profile); null or an error message.</summary>
        public string SaveSelfDefinitions(int memberId, int electionId, IEnumerable<int> chosenIds)
        {
            var e = FindVoting(electionId);
            if (e?.Profile == null)
                return "This election has no profile to fill in.";
            var known = (e.Profile.SelfDefinitions ?? new List<SelfDefinitionData>()).ToDictionary(d => d.Id);
            var chosen = new SortedSet<int>(chosenIds ?? Array.Empty<int>());
            var unknown = chosen.Where(id => !known.ContainsKey(id)).ToList();
            if (unknown.Count > 0)
                return $"There is no self-definition with id {string.Join(", ", unknown)} in this election.";

            lock (gate)
            {
                selfDefinitions[(electionId, memberId)] = chosen;
            }

            Log($"profile saved: member {memberId}, election {electionId}: " +
                (chosen.Count == 0 ? "none" : string.Join(", ", chosen.Select(id => known[id].Name))));
            return null;
        }

        // ------------------------------------------------------------------ votes

        /// <summary>
        /// Casts the member's vote on an election post: checks the election and post, the polls,
        /// eligibility, terms, one vote per member per post, and the preferences (no more than the
        /// post's places, exactly one choice or none for FPTP, candidates of this post each once,
        /// preferences 1..n). An empty list is an abstention. On success returns null and the next
        /// post this member may still vote on (or null); otherwise the refusal (HTTP status, reason).
        /// </summary>
        public VoteRefusal CastElectionVote(int memberId, int electionId, int postId, IReadOnlyList<(int CandidateId, int Preference)> preferences, out int? nextId, out string status)
        {
            nextId = null;
            status = null;
            var e = FindVoting(electionId);
            if (e == null || e.Type != ElectionTypeElection)
                return new VoteRefusal(404, "There is no such election");
            var post = e.Posts.FirstOrDefault(p => p.Id == postId);
            if (post == null)
                return new VoteRefusal(404, "There is no such post in this election");
            var closed = PollsRefusal(e);
            if (closed != null)
                return new VoteRefusal(403, closed);
            if (!IsEligible(post, memberId))
                return new VoteRefusal(403, "You are not eligible to vote for " + post.Title);
            if (TermsRequireAcceptance(memberId, e))
                return new VoteRefusal(403, "Please accept the terms of this election before voting");
            if (HasVoted(memberId, electionId, postId))
                return new VoteRefusal(409, "You have already voted for " + post.Title);
            if (preferences == null)
                return new VoteRefusal(400, "The ballot paper could not be read");

            var prefs = preferences.ToList();
            if (post.BallotType == BallotFptp && prefs.Count > 1)
                return new VoteRefusal(400, "You can choose only one candidate for " + post.Title);
            if (prefs.Count > post.Places)
                return new VoteRefusal(400, $"You can choose at most {post.Places} {(post.Places == 1 ? "candidate" : "candidates")} for {post.Title}");
            foreach (var p in prefs)
            {
                if (post.Candidates.All(c => c.Id != p.CandidateId))
                    return new VoteRefusal(400, $"Candidate {p.CandidateId} is not standing for {post.Title}");
            }

            if (prefs.Select(p => p.CandidateId).Distinct().Count() != prefs.Count)
                return new VoteRefusal(400, "Each candidate can be chosen only once");
            if (!prefs.Select(p => p.Preference).OrderBy(x => x).SequenceEqual(Enumerable.Range(1, prefs.Count)))
                return new VoteRefusal(400, $"Preferences must be numbered 1 to {prefs.Count}");

            var record = new VoteRecord
            {
                ElectionId = electionId,
                BallotId = postId,
                MemberId = memberId,
                Abstained = prefs.Count == 0,
                Preferences = prefs.OrderBy(p => p.Preference).Select(p => new VotePreference { CandidateId = p.CandidateId, Preference = p.Preference }).ToList(),
                Cast = DateTime.Now,
            };
            lock (gate)
            {
                if (!votes.TryAdd((electionId, postId, memberId), record))
                    return new VoteRefusal(409, "You have already voted for " + post.Title);
            }

            Log($"vote: member {memberId}, election {electionId}, post {postId}: " + (record.Abstained
                ? "abstained"
                : string.Join(", ", record.Preferences.Select(p => $"{p.Preference}. {post.Candidates.First(c => c.Id == p.CandidateId).Name} ({p.CandidateId})"))));
            nextId = e.Posts.FirstOrDefault(p => IsEligible(p, memberId) && !HasVoted(memberId, electionId, p.Id))?.Id;
            status = record.Abstained
                ? $"Your abstention for {post.Title} has been recorded."
                : $"Your vote for {post.Title} has been recorded.";
            return null;
        }

        /// <summary>
        /// Casts the member's vote on a referendum motion (choice by code, case-insensitive), with the
        /// same rules as CastElectionVote. On success returns null and the next motion still open to
        /// this member (or null).
        /// </summary>
        public VoteRefusal CastReferendumVote(int memberId, int referendumId, int motionId, string code, out int? nextId, out string status)
        {
            nextId = null;
            status = null;
            var e = FindVoting(referendumId);
            if (e == null || e.Type != ElectionTypeReferendum)
                return new VoteRefusal(404, "There is no such referendum");
            var motion = e.Motions.FirstOrDefault(m => m.Id == motionId);
            if (motion == null)
                return new VoteRefusal(404, "There is no such motion in this referendum");
            var closed = PollsRefusal(e);
            if (closed != null)
                return new VoteRefusal(403, closed);
            if (!IsEligible(motion, memberId))
                return new VoteRefusal(403, "You are not eligible to vote on " + motion.Title);
            if (TermsRequireAcceptance(memberId, e))
                return new VoteRefusal(403, "Please accept the terms of this referendum before voting");
            if (HasVoted(memberId, referendumId, motionId))
                return new VoteRefusal(409, "You have already voted on " + motion.Title);
            if (string.IsNullOrWhiteSpace(code))
                return new VoteRefusal(400, "Please choose one option");
            var choice = motion.Choices.FirstOrDefault(c => string.Equals(c.Code, code.Trim(), StringComparison.OrdinalIgnoreCase));
            if (choice == null)
                return new VoteRefusal(400, $"'{code.Trim()}' is not an option on this motion");

            var record = new VoteRecord
            {
                ElectionId = referendumId,
                BallotId = motionId,
                MemberId = memberId,
                ChoiceCode = choice.Code,
                Cast = DateTime.Now,
            };
            lock (gate)
            {
                if (!votes.TryAdd((referendumId, motionId, memberId), record))
                    return new VoteRefusal(409, "You have already voted on " + motion.Title);
            }

            Log($"vote: member {memberId}, referendum {referendumId}, motion {motionId}: {choice.Choice} ({choice.Code})");
            nextId = e.Motions.FirstOrDefault(m => IsEligible(m, memberId) && !HasVoted(memberId, referendumId, m.Id))?.Id;
            status = $"Your vote on {motion.Title} has been recorded.";
            return null;
        }
    }

    /// <summary>Why a vote was refused: the HTTP status and the reason phrase the user reads.</summary>
    public sealed class VoteRefusal
    {
        public VoteRefusal(int statusCode, string reason)
        {
            StatusCode = statusCode;
            Reason = reason;
        }

        public int StatusCode { get; }
        public string Reason { get; }

        public override string ToString() => $"{StatusCode} {Reason}";
    }

    /// <summary>A vote on an election post (preferences; none = abstention) or a referendum motion (ChoiceCode).</summary>
    public sealed class VoteRecord
    {
        public int ElectionId { get; set; }

        /// <summary>The post id (election) or motion id (referendum).</summary>
        public int BallotId { get; set; }

        public int MemberId { get; set; }
        public bool Abstained { get; set; }
        public List<VotePreference> Preferences { get; set; } = new List<VotePreference>();

        /// <summary>Referendums: the chosen code ("Y", "N").</summary>
        public string ChoiceCode { get; set; }

        public DateTime Cast { get; set; }

        /// <summary>Recorded from data.json (votedMemberIds), not cast through the API.</summary>
        public bool Seeded { get; set; }

        public VoteRecord Copy()
        {
            var c = (VoteRecord)MemberwiseClone();
            c.Preferences = Preferences.Select(p => new VotePreference { CandidateId = p.CandidateId, Preference = p.Preference }).ToList();
            return c;
        }
    }

    public sealed class VotePreference
    {
        public int CandidateId { get; set; }
        public int Preference { get; set; }
    }

    // ---------------------------------------------------------------------- data.json "elections"

    /// <summary>An entry of data.json's "elections" section as the voting endpoints read it.</summary>
    public sealed class VotingElectionData
    {
        public int Id { get; set; }

        /// <summary>0 Election, 1 Referendum.</summary>
        public int Type { get; set; }

        public int ContentType { get; set; } = 17;
        public int OrganisationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public ElectionStatusData Status { get; set; } = new ElectionStatusData();
        public PollingData Polling { get; set; } = new PollingData();

        public bool TermsRequireAcceptance { get; set; }

        /// <summary>HTML; {base}, {institution}, {theme} expanded.</summary>
        public string Terms { get; set; }

        public string VotingCompletionMessage { get; set; }

        /// <summary>"{base}/pages/how-to-stand" (expanded).</summary>
        public string HowToStandUrl { get; set; }

        /// <summary>ElectionManifestoViewType: 0 AppView, 1 WebView.</summary>
        public int ManifestoView { get; set; }

        public string AbstentionConfirmationText { get; set; }

        /// <summary>The self-definition step; null = no profile (GET profile answers 404).</summary>
        public ProfileData Profile { get; set; }

        public List<VotingPostData> Posts { get; set; } = new List<VotingPostData>();
        public List<VotingMotionData> Motions { get; set; } = new List<VotingMotionData>();
    }

    public interface IVotingBallotData
    {
        int Id { get; }
        List<int> EligibleMemberIds { get; }
    }

    public sealed class VotingPostData : IVotingBallotData
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>0 STV, 1 FPTP.</summary>
        public int BallotType { get; set; }

        public int Places { get; set; } = 1;
        public string Rubric { get; set; }

        /// <summary>Overrides the election's abstention text for this post.</summary>
        public string AbstentionConfirmationText { get; set; }

        /// <summary>Only these members may vote; null = every member.</summary>
        public List<int> EligibleMemberIds { get; set; }

        /// <summary>Members recorded as having voted already (seed).</summary>
        public List<int> VotedMemberIds { get; set; }

        public List<VotingCandidateData> Candidates { get; set; } = new List<VotingCandidateData>();
    }

    public sealed class VotingCandidateData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Slogan { get; set; }
        public string ImageUrl { get; set; }
        public SlateData Slate { get; set; }
        public bool IsRon { get; set; }

        /// <summary>Null or without text = no manifesto.</summary>
        public ManifestoData Manifesto { get; set; }

        public bool HasManifesto => !string.IsNullOrWhiteSpace(Manifesto?.Text);
    }

    public sealed class SlateData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class ManifestoData
    {
        /// <summary>Relative image URL; the candidate's imageUrl when absent.</summary>
        public string Image { get; set; }

        public string Slogan { get; set; }

        /// <summary>HTML.</summary>
        public string Text { get; set; }
    }

    public sealed class ProfileData
    {
        public string HelpText { get; set; }
        public List<SelfDefinitionData> SelfDefinitions { get; set; } = new List<SelfDefinitionData>();
    }

    public sealed class SelfDefinitionData
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class VotingMotionData : IVotingBallotData
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Rubric { get; set; }
        public List<int> EligibleMemberIds { get; set; }
        public List<int> VotedMemberIds { get; set; }
        public List<VotingChoiceData> Choices { get; set; } = new List<VotingChoiceData>();
    }

    public sealed class VotingChoiceData
    {
        public string Code { get; set; }
        public string Choice { get; set; }

        /// <summary>HTML.</summary>
        public string Argument { get; set; }
    }
}
