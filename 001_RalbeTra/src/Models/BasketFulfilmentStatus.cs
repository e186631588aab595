/*
 * Validity flags for a basket's fulfilment choice, plus the required and the currently selected
 * option numbers.
 */
namespace RalbeTra.Models
{
    public class BasketFulfilmentStatus
    {
        public bool DeliveryInfoPresent { get; set; }

        public bool DeliveryOptionsValid { get; set; }
        
        public bool IsValid { get; set; }

        public int RequiredOption { get; set; }

        public int SelectedOption { get; set; }
    }
}
