/*
 * Checks the member's own pages, purchase history, memberships and student card, along with push
 * token registration and the offline banner. Each test runs on a newly signed-in phone.
 */
using System.IO;
using System.Linq;
using Android.Runtime;
using RalbeTra.Ioc;
using RalbeTra.Services.PushNotifications;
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
            // Labels and values render on separate lines, the value indented by two spaces.
            Assert.Contains("Total\n  £8.00", screen);
        }

        [Fact]
        public void MembershipHistoryShowsDatesAndOpensTheSociety()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap My memberships");
            Assert.Contains("31 Jul 2027", screen);

            // The society entry is the second item in the list, not the first.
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
            // The token comes from a file in the phone's data directory. The app must report it
            // and the server must store it against member 2.
            var token = File.ReadAllText(Path.Combine(Phone.DataDirectory, "firebase-token"));
            Assert.True(session.Reported("push token " + token));
            Assert.Contains(session.Server.Store.PushTokens(2), t => t.DeviceToken == token);

            var push = IoCProvider.Resolve<IPushNotificationService>();
            // The cast only works if the resolved service is a FirebaseMessagingService.
            // OnNewToken runs on the phone's main thread via Send, and one more command is run
            // before the server's tokens are read.
            Phone.MainThread.Send(() => ((Firebase.Messaging.FirebaseMessagingService)push).OnNewToken("rotated-token"));
            session.Run("screen");
            Assert.Contains(session.Server.Store.PushTokens(2), t => t.DeviceToken == "rotated-token");
        }

        [Fact]
        public void TheOfflineBannerFollowsTheNetwork()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            // With the network off, the banner appears while the home feed already shown stays
            // visible. A page that must fetch data shows the no-connection message instead.
            var screen = session.Run("network off");
            Assert.Contains("You're offline. Please check your connection.", screen);
            Assert.Contains("Welcome back: what's on this term", screen);
            Assert.Contains("No connection. Please check your network and try again.", session.Run("menu", "tap News"));

            Assert.DoesNotContain("You're offline", session.Run("network on"));
        }
    }
}
