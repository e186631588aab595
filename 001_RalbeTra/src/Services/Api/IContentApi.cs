/*
 * Refit endpoints for news, events and organisations. List calls take dictionary query parameters,
 * and detail calls take an id in the path.
 */
using Refit;
using RalbeTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalbeTra.Services.Api
{
    public interface IContentApi
    {
        [Get("/news/list")]
        Task<ApiResponse<NewsListItemsResponse>> News(Dictionary<string, string> dynamicParams);

        [Get("/news/{id}")]
        Task<ApiResponse<NewsArticleResponse>> NewsArticle(int id);

        [Get("/events/list")]
        Task<ApiResponse<EventListItemsResponse>> Events(Dictionary<string, string> dynamicParams);

        /// <summary>
        /// lat and lng fill the query placeholders written in the template, and unlike the list
        /// calls this one takes no dictionary of extra parameters.
        /// </summary>
        [Get("/events?lat={lat}&lng={lng}")]
        Task<ApiResponse<EventListItemsResponse>> EventsLocation(double lat, double lng);

        [Get("/events/{id}")]
        Task<ApiResponse<EventDetailResponse>> EventDetail(int id);

        [Get("/organisations/list")]
        Task<ApiResponse<OrganisationsListItemsResponse>> Organisations(Dictionary<string, string> dynamicParams);

        [Get("/organisations/{id}")]
        Task<ApiResponse<OrganisationsDetailResponse>> OrganisationDetail(int id);
    }
}
