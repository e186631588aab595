/*
 * Holds what ApplicationService.ParseSettingsResponse builds from the server's settings response,
 * which is cached under "ApiSettingsKey". The two nested enums give typed names to form field
 * groups and fields. Server names that fail to parse into them are dropped, so a new group or
 * field only reaches the app once a member for it is added here.
 */
using System.Collections.Generic;
using RalbeTra.Enumerations;

namespace RalbeTra.Models
{
    public class ApiSettings
    {
        public string ApiVersion { get; set; }
        public string BaseUrl { get; set; }
        public int DefaultPageSize { get; set; }

        /// <summary>
        ///     Easy lookups on the form fields.
        /// </summary>
        public Dictionary<FormFieldGroups, ApiFormFieldGroupItem> FormFieldGroupItems { get; set; }

        public string MerchantVendorName { get; set; }
        public string RegistrationScheme { get; set; }
        public string SagePayGatewayUrl { get; set; }
        public string TermsAndConditionsUrl { get; set; }

        public string Culture { get; set; }

        public List<PaymentMethod> PaymentMethods { get; set; }

        /// <summary>
        /// The dictionary is created here so the parser can add groups without a null check.
        /// </summary>
        public ApiSettings()
        {
            FormFieldGroupItems = new Dictionary<FormFieldGroups, ApiFormFieldGroupItem>();
        }

        /// <summary>
        /// Members have implicit values, so inserting one renumbers every member after it; Unknown
        /// is 0 and is the value of an unset TypedName.
        /// </summary>
        public enum FormFieldGroups
        {
            Unknown = 0,
            Registration,
            Login,
            Verify,
            ChangePin,
            Payment,
            RequestInvite,
            ConfirmRegistration,
            EmergencyContactInfo,
            Delivery
        }

        /// <summary>
        /// Matched case-insensitively against server field names, e.g. "emailaddress" parses to
        /// EmailAddress.
        /// </summary>
        public enum FormFields
        {
            Unknown = 0,
            EmailAddress,
            StudentId,
            DateOfBirth,
            Pin,
            MobileNumber,
            FirstName,
            LastName,
            TermsAndConditions,
            ValidationCode,
            ResendCode,
            Button,
            ReRegister,
            NewPin,
            NewPinRepeat,
            OldPin,
            ChangePIN,
            AddressLine1,
            TownCity,
            Postcode,
            CardNumber,
            ExpiryDate,
            SecurityCode,
            BuyNow,
            NeedHelpButton,
            SubmitButton,
            TryAgainButton,
            InfoTextBox,
            HaveCodeButton,
            ConfirmationMessage,
            Title,
            ConfirmPin,
            Addressee,
            AddressLine2,
            AddressLine3,
            AddressLine4,
            Country,
            ContactEmail,
            ContactName,
            ContactPhone,
            Relationship,
            PrivacyLinkText,
            PrivacyLinkUrl,
            NeedHelpButtonUrl,
            HelpText
        }
    }
}
