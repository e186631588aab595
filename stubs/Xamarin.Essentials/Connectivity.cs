// Stand-in for Xamarin.Essentials.Connectivity: the phone's network switch, changes raised on the main thread.
using System;
using Android.Runtime;

namespace Xamarin.Essentials
{
    public enum NetworkAccess
    {
        Unknown = 0,
        None = 1,
        Local = 2,
        ConstrainedInternet = 3,
        Internet = 4
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access)
        {
            NetworkAccess = access;
        }

        public NetworkAccess NetworkAccess { get; }

        public override string ToString() => $"{nameof(NetworkAccess)}: {NetworkAccess}";
    }

    public static class Connectivity
    {
        static readonly object gate = new object();
        static EventHandler<ConnectivityChangedEventArgs> handlers;
        static bool listening;

        /// <summary>
        /// Gives only Internet or None from the phone's network switch, whereas Xamarin.Essentials
        /// can also report Local, ConstrainedInternet or Unknown.
        /// </summary>
        public static NetworkAccess NetworkAccess => Phone.NetworkOn ? NetworkAccess.Internet : NetworkAccess.None;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                lock (gate)
                {
                    handlers += value;
                    if (!listening)
                    {
                        Phone.NetworkChanged += OnNetworkChanged;
                        listening = true;
                    }
                }
            }
            remove
            {
                lock (gate)
                {
                    handlers -= value;
                }
            }
        }

        // Android delivers the connectivity broadcast on the main thread, so the event is raised there.
        static void OnNetworkChanged(bool on)
        {
            var args = new ConnectivityChangedEventArgs(on ? NetworkAccess.Internet : NetworkAccess.None);
            MainThread.BeginInvokeOnMainThread(() =>
            {
                EventHandler<ConnectivityChangedEventArgs> current;
                lock (gate)
                {
                    current = handlers;
                }
                current?.Invoke(null, args);
            });
        }
    }
}
