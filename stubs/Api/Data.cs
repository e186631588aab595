// Stand-in for the app's back-end server: the typed shape of data.json, the server's catalogue of
// institutions, members, content, menus and settings. Read once at start; never changed afterwards.
using System;
using System.Collections.Generic;

namespace Api
{
    public sealed class DataFile
    {
        public int PageSize { get; set; } = 5;

        /// <summary>Default settings (name → value) served by /application/settings; institutions may override.</summary>
        public Dictionary<string, string> Settings { get; set; } = new Dictionary<string, string>();

        public List<InstitutionData> Institutions { get; set; } = new List<InstitutionData>();

        public List<FormFieldGroupData> FormFields { get; set; } = new List<FormFieldGroupData>();

        public List<PaymentMethodData> PaymentMethods { get; set; } = new List<PaymentMethodData>();

        public List<CountryData> Countries { get; set; } = new List<CountryData>();

        public List<MemberData> Members { get; set; } = new List<MemberData>();

        public List<OrganisationData> Organisations { get; set; } = new List<OrganisationData>();

        public List<NewsData> News { get; set; } = new List<NewsData>();

        public List<EventData> Events { get; set; } = new List<EventData>();

        public HomeData Home { get; set; } = new HomeData();

        public List<MenuSectionData> Menu { get; set; } = new List<MenuSectionData>();

        public Dictionary<string, PageData> Pages { get; set; } = new Dictionary<string, PageData>();
    }

    public sealed class InstitutionData
    {
        public string Name { get; set; }
        public string ThemeName { get; set; }
        public string ApiKey { get; set; }
        public string IconName { get; set; }
        public string TrackingId { get; set; }
        public string ShortDescription { get; set; }
        public string Background { get; set; }
        public string ButtonDisable { get; set; }
        public string ButtonEnable { get; set; }
        public string ButtonPressed { get; set; }
        public string ButtonText { get; set; }
        public string PrimaryText { get; set; }
        public string SecondaryText { get; set; }
        public string TopBarBg { get; set; }
        public string TopBarText { get; set; }
        public bool HideFromWayfList { get; set; }

        /// <summary>Invitations go through a single sign-on page (/sso/login) instead of e-mail.</summary>
        public bool SingleSignOn { get; set; }

        /// <summary>Settings overriding DataFile.Settings for this institution.</summary>
        public Dictionary<string, string> Settings { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Form-field texts overriding the defaults: "Group.Field" → label, "Group.Field.Hint" → hint,
        /// "Group.HelpText" → the group's help text.
        /// </summary>
        public Dictionary<string, string> Texts { get; set; } = new Dictionary<string, string>();
    }

    public sealed class FormFieldGroupData
    {
        public string Name { get; set; }
        public string HelpText { get; set; }
        public List<FormFieldData> Fields { get; set; } = new List<FormFieldData>();
    }

    public sealed class FormFieldData
    {
        public string Name { get; set; }
        public string Label { get; set; }
        public string Hint { get; set; }
        public bool Visible { get; set; } = true;
    }

    public sealed class PaymentMethodData
    {
        public string Name { get; set; }
        public string PayNowText { get; set; }
    }

    public sealed class CountryData
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public sealed class AddressData
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
        public string Line4 { get; set; }
        public string Postcode { get; set; }
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
    }

    public sealed class MemberData
    {
        public int Id { get; set; }

        /// <summary>ThemeName of the member's institution.</summary>
        public string Institution { get; set; }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailAddress { get; set; }
        public string StudentId { get; set; }
        public string MobileNumber { get; set; }
        public string CardNumber { get; set; }
        public AddressData PostalAddress { get; set; }

        /// <summary>Set for a member already registered on a phone: the PIN and the bound device guids.</summary>
        public string Pin { get; set; }

        public List<Guid> Devices { get; set; } = new List<Guid>();

        public List<MembershipRecord> Memberships { get; set; } = new List<MembershipRecord>();

        public List<PurchaseRecord> Purchases { get; set; } = new List<PurchaseRecord>();
    }

    public sealed class OrganisationData
    {
        public int Id { get; set; }
        public int? ParentId { get; set; }
        public string Name { get; set; }
        public string OrganisationType { get; set; }
        public string CategoryName { get; set; }
        public string ShortDescription { get; set; }
        public string Content { get; set; }
        public string ImageUrl { get; set; }
        public string WebAddress { get; set; }
        public string EmailAddress { get; set; }
        public string FacebookUrl { get; set; }
        public string TwitterName { get; set; }
        public string InstagramUsername { get; set; }
        public string YouTubeUrl { get; set; }
        public List<CommitteeMemberData> CommitteeMembers { get; set; } = new List<CommitteeMemberData>();

        /// <summary>Membership products sold by this organisation; their ids are shop product ids (900-series).</summary>
        public List<MembershipOfferData> Memberships { get; set; } = new List<MembershipOfferData>();
    }

    public sealed class CommitteeMemberData
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Role { get; set; }
        public string ImageUrl { get; set; }
    }

    public sealed class MembershipOfferData
    {
        /// <summary>Shop product id (901, 902, ...).</summary>
        public int Id { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }

        /// <summary>The membership group a purchase grants (shown in membership history).</summary>
        public string Group { get; set; }

        public DateTime? ExpiryDate { get; set; }
    }

    public sealed class NewsData
    {
        public int Id { get; set; }
        public int OrganisationId { get; set; }
        public string Title { get; set; }
        public string Leader { get; set; }
        public string Byline { get; set; }
        public DateTime PublishDate { get; set; }
        public DateTime ExpiryDate { get; set; }
        public string ImageUrl { get; set; }
        public string ImageCaption { get; set; }
        public List<string> Tags { get; set; } = new List<string>();

        /// <summary>Absolute (external, opened in a web view) when set; otherwise the item is in-app at /news/{id}.</summary>
        public string Url { get; set; }

        public string Content { get; set; }
    }

    public sealed class EventData
    {
        public int Id { get; set; }
        public int OrganisationId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Category { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime PublishDate { get; set; }
        public string ImageUrl { get; set; }
        public List<string> Tags { get; set; } = new List<string>();

        /// <summary>Absolute (external) when set; otherwise in-app at /events/{id}.</summary>
        public string Url { get; set; }

        public LocationData Location { get; set; }
        public string TicketAvailabilityMessage { get; set; }
        public string Content { get; set; }

        /// <summary>Tickets are shop products (800-series ids); an event without tickets has an empty list.</summary>
        public List<TicketData> Tickets { get; set; } = new List<TicketData>();
    }

    public sealed class LocationData
    {
        public string Description { get; set; }
        public double? Latitude { get; set; }
        public double? Longitude { get; set; }
    }

    public sealed class TicketData
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
        public string TicketType { get; set; }
        public int? PerPersonLimit { get; set; }
    }

    public sealed class ElectionStatusData
    {
        /// <summary>ElectionStatusValue as the app numbers it (7 PollingOpen, 11 PollingClosed...).</summary>
        public int Value { get; set; }
        public string Message { get; set; }
    }

    public sealed class PollingData
    {
        public DateTime Starts { get; set; }
        public DateTime Ends { get; set; }

        /// <summary>PollingStatus: 0 Open, 1 Pending, 2 Closed.</summary>
        public int Status { get; set; }
    }

    public sealed class HomeData
    {
        public HomeRef Featured { get; set; }
        public List<HomeRef> Items { get; set; } = new List<HomeRef>();
    }

    /// <summary>A home-feed entry: Type is "news", "event", "organisation" or "election"; Id the item's id.</summary>
    public sealed class HomeRef
    {
        public string Type { get; set; }
        public int Id { get; set; }
    }

    public sealed class MenuSectionData
    {
        public string Name { get; set; }
        public List<MenuItemData> Items { get; set; } = new List<MenuItemData>();
    }

    public sealed class MenuItemData
    {
        public string Text { get; set; }
        public int ContentType { get; set; }
        public string ContentTypeName { get; set; }
        public string ExternalUrl { get; set; }
        public string ImageUrl { get; set; }
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
    }

    public sealed class PageData
    {
        public string Title { get; set; }
        public string Html { get; set; }
    }
}
