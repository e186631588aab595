/*
 * Contract shared by content items: a ContentType, an integer Id and a featured flag.
 */
namespace RalbeTra.Models
{
    public interface IHomeContent
    {
        ContentType ContentType { get; set; }

        int Id { get; set; }

        bool IsFeatured { get; set; }
    }
}
