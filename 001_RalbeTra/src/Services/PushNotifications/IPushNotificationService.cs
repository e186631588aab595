/*
 * Registers for remote notifications, clears notifications, and fetches the device token
 * asynchronously.
 */
using System.Threading.Tasks;

namespace RalbeTra.Services.PushNotifications
{
    public interface IPushNotificationService
    {
        Task<bool> RegisterForRemoteNotifications();
        void ClearNotifications();
        Task<string> GetTokenAsync();
    }
}
