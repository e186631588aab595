/*
 * Response carrying a member's list of membership history records.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class MembershipHistoryListItemsResponse : BaseResponse
    {
        public List<MembershipHistoryListItem> Memberships { get; set; }
    }
}
