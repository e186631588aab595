/*
 * Declares the Refit HTTP contract for member accounts: credential login and PIN change,
 * pre-registration, invitation requests, logout, device info upload, and reads of details,
 * identifiers, memberships and purchase history. Login, PreRegister and ChangePin all return a
 * SessionResponse.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Refit;
using RalbeTra.Models;

namespace RalbeTra.Services.Api
{
    /// <summary>
    /// The Accept header applies to every method in the interface, so each request asks for JSON.
    /// </summary>
    [Headers("Accept: application/json")]
    public interface IMemberApi
    {
        [Put("/members/credentials")]
        Task<ApiResponse<SessionResponse>> ChangePin([Body]ChangePinRequest changePinRequest);

        [Get("/registration/help")]
        Task<HttpResponseMessage> GetRegistrationHelpUrl();

        [Post("/members/credentials")]
        Task<ApiResponse<SessionResponse>> Login([Body] Models.Member member);

        /// <summary>
        /// Logout sends the member object as its body, as Login and PreRegister do.
        /// </summary>
        [Post("/members/logout")]
        Task<HttpResponseMessage> Logout([Body] Models.Member member);

        [Get("/members/details")]
        Task<ApiResponse<MemberDetails>> MemberDetails();

        [Get("/members/purchasehistory")]
        Task<ApiResponse<PurchaseHistoryResponse>> MemberPurchaseHistory();

        [Get("/members/memberships")]
        Task<ApiResponse<MembershipHistoryListItemsResponse>> MembershipList();

        [Post("/members/preregister")]
        Task<ApiResponse<SessionResponse>> PreRegister([Body] Models.Member member);

        [Post("/registration/requestinvitation")]
        Task<ApiResponse<RequestInviteResponse>> RequestInvite([Body] InviteRequest inviteRequest);

        [Post("/members/updatedeviceinfo")]
        Task<HttpResponseMessage> UpdateDeviceInfo([Body] PushTokenDto deviceInfo);

        [Get("/members/identifiers")]
        Task<ApiResponse<MemberIdentifier>> MemberIdentifiers();
    }
}
