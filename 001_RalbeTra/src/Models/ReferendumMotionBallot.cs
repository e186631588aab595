using System.Collections.Generic;

namespace RalbeTra.Models
{
    /// <summary>
    /// The ballot for one referendum motion: its text and the choices to vote for.
    /// </summary>
    public class ReferendumMotionBallot
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Rubric { get; set; }

        public IEnumerable<MotionChoice> Choices { get; set; }
    }
}
