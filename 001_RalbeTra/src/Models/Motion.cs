namespace RalbeTra.Models
{
    /// <summary>
    /// A referendum motion with the member's voting status for it.
    /// </summary>
    public class Motion
    {
        public int Id { get; set; }

        public string Title { get; set; }

        public VoterStatus VoterStatus { get; set; }
    }
}
