/*
 * Drives the app through a scripted phone session and checks logging out (online and offline),
 * signing in, registering again, the account page, changing the PIN and the start-up colours. Most
 * tests start a PhoneSession already signed in as member 2. Each test sends text commands with Run
 * and asserts on the screen text it returns, on the server's store through session.Server.Store,
 * or on Preferences and Settings. Every session is disposed by its using declaration when the test
 * ends.
 */
using System.Linq;
using Xamarin.Essentials;
using Xunit;

namespace RalbeTra.Tests
{
    public class AccountTests
    {
        [Fact]
        public void LoggingOutDropsTheSessionAndOpensLogin()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap Log out");

            Assert.StartsWith("== LoginView", screen);
            // The server must keep no session for member 2, so logging out has to reach the server
            // and not just the phone.
            Assert.DoesNotContain(session.Server.Store.Sessions, s => s.MemberId == 2);
        }

        [Fact]
        public void LoggingOutOfflineStillDropsTheSessionAndTheMenuGoesOn()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            session.Run("network off", "menu", "tap Log out");
            // With the network off the local session id is still cleared.
            Assert.Empty(RalbeTra.Common.Settings.SessionId);

            // Once the network is back, logging out through the same menu must still reach the
            // login screen, so the offline log-out left the menu usable.
            Assert.StartsWith("== LoginView", session.Run("network on", "menu", "tap Log out"));
        }

        [Fact]
        public void LoggingInTakesTheRightPinOnly()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("menu", "tap Log out");

            var screen = session.Run("type 1 1111", "tap Sign in");
            Assert.Contains("Incorrect PIN. Please try again.", screen);

            // 2468 is member 2's stored PIN, as the PIN-change test below checks against the
            // store, so this sign-in reaches the home screen.
            screen = session.Run("back", "type 1 2468", "tap Sign in");
            Assert.StartsWith("== HomeView", screen);
        }

        [Fact]
        public void RegisteringAgainForgetsTheDevice()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("menu", "tap Log out");

            var screen = session.Run("tap Register again");

            Assert.StartsWith("== RequestInviteView", screen);
            // DeviceGuid is set to Guid.Empty rather than removed; a removed key would make this
            // Get give null.
            Assert.Equal(System.Guid.Empty.ToString(), Preferences.Get("DeviceGuid", null));
        }

        [Fact]
        public void TheAccountPageShowsTheMembersDetailsAndTerms()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap My account");
            Assert.Contains("D1000002", screen);
            Assert.Contains("5 College Road", screen);

            screen = session.Run("tap Terms and conditions");
            Assert.StartsWith("== WebviewView", screen);
            // The terms open in a WebviewView, and its report line must hold the title and the
            // start of the terms text.
            Assert.Contains("web: Terms and conditions / Terms and conditions / These terms govern your use of this app", screen);
        }

        [Fact]
        public void ChangingThePinChecksTheRepeatAndTheCurrentPin()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("menu", "tap My account", "tap Change PIN");

            // The current PIN is right here, but the repeat (1235) differs from the new PIN
            // (1234), so the change is refused.
            var screen = session.Run("type 1 2468", "type 2 1234", "type 3 1235", "tap Change PIN");
            Assert.Contains("The new PINs do not match.", screen);

            // The repeat now matches, but the current PIN 9999 is wrong: a popup shows and the
            // stored PIN stays 2468.
            screen = session.Run("type 1 9999", "type 3 1234", "tap Change PIN");
            Assert.Contains("-- popup MessagePopupView", screen);
            Assert.Equal("2468", session.Server.Store.GetMember(2).Pin);

            // Fields 2 and 3 still hold 1234 from the earlier steps, so with the right current PIN
            // the stored PIN becomes 1234.
            screen = session.Run("back", "type 1 2468", "tap Change PIN");
            Assert.Contains("Your PIN has been changed.", screen);
            Assert.Equal("1234", session.Server.Store.GetMember(2).Pin);
        }

        [Fact]
        public void StartTakesTheChangedInstitutionRecord()
        {
            using var session = new PhoneSession();
            session.SignedInAs(2);
            // The colour is changed on the server before the app starts, so Start must fetch it
            // and store it as #123456.
            session.Server.Store.InstitutionByTheme("demo").TopBarBg = "123456";

            session.Start();

            Assert.Equal("#123456", Preferences.Get("TopBarBg", null));
            // After a restart the status bar takes that colour with FF in front.
            session.Restart();
            Assert.True(session.Reported("status bar colour #FF123456"));
        }
    }
}
