// Stand-in for AndroidX AppCompat, Firebase Messaging and Play services Tasks: a plain push
// service that hands out one token for this install (kept in the phone's storage).
using System;
using System.Collections.Generic;
using System.IO;
using Android.Runtime;

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity
    {
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public class RemoteMessage
    {
        public IDictionary<string, string> Data { get; } = new Dictionary<string, string>();
    }

    public class FirebaseMessaging
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public bool AutoInitEnabled { get; set; }

        /// <summary>The push token of this install: made on first use and kept in the phone's storage.</summary>
        public Android.Gms.Tasks.Task GetToken()
        {
            if (!AutoInitEnabled)
                return new Android.Gms.Tasks.Task(null, new InvalidOperationException("Firebase auto-init is disabled"));

            var file = Path.Combine(Phone.DataDirectory, "firebase-token");
            Directory.CreateDirectory(Phone.DataDirectory);
            if (!File.Exists(file))
                File.WriteAllText(file, Guid.NewGuid().ToString("N"));
            var token = File.ReadAllText(file);
            Phone.Report("push token " + token);
            return new Android.Gms.Tasks.Task(token, null);
        }
    }
}

namespace Android.Gms.Tasks
{
    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    public class Task
    {
        public Task(object result, Exception exception)
        {
            Result = result;
            Exception = exception;
        }

        public bool IsSuccessful => Exception == null;

        public object Result { get; }

        public Exception Exception { get; }

        /// <summary>The listener hears of completion on the main thread, as Play services calls it.</summary>
        public Task AddOnCompleteListener(IOnCompleteListener listener)
        {
            Phone.MainThread.Post(() => listener.OnComplete(this));
            return this;
        }
    }
}
