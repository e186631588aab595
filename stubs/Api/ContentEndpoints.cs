// Stand-in for the app's back-end server: IContentApi, news, events and organisations from data.json.
// Lists are paged (data.json pageSize, 5), searched and filtered; details echo the id asked for.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static class ContentEndpoints
    {
        // Content type ids as the app numbers them (MenuViewModel, Mappings).
        public const int NewsContentType = 4;
        public const int EventContentType = 5;
        public const int OrganisationContentType = 6;

        public static void Map(WebApplication app, Store store)
        {
            // Query parameters understood by the lists:
            //   pageNumber (1-based; without it page 1; past the end an empty page),
            //   containsText (case-insensitive, in title / name),
            //   organisationId (+ includeChildOrganisations=True for its sub-organisations),
            //   category (events: category; organisations: categoryName). Other parameters (menu extras) are ignored.
            app.MapGet("/news/list", (HttpContext ctx) =>
                List(ctx, store,
                    store.Data.News.OrderByDescending(n => n.PublishDate).ThenBy(n => n.Id),
                    n => n.Title, n => n.OrganisationId, null,
                    n => NewsListItem(ctx, store, n)));

            app.MapGet("/events/list", (HttpContext ctx) =>
                List(ctx, store,
                    store.Data.Events.OrderBy(e => e.StartDate).ThenBy(e => e.Id),
                    e => e.Title, e => e.OrganisationId, e => e.Category,
                    e => EventListItem(ctx, store, e)));

            app.MapGet("/organisations/list", (HttpContext ctx) =>
                List(ctx, store,
                    store.Data.Organisations.OrderBy(o => o.Name, StringComparer.OrdinalIgnoreCase).ThenBy(o => o.Id),
                    o => o.Name, o => o.Id, o => o.CategoryName,
                    o => OrganisationListItem(store, o)));

            app.MapGet("/news/{id:int}", (HttpContext ctx, int id) =>
            {
                var n = store.FindNews(id);
                return n == null ? NotFound("news", id) : Results.Json(new { item = NewsDetail(ctx, store, n) });
            });

            app.MapGet("/events/{id:int}", (HttpContext ctx, int id) =>
            {
                var e = store.FindEvent(id);
                return e == null ? NotFound("event", id) : Results.Json(new { item = EventDetail(ctx, store, e) });
            });

            app.MapGet("/organisations/{id:int}", (HttpContext ctx, int id) =>
            {
                var o = store.FindOrganisation(id);
                return o == null ? NotFound("organisation", id) : Results.Json(new { item = OrganisationDetail(ctx, o) });
            });
        }

        static IResult NotFound(string what, int id) =>
            Results.Json(new { message = $"There is no {what} with id {id}." }, statusCode: StatusCodes.Status404NotFound);

        static IResult List<T>(HttpContext ctx, Store store, IEnumerable<T> all,
            Func<T, string> title, Func<T, int> organisationId, Func<T, string> category, Func<T, object> shape)
        {
            var q = ctx.Request;
            if (!q.TryQueryInt("pageNumber", out var page) || !q.TryQueryInt("organisationId", out var orgId))
                return Results.Json(new { message = "pageNumber and organisationId must be whole numbers." }, statusCode: StatusCodes.Status400BadRequest);

            var items = all
                .Containing(q.Query["containsText"].ToString().Trim(), title)
                .OfOrganisation(q, store, orgId, organisationId);

            var cat = q.Query["category"].ToString().Trim();
            if (cat.Length > 0 && category != null)
                items = items.Where(i => string.Equals(category(i), cat, StringComparison.OrdinalIgnoreCase));

            return Results.Json(new { items = items.Page(page, store.Data.PageSize).Select(shape).ToList() });
        }

        // ------------------------------------------------------------------ shapes (also used by the home feed)

        public static object ContentType(int id, string name) => new { id, name };

        public static object OrganisationRef(Store store, int organisationId)
        {
            var o = store.FindOrganisation(organisationId);
            return new { id = organisationId, name = o?.Name ?? string.Empty };
        }

        /// <summary>Relative "/news/{id}" for in-app items; the absolute (expanded) URL for external ones.</summary>
        public static string NewsUrl(HttpContext ctx, NewsData n) =>
            string.IsNullOrEmpty(n.Url) ? $"/news/{n.Id}" : ctx.Expand(n.Url);

        public static string EventUrl(HttpContext ctx, EventData e) =>
            string.IsNullOrEmpty(e.Url) ? $"/events/{e.Id}" : ctx.Expand(e.Url);

        public static object Location(EventData e) => new
        {
            description = e.Location?.Description ?? string.Empty,
            distance = 0m,
            latitude = e.Location?.Latitude,
            longitude = e.Location?.Longitude,
        };

        public static object NewsListItem(HttpContext ctx, Store store, NewsData n) => new
        {
            id = n.Id,
            contentType = ContentType(NewsContentType, "News"),
            title = n.Title,
            leader = n.Leader,
            byLine = n.Byline,
            description = n.Leader,
            imageUrl = n.ImageUrl,
            organisation = OrganisationRef(store, n.OrganisationId),
            publishDate = n.PublishDate,
            expiryDate = n.ExpiryDate,
            tags = n.Tags ?? new List<string>(),
            url = NewsUrl(ctx, n),
        };

        public static object EventListItem(HttpContext ctx, Store store, EventData e) => new
        {
            id = e.Id,
            contentType = ContentType(EventContentType, "Event"),
            title = e.Title,
            description = e.Description,
            categoryName = e.Category,
            imageUrl = e.ImageUrl,
            organisation = OrganisationRef(store, e.OrganisationId),
            startDate = e.StartDate,
            endDate = e.EndDate,
            publishDate = e.PublishDate,
            publishedDate = e.PublishDate,
            hasTickets = (e.Tickets?.Count ?? 0) > 0,
            ticketAvailabilityMessage = e.TicketAvailabilityMessage ?? string.Empty,
            location = Location(e),
            tags = e.Tags ?? new List<string>(),
            url = EventUrl(ctx, e),
        };

        /// <summary>Its organisation is its parent, or itself at the top.</summary>
        public static object OrganisationListItem(Store store, OrganisationData o) => new
        {
            id = o.Id,
            contentType = ContentType(OrganisationContentType, "Organisation"),
            name = o.Name,
            title = o.Name,
            categoryName = o.CategoryName,
            organisationType = o.OrganisationType,
            shortDescription = o.ShortDescription,
            description = o.ShortDescription,
            imageUrl = o.ImageUrl,
            organisation = OrganisationRef(store, o.ParentId ?? o.Id),
        };

        static object NewsDetail(HttpContext ctx, Store store, NewsData n) => new
        {
            id = n.Id,
            contentType = ContentType(NewsContentType, "News"),
            title = n.Title,
            leader = n.Leader,
            byline = n.Byline,
            imageUrl = n.ImageUrl,
            imageCaption = n.ImageCaption,
            publishDate = n.PublishDate,
            expiryDate = n.ExpiryDate,
            organisationId = n.OrganisationId,
            organisationName = store.FindOrganisation(n.OrganisationId)?.Name ?? string.Empty,
            organisation = OrganisationRef(store, n.OrganisationId),
            content = ctx.Expand(n.Content),
            tags = n.Tags ?? new List<string>(),
            url = NewsUrl(ctx, n),
            externalUrl = string.IsNullOrEmpty(n.Url) ? null : ctx.Expand(n.Url),
        };

        static object EventDetail(HttpContext ctx, Store store, EventData e) => new
        {
            id = e.Id,
            contentType = ContentType(EventContentType, "Event"),
            title = e.Title,
            description = e.Description,
            content = ctx.Expand(e.Content),
            imageUrl = e.ImageUrl,
            organisationId = e.OrganisationId,
            organisationName = store.FindOrganisation(e.OrganisationId)?.Name ?? string.Empty,
            organisation = OrganisationRef(store, e.OrganisationId),
            startDate = e.StartDate,
            endDate = e.EndDate,
            publishedDate = e.PublishDate,
            location = Location(e),
            distance = 0m,
            hasTickets = (e.Tickets?.Count ?? 0) > 0,
            tickets = (e.Tickets ?? new List<TicketData>()).Select(t => new
            {
                id = t.Id,
                description = t.Description,
                price = t.Price,
                ticketType = t.TicketType,
                perPersonLimit = t.PerPersonLimit,
            }).ToList(),
            ticketAvailabilityMessage = e.TicketAvailabilityMessage ?? string.Empty,
            tags = e.Tags ?? new List<string>(),
            url = EventUrl(ctx, e),
        };

        static object OrganisationDetail(HttpContext ctx, OrganisationData o) => new
        {
            id = o.Id,
            contentType = ContentType(OrganisationContentType, "Organisation"),
            name = o.Name,
            title = o.Name,
            shortDescription = o.ShortDescription,
            organisationType = o.OrganisationType,
            categoryName = o.CategoryName,
            imageUrl = o.ImageUrl,
            content = ctx.Expand(o.Content),
            webAddress = ctx.Expand(o.WebAddress),
            emailAddress = o.EmailAddress,
            facebookUrl = ctx.Expand(o.FacebookUrl),
            twitterName = o.TwitterName,
            instagramUsername = o.InstagramUsername,
            youTubeUrl = ctx.Expand(o.YouTubeUrl),
            url = $"/organisations/{o.Id}",
            committeeMembers = (o.CommitteeMembers ?? new List<CommitteeMemberData>()).Select(c => new
            {
                firstName = c.FirstName,
                lastName = c.LastName,
                role = c.Role,
                imageUrl = c.ImageUrl,
                title = c.FirstName + " " + c.LastName,
            }).ToList(),
            memberships = (o.Memberships ?? new List<MembershipOfferData>()).Select(m => new
            {
                id = m.Id,
                description = m.Description,
                price = m.Price,
            }).ToList(),
        };
    }
}
