// Stand-in for the app's back-end server: ICatalogueApi and IBasketApi. Catalogues and products from
// data.json (paged, 5 a page, and searched), the signed-in session's basket with its checkout steps
// (requirements, customisations, agreements and emergency contact, collection or delivery), payment
// registration and status, and the billing stand-in pages (/billing/{paymentId}, no Api-Key needed),
// which always answer "declined".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static class ShopEndpoints
    {
        public static void Map(WebApplication app, Store store)
        {
            // Reads (and checks) the shop's catalogue now, so bad data stops the server at start.
            _ = store.Shop;

            // ------------------------------------------------------------------ catalogue (no sign-in needed)

            // GET /shop/catalogues?pageNumber=N&containsText=T → CatalogueListItemDto[] (5 a page, [] past the end).
            app.MapGet("/shop/catalogues", (HttpContext ctx) =>
            {
                if (!Page(ctx, out var page, out var text, out var bad))
                    return bad;
                var shop = store.Shop;
                return Results.Json(shop.Catalogues.Containing(text, c => c.Title).Page(page, store.Data.PageSize).Select(shop.CatalogueListItem).ToList());
            });

            // GET /shop/catalogues/{id}/items?pageNumber=N&containsText=T → Product[]; unknown catalogue → 404.
            app.MapGet("/shop/catalogues/{id:int}/items", (HttpContext ctx, int id) =>
            {
                var shop = store.Shop;
                var catalogue = shop.FindCatalogue(id);
                if (catalogue == null)
                    return Results.Json(new { success = false, message = $"There is no catalogue {id}." }, statusCode: StatusCodes.Status404NotFound);
                if (!Page(ctx, out var page, out var text, out var bad))
                    return bad;
                var items = (catalogue.ProductIds ?? new List<int>()).Select(p => shop.Products[p]).Containing(text, p => p.Name);
                return Results.Json(items.Page(page, store.Data.PageSize).Select(shop.ListItem).ToList());
            });

            // GET /shop/catalogue/items/v2/{productId} → CatalogueProductDto (a variant id gives its family); unknown → 404.
            app.MapGet("/shop/catalogue/items/v2/{productId:int}", (int productId) =>
            {
                var shop = store.Shop;
                var product = shop.FindProduct(productId);
                return product == null
                    ? Results.Json(new { success = false, message = $"There is no product {productId}." }, statusCode: StatusCodes.Status404NotFound)
                    : Results.Json(shop.Detail(product));
            });

            // ------------------------------------------------------------------ basket (the session's)

            app.MapGet("/basket", (HttpContext ctx) => Results.Json(store.GetBasket(ctx.Session()))).RequireMember();

            // POST /basket {Items:[{ProductId, Qty}]}: the whole wanted basket → the basket.
            app.MapPost("/basket", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<SyncBody>();
                if (body == null)
                    return Frame.Refuse(StatusCodes.Status400BadRequest, "The basket request was empty or not understood.");
                var wanted = (body.Items ?? new List<SyncItem>()).Where(i => i != null).Select(i => (i.ProductId, i.Qty));
                return Results.Json(store.SetBasket(ctx.Session(), wanted));
            }).RequireMember();

            // DELETE /basket: empties it → the (empty) basket.
            app.MapDelete("/basket", (HttpContext ctx) => Results.Json(store.ClearBasket(ctx.Session()))).RequireMember();

            // GET /basket/requirements/{productId} → {requirements, qualifyingProducts, statusMessage}; unknown product → 404.
            app.MapGet("/basket/requirements/{productId:int}", (HttpContext ctx, int productId) =>
            {
                var result = store.GetRequirements(ctx.Session(), productId);
                return result == null
                    ? Results.Json(new { success = false, message = $"There is no product {productId}." }, statusCode: StatusCodes.Status404NotFound)
                    : Results.Json(result);
            }).RequireMember();

            app.MapGet("/basket/customisations", (HttpContext ctx) => Results.Json(store.GetCustomisations(ctx.Session()))).RequireMember();

            // POST /basket/customisations {TransactionId, Customisations:[...]} → {status (1 = saved), message, transactionId, result}.
            app.MapPost("/basket/customisations", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<CustomisationsBody>();
                if (body == null)
                    return Frame.Refuse(StatusCodes.Status400BadRequest, "The customisations request was empty or not understood.");
                var result = store.SubmitCustomisations(ctx.Session(), body.Customisations ?? new List<ShopCustomisationAnswer>());
                return Results.Json(result);
            }).RequireMember();

            app.MapGet("/basket/submissionrequirements", (HttpContext ctx) => Results.Json(store.GetSubmissionRequirements(ctx.Session()))).RequireMember();

            // POST /basket/submissionrequirements {Agreements:[{Id}], EmergencyContactInfo, TransactionId}
            //   → {submissionRequirementStatus{status (1 = complete), message}, transactionId}.
            app.MapPost("/basket/submissionrequirements", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<SubmissionBody>();
                if (body == null)
                    return Frame.Refuse(StatusCodes.Status400BadRequest, "The request was empty or not understood.");
                var ids = (body.Agreements ?? new List<SubmissionAgreement>())
                    .Where(a => a != null)
                    .SelectMany(a => new[] { a.Id, a.SubmissionId })
                    .Where(i => i != 0);
                return Results.Json(store.SubmitSubmissionRequirements(ctx.Session(), ids, body.EmergencyContactInfo));
            }).RequireMember();

            app.MapGet("/basket/fulfilment", (HttpContext ctx) => Results.Json(store.GetFulfilment(ctx.Session()))).RequireMember();

            // POST /basket/fulfilment (collection or delivery) → the fulfilment; a refusal is 400 with the
            // same shape, the reason in statusMessage/message and in the HTTP reason phrase.
            app.MapPost("/basket/fulfilment", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<ShopFulfilmentRequest>();
                var result = store.SubmitFulfilment(ctx.Session(), body, out var error);
                return error != null ? Frame.Refuse(StatusCodes.Status400BadRequest, error, result) : Results.Json(result);
            }).RequireMember();

            // ------------------------------------------------------------------ payments

            // POST /payments/register {FirstName, LastName, SaveDetails, PaymentMethod, BillingAddress}
            //   → {paymentId, paymentUrl, transactionId, paymentReference}; refusals are 400 {success, message}
            //   with the message as the HTTP reason phrase (the app shows ApiException.ReasonPhrase).
            app.MapPost("/payments/register", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<ShopCustomer>();
                var result = store.RegisterPayment(ctx.Session(), body, ctx.BaseUrl(), out var error);
                return result == null ? Frame.Refuse(StatusCodes.Status400BadRequest, error) : Results.Json(result);
            }).RequireMember();

            // GET /payments/{reference}/status → {successful, status, statusDescription, paymentId, transactionId};
            // reference: payment reference, payment id or (zero payments) transaction id. Unknown → 404.
            app.MapGet("/payments/{reference}/status", (HttpContext ctx, string reference) =>
            {
                var result = store.PaymentStatus(ctx.Member().Id, reference);
                return result == null
                    ? Results.Json(new { success = false, message = $"There is no payment {reference}." }, statusCode: StatusCodes.Status404NotFound)
                    : Results.Json(result);
            }).RequireMember();

            // ------------------------------------------------------------------ billing stand-in pages (web view, no Api-Key)

            // GET /billing/{paymentId}: the card page. It always declines: 302 to /billing/{paymentId}/result.
            // This page holds no ProcessComplete input.
            app.MapGet("/billing/{paymentId}", (HttpContext ctx, string paymentId) =>
            {
                var p = store.FindPayment(paymentId);
                if (p == null || p.PaymentId != paymentId || p.IsZeroPayment)
                    return BillingNotFound(ctx);
                var location = $"{ctx.BaseUrl()}/billing/{Uri.EscapeDataString(p.PaymentId)}/result";
                ctx.Response.Headers.Location = location;
                return ctx.HtmlPage("Card payment",
                    $"<p>{WebUtility.HtmlEncode(p.ShopName)}: {WebUtility.HtmlEncode(Store.Money(p.Total))}</p>" +
                    $"<p>Payment reference {WebUtility.HtmlEncode(p.PaymentReference)}. Contacting your card issuer...</p>" +
                    $"<p><a href=\"{WebUtility.HtmlEncode(location)}\">Continue</a></p>", StatusCodes.Status302Found);
            });

            // GET /billing/{paymentId}/result: the final page, "Payment declined", with
            // <input id="ProcessComplete" value="declined"> for the app's web view to read.
            app.MapGet("/billing/{paymentId}/result", (HttpContext ctx, string paymentId) =>
            {
                var p = store.FindPayment(paymentId);
                if (p == null || p.PaymentId != paymentId || p.IsZeroPayment)
                    return BillingNotFound(ctx);
                store.Log($"billing page: payment {p.PaymentReference} of {Store.Money(p.Total)} declined");
                return ctx.HtmlPage("Payment declined",
                    $"<p>Payment declined. Your card issuer declined the payment of {WebUtility.HtmlEncode(Store.Money(p.Total))} " +
                    $"to {WebUtility.HtmlEncode(p.ShopName)} (reference {WebUtility.HtmlEncode(p.PaymentReference)}). No money has been taken.</p>" +
                    "<form><input type=\"hidden\" id=\"ProcessComplete\" name=\"ProcessComplete\" value=\"declined\"></form>");
            });
        }

        // ------------------------------------------------------------------ helpers

        static bool Page(HttpContext ctx, out int page, out string text, out IResult bad)
        {
            text = ctx.Request.Query["containsText"].ToString().Trim();
            page = 1;
            bad = null;
            if (!ctx.Request.TryQueryInt("pageNumber", out var number))
            {
                bad = Results.Json(new { success = false, message = "pageNumber must be a number." }, statusCode: StatusCodes.Status400BadRequest);
                return false;
            }

            page = number ?? 1;
            return true;
        }

        static IResult BillingNotFound(HttpContext ctx) =>
            ctx.HtmlPage("Payment not found", "<p>This payment is not known. Please return to the app and try again.</p>", StatusCodes.Status404NotFound);

        // ------------------------------------------------------------------ request bodies (PascalCase from the app)

        sealed class SyncBody
        {
            public List<SyncItem> Items { get; set; }
        }

        sealed class SyncItem
        {
            public int ProductId { get; set; }
            public int Qty { get; set; }
        }

        sealed class CustomisationsBody
        {
            public List<ShopCustomisationAnswer> Customisations { get; set; }
        }

        sealed class SubmissionBody
        {
            public List<SubmissionAgreement> Agreements { get; set; }
            public ShopContactRecord EmergencyContactInfo { get; set; }
        }

        sealed class SubmissionAgreement
        {
            public int Id { get; set; }
            public int SubmissionId { get; set; }
        }
    }
}
