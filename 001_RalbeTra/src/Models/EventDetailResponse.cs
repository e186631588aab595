/*
 * Wraps one EventDetailDto, which starts as an empty instance rather than null.
 */
namespace RalbeTra.Models
{
    public class EventDetailResponse
    {
        public EventDetailResponse()
        {
            Item = new EventDetailDto();
        }

        public EventDetailDto Item { get; set; }
    }
}
