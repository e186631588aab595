/*
 * Describes an electable post. Candidates is a count, not a list, and sits beside Places, the
 * naming fields and a VoterStatus.
 */
namespace RalbeTra.Models
{
    public class ElectionPost
    {
        public int Candidates { get; set; }
        public string Description { get; set; }

        public int Id { get; set; }

        public string Name { get; set; }

        public int Places { get; set; }

        public string Title { get; set; }

        public VoterStatus VoterStatus { get; set; }
    }
}
