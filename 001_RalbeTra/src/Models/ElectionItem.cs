/*
 * Extends ContentBase with election details. These are polling, posts, status, terms with an
 * acceptance flag, a how-to-stand link, a completion message and a reviewed-profile flag.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ElectionItem : ContentBase
    {
        /// <summary>
        /// Description and Title hide ContentBase's members of the same names; a ContentBase
        /// reference reads the base ones.
        /// </summary>
        public string Description { get; set; }
        public string HowToStandUrl { get; set; }

        public Polling Polling { get; set; }

        public List<ElectionPost> Posts { get; set; }

        public ElectionStatus Status { get; set; }

        public ElectionTerms Terms { get; set; }

        public bool TermsRequireAcceptance { get; set; }

        public string Title { get; set; }

        public string VotingCompletionMessage { get; set; }
        public bool ReviewedProfile { get; set; }
    }
}
