/*
 * Product type identified by code, with a display name.
 */
namespace RalbeTra.Models
{
    public class ProductType
    {
        public string Code { get; set; }

        public string Name { get; set; }
    }
}
