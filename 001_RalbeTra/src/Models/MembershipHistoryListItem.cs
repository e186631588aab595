/*
 * One membership record: an organisation, group and status text, with a required effective date
 * and an optional expiry date.
 */
using System;

namespace RalbeTra.Models
{
    public class MembershipHistoryListItem
    {
        public DateTime EffectiveDate { get; set; }

        public DateTime? ExpiryDate { get; set; }

        public string Group { get; set; }

        public Organisation Organisation { get; set; }

        public string Status { get; set; }
    }
}
