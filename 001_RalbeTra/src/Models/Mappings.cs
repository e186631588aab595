/*
 * Extension methods that turn a ContentListItem from a content list into the typed DTO used for
 * display. MapToDto picks the target type from the content type id and delegates to one of the
 * specific mappers. The news and event mappers also make relative URLs absolute with
 * Settings.BaseUrl, and they flag other URLs as external.
 */
using System;
using RalbeTra.Common;

namespace RalbeTra.Models
{
    public static class Mappings
    {
        public static IHomeContent MapToDto(this ContentListItem source)
        {
            // Id 4 goes to news, 5 to events, 6 to organisations, and both 17 and 40 to elections.
            // A null ContentType gives a null id, which falls to the default arm and yields a
            // plain ContentBase.
            return source.ContentType?.Id switch
            {
                4 => source.MapToNewsListItemDto(),
                5 => source.MapToEventListItemDto(),
                6 => source.MapToOrganisationListItemDto(),
                17 => source.MapToElectionListItemDto(),
                40 => source.MapToElectionListItemDto(),
                _ => source.MapToContentBase()
            };
        }

        /// <summary>
        /// Flattens Organisation into id and name, so source.Organisation must be non-null here.
        /// </summary>
        public static ContentBase MapToContentBase(this ContentListItem source)
        {
            return new ContentBase
            {
                ContentType = source.ContentType,
                Description = source.Description,
                Id = source.Id,
                ImageUrl = source.ImageUrl,
                OrganisationId = source.Organisation.Id,
                OrganisationName = source.Organisation.Name,
                Title = source.Title
            };
        }

        /// <summary>
        /// Flattens both Organisation and Status, so both must be non-null. Polling is passed
        /// across as the same object.
        /// </summary>
        public static ElectionListItemDto MapToElectionListItemDto(this ContentListItem source)
        {
            return new ElectionListItemDto
            {
                ContentType = source.ContentType,
                Description = source.Description,
                Id = source.Id,
                ImageUrl = source.ImageUrl,
                OrganisationId = source.Organisation.Id,
                OrganisationName = source.Organisation.Name,
                StatusValue = source.Status.Value,
                StatusMessage = source.Status.Message,
                Polling = source.Polling,
                Title = source.Title,
                Type = source.Type
            };
        }

        /// <summary>
        /// Unlike the election mapping, this keeps the whole Organisation object and never
        /// dereferences it.
        /// </summary>
        public static EventListItemDto MapToEventListItemDto(this ContentListItem source)
        {
            var eventDto = new EventListItemDto
            {
                ContentType = source.ContentType,
                Description = source.Description,
                EndDate = source.EndDate,
                HasTickets = source.HasTickets,
                Id = source.Id,
                ImageUrl = source.ImageUrl,
                Location = source.Location,
                Organisation = source.Organisation,
                PublishedDate = source.PublishDate,
                StartDate = source.StartDate,
                Title = source.Title,
                TicketAvailabilityMessage = source.TicketAvailabilityMessage,
                Tags = source.Tags
            };

            // A non-empty URL not starting with "http" is treated as relative and prefixed. For
            // example, "/events/7" becomes Settings.BaseUrl + "/events/7". Everything else,
            // including a null or empty Url, is copied as is and marked IsExternal.
            if (!string.IsNullOrEmpty(source.Url) && !source.Url.StartsWith("http"))
                eventDto.Url = Settings.BaseUrl + source.Url;
            else
            {
                eventDto.Url = source.Url;
                eventDto.IsExternal = true;
            }

            return eventDto;
        }

        public static NewsListItemDto MapToNewsListItemDto(this ContentListItem source)
        {
            // Url is copied first and then adjusted on the DTO below.
            var newsListItem = new NewsListItemDto
            {
                ContentType = source.ContentType,
                ExpiryDate = source.ExpiryDate,
                ByLine = source.ByLine,
                ImageUrl = source.ImageUrl,
                Leader = source.Leader,
                Organisation = source.Organisation,
                PublishDate = source.PublishDate,
                Title = source.Title,
                Tags = source.Tags,
                Url = source.Url,
                Id = source.Id
            };

            // This uses the same relative-versus-external rule as events. An empty or null Url
            // also ends up flagged external.
            if (!string.IsNullOrEmpty(newsListItem.Url) && !newsListItem.Url.StartsWith("http"))
                newsListItem.Url = Settings.BaseUrl + newsListItem.Url;
            else
                newsListItem.IsExternal = true;

            return newsListItem;
        }

        /// <summary>
        /// Organisation items carry no URL and read no Organisation, so this mapping has no null
        /// preconditions beyond source itself.
        /// </summary>
        public static OrganisationListItemDto MapToOrganisationListItemDto(this ContentListItem source)
        {
            return new OrganisationListItemDto
            {
                ContentType = source.ContentType,
                CategoryName = source.CategoryName,
                Id = source.Id,
                ImageUrl = source.ImageUrl,
                Name = source.Name,
                OrganisationType = source.OrganisationType,
                ShortDescription = source.ShortDescription
            };
        }
    }
}
