/*
 * Submission result: its requirement status and a transaction id.
 */
namespace RalbeTra.Models
{
    public class SubmissionStatus
    {
        public SubmissionRequirementStatus SubmissionRequirementStatus { get; set; }

        public int TransactionId { get; set; }
    }
}
