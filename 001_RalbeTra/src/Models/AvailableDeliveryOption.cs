/*
 * A priced delivery option for a product; only Selected notifies bindings through SetProperty,
 * while Description, ProductId and UnitPrice are plain properties.
 */
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class AvailableDeliveryOption : ObservableObject
    {
        public string Description { get; set; }

        public int ProductId { get; set; }

        public double UnitPrice { get; set; }

        private bool selected;

        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }
    }
}
