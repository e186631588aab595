/*
 * Android push-notification service built on Firebase Cloud Messaging. It passes each new device
 * token to the member service for storage, lets shared code fetch a token on demand, and clears
 * shown notifications. Fetching a token turns the Play services callback into an awaitable task:
 * GetTokenAsync stores a fresh completion source in tokenTcs and registers this object as the
 * listener, and OnComplete then finishes that source.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Xamarin.Forms;
using System;
using Firebase.Messaging;
using System.Threading.Tasks;
using Android.Gms.Tasks;
using RalbeTra.Ioc;
using RalbeTra.Services.Member;
using RalbeTra.Services.PushNotifications;

namespace RalbeTra.Droid.Services
{
    [Service(Exported = false), IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class FirebaseService : FirebaseMessagingService, IPushNotificationService, IOnCompleteListener
    {
        private TaskCompletionSource<string> tokenTcs;

        public static string NotificationChannelName
        {
            get { return "Ralbetra channel"; }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);
            var extras = message.Data;
        }

        // Firebase calls this when a token is issued or replaced, so the stored token follows
        // changes without a new registration call.
        public override void OnNewToken(string token)
        {
            SaveToken(token);
        }

        public async Task<bool> RegisterForRemoteNotifications()
        {
            FirebaseMessaging.Instance.AutoInitEnabled = true;

            var token = await GetTokenAsync();
            // The method returns true whenever GetTokenAsync completes, and a null or empty token
            // is simply not saved.
            if (!string.IsNullOrEmpty(token))
                SaveToken(token);

            return true;
        }

        private void SaveToken(string token)
        {
            // save device token
            IoCProvider.Current.Resolve<IMemberService>().SaveDeviceToken(token);
        }

        public void ClearNotifications()
        {
            var notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(NotificationService);
            notificationManager.CancelAll();
        }

        public async Task<string> GetTokenAsync()
        {
            tokenTcs = new TaskCompletionSource<string>();
            FirebaseMessaging.Instance.GetToken().AddOnCompleteListener(this);
            var result = await tokenTcs.Task;
            return result;
        }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            try
            {
                if (task.IsSuccessful)
                {
                    var result = task.Result;
                    // The Java result is cast to string. The TrySet calls leave an already
                    // completed source unchanged instead of throwing.
                    tokenTcs?.TrySetResult((string)result);
                }
                else
                {
                    tokenTcs?.TrySetException(task.Exception);
                }
            }
            catch (Exception ex)
            {
                tokenTcs?.TrySetException(ex);
            }
        }
    }
}
