namespace RalbeTra.Models
{
    /// <summary>
    /// Submission requirement status values, compared with the numeric status the server returns.
    /// </summary>
    public static class SubmissionRequirement
    {
        public const int Complete = 1;
    }
}
