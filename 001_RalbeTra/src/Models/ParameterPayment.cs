/*
 * Payment parameter carrying the same four fields as RegisterPaymentResponse, plus an
 * IsZeroPayment flag.
 */
namespace RalbeTra.Models
{
    public class ParameterPayment
    {
        public string PaymentId { get; set; }

        public string PaymentUrl { get; set; }

        public string TransactionId { get; set; }

        public string PaymentReference { get; set; }

        public bool IsZeroPayment { get; set; }
    }
}
