/*
 * Shows one catalogue item with its product variants, lets the user pick option values to narrow
 * these to one variant, and adds that variant to the basket. Prepare stores the item id and title,
 * then InitialiseAsync runs Load, which fetches the item, orders its images, selects the first
 * variant and builds the option lists. Each option selection runs OptionsChanged, which resolves a
 * variant from the chosen values and sets the canExecute flag that AddToBasketCommand reads.
 * Adding loads the basket, adds or increments the line, synchronises it and reloads it to refresh
 * the basket counters.
 */
using RalbeTra.Common;
using RalbeTra.Enumerations;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using RalbeTra.Services.Catalogue;
using RalbeTra.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace RalbeTra.ViewModels
{
    public class ProductDetailViewModel : ViewModelBase<ParameterKey>
    {
        private readonly ICatalogueService catalogueService;
        private readonly IAnalyticsService analyticsService;
        private readonly IBasketService basketService;
        private int productId;
        /// <summary>
        /// Every variant returned by Load; OptionsChanged looks variants up here by ProductId.
        /// </summary>
        private List<ProductDto> productFamily;

        private ProductDto selectedProduct;
        public string AddToBasketLabel => AppResources.Basket_AddToBasket;

        public ProductDto SelectedProduct
        {
            get => selectedProduct;
            set => SetProperty(ref selectedProduct, value);
        }

        private string notAvailableLabel;

        public string NotAvailableLabel
        {
            get => notAvailableLabel;
            set => SetProperty(ref notAvailableLabel, value);
        }

        private List<ProductOption> options;

        public List<ProductOption> Options
        {
            get => options;
            set => SetProperty(ref options, value);
        }

        public AsyncAwaitBestPractices.MVVM.AsyncCommand AddToBasketCommand { get; }

        public Command OptionSelectedCommand { get; }

        public ProductDetailViewModel(ICatalogueService catalogueService, IBasketService basketService, IAnalyticsService analyticsService)
        {
            this.catalogueService = catalogueService;
            this.basketService = basketService;
            this.analyticsService = analyticsService;
            AddToBasketCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand(ExecuteAddToBasketCommand, CanExecuteAddToBasketCommand);
            OptionSelectedCommand = new Command(ExecuteOptionSelectedCommand);
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // The basket sync is not awaited, so the view appears without waiting for it.
            SyncBasket().SafeFireAndForget();
        }

        public override void Prepare(ParameterKey parameter)
        {
            // Busy is raised before InitialiseAsync runs Load, which reads the productId stored
            // here.
            IsBusy = true;
            productId = parameter.Id;
            Title = parameter.ViewTitle;
        }

        public override Task InitialiseAsync(ParameterKey parameter) => Load();

        internal async Task Load()
        {
            IsBusy = true;

            try
            {
                var catalogueItemDetails = await catalogueService.CatalogueItem(productId).ConfigureAwait(false);

                // A null result means the id is unknown, so the page is left and a popup says so.
                if (catalogueItemDetails == null)
                {
                    await NavigationService.NavigateBackAsync();
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.Unknown_Article_Id });
                    IsBusy = false;
                    return;
                }

                // Ordering by the bool descending puts default images first, e.g. IsDefault
                // [false, true, false] becomes [true, false, false].
                catalogueItemDetails.Products.ForEach(p => p.Images = p.Images.OrderByDescending(o => o.IsDefault).ToList());
                productFamily = catalogueItemDetails.Products;

                // The first variant is shown until options are picked; it is null if the item has
                // no products.
                SelectedProduct = productFamily.FirstOrDefault();

                // A title passed in by the calling page is kept; the first variant's name is used
                // only when that title is blank.
                if (string.IsNullOrWhiteSpace(Title))
                {
                    Title = selectedProduct.Name;
                }

                Options = catalogueItemDetails.Options.Select(option =>
                {
                    // Items whose OptionValue matches, ignoring case, merge into one entry listing
                    // all their product ids, e.g. (Red,1), (red,2), (Blue,3) become Red [1,2] and
                    // Blue [3].
                    option.Items = option.Items.GroupBy(p => p.OptionValue, StringComparer.InvariantCultureIgnoreCase).Select(x => new ProductOptionItem
                    {
                        OptionValue = x.Key,
                        ProductIds = x.Select(c => c.ProductId).ToArray()
                    }).ToList();

                    return option;
                }).ToList();

                AddToBasketCommand.RaiseCanExecuteChanged();
            }
            catch (Exception ex)
            {
                // Failures are only tracked; IsBusy is still cleared below.
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }

        /// <summary>
        /// Read by CanExecuteAddToBasketCommand and changed only in OptionsChanged; it starts true,
        /// so adding works before any option is chosen.
        /// </summary>
        private bool canExecute = true;

        internal bool CanExecuteAddToBasketCommand(object param) => canExecute;

        private void ExecuteOptionSelectedCommand() => OptionsChanged();

        private void OptionsChanged()
        {
            canExecute = true;
            if (Options.Count > 1)
            {
                // With several options, a variant is resolved only once every option has a value;
                // until then adding is disabled.
                if (Options.All(arg => arg.SelectedItem != null))
                {
                    List<int[]> ii = Options.Select(x => x.SelectedItem.ProductIds).ToList();
                    // Intersects the id sets of all selected values, e.g. Colour Red [1,2] and
                    // Size M [2,5] leave {2}; FirstOrDefault gives 0 when the sets share no id.
                    var intersection = ii.Skip(1).Aggregate(
                            new HashSet<int>(ii.First()),
                            (h, e) => { h.IntersectWith(e); return h; })
                    .FirstOrDefault();

                    var product = productFamily.FirstOrDefault(x => x.ProductId == intersection);
                    // No variant with that id, as with the 0 from an empty intersection, means the
                    // combination does not exist, so the label is shown and adding is disabled.
                    if (product != null)
                    {
                        SelectedProduct = product;
                        NotAvailableLabel = string.Empty;
                    }
                    else
                    {
                        NotAvailableLabel = "This product is not available.";
                        canExecute = false;
                    }
                }
                else
                {
                    canExecute = false;
                }
            }
            else
            {
                // With one option or none, the first product id of the selected value picks the
                // variant; if nothing is selected the nullable comparison matches no product and
                // SelectedProduct becomes null, while adding stays enabled.
                SelectedProduct = productFamily.FirstOrDefault(x => x.ProductId == Options?.FirstOrDefault()?.SelectedItem?.ProductIds?.FirstOrDefault());
            }

            // Bound controls re-query CanExecute, since canExecute may have changed above.
            AddToBasketCommand.RaiseCanExecuteChanged();
        }

        private async Task ExecuteAddToBasketCommand()
        {
            BusyMessage = AppResources.Waiting_General;
            IsBusy = true;

            try
            {
                bool basketChanged = false;
                int id = SelectedProduct.ProductId;

                // Cleared first, so it turns true again only after the basket has been changed and
                // reloaded.
                BasketItemsAdded = false;

                var basketResponse = await basketService.LoadBasket(true).ConfigureAwait(false);
                // Whether a line for this product exists decides between adding a new line and
                // raising its quantity.
                var existingItem = basketResponse.Basket?.Items.FirstOrDefault(p => p.ProductId == id);

                // With no line, one with quantity 1 is added; if the basket itself is null the add
                // is skipped but basketChanged is still set.
                if (existingItem == null)
                {
                    basketResponse.Basket?.Items.Add(new BasketItem
                    {
                        Qty = 1,
                        ProductId = id
                    });
                    basketChanged = true;
                }
                else if (existingItem.Status == BasketStatusCode.Ok)
                {
                    // Only a line with status Ok is incremented; any other status leaves
                    // basketChanged false, which leads to the failed-to-add popup below.
                    basketResponse.Basket.Items.First(p => p.ProductId == id).Qty++;
                    basketChanged = true;
                }

                if (basketChanged)
                {
                    //Add basket
                    var resp = await basketService.SynchroniseBasket(basketResponse.Basket).ConfigureAwait(false);

                    // Any returned line with a nonzero status shows the basket's status message in
                    // a popup; the basket is still reloaded afterwards.
                    bool hasItems = resp?.Basket?.Items?.Any(p => p.Status != 0) ?? false;
                    if (hasItems)
                    {
                        string statusMessage = resp.Basket?.StatusMessage;
                        await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = statusMessage, IsSuccess = false });
                    }

                    // Reloading gives the counts after synchronisation; a null basket yields false
                    // and 0.
                    var basketp = await basketService.LoadBasket(true).ConfigureAwait(false);

                    BasketHasItems = basketp?.Basket?.ItemCount > 0;
                    BasketQuantity = basketp?.Basket?.ItemCount ?? 0;
                    BasketItemsAdded = true;
                }
                else
                {
                    await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.BasketMessage_FailedToAdd, IsSuccess = false });
                }
            }
            catch (Exception ex)
            {
                // A failure while loading, changing or synchronising shows the same failed-to-add
                // popup and is tracked.
                await NavigationService.NavigateToAsync<MessagePopupViewModel, Message>(new Message { Text = AppResources.BasketMessage_FailedToAdd, IsSuccess = false });
                analyticsService.TrackException(ex);
            }

            IsBusy = false;
        }
    }
}
