// Stand-in for the app's back-end server: the frame every API request passes through. The Api-Key
// header chooses the institution (unknown key → 401); the Session-id header, when it names a live
// session of that institution, gives the signed-in member. Helpers for endpoint groups live here too.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;

namespace Api
{
    public static class Frame
    {
        const string InstitutionItem = "api.institution";
        const string SessionItem = "api.session";
        const string MemberItem = "api.member";

        /// <summary>
        /// Paths a web view or browser opens without the app's headers: no Api-Key needed (/billing/: the
        /// payment stand-in pages, ShopEndpoints).
        /// "/" answers a plain "ok" so scripts can wait until the server is up.
        /// </summary>
        static readonly string[] OpenPrefixes = { "/pages/", "/images/", "/sso/", "/billing/" };

        public static bool IsOpenPath(string path) =>
            path == "/" || OpenPrefixes.Any(p => path.StartsWith(p, StringComparison.OrdinalIgnoreCase));

        /// <summary>Installs the Api-Key / Session-id middleware in front of every endpoint.</summary>
        public static void Use(WebApplication app, Store store)
        {
            app.Use(async (ctx, next) =>
            {
                var path = ctx.Request.Path.Value ?? "/";
                if (IsOpenPath(path))
                {
                    await next(ctx);
                    return;
                }

                var institution = store.InstitutionByKey(ctx.Request.Headers["Api-Key"].ToString());
                if (institution == null)
                {
                    // Same shape as RequestInviteResponse, so even the invitation screen can show it.
                    ctx.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    await ctx.Response.WriteAsJsonAsync(new { success = false, message = "This app is not recognised by the server (unknown Api-Key)." });
                    return;
                }

                ctx.Items[InstitutionItem] = institution;

                var session = store.GetSession(ctx.Request.Headers["Session-id"].ToString());
                if (session != null && string.Equals(session.Institution, institution.ThemeName, StringComparison.OrdinalIgnoreCase))
                {
                    ctx.Items[SessionItem] = session;
                    ctx.Items[MemberItem] = store.GetMember(session.MemberId);
                }

                await next(ctx);
            });
        }

        /// <summary>The institution whose Api-Key the request carried.</summary>
        public static InstitutionData Institution(this HttpContext ctx) => ctx.Items[InstitutionItem] as InstitutionData;

        /// <summary>The signed-in member (Session-id header), or null.</summary>
        public static MemberRecord Member(this HttpContext ctx) => ctx.Items[MemberItem] as MemberRecord;

        public static SessionRecord Session(this HttpContext ctx) => ctx.Items[SessionItem] as SessionRecord;

        /// <summary>This server's base URL as the caller reached it, e.g. "http://127.0.0.1:5099" (no trailing slash).</summary>
        public static string BaseUrl(this HttpContext ctx) =>
            $"{ctx.Request.Scheme}://{ctx.Request.Host}{ctx.Request.PathBase}".TrimEnd('/');

        /// <summary>
        /// Replaces "{base}" with this server's base URL, "{institution}" with the name of the request's
        /// institution and "{theme}" with its ThemeName (or of the given institution, for open paths).
        /// </summary>
        public static string Expand(this HttpContext ctx, string text, InstitutionData institution = null)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            institution ??= ctx.Institution();
            return text.Replace("{base}", ctx.BaseUrl())
                .Replace("{institution}", institution?.Name ?? "your students' union")
                .Replace("{theme}", institution?.ThemeName ?? string.Empty);
        }

        /// <summary>Endpoints marked with this answer 401 unless the request has a live session.</summary>
        public static TBuilder RequireMember<TBuilder>(this TBuilder builder) where TBuilder : IEndpointConventionBuilder =>
            builder.AddEndpointFilter(async (context, next) =>
                context.HttpContext.Member() == null
                    ? Results.Json(new { success = false, message = "Please sign in again." }, statusCode: StatusCodes.Status401Unauthorized)
                    : await next(context));

        public static IResult PlainText(string text, int statusCode) =>
            Results.Text(text, "text/plain", Encoding.UTF8, statusCode);

        /// <summary>A whole HTML page headed by its title; "{base}", "{institution}" and "{theme}" in title and body are expanded.</summary>
        public static IResult HtmlPage(this HttpContext ctx, string title, string bodyHtml, int statusCode = StatusCodes.Status200OK, InstitutionData institution = null)
        {
            var t = WebUtility.HtmlEncode(ctx.Expand(title ?? string.Empty, institution));
            return Results.Content("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>" + t + "</title></head>\n<body>\n<h1>" + t +
                "</h1>\n" + ctx.Expand(bodyHtml ?? string.Empty, institution) + "\n</body></html>\n", "text/html; charset=utf-8", Encoding.UTF8, statusCode);
        }

        /// <summary>
        /// The request's JSON body as T (names case-insensitive, as the app sends PascalCase), or null
        /// when the body is empty or not JSON of that shape.
        /// </summary>
        public static async Task<T> ReadBody<T>(this HttpRequest request) where T : class
        {
            try
            {
                using var reader = new StreamReader(request.Body, Encoding.UTF8);
                var text = await reader.ReadToEndAsync();
                return string.IsNullOrWhiteSpace(text) ? null : JsonSerializer.Deserialize<T>(text, Store.DataJsonOptions);
            }
            catch (JsonException)
            {
                return null;
            }
        }

        /// <summary>Parses an optional integer query parameter; false when present but not a number.</summary>
        public static bool TryQueryInt(this HttpRequest request, string name, out int? value)
        {
            value = null;
            var text = request.Query[name].ToString();
            if (string.IsNullOrWhiteSpace(text))
                return true;
            if (int.TryParse(text.Trim(), out var parsed))
            {
                value = parsed;
                return true;
            }

            return false;
        }

        public static bool QueryBool(this HttpRequest request, string name) =>
            bool.TryParse(request.Query[name].ToString().Trim(), out var b) && b;

        /// <summary>The items whose text contains the search text, ignoring case; all of them when it is empty.</summary>
        public static IEnumerable<T> Containing<T>(this IEnumerable<T> items, string text, Func<T, string> textOf) =>
            string.IsNullOrEmpty(text) ? items : items.Where(i => (textOf(i) ?? string.Empty).Contains(text, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The items of the organisation, and of its sub-organisations with includeChildOrganisations=True;
        /// all of them without an organisation id.
        /// </summary>
        public static IEnumerable<T> OfOrganisation<T>(this IEnumerable<T> items, HttpRequest request, Store store, int? organisationId, Func<T, int> organisationOf)
        {
            if (!organisationId.HasValue)
                return items;
            var ids = request.QueryBool("includeChildOrganisations") ? store.OrganisationAndDescendants(organisationId.Value) : new[] { organisationId.Value };
            return items.Where(i => ids.Contains(organisationOf(i)));
        }

        /// <summary>Page pageNumber (1-based, page 1 without one) of the items; below 1 or past the end an empty page.</summary>
        public static IEnumerable<T> Page<T>(this IEnumerable<T> items, int? pageNumber, int size)
        {
            var page = pageNumber ?? 1;
            return page < 1 ? Enumerable.Empty<T>() : items.Skip((page - 1) * size).Take(size);
        }

        /// <summary>
        /// A refusal: the status code, the reason as the HTTP reason phrase (the app shows only Refit's
        /// ApiException.ReasonPhrase) and the JSON body {success:false, message}, or the body given.
        /// </summary>
        public static IResult Refuse(int statusCode, string reason, object body = null) => new RefusalResult(statusCode, reason, body);

        sealed class RefusalResult : IResult
        {
            readonly int statusCode;
            readonly string reason;
            readonly object body;

            public RefusalResult(int statusCode, string reason, object body)
            {
                this.statusCode = statusCode;
                this.reason = reason;
                this.body = body;
            }

            public Task ExecuteAsync(HttpContext ctx)
            {
                ctx.Response.StatusCode = statusCode;
                var feature = ctx.Features.Get<IHttpResponseFeature>();
                if (feature != null && !string.IsNullOrEmpty(reason))
                    feature.ReasonPhrase = ReasonPhrase(reason);
                return ctx.Response.WriteAsJsonAsync(body ?? new { success = false, message = reason });
            }

            /// <summary>A reason phrase may hold only visible ASCII and spaces, on one line.</summary>
            static string ReasonPhrase(string text)
            {
                var sb = new StringBuilder(text.Length);
                foreach (var ch in text.Replace("£", "GBP "))
                {
                    if (ch is '\u2018' or '\u2019')
                        sb.Append('\'');
                    else if (ch is '\u201C' or '\u201D')
                        sb.Append('"');
                    else if (ch is '\u2013' or '\u2014')
                        sb.Append('-');
                    else if (ch >= 0x20 && ch < 0x7F)
                        sb.Append(ch);
                    else if (char.IsWhiteSpace(ch))
                        sb.Append(' ');
                }

                return sb.ToString().Trim();
            }
        }
    }
}
