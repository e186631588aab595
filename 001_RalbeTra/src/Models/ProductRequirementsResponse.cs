/*
 * Qualifying products, requirement entries and a status message.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class ProductRequirementsResponse
    {
        public List<Product> QualifyingProducts { get; set; }

        public List<RequirementResponse> Requirements { get; set; }

        public string StatusMessage { get; set; }
    }
}
