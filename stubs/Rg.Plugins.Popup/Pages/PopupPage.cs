// Stands in for Rg.Plugins.Popup's PopupPage: a ContentPage shown over the current page by PopupNavigation.
using System;
using System.Linq;

using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty =
            BindableProperty.Create(
                nameof(CloseWhenBackgroundIsClicked),
                typeof(bool),
                typeof(PopupPage),
                true);

        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(
                nameof(Animation),
                typeof(IPopupAnimation),
                typeof(PopupPage),
                null);

        /// <summary>
        /// When true (the default), a tap on the dimmed background around the content closes the
        /// popup.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>
        /// How the popup moves in and out. Kept as settings: nothing here draws motion.
        /// </summary>
        public IPopupAnimation Animation
        {
            get => (IPopupAnimation)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>
        /// The back button closes the popup. A subclass that returns true without calling this
        /// keeps the popup open. The press is always consumed, so it never reaches the page below.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
            {
                RemoveSelf();
            }

            return true;
        }

        private async void RemoveSelf()
        {
            try
            {
                await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (InvalidOperationException)
            {
                // Already removed by someone else meanwhile.
            }
        }
    }
}
