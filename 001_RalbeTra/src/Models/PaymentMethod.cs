/*
 * Selectable payment method. It derives a display title and a PayPal flag from Name, and its
 * selection state goes through SetProperty.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.Models
{
    public class PaymentMethod : ObservableObject
    {
        bool selected;
        public string Name { get; set; }
        public string PayNowText { get; set; }

        public string Title
        {
            // A Name equal to the SagePay enum name shows the localized card label. Any other name
            // is shown as is.
            get => Name == PaymentType.SagePay.ToString() ? AppResources.CreditDebitCard : Name.ToString();
        }

        public string Icon
        {
            // Every payment method returns this same fixed glyph string.
            get => "\uF19C";
        }

        public bool IsPaypal
        {
            // Exact, case-sensitive match against the PayPal enum name.
            get => Name == PaymentType.PayPal.ToString();
        }

        public bool Selected
        {
            get => selected;
            set => SetProperty(ref selected, value);
        }
    }
}
