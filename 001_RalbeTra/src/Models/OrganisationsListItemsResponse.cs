/*
 * Response carrying an array of organisation list items.
 */
using System;

namespace RalbeTra.Models
{
    public class OrganisationsListItemsResponse : BaseResponse
    {
        public OrganisationsListItemsResponse()
        {
            // Starts empty, so an unset Items reads as zero items, not null.
            Items = Array.Empty<OrganisationListItemDto>();
        }

        public OrganisationListItemDto[] Items { get; set; }
    }
}
