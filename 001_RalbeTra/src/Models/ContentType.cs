/*
 * A content type's numeric Id and Name; EventListItemDto.Equals compares instances by Id.
 */
namespace RalbeTra.Models
{
    public class ContentType
    {
        public int Id { get; set; }

        public string Name { get; set; }

    }
}
