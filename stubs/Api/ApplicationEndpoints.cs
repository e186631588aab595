// Stand-in for the app's back-end server: IApplicationApi and IApi.Settings, the per-institution
// settings and form-field texts, countries, the side menu and the home feed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static class ApplicationEndpoints
    {
        public static void Map(WebApplication app, Store store)
        {
            // GET /application/settings → {settings, formFields, paymentMethods, hash}
            app.MapGet("/application/settings", (HttpContext ctx) =>
            {
                var institution = ctx.Institution();

                var values = new Dictionary<string, string>(store.Data.Settings, StringComparer.OrdinalIgnoreCase);
                foreach (var (k, v) in institution.Settings ?? new Dictionary<string, string>())
                    values[k] = v;
                values["BaseUrl"] = ctx.BaseUrl();
                values["TermsAndConditionsUrl"] = ctx.BaseUrl() + "/pages/terms?instance=" + Uri.EscapeDataString(institution.ThemeName);
                values["DefaultPageSize"] = store.Data.PageSize.ToString();

                var settings = values.Select(kv => new { name = kv.Key, setting = ctx.Expand(kv.Value), isEncrypted = false }).ToList();
                var formFields = store.Data.FormFields.Select(g => FormFieldGroup(ctx, institution, g)).ToList();
                var paymentMethods = store.Data.PaymentMethods.Select(p => new { name = p.Name, payNowText = ctx.Expand(p.PayNowText) }).ToList();

                var hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(
                    JsonSerializer.Serialize(new { settings, formFields, paymentMethods })))).Substring(0, 16).ToLowerInvariant();
                return Results.Json(new { settings, formFields, paymentMethods, hash });
            });

            // GET /application/settings/countries → [{code, name}]
            app.MapGet("/application/settings/countries", () =>
                Results.Json(store.Data.Countries.Select(c => new { code = c.Code, name = c.Name }).ToList()));

            // GET /application/menu → {sections:[{name, items:[{text, imageUrl, externalUrl, content:{contentType:{id,name}, parameters:[{parameter,value}]}}]}]}
            // The app puts its own "Home" item (-1000) at the top of the first section, so the server sends none.
            app.MapGet("/application/menu", (HttpContext ctx) =>
                Results.Json(new
                {
                    sections = store.Data.Menu.Select(s => new
                    {
                        name = ctx.Expand(s.Name),
                        items = s.Items.Select(i => new
                        {
                            text = ctx.Expand(i.Text),
                            imageUrl = i.ImageUrl,
                            externalUrl = ctx.Expand(i.ExternalUrl),
                            content = new
                            {
                                contentType = new { id = i.ContentType, name = i.ContentTypeName ?? string.Empty },
                                parameters = (i.Parameters ?? new Dictionary<string, string>())
                                    .Select(p => new { parameter = p.Key, value = ctx.Expand(p.Value) }).ToList(),
                            },
                        }).ToList(),
                    }).ToList(),
                    hash = string.Empty,
                }));

            // GET /application/home → {items:[...], featured}
            app.MapGet("/application/home", (HttpContext ctx) =>
            {
                var items = store.Data.Home.Items.Select(r => HomeItem(ctx, store, r)).Where(i => i != null).ToList();
                var featured = store.Data.Home.Featured == null ? null : HomeItem(ctx, store, store.Data.Home.Featured);
                return Results.Json(new { items, featured });
            });
        }

        static object FormFieldGroup(HttpContext ctx, InstitutionData institution, FormFieldGroupData group)
        {
            var texts = institution.Texts ?? new Dictionary<string, string>();
            string Text(string key, string fallback) =>
                ctx.Expand(texts.TryGetValue(key, out var overridden) ? overridden : fallback);

            return new
            {
                name = group.Name,
                helpText = Text(group.Name + ".HelpText", group.HelpText),
                fields = group.Fields.Select(f => new
                {
                    name = f.Name,
                    label = Text(group.Name + "." + f.Name, f.Label),
                    hint = Text(group.Name + "." + f.Name + ".Hint", f.Hint),
                    visible = f.Visible,
                }).ToList(),
            };
        }

        /// <summary>
        /// A home-feed item (ContentListItem shape) for a data.json reference, or null if the item does
        /// not exist. Every item carries a non-null organisation; elections also status and polling.
        /// </summary>
        static object HomeItem(HttpContext ctx, Store store, HomeRef r)
        {
            switch ((r.Type ?? string.Empty).ToLowerInvariant())
            {
                case "news":
                    var n = store.FindNews(r.Id);
                    return n == null ? null : ContentEndpoints.NewsListItem(ctx, store, n);
                case "event":
                    var e = store.FindEvent(r.Id);
                    return e == null ? null : ContentEndpoints.EventListItem(ctx, store, e);
                case "organisation":
                    var o = store.FindOrganisation(r.Id);
                    return o == null ? null : ContentEndpoints.OrganisationListItem(store, o);
                case "election":
                    var el = store.FindVoting(r.Id);
                    return el == null
                        ? null
                        : new
                        {
                            id = el.Id,
                            contentType = ContentEndpoints.ContentType(el.ContentType, el.Type == 1 ? "Referendum" : "Election"),
                            title = el.Title,
                            description = el.Description,
                            imageUrl = el.ImageUrl,
                            type = el.Type,
                            organisation = ContentEndpoints.OrganisationRef(store, el.OrganisationId),
                            status = new { value = el.Status?.Value ?? 0, message = el.Status?.Message ?? string.Empty },
                            polling = new
                            {
                                starts = el.Polling?.Starts ?? default,
                                ends = el.Polling?.Ends ?? default,
                                status = el.Polling?.Status ?? 0,
                            },
                        };
                default:
                    return null;
            }
        }
    }
}
