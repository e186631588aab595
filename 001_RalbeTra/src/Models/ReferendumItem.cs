/*
 * Referendum content: its motions, polling window, status, terms, and whether the terms need
 * acceptance. It also carries a message shown once voting completes.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ReferendumItem : ContentBase
    {
        public IEnumerable<Motion> Motions { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public Polling Polling { get; set; }

        public ElectionStatus Status { get; set; }

        public ElectionTerms Terms { get; set; }

        public bool TermsRequireAcceptance { get; set; }

        public string VotingCompletionMessage { get; set; }
    }
}
