/*
 * Pulses the button by scaling it up and back whenever its bindable IsItemsAdded flag changes to
 * true. The property-changed callback passes the button to ToggleVisibility, which cancels running
 * animations and then takes a static semaphore shared by all instances, so only one pulse runs at
 * a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.Controls
{
    public partial class BasketButton : Xamarin.Forms.PancakeView.PancakeView
    {
        public static readonly BindableProperty IsItemsAddedProperty =
            BindableProperty.Create(
                nameof(IsItemsAdded), 
                typeof(bool), 
                typeof(BasketButton),
                defaultBindingMode: BindingMode.OneWay,
                propertyChanged: HandleIsItemsAddedPropertyChanged);

        /// <summary>
        /// Count of one, shared across every BasketButton, so pulses from different buttons queue
        /// behind each other.
        /// </summary>
        static readonly SemaphoreSlim ScaleAnimationSemaphoreSlim
            = new SemaphoreSlim(1);

        public BasketButton() => InitializeComponent();
        
        public bool IsItemsAdded
        {
            get => (bool)GetValue(IsItemsAddedProperty);
            set => SetValue(IsItemsAddedProperty, value);
        }

        static async void HandleIsItemsAddedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is BasketButton loadingIndicator) || !(newValue is bool))
                return;
                
            await ToggleVisibility(loadingIndicator);
        }

        static async Task ToggleVisibility(BasketButton basketButton)
        {
            try
            {
                basketButton.CancelAnimations();

                await ScaleAnimationSemaphoreSlim.WaitAsync();
                
                // A change to false still passes through the semaphore but plays no animation.
                if (basketButton.IsItemsAdded)
                {
                    // Grows to 1.25 in 100 ms, then shrinks back to 1 in another 100 ms.
                    await basketButton.ScaleTo(1.25, 100, Easing.SinIn);
                    await basketButton.ScaleTo(1, 100, Easing.SinIn);
                }
            }
            finally
            {
                ScaleAnimationSemaphoreSlim.Release();
            }
        }
    }
}
