/*
 * Invite parameter holding a code and an instance string.
 */
namespace RalbeTra.Models
{
    public class ParameterInvite
    {
        public string Code { get; set; }

        public string Instance { get; set; }
    }
}
