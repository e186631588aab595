/*
 * Member account operations: login and logout, PIN change, pre-registration, invitations, details,
 * identifiers, memberships, purchases and push registration.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalbeTra.Models;

namespace RalbeTra.Services.Member
{
    public interface IMemberService
    {
        Task<bool> ChangePin(string currentPin, string newPin);
        Task<MemberDetails> GetMember();
        Task<string> GetRegistrationHelpUrl();
        Task<LoginStatus> Login(Models.Member member);
        Task<bool> Logout();
        Task<List<MembershipHistoryListItem>> Memberships();
        Task<bool> PreRegister(Models.Member member);
        Task<List<Transaction>> Purchases();
        Task<RequestInviteResponse> RequestInvite(InviteRequest inviteRequest);
        /// <summary>
        /// SaveDeviceToken is the only synchronous member here. SendPushIdToServer takes no
        /// argument and returns a bool.
        /// </summary>
        Task<bool> SendPushIdToServer();
        void SaveDeviceToken(string deviceToken);
        Task<MemberIdentifier> GetMemberIdentifiers();
    }
}
