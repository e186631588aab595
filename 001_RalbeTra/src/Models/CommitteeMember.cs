/*
 * Committee member record on ContentBase with first name, last name, role and a derived full name.
 */
namespace RalbeTra.Models
{
    public class CommitteeMember : ContentBase
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string Role { get; set; }

        /// <summary>
        /// Rebuilt on each read; a null part becomes empty text, leaving a stray leading or
        /// trailing space.
        /// </summary>
        public string FullName => this.FirstName + " " + this.LastName;
    }
}
