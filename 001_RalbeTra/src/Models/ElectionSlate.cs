/*
 * Identifies a slate by Id and Name.
 */
namespace RalbeTra.Models
{
    public class ElectionSlate
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
