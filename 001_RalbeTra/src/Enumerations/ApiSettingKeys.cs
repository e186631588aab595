/*
 * Enumerates named setting keys, such as API version, base URL, page size and culture.
 */
namespace RalbeTra.Enumerations
{
    public enum ApiSettingKeys
    {
        ApiVersion,
        BaseUrl,
        DefaultPageSize,
        TermsAndConditionsUrl,
        SagePayVendorName,
        SagePayGatewayUrl,
        RegistrationScheme,
        Culture
    }
}
