/*
 * Status code and message for submission requirements.
 */
namespace RalbeTra.Models
{
    public class SubmissionRequirementStatus
    {
        public string Message { get; set; }

        public int Status { get; set; }
    }
}
