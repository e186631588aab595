/*
 * Pairs a candidate id with the preference number given to it.
 */
namespace RalbeTra.Models
{
    public class ElectionSelectedCandidate
    {
        public int CandidateId { get; set; }

        public int Preference { get; set; }
    }
}
