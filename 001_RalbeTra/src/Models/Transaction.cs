/*
 * Purchase history nesting: each Transaction holds TransactionItems, and each item points to a
 * TransactionProduct with its organisation. Totals and line totals are decimal, while the
 * product's UnitPrice is double.
 */
using System;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class Transaction
    {
        public List<TransactionItem> Items { get; set; }

        public string ShopName { get; set; }

        public decimal Total { get; set; }

        public DateTime TransactionDate { get; set; }

        public string TransactionId { get; set; }
    }

    /// <summary>
    /// One line of a transaction: a quantity, the product and a decimal line total.
    /// </summary>
    public class TransactionItem
    {
        public decimal LineTotal { get; set; }

        public TransactionProduct Product { get; set; }

        public int Qty { get; set; }
    }

    /// <summary>
    /// Product as recorded on a transaction, with its type as a plain string.
    /// </summary>
    public class TransactionProduct
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ProductType { get; set; }

        public Organisation Organisation { get; set; }

        public double UnitPrice { get; set; }
    }
}
