/*
 * Checks where a new phone lands on its first start: the institution list, the invite screen from
 * an invite link, or the start screen for a content link. Also checks that "back" closes a popup
 * before it leaves a page.
 */
using Xamarin.Essentials;
using Xunit;

namespace RalbeTra.Tests
{
    public class StartTests
    {
        [Fact]
        public void ANewPhoneOpensTheInstitutionListAndColoursTheStatusBar()
        {
            using var session = new PhoneSession();

            var screen = session.Start();

            Assert.StartsWith("== InstitutionSelectView", screen);
            Assert.Contains("Northbridge University Students' Union", screen);
            // The app reports the status bar colour it set.
            Assert.True(session.Reported("status bar colour #FF00A7B9"));
        }

        [Fact]
        public void AnInviteLinkOpensTheInviteScreenWithItsCode()
        {
            using (var session = new PhoneSession())
            {
                var screen = session.Start("teldetor-invite://0f3c9a2e/?instance=northbridge");

                Assert.StartsWith("== InvitedView", screen);
                Assert.Contains("Northbridge", screen);
                Assert.DoesNotContain("Invitation code", screen);
                Assert.Equal("northbridge", Preferences.Get("ThemeName", null));
            }

            // Here the invite link arrives while the app is already running, after an institution
            // was chosen.
            using (var session = new PhoneSession())
            {
                session.Start();

                var screen = session.Run("tap Demo Students' Union", "tap Continue", "link teldetor-invite://0f3c9a2e/?instance=demo");

                Assert.StartsWith("== InvitedView", screen);
                Assert.DoesNotContain("Invitation code", screen);
            }
        }

        [Fact]
        public void AContentLinkOnANewPhoneOpensTheStartScreen()
        {
            using var session = new PhoneSession();

            // With no session, a content link still ends on the institution list.
            Assert.StartsWith("== InstitutionSelectView", session.Start("ralbetra-content://?type=news&id=101"));
        }

        [Fact]
        public void BackClosesAPopupBeforeGoingBackAPage()
        {
            using var session = new PhoneSession();
            session.Start();
            // Submitting with only the PIN fields filled raises a message popup over the invite
            // screen.
            session.Run("tap Demo Students' Union", "tap Continue", "type 3 1234", "type 4 1234", "tap Submit");
            Assert.Contains("-- popup MessagePopupView", session.Screen);

            // The first "back" only closes the popup; the second returns to the previous page.
            var screen = session.Run("back");
            Assert.StartsWith("== InvitedView", screen);
            Assert.DoesNotContain("-- popup", screen);

            Assert.StartsWith("== RequestInviteView", session.Run("back"));
        }
    }
}
