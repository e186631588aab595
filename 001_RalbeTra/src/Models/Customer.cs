/*
 * Holds a customer's names, billing address, payment method string and a flag for saving the
 * details.
 */
namespace RalbeTra.Models
{
    public class Customer
    {
        public BillingAddress BillingAddress { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public bool SaveDetails { get; set; }

        public string PaymentMethod { get; set; }
    }
}
