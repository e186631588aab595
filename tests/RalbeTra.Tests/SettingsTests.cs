/*
 * Starts a phone that has a theme but no session, and checks that the register screen opens with
 * the server's labels. The default thread culture must follow the server's "Culture" setting,
 * which is set before Start so startup reads it.
 */
using System.Globalization;
using Xamarin.Essentials;
using Xunit;

namespace RalbeTra.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void StartTakesTheServersLabelsAndCulture()
        {
            using var session = new PhoneSession();
            session.Server.Store.Data.Settings["Culture"] = "en-IE";
            Preferences.Set("ThemeName", "demo");

            var screen = session.Start();

            Assert.StartsWith("== RequestInviteView \"Register\"", screen);
            Assert.Contains("E-mail or student ID", screen);
            Assert.Equal("en-IE", CultureInfo.DefaultThreadCurrentCulture.Name);
        }
    }
}
