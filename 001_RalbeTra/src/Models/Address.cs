/*
 * Holds a postal address and renders it as multi-line text. ToString puts Line1 first and
 * CountryCode last, and skips Line2 to Line4 and StateCode when they are null or empty.
 */
using System;
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class Address
    {
        public string CountryCode { get; set; }

        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string Line3 { get; set; }

        public string Line4 { get; set; }

        public string Postcode { get; set; }

        public string StateCode { get; set; }

        public override string ToString()
        {
            // Line1 and Postcode are always followed by a break, even when empty; e.g. only Line1
            // "1 Main St", Postcode "X1" and CountryCode "GB" give three lines.
            return Line1 + "\n"
                         + (string.IsNullOrEmpty(Line2) ? string.Empty : Line2 + Environment.NewLine)
                         + (string.IsNullOrEmpty(Line3) ? string.Empty : Line3 + Environment.NewLine)
                         + (string.IsNullOrEmpty(Line4) ? string.Empty : Line4 + Environment.NewLine)
                         + Postcode + "\n"
                         + (string.IsNullOrEmpty(StateCode) ? string.Empty : StateCode + Environment.NewLine)
                         + CountryCode;
        }
    }
}
