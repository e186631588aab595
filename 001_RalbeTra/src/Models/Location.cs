/*
 * Place description with optional distance and coordinates; the nullable values stay null when not
 * supplied.
 */
using RalbeTra.Common;
using Refit;

namespace RalbeTra.Models
{
    public class Location
    {
        public string Description { get; set; }

        public decimal? Distance { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
    }
}
