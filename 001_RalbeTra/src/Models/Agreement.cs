/*
 * Describes one agreement tied to a submission: its title, text and confirmation wording, whether
 * it must be accepted, and when it was last accepted.
 */
using System;

namespace RalbeTra.Models
{
    public class Agreement
    {
        public string ConfirmationText { get; set; }
        public int Id { get; set; }
        public DateTime? LastAgreementDate { get; set; }
        public bool RequiresAgreement { get; set; }
        public int SubmissionId { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
    }
}
