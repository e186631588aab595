/*
 * Customisation update result, split into updated, problem and non-matching lists.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class Result
    {
        public IList<Customisation> ItemsUpdated { get; set; }

        public IList<Customisation> ItemsWithIssues { get; set; }

        public IList<Customisation> NonMatchingItems { get; set; }
    }
}
