/*
 * How a basket will be fulfilled: the collection and delivery options on offer, which option of
 * each kind is selected, the delivery details, and a BasketFulfilmentStatus saying whether the
 * choice is complete.
 */
using System.Collections.Generic;

namespace RalbeTra.Models
{
    public class BasketFulfilment
    {
        public List<AvailableCollectionOption> AvailableCollectionOptions { get; set; }

        public List<AvailableDeliveryOption> AvailableDeliveryOptions { get; set; }

        public DeliveryInformation DeliveryInformation { get; set; }

        public AvailableCollectionOption SelectedCollectionOption { get; set; }

        public AvailableDeliveryOption SelectedDeliveryOption { get; set; }

        public int SelectedOption { get; set; }

        public BasketFulfilmentStatus Status { get; set; }

        public string StatusMessage { get; set; }

        public long TransactionId { get; set; }
    }
}
