/*
 * Drives elections and referendums as member 2: the elections list, the terms, single transferable
 * vote ranking, casting, abstaining and the server's refusals. The server's stored votes are
 * checked as well as the screens. AtElections opens the list. AtFirstBallot goes further: it
 * accepts the terms and taps Update and OK to reach the first ballot. Votes are looked up by
 * member, election and post ids.
 */
using System.Linq;
using Xunit;

namespace RalbeTra.Tests
{
    public class VotingTests
    {
        static PhoneSession AtElections()
        {
            var session = PhoneSession.StartedSignedInAs(2);
            session.Run("menu", "tap Elections");
            return session;
        }

        /// <summary>
        /// Builds on AtElections; the caller owns and disposes the session.
        /// </summary>
        static PhoneSession AtFirstBallot()
        {
            var session = AtElections();
            session.Run("item 1", "tap Vote now", "tap Accept", "tap Update", "tap OK");
            return session;
        }

        [Fact]
        public void TheElectionsListOpensElectionsAndReferendums()
        {
            using var session = AtElections();

            Assert.StartsWith("== ElectionPostView \"Union Officer Elections 2027\"", session.Run("item 1"));
            Assert.StartsWith("== ReferendumView", session.Run("back", "item 2"));
        }

        [Fact]
        public void CancellingTheTermsKeepsThePostsPage()
        {
            using var session = AtElections();

            // Cancelling the terms leaves the posts page with no popup, and the server records no
            // acceptance for election 601.
            var screen = session.Run("item 1", "tap Vote now", "tap Cancel");

            Assert.StartsWith("== ElectionPostView", screen);
            Assert.DoesNotContain("-- popup", screen);
            Assert.False(session.Server.Store.HasAcceptedTerms(2, 601));
        }

        [Fact]
        public void AnStvBallotRanksInTapOrderAndRenumbersAndResets()
        {
            using var session = AtFirstBallot();

            // Ranks follow tap order: Priya Shah gets 1 and Chloe Martin gets 2. The pattern
            // allows any lines between a name and its rank.
            var screen = session.Run("tap Priya Shah", "tap Chloe Martin");
            Assert.Matches(@"Priya Shah\n(.*\n)*?  1\n  Tom Evans", screen);
            Assert.Matches(@"Chloe Martin\n(.*\n)*?  2\n", screen);

            // Tapping a ranked candidate again removes her rank, and Chloe Martin moves up to 1.
            screen = session.Run("tap Priya Shah");
            Assert.Matches(@"Chloe Martin\n(.*\n)*?  1\n", screen);

            // Resetting clears every rank, and the Abstain button shows again.
            screen = session.Run("tap Reset ballot");
            Assert.Contains("[Abstain]", screen);
        }

        [Fact]
        public void ACandidatesManifestoOpensItsPage()
        {
            using var session = AtFirstBallot();

            var screen = session.Run("tap View manifesto");

            Assert.StartsWith("== ElectionManifestoView", screen);
            Assert.Contains("Priya Shah", screen);
            Assert.Contains("Candidate for Student Trustees", screen);
        }

        [Fact]
        public void VotingRecordsTheRanksThenAnAbstentionAndShowsThePostsAsVoted()
        {
            using var session = AtFirstBallot();

            var screen = session.Run("tap Priya Shah", "tap Chloe Martin", "tap Cast vote");
            Assert.Contains("-- popup ElectionConfirmVoteView", screen);

            screen = session.Run("tap Confirm vote");
            Assert.StartsWith("== ElectionBallotView \"President\"", screen);
            // After the vote the next post, President, opens. The stored preferences, ordered by
            // rank, are 6111 then 6113.
            Assert.Equal(new[] { 6111, 6113 }, session.Server.Store.GetVote(2, 601, 611).Preferences.OrderBy(p => p.Preference).Select(p => p.CandidateId));

            screen = session.Run("tap OK", "tap Abstain");
            Assert.Contains("Do you want to abstain on this post?", screen);
            // The second "Abstain" confirms in the popup; post 612 is stored as abstained and the
            // posts page shows that voting is done.
            screen = session.Run("tap Abstain");
            Assert.True(session.Server.Store.GetVote(2, 601, 612).Abstained);
            Assert.StartsWith("== ElectionPostView", screen);
            Assert.Contains("You have voted", screen);
            Assert.DoesNotContain("[Vote now]", screen);
        }

        [Fact]
        public void ASecondVoteIsRefusedWithTheServersReason()
        {
            using var session = AtFirstBallot();
            // A vote for post 611 is stored directly first, so confirming returns the server's
            // refusal text.
            session.Server.Store.CastElectionVote(2, 601, 611, new[] { (6112, 1) }, out _, out _);

            var screen = session.Run("tap Priya Shah", "tap Cast vote", "tap Confirm vote");

            Assert.Contains("You have already voted for Student Trustees", screen);
        }

        [Fact]
        public void AClosedElectionSaysThePollsHaveClosed()
        {
            using var session = AtElections();

            // Item 4 is the closed election; "toggle 1" runs before its post is tapped.
            var screen = session.Run("item 4", "toggle 1", "tap Environment Officer");

            Assert.Contains("The polls have closed.", screen);
        }

        [Fact]
        public void AReferendumVoteIsRecordedAndTheNextMotionFollows()
        {
            using var session = AtElections();
            session.Run("item 2", "tap Vote now", "tap Accept");

            // The argument opens in the manifesto view under the title "Argument".
            Assert.StartsWith("== ElectionManifestoView \"Argument\"", session.Run("tap Read the argument"));
            var screen = session.Run("back", "tap Yes", "tap Cast vote");
            Assert.Contains("-- popup ReferendumConfirmView", screen);

            screen = session.Run("tap Confirm vote");
            Assert.StartsWith("== ReferendumBallotView \"Motion 2: A free night bus\"", screen);
            // "Yes" is stored as the code "Y", the next motion opens, and "back" returns to the
            // referendum page.
            Assert.Equal("Y", session.Server.Store.GetVote(2, 651, 652).ChoiceCode);
            Assert.StartsWith("== ReferendumView", session.Run("back"));
        }
    }
}
