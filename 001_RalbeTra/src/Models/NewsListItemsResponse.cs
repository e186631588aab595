/*
 * Response carrying an array of news list items.
 */
using System;

namespace RalbeTra.Models
{
    public class NewsListItemsResponse : BaseResponse
    {
        public NewsListItemsResponse()
        {
            // Items starts as an empty array, so a response that never sets it still yields zero
            // items instead of null.
            Items = Array.Empty<NewsListItemDto>();
        }

        public NewsListItemDto[] Items { get; set; }
    }
}
