/*
 * Collects billing name and address for checkout and returns them as a new MemberDetails. The
 * constructor takes form labels, hints and intro text from the API settings cached under
 * "ApiSettingsKey". It uses the payment field group for most fields and the delivery group for
 * country. Prepare fills the editable fields from the member passed in, and InitialiseAsync loads
 * the country list and selects a country. The selected country controls whether a US state code is
 * shown. The done command validates the view model and closes with the entered details only when
 * they are valid.
 */
using AsyncAwaitBestPractices.MVVM;
using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Application;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RalbeTra.Services.Cache;
using RalbeTra.Validation;
using RalbeTra.ViewModels.Base;

namespace RalbeTra.ViewModels
{
    public class BasketBillingViewModel : ViewModelBase<MemberDetails, MemberDetails>
    {
        private readonly ICache cache;
        private readonly IApplicationService applicationService;
        private readonly IAnalyticsService analyticsService;
        private string addressLine1;
        private string city;
        private string firstName;
        private string lastName;
        private string postcode;
        /// <summary>
        /// Bound to a toggle labelled by SaveDetailsLabel. It is not copied into the returned
        /// MemberDetails.
        /// </summary>
        private bool saveDetails;

        private Country country;
        private List<Country> countryOptions;
        private string stateCode;
        private bool isStateCodeVisible;

        public BasketBillingViewModel(
            ICache cache,
            IApplicationService applicationService,
            IAnalyticsService analyticsService)
        {
            this.cache = cache;
            this.applicationService = applicationService;
            this.analyticsService = analyticsService;

            Title = AppResources.Checkout_Title;

            DoneCommand = new AsyncCommand(ExecuteCheckoutCommand);

            // The settings must already be in the cache under this key when the view model is
            // built. Labels and hints are read once here and never refreshed, since those
            // properties have no setters.
            var apiSettings = this.cache.Get<ApiSettings>("ApiSettingsKey");

            var paymentFields = GetFields(
                apiSettings.FormFieldGroupItems,
                ApiSettings.FormFieldGroups.Payment);
            var deliveryFields = GetFields(
                apiSettings?.FormFieldGroupItems,
                ApiSettings.FormFieldGroups.Delivery);

            IntroText = GetFieldGroupHelpText(apiSettings.FormFieldGroupItems, ApiSettings.FormFieldGroups.Payment);

            FirstNameLabel = GetFieldLabel(paymentFields, ApiSettings.FormFields.FirstName);
            FirstNameHint = GetFieldHint(paymentFields, ApiSettings.FormFields.FirstName);
            LastNameLabel = GetFieldLabel(paymentFields, ApiSettings.FormFields.LastName);
            LastNameHint = GetFieldHint(paymentFields, ApiSettings.FormFields.LastName);
            AddressLine1Label = GetFieldLabel(paymentFields, ApiSettings.FormFields.AddressLine1);
            AddressLine1Hint = GetFieldHint(paymentFields, ApiSettings.FormFields.AddressLine1);
            CityLabel = GetFieldLabel(paymentFields, ApiSettings.FormFields.TownCity);
            CityHint = GetFieldHint(paymentFields, ApiSettings.FormFields.TownCity);
            PostcodeLabel = GetFieldLabel(paymentFields, ApiSettings.FormFields.Postcode);
            PostcodeHint = GetFieldHint(paymentFields, ApiSettings.FormFields.Postcode);
            CountryLabel = GetFieldLabel(deliveryFields, ApiSettings.FormFields.Country);
            CountryHint = GetFieldHint(deliveryFields, ApiSettings.FormFields.Country);

            // The state code label and hint are not read from the form field settings; both use
            // one localised string.
            StateCodeHint = StateCodeLabel = AppResources.State_Code;
           
            DoneCommandLabel = GetFieldLabel(paymentFields, ApiSettings.FormFields.BuyNow);
        }

        public string AddressLine1
        {
            get => addressLine1;
            set => SetProperty(ref addressLine1, value);
        }

        public string AddressLine1Hint { get; }

        public string AddressLine1Label { get; }

        public string DoneCommandLabel { get; }

        public AsyncCommand DoneCommand { get; }

        public string City
        {
            get => city;
            set => SetProperty(ref city, value);
        }

        public string CityHint { get; }
        public string CityLabel { get; }
        public string FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);
        }

        public string FirstNameHint { get; }
        public string FirstNameLabel { get; }

        public string IntroText { get; }

        public string LastName
        {
            get => lastName;
            set => SetProperty(ref lastName, value);
        }

        public string LastNameHint { get; }

        public string LastNameLabel { get; }

        public string Postcode
        {
            get => postcode;
            set => SetProperty(ref postcode, value);
        }

        public string StateCode
        {
            get => stateCode;
            set => SetProperty(ref stateCode, value);
        }

        public string PostcodeHint { get; }

        public string PostcodeLabel { get; }

        public string CountryHint { get; }

        public string CountryLabel { get; }

        /// <summary>
        /// Changing the country to anything other than "US" clears the state code and hides its
        /// field. Choosing "US" keeps any existing code and shows the field. For example, switching
        /// from US with state code "CA" to GB leaves StateCode empty and IsStateCodeVisible false.
        /// </summary>
        public Country Country
        {
            get => country;
            set => SetProperty(ref country, value, onChanged: () =>
            {
                if (value.Code != "US")
                {
                    StateCode = string.Empty;
                }
                IsStateCodeVisible = value.Code == "US";
            });
        }

        public List<Country> CountryOptions
        {
            get => countryOptions;
            set => SetProperty(ref countryOptions, value);
        }

        public string StateCodeHint { get; }

        public string StateCodeLabel { get; }

        public bool IsStateCodeVisible
        {
            get => isStateCodeVisible;
            set => SetProperty(ref isStateCodeVisible, value);
        }

        public bool SaveDetails
        {
            get => saveDetails;
            set => SetProperty(ref saveDetails, value);
        }

        public string SaveDetailsLabel { get; set; }

        /// <summary>
        /// Names are copied directly and Line1 always goes to AddressLine1. For the city, lines are
        /// checked in the order Line4, Line3, Line2 and the first filled one wins. So Line2 "Flat
        /// 2", an empty Line3 and Line4 "Leeds" give City "Leeds", and with all three empty City is
        /// an empty string.
        /// </summary>
        public override void Prepare(MemberDetails memberEntity)
        {
            SaveDetailsLabel = "Remember Me";
            FirstName = memberEntity.FirstName;
            LastName = memberEntity.LastName;

            if (memberEntity.PostalAddress != null)
            {
                var line3 = string.Empty;
                if (!string.IsNullOrEmpty(memberEntity.PostalAddress.Line4))
                {
                    line3 = memberEntity.PostalAddress.Line4;
                }
                else if (!string.IsNullOrEmpty(memberEntity.PostalAddress.Line3))
                {
                    line3 = memberEntity.PostalAddress.Line3;
                }
                else if (!string.IsNullOrEmpty(memberEntity.PostalAddress.Line2))
                {
                    line3 = memberEntity.PostalAddress.Line2;
                }
                AddressLine1 = memberEntity.PostalAddress.Line1;
                City = line3;
                Postcode = memberEntity.PostalAddress.Postcode;
                StateCode = memberEntity.PostalAddress.StateCode;
            }
            else
            {
                // With no postal address the three text fields are blanked, and StateCode is not
                // touched here.
                AddressLine1 = string.Empty;
                City = string.Empty;
                Postcode = string.Empty;
            }
        }

        /// <summary>
        /// Runs the base initialisation before loading countries. The member's country code selects
        /// the matching country, falling back to the first in the list when there is no match. When
        /// there is no code, the first country is taken directly. Setting Country here runs its US
        /// check, so a state code already present is cleared if the selected country is not US.
        /// CountryOptions is assigned after Country, and failures are only tracked.
        /// </summary>
        public override async Task InitialiseAsync(MemberDetails memberEntity)
        {
            await base.InitialiseAsync(memberEntity);
            try
            {
                var deliveryAddressCountryCode = memberEntity.PostalAddress?.CountryCode;
                var countries = await applicationService.Countries(false).ConfigureAwait(false);
                if (deliveryAddressCountryCode != null)
                {
                    var selectedCountry = countries?.FirstOrDefault(x => x.Code == deliveryAddressCountryCode);
                    if (selectedCountry == null)
                    {
                        selectedCountry = countries.First();
                    }
                    Country = selectedCountry;
                }
                else
                {
                    Country = countries?.First();
                }

                CountryOptions = countries;
            }
            catch (Exception ex)
            {
                analyticsService.TrackException(ex);
            }
        }

        /// <summary>
        /// Validation runs first, then all earlier errors are cleared, so the errors shown
        /// afterwards come only from this attempt. When the input is valid, the details go back as
        /// the result through SetResultAndClose.
        /// </summary>
        internal async Task ExecuteCheckoutCommand()
        {
            var validationResult = ValidationController.Validate(this);

            ClearErrors();

            if (!validationResult.IsValid)
            {
                AddError(validationResult);
            }
            else
            {
                MemberDetails memberDetails = ToDataObject();

                await SetResultAndClose(memberDetails);
            }
        }

        /// <summary>
        /// Builds a new MemberDetails rather than changing the one passed to Prepare. City is
        /// written to Line2 and Line3 and Line4 are left unset, so a city read from Line4 comes
        /// back in Line2. The country code comes from the selected Country.
        /// </summary>
        private MemberDetails ToDataObject()
        {
            return
                new MemberDetails()
                {
                    FirstName = FirstName,
                    LastName = LastName,
                    PostalAddress =
                        new Address()
                        {
                            Line1 = AddressLine1,
                            Line2 = City,
                            Postcode = Postcode,
                            CountryCode = Country.Code,
                            StateCode = StateCode
                        }
                };

        }
    }
}
