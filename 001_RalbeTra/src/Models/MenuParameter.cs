/*
 * Name/value pair attached to a menu content target.
 */
namespace RalbeTra.Models
{
    public class MenuParameter
    {
        public string Parameter { get; set; }

        public string Value { get; set; }
    }
}
