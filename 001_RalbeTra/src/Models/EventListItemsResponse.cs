/*
 * Event list response whose Items start as an empty array, so they can be iterated before
 * assignment.
 */
namespace RalbeTra.Models
{
    public class EventListItemsResponse : BaseResponse
    {

        public EventListItemsResponse()
        {
            Items = new EventListItemDto[0];
        }

        public EventListItemDto[] Items { get; set; }
    }
}
