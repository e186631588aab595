/*
 * Refit endpoint that fetches the list of institutions from /config/list.
 */
using Refit;
using RalbeTra.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RalbeTra.Services.Api
{
    public interface IConfigApi
    {
        [Get("/config/list")]
        Task<ApiResponse<List<Institution>>> GetInstitutions();
    }
}
