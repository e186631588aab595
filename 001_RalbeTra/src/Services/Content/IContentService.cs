/*
 * Reads news, events and organisations, each both as a filtered list and as one detail record by
 * id. Every method takes forceRefresh, false by default. The list methods also take an optional
 * parameters dictionary, which defaults to null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FluentValidation;
using MonkeyCache;
using Newtonsoft.Json;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using RalbeTra.Services.Cache;
using TinyIoC;

namespace RalbeTra.Services.Content
{
    public interface IContentService
    {
        Task<IEnumerable<NewsListItemDto>> News(Dictionary<string, string> parameters = null, bool forceRefresh = false);
        Task<NewsArticleDto> NewsArticle(int id, bool forceRefresh = false);
        Task<EventDetailDto> EventDetails(int id, bool forceRefresh = false);
        Task<IEnumerable<EventListItemDto>> Events(Dictionary<string, string> parameters = null, bool forceRefresh = false);
        Task<OrganisationDetailDto> OrganisationDetails(int id, bool forceRefresh = false);
        Task<IEnumerable<OrganisationListItemDto>> Organisations(Dictionary<string, string> parameters = null, bool forceRefresh = false);
    }
}
