using System.IO;
using System.Linq;
using Android.Runtime;
using RalbeTra.Ioc;
using RalbeTra.Services.PushNotifications;
using RalbeTra.Themes;
using Xamarin.Essentials;
using Xunit;

namespace RalbeTra.Tests
{
    public class MemberTests
    {
        [Fact]
        public void PurchaseHistoryOpensAPurchasesLinesAndTotal()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap Purchase history", "item 1");

            Assert.StartsWith("== TransactionDetailView", screen);
            Assert.Contains("T-1001", screen);
            Assert.Contains("Film Night: Casablanca - Standard ticket", screen);
            Assert.Contains("Total\n  £8.00", screen);
        }

        [Fact]
        public void MembershipHistoryShowsDatesAndOpensTheSociety()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap My memberships");
            Assert.Contains("31 Jul 2027", screen);

            Assert.StartsWith("== OrganisationDetailView \"Film Society\"", session.Run("item 2"));
        }

        [Fact]
        public void TheStudentCardDrawsEachIdentifierAsItSays()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap Student card");

            Assert.Contains("barcode CODE_39: D1000002", screen);
            Assert.Contains("barcode QR_CODE: RALBETRA-MEMBER:demo:633001000002", screen);
        }

        [Fact]
        public void TheHomePageRegistersThePushTokenAndANewTokenIsSent()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            var token = File.ReadAllText(Path.Combine(Phone.DataDirectory, "firebase-token"));
            Assert.True(session.Reported("push token " + token));
            Assert.Contains(session.Server.Store.PushTokens(2), t => t.DeviceToken == token);

            var push = IoCProvider.Resolve<IPushNotificationService>();
            Phone.MainThread.Send(() => ((Firebase.Messaging.FirebaseMessagingService)push).OnNewToken("rotated-token"));
            session.Run("screen");
            Assert.Contains(session.Server.Store.PushTokens(2), t => t.DeviceToken == "rotated-token");

            push.ClearNotifications();
            Assert.True(session.Reported("notifications cleared"));
        }

        [Fact]
        public void TheOfflineBannerFollowsTheNetwork()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("network off");
            Assert.Contains("You're offline. Please check your connection.", screen);
            Assert.Contains("Welcome back: what's on this term", screen);

            Assert.DoesNotContain("You're offline", session.Run("network on"));
        }

        [Fact]
        public void TheStatusBarAndLauncherIconFollowTheInstitution()
        {
            using var session = new PhoneSession();
            session.Start();
            session.Run("tap Northbridge University Students' Union");
            Assert.True(session.Reported("status bar colour #FF3B2F8F"));

            Phone.MainThread.Send(() => IoCProvider.Resolve<IEnvironment>().ChangeIcon("icon_northbridge"));
            session.Run("screen");

            Assert.True(session.Reported("component msl.android.icon_northbridge enabled"));
            Assert.True(session.Reported("component msl.android.Default disabled"));
            Assert.Equal("icon_northbridge", Preferences.Get("SetIconName", null));
        }
    }
}
