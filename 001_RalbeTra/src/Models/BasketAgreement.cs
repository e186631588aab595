/*
 * The agreements and emergency contact details attached to one basket transaction.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class BasketAgreement
    {
        public IList<Agreement> Agreements { get; set; }

        public EmergencyContactInfo EmergencyContactInfo { get; set; }

        public string TransactionId { get; set; }
    }
}
