/*
 * Values for a 3-D Secure step: AcsUrl, InvoiceNumber, MdData and PaAuthData, as named.
 */
namespace RalbeTra.Models
{
    public class Parameter3DSecure
    {
        public string AcsUrl { get; set; }

        public string InvoiceNumber { get; set; }

        public string MdData { get; set; }

        public string PaAuthData { get; set; }
    }
}
