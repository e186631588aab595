/*
 * Content kinds with fixed numeric values grouped by range. Home is -1000, account-area items take
 * 10–16, news, events and organisations take 1–6, elections 17–18, identifiers 20, catalogue
 * 30–32, and referendum 40.
 */
namespace RalbeTra.Enumerations
{
    public enum TypeOfContent
    {
        Home = -1000,
        Account = 10,
        Basket = 11,
        PurchaseHistoryViewModel = 12,
        MembershipHistoryViewModel = 13,
        QrCodeScan = 14,
        Logout = 15,
        EventLocationService = 16,

        NewsArticle = 1,
        EventDetail = 2,
        Organisation = 3,
        NewsListItem = 4,
        EventListItem = 5,
        OrganisationListItem = 6,

        ElectionListItem = 17,
        Election = 18,

        Identifiers = 20,

        CatalogueList = 30,
        CatalogueItemList = 31,
        CatalogueItem = 32,

        ReferendumItem = 40
    }
}
