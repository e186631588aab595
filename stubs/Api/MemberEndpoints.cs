// Stand-in for the app's back-end server: IMemberApi. Invitations (e-mailed as a log line, or through
// the single sign-on page), registration of a phone with a PIN, sign-in, PIN change, sign-out, and
// the signed-in member's details, push token, purchases, memberships and card identifiers.
using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static class MemberEndpoints
    {
        public static void Map(WebApplication app, Store store)
        {
            // POST /registration/requestinvitation {SuppliedInfo} → {success, message, ssoUrl}; refusals are
            // 401 with the same shape (the app reads the message from the error body).
            app.MapPost("/registration/requestinvitation", async (HttpContext ctx) =>
            {
                var institution = ctx.Institution();
                var body = await ctx.Request.ReadBody<InviteBody>();
                var supplied = body?.SuppliedInfo?.Trim() ?? string.Empty;
                if (supplied.Length == 0)
                    return InviteAnswer(false, "Please enter your e-mail address or student ID.", null, StatusCodes.Status401Unauthorized);

                var member = store.FindMember(institution.ThemeName, supplied);
                if (member == null)
                {
                    store.Log($"invitation refused for '{supplied}' at {institution.ThemeName}: no such member");
                    return InviteAnswer(false,
                        $"We could not find a member of {institution.Name} with that e-mail address or student ID.",
                        null, StatusCodes.Status401Unauthorized);
                }

                if (institution.SingleSignOn)
                {
                    var ticket = store.IssueSsoTicket(member);
                    var ssoUrl = $"{ctx.BaseUrl()}/sso/login?ticket={ticket}&instance={Uri.EscapeDataString(institution.ThemeName)}";
                    return InviteAnswer(true, $"Sign in with your {institution.Name} account to continue.", ssoUrl, StatusCodes.Status200OK);
                }

                store.IssueInvitation(member);
                return InviteAnswer(true,
                    $"We have sent an invitation to {Mask(member.EmailAddress)}. Open the link in the e-mail on this phone to finish registering.",
                    null, StatusCodes.Status200OK);
            });

            // GET /sso/login?ticket=T: the college's sign-in page, standing in as "already signed in": it
            // answers 302 to mslmobile://?code=CODE (a fresh invitation code), or mslmobile://?message=...
            app.MapGet("/sso/login", (HttpContext ctx) =>
            {
                var code = store.RedeemSsoTicket(ctx.Request.Query["ticket"].ToString(), out var error);
                var location = code != null
                    ? $"mslmobile://?code={code}"
                    : $"mslmobile://?message={Uri.EscapeDataString(error)}";
                ctx.Response.Headers.Location = location;
                return ctx.HtmlPage("Sign in", "<p>" + (code != null ? "You are signed in. Returning to the app..." : WebUtility.HtmlEncode(error)) +
                    "</p><p><a href=\"" + WebUtility.HtmlEncode(location) + "\">Continue</a></p>", StatusCodes.Status302Found);
            });

            // GET /registration/help → the help page's URL as plain text.
            app.MapGet("/registration/help", (HttpContext ctx) =>
                Frame.PlainText(ctx.BaseUrl() + "/pages/help?instance=" + Uri.EscapeDataString(ctx.Institution().ThemeName), StatusCodes.Status200OK));

            // POST /members/preregister {PreRegistrationCode, Pin, MobileNumber, DeviceGuid, DeviceType} → {sessionId};
            // errors are 401 with a plain-text message (shown verbatim by the app).
            app.MapPost("/members/preregister", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<MemberBody>();
                if (body == null)
                    return Frame.PlainText("The registration request was empty.", StatusCodes.Status401Unauthorized);

                var session = store.PreRegister(ctx.Institution().ThemeName, body.PreRegistrationCode, body.DeviceGuid ?? Guid.Empty,
                    body.Pin, body.MobileNumber, body.DeviceType, out var error);
                return session == null
                    ? Frame.PlainText(error, StatusCodes.Status401Unauthorized)
                    : SessionAnswer(session, "Registration complete.");
            });

            // POST /members/credentials {DeviceGuid, Pin} → {sessionId}; wrong → 400 plain text.
            app.MapPost("/members/credentials", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<MemberBody>();
                var session = store.Login(ctx.Institution().ThemeName, body?.DeviceGuid ?? Guid.Empty, body?.Pin, out var error);
                return session == null
                    ? Frame.PlainText(error, StatusCodes.Status400BadRequest)
                    : SessionAnswer(session, "Signed in.");
            });

            // PUT /members/credentials {DeviceGuid, OldPin, NewPin} → {sessionId} (a new session); wrong → 400 plain text.
            app.MapPut("/members/credentials", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<ChangePinBody>();
                var session = store.ChangePin(ctx.Institution().ThemeName, body?.DeviceGuid ?? Guid.Empty, body?.OldPin, body?.NewPin, out var error);
                if (session == null)
                    return Frame.PlainText(error, StatusCodes.Status400BadRequest);
                var old = ctx.Session();
                if (old != null)
                    store.EndSession(old.SessionId);
                return SessionAnswer(session, "Your PIN has been changed.");
            });

            // POST /members/logout {DeviceGuid, DeviceType}: ends the request's session. The phone stays registered.
            app.MapPost("/members/logout", (HttpContext ctx) =>
            {
                var session = ctx.Session();
                if (session != null && store.EndSession(session.SessionId))
                    store.Log($"logout {ctx.Member()?.EmailAddress}");
                return Results.Json(new { success = true, message = "Signed out." });
            });

            // GET /members/details → MemberDetails.
            app.MapGet("/members/details", (HttpContext ctx) =>
            {
                var m = ctx.Member();
                return Results.Json(new
                {
                    firstName = m.FirstName,
                    lastName = m.LastName,
                    emailAddress = m.EmailAddress,
                    studentId = m.StudentId,
                    mobileNumber = m.MobileNumber,
                    postalAddress = new
                    {
                        line1 = m.PostalAddress.Line1 ?? string.Empty,
                        line2 = m.PostalAddress.Line2 ?? string.Empty,
                        line3 = m.PostalAddress.Line3 ?? string.Empty,
                        line4 = m.PostalAddress.Line4 ?? string.Empty,
                        postcode = m.PostalAddress.Postcode ?? string.Empty,
                        countryCode = m.PostalAddress.CountryCode ?? string.Empty,
                        stateCode = m.PostalAddress.StateCode ?? string.Empty,
                    },
                    saveDetails = false,
                });
            }).RequireMember();

            // POST /members/updatedeviceinfo {DeviceToken, DeviceType, BundleId}: stores the member's push token.
            app.MapPost("/members/updatedeviceinfo", async (HttpContext ctx) =>
            {
                var body = await ctx.Request.ReadBody<PushTokenBody>();
                if (string.IsNullOrWhiteSpace(body?.DeviceToken))
                    return Results.Json(new { success = false, message = "DeviceToken is required." }, statusCode: StatusCodes.Status400BadRequest);
                store.SetPushToken(ctx.Member().Id, body.DeviceToken.Trim(), body.DeviceType, body.BundleId);
                return Results.Json(new { success = true });
            }).RequireMember();

            // GET /members/purchasehistory → {transactions:[...]}, newest first ([] when none).
            app.MapGet("/members/purchasehistory", (HttpContext ctx) =>
                Results.Json(new
                {
                    transactions = store.Purchases(ctx.Member().Id).Select(p => new
                    {
                        transactionId = p.TransactionId,
                        shopName = p.ShopName ?? string.Empty,
                        transactionDate = p.TransactionDate,
                        total = p.Total,
                        items = (p.Items ?? new System.Collections.Generic.List<PurchaseLine>()).Select(l => new
                        {
                            qty = l.Qty,
                            lineTotal = l.LineTotal,
                            product = new
                            {
                                id = l.ProductId,
                                name = l.Name ?? string.Empty,
                                productType = l.ProductType,
                                unitPrice = l.UnitPrice,
                                organisation = l.OrganisationId.HasValue ? ContentEndpoints.OrganisationRef(store, l.OrganisationId.Value) : null,
                            },
                        }).ToList(),
                    }).ToList(),
                })).RequireMember();

            // GET /members/memberships → {memberships:[...]}, newest first ([] when none).
            app.MapGet("/members/memberships", (HttpContext ctx) =>
                Results.Json(new
                {
                    memberships = store.Memberships(ctx.Member().Id).Select(m => new
                    {
                        organisation = new
                        {
                            id = m.OrganisationId,
                            name = !string.IsNullOrEmpty(m.OrganisationName)
                                ? m.OrganisationName
                                : store.FindOrganisation(m.OrganisationId)?.Name ?? string.Empty,
                        },
                        group = m.Group ?? string.Empty,
                        effectiveDate = m.EffectiveDate,
                        expiryDate = m.ExpiryDate,
                        status = m.Status ?? string.Empty,
                    }).ToList(),
                    hash = string.Empty,
                })).RequireMember();

            // GET /members/identifiers → the member's card: {name, cardNumber, imageUrl (absolute), identifiers[...]}.
            // representation is the RepresentationType name: "Barcode" (Code 39), "QrCode", "Text", "ImageBarcode".
            app.MapGet("/members/identifiers", (HttpContext ctx) =>
            {
                var m = ctx.Member();
                var baseUrl = ctx.BaseUrl();
                var code39 = new string((m.StudentId ?? string.Empty).ToUpperInvariant().Where(char.IsAsciiLetterOrDigit).ToArray());
                var cardDigits = new string((m.CardNumber ?? string.Empty).Where(char.IsAsciiDigit).ToArray());
                return Results.Json(new
                {
                    name = m.FullName,
                    cardNumber = m.CardNumber ?? string.Empty,
                    imageUrl = $"{baseUrl}/images/member-{m.Id}.png",
                    identifiers = new object[]
                    {
                        new { title = "Student ID", identifierType = "StudentId", representation = "Barcode", value = code39, imageUrl = (string)null },
                        new { title = "Membership", identifierType = "MembershipQr", representation = "QrCode", value = $"RALBETRA-MEMBER:{m.Institution}:{cardDigits}", imageUrl = (string)null },
                        new { title = "Card number", identifierType = "CardNumber", representation = "Text", value = m.CardNumber ?? string.Empty, imageUrl = (string)null },
                        new { title = "Library card", identifierType = "LibraryCard", representation = "ImageBarcode", value = code39, imageUrl = $"{baseUrl}/images/library-card-{m.Id}.png" },
                    },
                });
            }).RequireMember();
        }

        static IResult InviteAnswer(bool success, string message, string ssoUrl, int statusCode) =>
            Results.Json(new { success, message, ssoUrl }, statusCode: statusCode);

        static IResult SessionAnswer(SessionRecord session, string message) =>
            Results.Json(new { sessionId = session.SessionId, sessionExpiry = session.Expires, message });

        /// <summary>"alex.morgan@demo-uni.ac.uk" → "a***@demo-uni.ac.uk".</summary>
        static string Mask(string email)
        {
            var at = (email ?? string.Empty).IndexOf('@');
            return at <= 0 ? email : email.Substring(0, 1) + "***" + email.Substring(at);
        }

        sealed class InviteBody
        {
            public string SuppliedInfo { get; set; }
        }

        /// <summary>The app's Models.Member as it sends it (PascalCase; names are read case-insensitively).</summary>
        sealed class MemberBody
        {
            public Guid? DeviceGuid { get; set; }
            public string DeviceType { get; set; }
            public string EmailAddress { get; set; }
            public string StudentId { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public string MobileNumber { get; set; }
            public string Pin { get; set; }
            public string PreRegistrationCode { get; set; }
        }

        sealed class ChangePinBody
        {
            public Guid? DeviceGuid { get; set; }
            public string OldPin { get; set; }
            public string NewPin { get; set; }
        }

        sealed class PushTokenBody
        {
            public string DeviceToken { get; set; }
            public int DeviceType { get; set; }
            public string BundleId { get; set; }
        }
    }
}
