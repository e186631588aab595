namespace RalbeTra.Models
{
    /// <summary>
    /// The signed-in member's details, also used as the billing details at checkout.
    /// </summary>
    public class MemberDetails
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string FullName => FirstName + " " + LastName;

        public string EmailAddress { get; set; }

        public string StudentId { get; set; }

        public Address PostalAddress { get; set; }

        public bool SaveDetails { get; set; }
    }
}
