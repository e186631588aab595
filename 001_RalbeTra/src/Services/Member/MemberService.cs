/*
 * Wraps the member-related server calls: sign-in, registration, PIN change, sign-out, profile and
 * history lookups, invite requests and push token upload. Each request goes through
 * _apiService.Api, and its response is read for status code, content and error. Successful
 * sign-in, registration and PIN change store the returned session id both in Settings and on
 * AuthenticatedHttpClientHandler, and sign-out clears both. A device GUID kept in Settings is
 * created on first use and sent with the session calls. Member details and identifiers are cached
 * for 14 days, and the cached copy is used only when the device has no internet access.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

using AsyncAwaitBestPractices;

using Refit;

using RalbeTra.Common;
using RalbeTra.Models;
using RalbeTra.Services.Analytic;
using RalbeTra.Services.Api;
using RalbeTra.Services.Cache;
using RalbeTra.Services.DeviceInformation;
using RalbeTra.Services.PushNotifications;

using Xamarin.Essentials;

namespace RalbeTra.Services.Member
{
    public class MemberService : IMemberService
    {
        private readonly IDeviceInformation _deviceInformation;
        private readonly IApiService _apiService;
        private readonly ICache _cache;
        private readonly IPushNotificationService _pushNotificationService;

        private readonly IAnalyticsService _analyticsService;

        public MemberService(
            IDeviceInformation deviceInformation,
            IApiService apiService,
            ICache cache,
            IPushNotificationService pushNotificationService,
            IAnalyticsService analyticsService)
        {
            _analyticsService = analyticsService;

            _deviceInformation = deviceInformation;
            _apiService = apiService;
            _cache = cache;
            _pushNotificationService = pushNotificationService;
        }

        /// <summary>
        /// Returns true only for a success status, and in that case the session id from the
        /// response replaces the current one for later requests. Any other status returns false
        /// instead of throwing.
        /// </summary>
        public async Task<bool> ChangePin(string currentPin, string newPin)
        {
            var deviceGuid = GetDeviceGuid();

            var request = new ChangePinRequest
            {
                OldPin = currentPin,
                NewPin = newPin,
                DeviceGuid = deviceGuid
            };

            var apiContent = await _apiService.Api.ChangePin(request).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                // A success with no body sets both session stores to null.
                Settings.SessionId = apiContent.Content?.SessionId;
                AuthenticatedHttpClientHandler.SessionId = apiContent?.Content?.SessionId;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the cache only when offline and the entry has not expired; when online it always
        /// asks the server. On success a non-null body is cached for 14 days and returned. A 404
        /// returns null, and any other status rethrows the response error.
        /// </summary>
        public async Task<MemberDetails> GetMember()
        {
            var cacheKey = "member_details";

            // When offline with an expired or absent entry, the code still goes on to the API
            // call.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !_cache.IsExpired(cacheKey))
            {
                return _cache.Get<MemberDetails>(cacheKey);
            }

            var apiContent = await _apiService.Api.MemberDetails().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content;

                if (content != null)
                {
                    _cache.Add(cacheKey, content, TimeSpan.FromDays(14));
                }

                return content;
            }
            else if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        /// <summary>
        /// Follows the same cache and status rules as GetMember under its own key, with a 404
        /// meaning there are no identifiers.
        /// </summary>
        public async Task<MemberIdentifier> GetMemberIdentifiers()
        {
            var cacheKey = "member_identifier";

            if (Connectivity.NetworkAccess != NetworkAccess.Internet && !_cache.IsExpired(cacheKey))
            {
                return _cache.Get<MemberIdentifier>(cacheKey);
            }

            var apiContent = await _apiService.Api.MemberIdentifiers().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                var content = apiContent?.Content;

                if (content != null)
                {
                    _cache.Add(cacheKey, content, TimeSpan.FromDays(14));
                }

                return content;
            }
            else if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        /// <summary>
        /// Reads the response body as a plain string. Any non-success status returns null instead
        /// of throwing.
        /// </summary>
        public async Task<string> GetRegistrationHelpUrl()
        {
            var apiContent = await _apiService.Api.GetRegistrationHelpUrl().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return await apiContent?.Content?.ReadAsStringAsync();
            }

            return null;
        }

        /// <summary>
        /// Starts from a successful LoginStatus and writes the device GUID onto the passed member,
        /// so the caller's object is changed. A success stores the session id, a 400 returns
        /// Success false with a message, and any other status throws the response error.
        /// </summary>
        public async Task<LoginStatus> Login(Models.Member member)
        {
            var result = new LoginStatus
            {
                Success = true
            };

            member.DeviceGuid = GetDeviceGuid();

            var apiContent = await _apiService.Api.Login(member).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                Settings.SessionId = apiContent?.Content?.SessionId;
                AuthenticatedHttpClientHandler.SessionId = apiContent?.Content?.SessionId;

                return result;
            }
            else if (apiContent.StatusCode == HttpStatusCode.BadRequest)
            {
                // On a 400 the error is cast to ApiException, and its raw response body text
                // becomes the message shown to the caller.
                result.ErrorMessage = ((ApiException)apiContent.Error).Content;
                result.Success = false;

                return result;
            }

            throw apiContent.Error;
        }

        /// <summary>
        /// Sends only the device GUID and device type. The result reports whether the server
        /// accepted the sign-out, and an exception from the call still propagates after the finally
        /// block has run.
        /// </summary>
        public async Task<bool> Logout()
        {
            var sessionId = Settings.SessionId;

            var deviceId = GetDeviceGuid();

            var member = new Models.Member
            {
                DeviceGuid = deviceId,
                DeviceType = _deviceInformation.DeviceType
            };

            HttpResponseMessage response;
            try
            {
                response = await _apiService.Api.Logout(member).ConfigureAwait(false);
            }
            finally
            {
                // The local session is cleared whatever the server replies, so the user is signed
                // out on the device even when the call fails or cannot be sent.
                Settings.SessionId = string.Empty;
                AuthenticatedHttpClientHandler.SessionId = string.Empty;
            }

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns the membership list from the body. It returns null on a 404 or when the body is
        /// null, and rethrows the error for other statuses.
        /// </summary>
        public async Task<List<MembershipHistoryListItem>> Memberships()
        {
            var apiContent = await _apiService.Api.MembershipList().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content?.Memberships;
            }
            else if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }

            throw apiContent.Error;
        }

        public async Task<bool> PreRegister(Models.Member member)
        {
            // Clear
            Settings.DeviceGuid = Guid.Empty;

            // Because the stored GUID was reset just above, GetDeviceGuid creates a fresh one for
            // each registration attempt. That value then stays in Settings for later calls.
            member.DeviceGuid = GetDeviceGuid();
            member.DeviceType = _deviceInformation.DeviceType;

            var apiContent = await _apiService.Api.PreRegister(member).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                Settings.SessionId = apiContent?.Content?.SessionId;
                AuthenticatedHttpClientHandler.SessionId = apiContent?.Content?.SessionId;

                return true;
            }
            else if (apiContent.StatusCode == HttpStatusCode.Unauthorized)
            {
                // A 401 with a body throws that body text as the message. A 401 without a body,
                // and every other non-success status, falls through to the generic registration
                // error.
                if (((ApiException)apiContent.Error).HasContent)
                {
                    throw new Exception(((ApiException)apiContent.Error).Content);
                }
            }

            throw new Exception(AppResources.RegistrationError);
        }

        /// <summary>
        /// Same pattern as Memberships: it returns the transactions, or null on a 404 or an empty
        /// body, and rethrows otherwise.
        /// </summary>
        public async Task<List<Transaction>> Purchases()
        {
            var apiContent = await _apiService.Api.MemberPurchaseHistory().ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content?.Transactions;
            }
            else if (apiContent.StatusCode == HttpStatusCode.NotFound)
            {
                return null;
            }


            throw apiContent.Error;
        }

        /// <summary>
        /// A 401 is not treated as a failure here. Its error body is deserialized into a
        /// RequestInviteResponse, so the caller gets the server's reply either way.
        /// </summary>
        public async Task<RequestInviteResponse> RequestInvite(InviteRequest inviteRequest)
        {
            var apiContent = await _apiService.Api.RequestInvite(inviteRequest).ConfigureAwait(false);

            if (apiContent.IsSuccessStatusCode)
            {
                return apiContent?.Content;
            }
            else if (apiContent.StatusCode == HttpStatusCode.Unauthorized)
            {
                return await ((ApiException)apiContent?.Error).GetContentAsAsync<RequestInviteResponse>();
            }

            throw apiContent.Error;
        }

        /// <summary>
        /// Creates the device GUID the first time it is needed, or after PreRegister has reset it
        /// to Guid.Empty. Until the next reset it returns the same stored value.
        /// </summary>
        public Guid GetDeviceGuid()
        {
            if (Settings.DeviceGuid == Guid.Empty)
            {
                Settings.DeviceGuid = Guid.NewGuid();
            }

            return Settings.DeviceGuid;
        }

        /// <summary>
        /// Send the push id of the device to the server if it exists.
        /// </summary>
        public async Task<bool> SendPushIdToServer()
        {
            //Otherwise we try to send the device token to the server.
            var cacheKey = "DeviceTokenKey";
            // Uses a token cached by SaveDeviceToken as it is. Only when that entry is missing or
            // empty is the gap reported to analytics and the push service asked for a token.
            var deviceToken = _cache.Get<string>(cacheKey);

            if (string.IsNullOrEmpty(deviceToken))
            {
                //Send log to analytics.
                var dict = new Dictionary<string, string> { { "Cache", "The cache says the device token is empty." } };
                _analyticsService.Track("Push notification", dict);

                try
                {
                    var pushId = await _pushNotificationService.GetTokenAsync();
                    // The fetched token is used for this upload only and is not written to the
                    // cache here.
                    deviceToken = pushId;
                }
                catch (Exception ex)
                {
                    // A failure to obtain a token is tracked and returned as false instead of
                    // being thrown.
                    _analyticsService.Track(ex, "Push notification");
                    return false;
                }
            }

            return await SendDeviceTokenToServer(deviceToken);
        }

        /// <summary>
        /// Always caches the token for 14 days but uploads it only when a session id is set.
        /// Without a session, the cached entry is what SendPushIdToServer later reads.
        /// </summary>
        public void SaveDeviceToken(string deviceToken)
        {
            const string cacheKey = "DeviceTokenKey";

            _cache.Add(cacheKey, deviceToken, TimeSpan.FromDays(14));
            if (!string.IsNullOrEmpty(Settings.SessionId))
            {
                // The upload is not awaited, so this method returns at once. Any exception from
                // the upload goes to analytics instead of to the caller.
                SendDeviceTokenToServer(deviceToken).SafeFireAndForget(ex => _analyticsService.TrackException(ex));
            }
        }

        /// <summary>
        /// Send the device token to the server.
        /// </summary>
        /// <param name="deviceToken">DeviceTokenId is the Token Id that was cotained from PushNotificationActivity</param>
        async Task<bool> SendDeviceTokenToServer(string deviceToken)
        {
            var deviceRequest = new PushTokenDto()
            {
                DeviceToken = deviceToken,
                DeviceType = (byte)(DeviceInfo.Platform == DevicePlatform.iOS ? 1 : 2),
                BundleId = AppInfo.PackageName,
            };

            var apiContent = await _apiService.Api.UpdateDeviceInfo(deviceRequest).ConfigureAwait(false);

            // Only the success flag of the response is used; the body is ignored.
            return apiContent.IsSuccessStatusCode;
        }
    }
}
