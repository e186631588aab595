/*
 * Vote body that wraps the chosen motion code inside a Choice object.
 */
namespace RalbeTra.Models
{
    public class ReferendumVote
    {
        public Choice Choice { get; set; }
    }

    public class Choice
    {
        public string Code { get; set; }
    }
}
