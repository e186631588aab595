/*
 * Shows a popup with a title and a list of items, and hands back the item the user picks through
 * the Result task. Fewer than 50 items go to itemsView and 50 or more go to collectionView; the
 * other control is hidden. The first selection completes the task. Closing the popup without a
 * selection completes it with null.
 */
using Rg.Plugins.Popup.Pages;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalbeTra.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionSelectView : PopupPage
    {
        /// <summary>
        /// Completed exactly once, with the chosen item or null; callers await Result.
        /// </summary>
        private readonly TaskCompletionSource<object> resultCompletionSource = new TaskCompletionSource<object>();
        /// <summary>
        /// Set by either selection handler so OnDisappearing skips completing with null.
        /// </summary>
        private bool resultSet = false;

        public OptionSelectView()
        {
            InitializeComponent();
        }

        public OptionSelectView(string title, IEnumerable<object> items) : this()
        {
            titleLabel.Text = title;
            var count = items.Count();
            // For example, 49 items use itemsView and 50 use collectionView; only the chosen
            // control gets the handler and the items.
            if (count < 50)
            {
                itemsView.SelectionChanged += ItemsView_SelectionChanged;
                collectionView.IsVisible = false;
                itemsView.ItemsSource = items;
            }
            else
            {
                collectionView.SelectionChanged += CollectionView_SelectionChange;
                itemsView.IsVisible = false;
                collectionView.ItemsSource = items;
            }
        }

        public Task<object> Result => resultCompletionSource.Task;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (!resultSet)
            {
                // Dismissing without a pick yields null, so awaiting callers are not left waiting.
                resultCompletionSource.TrySetResult(null);
            }
        }

        private void CollectionView_SelectionChange(object sender, SelectionChangedEventArgs e)
        {
            resultSet = true;
            // This is the first selected item, or null if the selection is empty.
            resultCompletionSource.TrySetResult(e.CurrentSelection.FirstOrDefault());
            collectionView.SelectionChanged -= CollectionView_SelectionChange;
        }

        private void ItemsView_SelectionChanged(object sender, SelectedItemChangedEventArgs e)
        {
            resultSet = true;
            resultCompletionSource.TrySetResult(e.SelectedItem);
            // After unsubscribing, later selection changes are ignored; TrySetResult would also
            // refuse a second result.
            itemsView.SelectionChanged -= ItemsView_SelectionChanged;
        }
    }
}
