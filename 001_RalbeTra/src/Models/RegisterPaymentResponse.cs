/*
 * Payment registration result: payment id, URL, transaction id and reference.
 */
namespace RalbeTra.Models
{
    public class RegisterPaymentResponse
    {
        public string PaymentId { get; set; }

        public string PaymentUrl { get; set; }

        public string TransactionId { get; set; }

        public string PaymentReference { get; set; }
    }
}
