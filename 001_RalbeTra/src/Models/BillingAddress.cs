/*
 * Holds a billing address as plain strings: country code, two address lines, postcode, town or
 * city, and two separate fields, StatusCode and StateCode.
 */
using FluentValidation;

namespace RalbeTra.Models
{
    public class BillingAddress
    {
        public string CountryCode { get; set; }

        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Postcode { get; set; }

        public string StatusCode { get; set; }
        public string StateCode { get; set; }

        public string TownCity { get; set; }
    }
}
