/*
 * Enumerations for elections: election or referendum, lifecycle status, ballot type, voter
 * eligibility, where a manifesto is viewed, and polling state.
 */
namespace RalbeTra.Enumerations
{
    public enum ElectionType
    {
        Election,
        Referendum
    }

    public enum ElectionStatusValue
    {
        /// <summary>
        /// Values are implicit, counting up from 0 for None, so inserting a member shifts every
        /// later numeric value.
        /// </summary>
        None,
        NominationsPending,
        NominationsOpen,
        NominationsNotApproved,
        NominationsProvisional,
        PollingPending,
        PollingCannotOpen,
        PollingOpen,
        ResultsPending,
        ResultsFinal,
        Locked,
        PollingClosed
    }

    public enum ElectionBallotType
    {
        Stv,
        Fptp
    }

    public enum VoterStatusType
    {
        None,
        Eligible,
        NotEligible,
        AlreadyVoted
    }

    public enum ElectionManifestoViewType
    {
        AppView,
        WebView
    }

    public enum PollingStatus
    {
        Open,
        Pending,
        Closed
    }
}
