/*
 * Walks an app with no session through choosing an institution, requesting an invitation, single
 * sign-on and accepting an invitation link. Tests check preferences, server records and reported
 * lines. Each test uses a new PhoneSession without SignedInAs, so the app opens the institution
 * list unless it is started with an invite link. Invitation codes are issued straight from the
 * server store, and PreRegister uses one up before the app sees it.
 */
using System.Linq;
using Xamarin.Essentials;
using Xunit;

namespace RalbeTra.Tests
{
    public class SignUpTests
    {
        [Fact]
        public void ChoosingAnInstitutionOpensItsInviteScreenNowAndAtTheNextStart()
        {
            using var session = new PhoneSession();
            session.Start();

            // The text typed in field 1 filters the institution list.
            var screen = session.Run("type 1 north");
            Assert.DoesNotContain("Demo Students' Union", screen);

            screen = session.Run("item 1");
            Assert.StartsWith("== RequestInviteView \"Join Northbridge SU\"", screen);
            // Choosing the institution stores its theme, enables its icon component and saves the
            // icon name. Restart keeps the storage, so the choice is still there at the next
            // start.
            Assert.Equal("northbridge", Preferences.Get("ThemeName", null));
            Assert.True(session.Reported("component msl.android.icon_northbridge enabled"));
            Assert.Equal("icon_northbridge", Preferences.Get("SetIconName", null));

            Assert.StartsWith("== RequestInviteView \"Join Northbridge SU\"", session.Restart());
        }

        [Fact]
        public void SearchingBeforeTheInstitutionsLoadFindsNothing()
        {
            using var session = new PhoneSession();
            // The network is off before Start, so the list never loads and the search finds
            // nothing.
            session.Run("network off");
            session.Start();

            var screen = session.Run("type 1 north");

            Assert.StartsWith("== InstitutionSelectView", screen);
            Assert.DoesNotContain("Northbridge", screen);
        }

        [Fact]
        public void RequestingAnInviteSendsTheLinkOrShowsTheRefusal()
        {
            using var session = new PhoneSession();
            session.Start();
            session.Run("tap Demo Students' Union", "type 1 alex.morgan@demo-uni.ac.uk");

            var screen = session.Run("tap Submit");

            Assert.Contains("We have sent an invitation", screen);
            // The server's log shows that an invite link was sent to the address.
            Assert.Contains(session.Server.Store.LogLines, l => l.Contains("invitation sent to alex.morgan@demo-uni.ac.uk: teldetor-invite://"));

            // "Try again" returns to the form; the server refuses an unknown address, and the app
            // shows a message popup.
            screen = session.Run("tap Try again", "type 1 nobody@demo-uni.ac.uk", "tap Submit");
            Assert.Contains("-- popup MessagePopupView", screen);
        }

        [Fact]
        public void SingleSignOnOpensTheInviteScreenWithTheCode()
        {
            using var session = new PhoneSession();
            session.Start();
            session.Run("tap Eastfield College Union", "type 1 casey.brown@eastfield.ac.uk");

            var screen = session.Run("tap Submit");

            // This institution uses single sign-on, so the invite screen opens without asking for
            // a code.
            Assert.StartsWith("== InvitedView", screen);
            Assert.DoesNotContain("Invitation code", screen);
        }

        [Fact]
        public void AcceptingTheInvitationRegistersTheDevice()
        {
            using var session = new PhoneSession();
            var code = session.Server.Store.IssueInvitation(session.Server.Store.GetMember(3));
            // The app starts from an invite link carrying the code and the institution.
            session.Start($"teldetor-invite://{code}/?instance=northbridge");

            // Fields 2 and 3 hold the PIN and its repeat; they differ, so the app stays on the
            // screen.
            var screen = session.Run("type 1 07700900123", "type 2 1357", "type 3 1358", "tap Submit");
            Assert.StartsWith("== InvitedView", screen);
            Assert.Contains("The PINs do not match.", screen);

            screen = session.Run("type 3 1357", "tap Submit");
            Assert.StartsWith("== HomeView", screen);
            Assert.True(session.Server.Store.GetMember(3).IsRegistered);
            Assert.Equal("07700900123", session.Server.Store.GetMember(3).MobileNumber);

            // After two restarts the stored session still opens the account page, showing the
            // member's identifier.
            session.Restart();
            session.Restart();
            Assert.Contains("N2000001", session.Run("menu", "tap My account"));
        }

        [Fact]
        public void AUsedCodeShowsTheServersRefusal()
        {
            using var session = new PhoneSession();
            var code = session.Server.Store.IssueInvitation(session.Server.Store.GetMember(1));
            // The code is registered on the server first, so the app's attempt gets the server's
            // refusal.
            session.Server.Store.PreRegister("demo", code, System.Guid.NewGuid(), "1111", null, "2", out _);
            session.Start($"teldetor-invite://{code}/?instance=demo");

            var screen = session.Run("type 2 1357", "type 3 1357", "tap Submit");

            Assert.Contains("This invitation code has already been used.", screen);
            Assert.StartsWith("== InvitedView", screen);
        }
    }
}
