using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Api;
using PhoneStandIn;
using RalbeTra.Common;
using RalbeTra.Services.Api;
using Xamarin.Essentials;

namespace RalbeTra.Tests
{
    /// <summary>
    /// A new phone (its own storage) with the back-end stand-in on a free port, as a user starts
    /// them with stubs/start; the app's preferences point at that server.
    /// </summary>
    public sealed class PhoneSession : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "ralbetra-test-" + Guid.NewGuid().ToString("N"));

        public PhoneSession()
        {
            Server = ApiServer.Start("http://127.0.0.1:0");
            Phone = new Device(folder);

            ForgetProcessState();

            Preferences.Set(nameof(Settings.ApiBaseUrl), Server.Url);
            Preferences.Set(nameof(Settings.BaseUrl), Server.Url);
        }

        public ApiServer Server { get; }

        public Device Phone { get; private set; }

        public string Screen { get; private set; }

        /// <summary>A device registered to the member, with a session open, as after signing in.</summary>
        public void SignedInAs(int memberId)
        {
            var member = Server.Store.GetMember(memberId);
            var device = member.Devices.DefaultIfEmpty(Guid.NewGuid()).First();
            var session = Server.Store.CreateSession(member, device);
            Preferences.Set(nameof(Settings.ThemeName), "demo");
            Preferences.Set(nameof(Settings.DeviceGuid), device.ToString());
            Preferences.Set(nameof(Settings.SessionId), session.SessionId);
            SessionId = session.SessionId;
        }

        /// <summary>The session that SignedInAs opened.</summary>
        public string SessionId { get; private set; }

        public string Start(string link = null) => Screen = Phone.Start(link);

        /// <summary>A new phone signed in as the member, started at its home page.</summary>
        public static PhoneSession StartedSignedInAs(int memberId)
        {
            var session = new PhoneSession();
            session.SignedInAs(memberId);
            session.Start();
            return session;
        }

        /// <summary>Closes the app and opens it again on the same phone.</summary>
        public string Restart()
        {
            Phone.Dispose();
            Phone = new Device(folder);
            ForgetProcessState();
            return Start();
        }

        /// <summary>The app's statics, which a new process would start with empty.</summary>
        static void ForgetProcessState()
        {
            AuthenticatedHttpClientHandler.SessionId = null;
            typeof(Settings).GetField("inMemoryUrl", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        public string Run(params string[] commands)
        {
            foreach (var command in commands)
                Screen = Phone.Run(command);
            return Screen;
        }

        public bool Reported(string text) => Phone.Lines.Any(l => l.Contains(text));

        public void Dispose()
        {
            Phone.Dispose();
            Server.DisposeAsync().AsTask().Wait();
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
