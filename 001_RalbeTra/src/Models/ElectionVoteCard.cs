/*
 * Carries an array of candidate-preference pairs as one vote card.
 */
namespace RalbeTra.Models
{
    public class ElectionVoteCard
    {
        public ElectionSelectedCandidate[] Preferences { get; set; }
    }
}
