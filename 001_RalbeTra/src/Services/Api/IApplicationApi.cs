/*
 * Refit endpoints under /application for home content, countries and the menu. Each returns an
 * ApiResponse, so error statuses arrive on the response rather than as exceptions.
 */
using Refit;
using RalbeTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalbeTra.Services.Api
{
    public interface IApplicationApi
    {
        [Get("/application/home")]
        Task<ApiResponse<HomeContent>> Home();

        [Get("/application/settings/countries")]
        Task<ApiResponse<List<Country>>> Countries();

        [Get("/application/menu")]
        Task<ApiResponse<MenuResponse>> Menu();
    }
}
