/*
 * Returns a status string and a nullable NextId, which is null when no further id is given.
 */
namespace RalbeTra.Models
{
    public class ElectionBallotResponse
    {
        public int? NextId { get; set; }

        public string Status { get; set; }
    }
}
