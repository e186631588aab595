/*
 * Reports a payment outcome: payment and transaction ids, a status with its description, and a
 * Successful flag that is set independently of Status.
 */
namespace RalbeTra.Models
{
    public class CompletePaymentResponse
    {
        public string PaymentId { get; set; }

        public string Status { get; set; }

        public string StatusDescription { get; set; }

        public bool Successful { get; set; }

        public string TransactionId { get; set; }
    }
}
