/*
 * Common base for the app's view models: bindable busy, loading, connectivity, basket and title
 * state raised through SetProperty, plus back and basket navigation commands. The constructor
 * resolves the navigation service from the IoC container and tracks network access through a
 * weakly held connectivity handler. Validation results enter through AddError and reach views
 * through ErrorMessages. Helpers read server-driven form field settings with fallbacks for missing
 * entries, and SyncBasket refreshes the basket flag and count from the basket service. Lifecycle
 * hooks are empty virtuals for subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Ioc;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Basket;
using RalbeTra.Services.Navigation;
using RalbeTra.Validation;
using Xamarin.Essentials;

namespace RalbeTra.ViewModels.Base
{
    public abstract class ViewModelBase : ObservableObject, IViewModel
    {
        bool isBusy;
        bool isLoading;
        bool isRefreshing;
        bool isNotConnected;
        bool basketHasItems;
        bool basketItemsAdded;
        /// <summary>
        /// Maps a property name to all of its messages; AddError, ClearErrors and RemoveError
        /// change it and raise a change notification for ErrorMessages.
        /// </summary>
        readonly IDictionary<string, string[]> errorDictionary = new Dictionary<string, string[]>();

        int basketQuantity;
        string title;
        string busyMessage;
        /// <summary>
        /// Kept in a field so the finalizer unsubscribes the same delegate instance that was added.
        /// </summary>
        readonly EventHandler<ConnectivityChangedEventArgs> connectivityChanged;

        public ViewModelBase()
        {
            // BackButtonCommand binds NavigateBackAsync on this instance, so the service must be
            // resolved before the commands are built.
            NavigationService = IoCProvider.Resolve<INavigationService>();

            BackButtonCommand = new AsyncCommand(NavigationService.NavigateBackAsync);
            ShowBasketCommand = new AsyncCommand(ExecuteShowBasketCommand);

            // The static event holds only a weak reference to this instance, so a view model that
            // is no longer used can be collected, and its finalizer below removes the handler.
            var model = new WeakReference<ViewModelBase>(this);
            connectivityChanged = (sender, e) =>
            {
                // Once the view model has been collected, TryGetTarget fails and the event is
                // ignored.
                if (model.TryGetTarget(out var target))
                    target.Connectivity_ConnectivityChanged(sender, e);
            };
            Connectivity.ConnectivityChanged += connectivityChanged;

            // Sets the starting state, because the event reports only later changes; any access
            // short of full Internet, such as Local or ConstrainedInternet, counts as not
            // connected.
            IsNotConnected = !(Connectivity.NetworkAccess == NetworkAccess.Internet);
        }

        ~ViewModelBase()
        {
            Connectivity.ConnectivityChanged -= connectivityChanged;
        }

        public AsyncCommand BackButtonCommand { get; }

        public AsyncCommand ShowBasketCommand { get; }

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public bool IsLoading
        {
            get { return isLoading; }
            set { SetProperty(ref isLoading, value); }
        }

        public bool IsRefreshing
        {
            get { return isRefreshing; }
            set { SetProperty(ref isRefreshing, value); }
        }

        public bool IsNotConnected
        {
            get { return isNotConnected; }
            set { SetProperty(ref isNotConnected, value); }
        }

        public bool BasketHasItems
        {
            get { return basketHasItems; }
            set { SetProperty(ref basketHasItems, value); }
        }

        public bool BasketItemsAdded
        {
            get { return basketItemsAdded; }
            set { SetProperty(ref basketItemsAdded, value); }
        }
        
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        public string BusyMessage
        {
            get { return busyMessage; }
            set { SetProperty(ref busyMessage, value); }
        }

        public int BasketQuantity
        {
            get { return basketQuantity; }
            set { SetProperty(ref basketQuantity, value); }
        }

        public IDictionary<string, string[]> ErrorMessages => errorDictionary;

        protected INavigationService NavigationService { get; }

        /// <summary>
        /// Returns an already completed task, so subclasses without asynchronous setup need not
        /// override it.
        /// </summary>
        public virtual Task InitialiseAsync() => Task.FromResult(false);

        public virtual void Prepare()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public string GetFieldGroupHelpText(
            Dictionary<ApiSettings.FormFieldGroups, ApiFormFieldGroupItem> formFieldGroupItems,
            ApiSettings.FormFieldGroups fieldGroup)
        {
            // A missing group or an empty help text both yield an empty string.
            return formFieldGroupItems.ContainsKey(fieldGroup) &&
                   !string.IsNullOrEmpty(formFieldGroupItems[fieldGroup].HelpText)
                ? formFieldGroupItems[fieldGroup].HelpText
                : string.Empty;
        }

        public string GetFieldHint(
            Dictionary<ApiSettings.FormFields, ApiFormFieldItem> fields,
            ApiSettings.FormFields field)
        {
            // Unlike the help text helper, a missing field or empty hint yields the literal text
            // "Hint not found" rather than an empty string.
            return fields.ContainsKey(field) && !string.IsNullOrEmpty(fields[field].Hint)
                ? fields[field].Hint
                : "Hint not found";
        }

        public string GetFieldLabel(
            Dictionary<ApiSettings.FormFields, ApiFormFieldItem> fields,
            ApiSettings.FormFields field)
        {
            return fields.ContainsKey(field) && !string.IsNullOrEmpty(fields[field].Label)
                ? fields[field].Label
                : "Label not found";
        }

        /// <summary>
        /// A missing group gives a new empty dictionary, so the field helpers then return their
        /// fallbacks and GetFieldVisibility returns false.
        /// </summary>
        public Dictionary<ApiSettings.FormFields, ApiFormFieldItem> GetFields(
            Dictionary<ApiSettings.FormFieldGroups, ApiFormFieldGroupItem> formFieldGroupItems,
            ApiSettings.FormFieldGroups fieldGroup)
        {
            return formFieldGroupItems.ContainsKey(fieldGroup)
                ? formFieldGroupItems[fieldGroup].FieldsDictionary
                : new Dictionary<ApiSettings.FormFields, ApiFormFieldItem>();
        }

        public bool GetFieldVisibility(
            Dictionary<ApiSettings.FormFields, ApiFormFieldItem> fields,
            ApiSettings.FormFields field)
        {
            // A field absent from the dictionary counts as hidden.
            return fields.ContainsKey(field) && fields[field].Visible;
        }

        /// <summary>
        /// Merges by property: a property named in this result has its earlier messages replaced,
        /// and properties not named keep theirs. A valid result changes nothing, so old errors stay
        /// until ClearErrors or RemoveError removes them.
        /// </summary>
        internal void AddError(ValidationResult validationResult)
        {
            if (validationResult.IsValid)
            {
                return;
            }

            // Example: failures (Pin, A), (ConfirmPin, B), (ConfirmPin, C) group into Pin → [A]
            // and ConfirmPin → [B, C], keeping rule order within each key.
            var groupedErrors = validationResult.Errors
                .GroupBy(p => p.PropertyName, p => p.ErrorMessage, (key, g) => new KeyValuePair<string, string[]>(key, g.ToArray()));

            foreach (KeyValuePair<string, string[]> groupedError in groupedErrors)
            {
                // Remove comes before Add because Dictionary.Add throws on an existing key.
                if (errorDictionary.ContainsKey(groupedError.Key))
                {
                    errorDictionary.Remove(groupedError.Key);
                }

                errorDictionary.Add(groupedError.Key, groupedError.Value);
            }

            // Raised once after all keys are updated rather than once per key, so bindings re-read
            // the same dictionary instance.
            OnPropertyChanged(nameof(ErrorMessages));
        }

        internal void ClearErrors()
        {
            errorDictionary.Clear();
            OnPropertyChanged(nameof(ErrorMessages));
        }

        internal async Task ExecuteOpenWebViewCommand(string webAddress)
        {
            // Wraps the address in a ParameterString for the web view page.
            await NavigationService.NavigateToAsync<WebviewViewModel, ParameterString>(
                new ParameterString()
                {
                    ParameterValue = webAddress
                });
        }

        internal void RemoveError(string key)
        {
            // Notifies only when a key was actually removed.
            if (errorDictionary.ContainsKey(key))
            {
                errorDictionary.Remove(key);
                OnPropertyChanged(nameof(ErrorMessages));
            }
        }

        internal void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            IsNotConnected = !(e.NetworkAccess == NetworkAccess.Internet);
        }

        internal async Task ExecuteShowBasketCommand()
        {
            await NavigationService.NavigateToAsync<BasketViewModel>();
        }

        internal async Task SyncBasket()
        {
            // Failures are reported to analytics and swallowed, so the flag and count keep their
            // previous values.
            try
            {
                var basketService = IoCProvider.Resolve<IBasketService>();
                var basketModel = await basketService.LoadBasket(true);

                // A null model or basket makes the lifted comparison null > 0 false, and the count
                // then falls back to 0.
                BasketHasItems = basketModel?.Basket?.ItemCount > 0;
                BasketQuantity = basketModel?.Basket?.ItemCount ?? 0;
            }
            catch (Exception ex)
            {
                IoCProvider.Resolve<IAnalyticsService>()?.TrackException(ex);
            }
        }
    }
}
