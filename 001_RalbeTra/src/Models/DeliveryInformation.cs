/*
 * Holds delivery details: an Address, the addressee, delivery area, instructions and a 64-bit
 * transaction id.
 */
namespace RalbeTra.Models
{
    public class DeliveryInformation
    {
        public Address Address { get; set; }

        public string Addressee { get; set; }

        public string DeliveryArea { get; set; }

        public string Instructions { get; set; }

        public long TransactionId { get; set; }
    }
}
