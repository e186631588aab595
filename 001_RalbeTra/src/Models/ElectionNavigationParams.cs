/*
 * Bundles post, election, referendum, motion and candidate ids with flags, title, argument and
 * terms text. Election, referendum and motion ids are nullable, so absence differs from zero.
 */
namespace RalbeTra.Models
{
    public class ElectionNavigationParams
    {
        public int PostId { get; set; }
        public int? ElectionId { get; set; }

        public bool IsBallot { get; set; }

        public bool ContinueToBallot { get; set; }

        public string TermsText { get; set; }
        public int? ReferendumId { get; set; }
        public int? MotionId { get; set; }
        public int CandidateId { get; set; }

        public string Title { get; set; }

        public string Argument { get; set; }
    }
}
