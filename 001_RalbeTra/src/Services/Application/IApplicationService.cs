/*
 * Supplies app-wide data: countries, institutions, home content, menu sections and API settings.
 * Countries, Home, Menu and Settings accept forceRefresh, false by default. The institution
 * lookups take no such flag, and GetInstitution picks one institution by an instance string.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using FluentValidation;
using MonkeyCache;
using Newtonsoft.Json;
using RalbeTra.Models;
using RalbeTra.Services.Api;
using RalbeTra.Services.Cache;
using TinyIoC;

namespace RalbeTra.Services.Application
{
    public interface IApplicationService
    {
        Task<List<Country>> Countries(bool forceRefresh = false);
        Task<List<Institution>> GetAllInstitutions();
        Task<Institution> GetInstitution(string instance);
        Task<HomeContent> Home(bool forceRefresh = false);
        Task<List<MenuSectionDto>> Menu(bool forceRefresh = false);
        Task<ApiSettings> Settings(bool forceRefresh = false);
    }
}
