/*
 * Emergency contact details with title, text and confirmation text, a submission id and a review
 * flag. LastUpdated is null when no update time is known.
 */
using System;

namespace RalbeTra.Models
{
    public class EmergencyContactInfo
    {
        public string ConfirmationText { get; set; }

        public string EmailAddress { get; set; }

        public DateTime? LastUpdated { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string Relationship { get; set; }

        public bool RequiresReview { get; set; }

        public int SubmissionId { get; set; }

        public string Text { get; set; }

        public string Title { get; set; }
    }
}
