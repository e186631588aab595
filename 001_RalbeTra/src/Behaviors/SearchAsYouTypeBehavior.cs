/*
 * Attaches to a SearchBar and, on every text change, passes the new text to the bound
 * SearchCommand; the subscription lasts only from attach to detach.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace RalbeTra.Behaviors
{
    /// <summary>
    /// Runs SearchCommand with the search bar's text each time the text changes.
    /// </summary>
    public class SearchAsYouTypeBehavior : BehaviorBase<SearchBar>
    {
        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchAsYouTypeBehavior), null);

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue(SearchCommandProperty);
            set => SetValue(SearchCommandProperty, value);
        }

        protected override void OnAttachedTo(SearchBar bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(SearchBar bindable)
        {
            // Unsubscribing on detach means a bar the behavior has been removed from no longer
            // runs the command.
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Nothing runs when no command is bound or when CanExecute rejects this text.
            if (SearchCommand?.CanExecute(e.NewTextValue) == true)
                SearchCommand.Execute(e.NewTextValue);
        }
    }
}
