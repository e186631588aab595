/*
 * Describes a basket item kind: product type code, name, and whether such items may be deleted or
 * updated.
 */
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class BasketItemType
    {
        public ProductTypeCode Code { get; set; }
        public bool IsDeletable { get; set; }
        public bool IsUpdateable { get; set; }
        public string Name { get; set; }
    }
}
