/*
 * Keeps a reference to the element a behavior is attached to and copies that element's
 * BindingContext onto the behavior whenever it changes. This lets bindings declared on the
 * behavior resolve against the same context as the view.
 */
using System;
using Xamarin.Forms;

namespace RalbeTra.Behaviors
{
    public class BehaviorBase<T> : Behavior<T> where T : VisualElement
    {
        protected T AssociatedObject { get; private set; }

        protected override void OnAttachedTo(T bindable)
        {
            AssociatedObject = bindable;
            bindable.BindingContextChanged += Bindable_BindingContextChanged;
            base.OnAttachedTo(bindable);
        }

        protected override void OnDetachingFrom(T bindable)
        {
            bindable.BindingContextChanged -= Bindable_BindingContextChanged;
            base.OnDetachingFrom(bindable);
            AssociatedObject = default;
        }

        private void Bindable_BindingContextChanged(object sender, EventArgs e)
        {
            if (AssociatedObject != null)
            {
                // Behaviors do not inherit the element's binding context, so it is copied here on
                // every change, including a change to null.
                BindingContext = AssociatedObject.BindingContext;
            }
        }
    }
}
