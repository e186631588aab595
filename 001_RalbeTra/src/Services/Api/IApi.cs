/*
 * Refit client that joins every API area into one type, with a JSON Accept header and a settings
 * call.
 */
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;

namespace RalbeTra.Services.Api
{
    [Headers("Accept: application/json")]
    public interface IApi : IApplicationApi, IBasketApi, ICatalogueApi, IContentApi, IElectionApi, IMemberApi
    {
        [Get("/application/settings")]
        Task<ApiResponse<SettingsResponse>> Settings();
    }
}
