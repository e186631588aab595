/*
 * Outcome of sending basket customisations: a message, a result, a numeric status and the
 * transaction.
 */
namespace RalbeTra.Models
{
    public class BasketCustomisationResult
    {
        public string Message { get; set; }

        public Result Result { get; set; }

        public int Status { get; set; }

        public int TransactionId { get; set; }
        
    }
}
