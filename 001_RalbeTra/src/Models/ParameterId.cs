/*
 * Wraps a single integer id as a parameter object.
 */
namespace RalbeTra.Models
{
    public class ParameterId
    {
        public int Id { get; set; }
    }
}
