/*
 * Carries one free-form string of supplied information.
 */
namespace RalbeTra.Models
{
    public class InviteRequest
    {
        public string SuppliedInfo { get; set; }
    }
}
