/*
 * The customisation entries to send for one basket transaction.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class BasketCustomisations
    {
        public List<Customisation> Customisations { get; set; }

        public string TransactionId { get; set; }
    }
}
