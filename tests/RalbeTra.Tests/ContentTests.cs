/*
 * Drives a signed-in app through its content screens with text commands, then checks the rendered
 * screen text and the lines the phone reports. Each test builds its own PhoneSession with a new
 * server and new storage. Server data that a test changes, such as an event's end date, therefore
 * stays inside that test. Content is opened by tapping through menus and lists, or by giving the
 * app a ralbetra-content link or a scanned code whose type and id query values choose the page.
 */
using Xunit;

namespace RalbeTra.Tests
{
    public class ContentTests
    {
        [Fact]
        public void TheHomeFeedOpensEachKindOfItem()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            Assert.StartsWith("== HomeView", session.Screen);
            Assert.Contains("item 1:\n    Welcome back: what's on this term", session.Screen);

            // After the first step, each step goes "back" to the home feed before opening the next
            // item. Every assertion therefore checks a page opened from the feed, not one stacked
            // on the page before it.
            Assert.StartsWith("== NewsArticleView", session.Run("item 1"));
            Assert.StartsWith("== EventDetailView", session.Run("back", "item 3"));
            Assert.StartsWith("== OrganisationDetailView \"Film Society\"", session.Run("back", "item 4"));
            Assert.StartsWith("== ElectionPostView", session.Run("back", "item 5"));
            Assert.StartsWith("== WebViewInternal", session.Run("back", "item 6"));
        }

        [Fact]
        public void TheNewsListPagesOnSearchesAndOpensAnArticle()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap News");
            Assert.Contains("item 8:", screen);
            Assert.Contains("Library opening hours over the winter break", screen);

            // A one-letter query in field 1 still leaves at least eight results listed.
            screen = session.Run("tap Search", "type 1 s");
            Assert.Contains("item 8:", screen);

            // A query that matches nothing shows the empty-list message in place of items.
            Assert.Contains("There is nothing here yet.", session.Run("type 1 zzzz"));

            screen = session.Run("type 1 film");
            Assert.Contains("item 2:", screen);
            Assert.DoesNotContain("item 3:", screen);

            // Item 1 here is the first result of the "film" search typed just before.
            screen = session.Run("item 1");
            Assert.Contains("08 Dec 2026 | Film Society", screen);
            Assert.Contains("The winter season opens with Casablanca", screen);

            session.Run("tap Share");
            // The server listens on a free port, so its URL differs from run to run. The expected
            // share text is therefore built from session.Server.Url rather than written out in
            // full.
            Assert.True(session.Reported("shared: Have a look at this " + session.Server.Url + "/news/102"));
        }

        [Fact]
        public void AnUnknownArticleClosesWithAPopup()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            // No article has id 999, so the app ends on the home page with the not-found popup
            // over it.
            var screen = session.Run("link ralbetra-content://?type=news&id=999");

            Assert.StartsWith("== HomeView", screen);
            Assert.Contains("Sorry, this item could not be found.", screen);
        }

        [Fact]
        public void AnEventShowsItsPlaceAndPricesAndGoesIntoTheChosenCalendar()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap Events", "tap Film Night: Casablanca");
            Assert.Contains("Lecture Theatre 1, Arts Building", screen);
            Assert.Contains("£2.50 - £4.00", screen);

            screen = session.Run("tap Add to calendar", "tap Work");
            Assert.Contains("The event has been added to your calendar.", screen);
            Assert.True(session.Reported("calendar entry added: Film Night: Casablanca 2027-01-22 19:00-21:30 in Work"));

            // The event is changed straight in the server store, so the next fetch sees it without
            // an end date. The reported entry then ends one hour after its start, as the expected
            // text shows.
            session.Server.Store.FindEvent(203).EndDate = null;
            // "tap OK" first dismisses the confirmation popup left by the previous add.
            session.Run("tap OK", "link ralbetra-content://?type=event&id=203", "tap Add to calendar", "tap Work");
            Assert.True(session.Reported("calendar entry added: Bouldering taster session 2027-01-25 18:00-19:00 in Work"));
        }

        [Fact]
        public void EventsNearMeListsEvents()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap Events near me");

            Assert.StartsWith("== EventsView \"Events near me\"", screen);
            // Each line of a list item's text is joined with a newline and indented by four
            // spaces.
            Assert.Contains("item 1:\n    Free entry\n    Jan\n    18\n    Winter Freshers' Fair", screen);
        }

        [Fact]
        public void ASocietyPageShowsItsSectionsAndLinks()
        {
            using var session = PhoneSession.StartedSignedInAs(2);

            var screen = session.Run("menu", "tap Societies", "tap Search", "type 1 film");
            Assert.DoesNotContain("Climbing Club", screen);

            screen = session.Run("item 1");
            Assert.Contains("Committee\n  Maya Chen", screen);

            // The e-mail action is checked through the line the phone reports, not through a
            // screen.
            session.Run("tap Email");
            Assert.True(session.Reported("e-mail to film@demo-su.example"));

            Assert.StartsWith("== WebviewView", session.Run("tap Web"));
            // "back" leaves the web view for the society page, where a news entry is then tapped
            // by its title.
            Assert.StartsWith("== NewsArticleView", session.Run("back", "tap Film Society announces winter season"));
        }

        [Fact]
        public void ContentLinksNeedASession()
        {
            using (var session = PhoneSession.StartedSignedInAs(2))
                Assert.StartsWith("== EventDetailView", session.Run("link ralbetra-content://?type=event&id=203"));

            // This session never calls SignedInAs, so no session id is stored. The same link then
            // lands on the institution list instead of the event.
            using (var session = new PhoneSession())
            {
                session.Start();
                Assert.StartsWith("== InstitutionSelectView", session.Run("link ralbetra-content://?type=event&id=203"));
            }
        }

        [Fact]
        public void TheScannerOpensContentCodesAndShowsOtherText()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("menu", "tap Scan a QR code");

            // Scanned text that is not a content code is shown as it is.
            Assert.Contains("hello world", session.Run("scan hello world"));
            // A web URL still opens content when its query carries a type and an id; the type
            // "eventlistitem" opens the event detail page.
            Assert.StartsWith("== EventDetailView", session.Run("scan https://example.org/x?type=eventlistitem&id=202&v=v1"));
            // The scanner is opened again from the menu, because the previous scan left it for the
            // event page.
            Assert.StartsWith("== NewsArticleView", session.Run("menu", "tap Scan a QR code", "scan ralbetra-content://?type=news&id=105"));
        }
    }
}
