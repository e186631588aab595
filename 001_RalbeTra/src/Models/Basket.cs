/*
 * A basket snapshot with status, totals and lines; Total and both counts are nullable, and Items
 * starts as an empty list, so it is non-null unless replaced.
 */
using System;
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class Basket
    {
        public DateTime LastUpdated { get; set; }

        public BasketStatus Status { get; set; }

        public string StatusMessage { get; set; }

        public double? Total { get; set; }

        public int TransactionId { get; set; }

        public int? ItemCount { get; set; }

        public int? ProductCount { get; set; }

        public List<BasketItem> Items { get; set; } = new List<BasketItem>();
    }
}
