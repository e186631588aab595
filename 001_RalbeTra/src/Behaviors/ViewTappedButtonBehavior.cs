/*
 * Gives a tapped view a short press animation. On attach, it hooks the Tapped event of the view's
 * first gesture recognizer when that recognizer is a TapGestureRecognizer. Each tap then shrinks
 * the view to 85% and scales it back, and a flag drops taps that arrive while an animation is
 * still running.
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace RalbeTra.Behaviors
{
    public class ViewTappedButtonBehavior : BehaviorBase<View>
    {
        private bool isAnimating = false;

        protected override void OnAttachedTo(View bindable)
        {
            // Only the first recognizer is checked, so a view whose tap recognizer sits later in
            // the list gets no animation.
            if (bindable.GestureRecognizers.FirstOrDefault() is TapGestureRecognizer tapGestureRecognizer)
            {
                tapGestureRecognizer.Tapped += View_Tapped;
            }

            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            if (bindable.GestureRecognizers.FirstOrDefault() is TapGestureRecognizer tapGestureRecognizer)
            {
                tapGestureRecognizer.Tapped -= View_Tapped;
            }

            base.OnDetachingFrom(bindable);
        }

        private void View_Tapped(object sender, EventArgs e)
        {
            if (isAnimating)
                return;

            isAnimating = true;
            var view = (View)sender;

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await view.ScaleTo(0.85, 100, Easing.SinIn);
                    await view.ScaleTo(1, 100, Easing.SinIn);
                }
                finally
                {
                    // Reset in finally so that a failed animation still lets later taps animate.
                    isAnimating = false;
                }
            });
        }
    }
}
