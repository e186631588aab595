/*
 * A member's purchase transactions.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class PurchaseHistoryResponse
    {
        public List<Transaction> Transactions { get; set; }
    }
}
