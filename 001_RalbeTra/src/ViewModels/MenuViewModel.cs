/*
 * Builds the grouped side menu from the application service and turns a tapped menu item into
 * navigation. InitialiseAsync loads the menu through ExecuteLoadCommand, which fills MenuSections.
 * ItemSelectedCommand routes each tap to ItemSelected. ItemSelected copies the item's content
 * parameters into a ParameterKey and pulls out an "Id" for the detail pages. It then switches on
 * the content type id to choose the target view model and the parameter that view model receives.
 * IsBusy blocks overlapping selections and is cleared on each path after it is set, including
 * failures, which are passed to the analytics service.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using RalbeTra.Services.Member;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RalbeTra.ViewModels
{
    public class MenuViewModel : Base.ViewModelBase
    {
        private readonly IApplicationService applicationModel;
        private readonly IMemberService memberModel;
        private readonly IAnalyticsService analyticsService;
        private List<MenuItemGroup> menuSections;

        public MenuViewModel(
            IApplicationService applicationModel,
            IMemberService memberModel,
            IAnalyticsService analyticsService)
        {
            this.applicationModel = applicationModel;
            this.memberModel = memberModel;
            this.analyticsService = analyticsService;

            ItemSelectedCommand = new AsyncCommand<MenuItem>(ItemSelected);

        }

        public AsyncCommand<MenuItem> ItemSelectedCommand { get; }

        /// <summary>
        /// The whole list is replaced on each load, so SetProperty's change notification is what
        /// refreshes the view; changes inside the list are not observed.
        /// </summary>
        public List<MenuItemGroup> MenuSections { get => menuSections; set => SetProperty(ref menuSections, value); }

        public override async Task InitialiseAsync()
        {
            await ExecuteLoadCommand();
        }


        public async Task ItemSelected(MenuItem item)
        {
            try
            {
                // A tap made while an earlier selection is still navigating is dropped, and IsBusy
                // is left as that selection set it.
                if (IsBusy)
                    return;

                BusyMessage = AppResources.Waiting_General;
                IsBusy = true;

                // Only an exact MenuItem goes on; a subclass or other runtime type clears the busy
                // flag and does nothing. A null item throws here and ends in the catch block.
                if (item.GetType() != typeof(MenuItem))
                {
                    IsBusy = false;
                    return;
                }

                var menuItem = item as MenuItem;
                ParameterId parameter = null;
                // ViewTitle carries the tapped item's text to listing pages; NewsViewModel.Prepare
                // uses it as its title.
                var paramValues = new ParameterKey
                {
                    ViewTitle = menuItem?.Text
                };

                // Parameters are copied as name/value pairs. For example, Id=42 and Category=sport
                // give two entries, and the Id also yields ParameterId 42 for the detail pages and
                // sets paramValues.Id.
                if (menuItem?.Content?.Parameters?.Any() == true)
                {
                    foreach (var param in menuItem.Content.Parameters)
                    {
                        paramValues.Parameters.Add(param.Parameter, param.Value);
                    }
                    if (paramValues.Parameters.ContainsKey("Id"))
                    {
                        // A non-numeric Id value makes Convert.ToInt32 throw, so nothing is
                        // navigated and the exception is tracked.
                        var id = Convert.ToInt32(paramValues.Parameters["Id"]);
                        parameter = new ParameterId { Id = id };
                        paramValues.Id = id;
                    }
                }

                // Missing content or a missing content type gives null, which matches no case and
                // falls to default. The detail cases 1–3 receive parameter, which stays null when
                // no Id was supplied. The listing cases receive the full paramValues, and some
                // pages get only the item text.
                switch (menuItem?.Content?.ContentType?.Id)
                {
                    case 1: // Article
                        // An item with an ExternalUrl opens that address in the in-app web view,
                        // titled with the item text, instead of the native page.
                        if (string.IsNullOrEmpty(item.ExternalUrl))
                            await NavigationService.NavigateFromMenuToAsync<NewsArticleViewModel, ParameterId>(parameter);
                        else
                            await NavigationService.NavigateFromMenuToAsync<WebViewInternalViewModel, ParameterString>(new ParameterString(item.Text, item.ExternalUrl));
                        break;
                    case 2: // Events
                        if (string.IsNullOrEmpty(item.ExternalUrl))
                            await NavigationService.NavigateFromMenuToAsync<EventDetailViewModel, ParameterId>(parameter);
                        else
                            await NavigationService.NavigateFromMenuToAsync<WebViewInternalViewModel, ParameterString>(new ParameterString(item.Text, item.ExternalUrl));
                        break;
                    case 3: // Campaigns
                        await NavigationService.NavigateFromMenuToAsync<OrganisationDetailViewModel, ParameterId>(parameter);
                        break;
                    case 4: // News
                        await NavigationService.NavigateFromMenuToAsync<NewsViewModel, ParameterKey>(paramValues);
                        break;
                    case 5: // Event Listing
                        // Only this case also sets the menu's own Title to the item text.
                        Title = menuItem.Text;
                        await NavigationService.NavigateFromMenuToAsync<EventsViewModel, ParameterKey>(paramValues);
                        break;
                    case 6: // Campaign Listing
                        await NavigationService.NavigateFromMenuToAsync<OrganisationsViewModel, ParameterKey>(paramValues);
                        break;
                    case 10: // Login
                        // The logout runs before the login page opens. That page is reached with
                        // NavigateToAsync rather than the menu variant that the other cases use.
                        await memberModel.Logout().ConfigureAwait(false);
                        await NavigationService.NavigateToAsync<LoginViewModel>();
                        break;
                    case 11: // Basket
                        await NavigationService.NavigateFromMenuToAsync<BasketViewModel>();
                        break;
                    case 12: // Account
                        await NavigationService.NavigateFromMenuToAsync<AccountViewModel>();
                        break;
                    case -1000: // Home
                        await NavigationService.NavigateFromMenuToAsync<HomeViewModel>();
                        break;
                    case 13: // Purchase History
                        await NavigationService.NavigateFromMenuToAsync<PurchaseHistoryViewModel, string>(item.Text);
                        break;
                    case 14: // Qr Code Scan
                        await NavigationService.NavigateFromMenuToAsync<QrCodeScanViewModel, string>(item.Text);
                        break;
                    case 15: // Membership history
                        await NavigationService.NavigateFromMenuToAsync<MembershipHistoryViewModel, string>(item.Text);
                        break;
                    case 16: // Event Location Services
                        await NavigationService.NavigateFromMenuToAsync<EventLocationServicesViewModel, ParameterKey>(paramValues);
                        break;
                    case 18: // Elections
                        await NavigationService.NavigateFromMenuToAsync<ElectionsViewModel, ParameterKey>(paramValues);
                        break;
                    case 20: // Student barcode
                        await NavigationService.NavigateFromMenuToAsync<StudentBarcodeViewModel, string>(item.Text);
                        break;
                    case 30: // Catalogue Listing
                        await NavigationService.NavigateFromMenuToAsync<CataloguesViewModel, ParameterKey>(paramValues);
                        break;
                    case 31: // Products Listing
                        await NavigationService.NavigateFromMenuToAsync<ProductsViewModel, ParameterKey>(paramValues);
                        break;
                    case 32: // Product Detail
                        await NavigationService.NavigateFromMenuToAsync<ProductDetailViewModel, ParameterKey>(paramValues);
                        break;

                    // Unlisted type ids navigate nowhere but still clear IsBusy below.
                    default: // Others dont get displayed in the menu on the page.
                        break;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // A failure in navigation, logout or parameter parsing clears the busy flag so
                // that later taps work again.
                IsBusy = false;
                analyticsService.TrackException(ex);
            }
        }

        internal async Task ExecuteLoadCommand()
        {
            try
            {
                // Each group from the service becomes a MenuItemGroup of its name and items. If
                // the call or the mapping throws, the exception is tracked and MenuSections keeps
                // its previous value.
                var menu = await applicationModel
                    .Menu(false)
                    .ConfigureAwait(false);

                MenuSections = menu
                    .Select(m => new MenuItemGroup(m.Name, m.Items))
                    .ToList();
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }
    }
}
