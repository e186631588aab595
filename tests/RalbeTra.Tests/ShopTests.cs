/*
 * Covers the shop from browsing a product to a completed order, checking both the screens and the
 * server's basket, customisation and purchase records. AtCheckout opens a product by content link,
 * adds it, opens the basket and taps Checkout. The session is left at whatever step that product
 * needs first: customisation, agreements, delivery choice or payment. Tests switch the network off
 * and on to reach the error paths, and each disposes the returned session through using.
 */
using System.Linq;
using Xunit;

namespace RalbeTra.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Member 2 is used unless another is given; the caller owns the returned session and must
        /// dispose it.
        /// </summary>
        static PhoneSession AtCheckout(int product, int member = 2)
        {
            var session = PhoneSession.StartedSignedInAs(member);
            session.Run($"link ralbetra-content://?type=product&id={product}", "tap Add to basket", "tap Shopping", "tap Checkout");
            return session;
        }

        [Fact]
        public void BrowsingFindsTheVariantAndAddsItToTheBasket()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("menu", "tap Shop", "tap Union Shop", "tap Union hoodie");

            // Size L with colour Grey matches no variant, so the page says so and the add button
            // stays disabled.
            var screen = session.Run("pick 1 L", "pick 2 Grey");
            Assert.Contains("This product is not available.", screen);
            Assert.Contains("[Add to basket] (disabled)", screen);

            // Black gives a valid combination. Single() also proves that the server's basket holds
            // exactly one line, for product 25.
            screen = session.Run("pick 2 Black", "tap Add to basket");
            Assert.Contains("(Shopping)\n  1", screen);
            Assert.Equal(25, session.Server.Store.GetBasket(session.SessionId).Items.Single().ProductId);
        }

        [Fact]
        public void TicketsStopAtThePerPersonLimit()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("link ralbetra-content://?type=event&id=202", "tap Buy now");

            // Five taps on the plus button, but the stored quantity below is 4, so the fifth tap
            // meets the limit and raises the message.
            var screen = session.Run("tap PlusCircleOutline", "tap PlusCircleOutline", "tap PlusCircleOutline", "tap PlusCircleOutline", "tap PlusCircleOutline");
            Assert.Contains("You have reached the ticket limit for this ticket.", screen);

            // "tap OK" closes the limit message before adding; the line keeps the quantity of 4
            // reached before the refused tap.
            session.Run("tap OK", "tap Add to basket");
            var line = session.Server.Store.GetBasket(session.SessionId).Items.Single();
            Assert.Equal((801, 4), (line.ProductId, line.Qty));
        }

        [Fact]
        public void AMembershipIsChosenAndAdded()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("link ralbetra-content://?type=organisation&id=302", "tap Join now");

            // Item 2 picks the second membership option offered on the join page.
            session.Run("item 2", "tap Add to basket");

            Assert.Equal(902, session.Server.Store.GetBasket(session.SessionId).Items.Single().ProductId);
        }

        [Fact]
        public void TheBasketChangesQuantitiesAndMeetsRequirements()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            // "tap OK" dismisses the popup raised by adding before the basket is opened.
            session.Run("link ralbetra-content://?type=product&id=503", "tap Add to basket", "tap OK", "tap Shopping");

            // Opening this basket line raises the requirements popup, and adding from it takes the
            // total to £8.00.
            var screen = session.Run("item 1");
            Assert.Contains("-- popup BasketRequirementsView", screen);

            screen = session.Run("tap Add to basket");
            Assert.Contains("£8.00", screen);

            // The trailing 2 picks among the plus buttons on the page; the total moves from £8.00
            // to £13.00.
            screen = session.Run("tap PlusCircleOutline 2");
            Assert.Contains("£13.00", screen);

            // Two deletions empty the basket. The pattern requires that "[Checkout]" never ends a
            // line, so neither an enabled button nor one followed by another line is present.
            screen = session.Run("tap TrashCanOutline", "tap TrashCanOutline");
            Assert.Contains("Your basket is empty.", screen);
            Assert.DoesNotMatch(@"\[Checkout\](\n|$)", screen);
            Assert.Empty(session.Server.Store.GetBasket(session.SessionId).Items);
        }

        [Fact]
        public void CustomisationsNeedTheirRequiredFields()
        {
            using var session = AtCheckout(6);
            Assert.StartsWith("== BasketCustomisationView", session.Screen);

            // Choosing "Other" in field 1 leaves required fields empty, so proceeding is refused.
            var screen = session.Run("pick 1 Other", "tap Proceed to checkout");
            Assert.Contains("Please fill in all the required fields.", screen);

            // The fields are filled, but with the network off the save fails with the general
            // order error.
            screen = session.Run("tap OK", "type 1 SAM", "type 2 Teal", "network off", "tap Proceed to checkout");
            Assert.Contains("Something went wrong with your order. Please try again.", screen);

            // Field 2 is retyped as Navy once online, and the server must keep Navy, not the
            // earlier Teal.
            screen = session.Run("tap OK", "network on", "type 2 Navy", "tap Proceed to checkout");
            Assert.StartsWith("== BasketCheckoutView", screen);
            var store = session.Server.Store;
            Assert.Equal("Navy", store.GetCustomisations(store.GetSession(session.SessionId)).Customisations.Single(c => c.Label == "Thread colour").Value);
        }

        [Fact]
        public void CheckoutWithoutAConnectionSaysSo()
        {
            using var session = PhoneSession.StartedSignedInAs(2);
            session.Run("link ralbetra-content://?type=product&id=3", "tap Add to basket", "tap Shopping");

            // Checking out offline keeps the basket page and shows the order error over it.
            var screen = session.Run("network off", "tap Checkout");

            Assert.StartsWith("== BasketView", screen);
            Assert.Contains("Something went wrong with your order. Please try again.", screen);
        }

        [Fact]
        public void AgreementsComeOneAtATimeThenTheEmergencyContact()
        {
            using var session = AtCheckout(501);
            Assert.Contains("Trip terms and conditions", session.Screen);

            // Agreements come one per page: accepting the first shows the second.
            var screen = session.Run("tap Accept");
            Assert.Contains("Risk acknowledgement", screen);

            // "pat" is not a valid e-mail address, so the next-of-kin page stays with the message.
            screen = session.Run("tap Accept", "type 1 Pat Patel", "type 2 Parent", "type 3 07700900456", "type 4 pat", "tap Proceed to checkout");
            Assert.StartsWith("== BasketNextOfKinView", screen);
            Assert.Contains("Please enter a valid email address.", screen);

            screen = session.Run("type 4 pat@example.org", "tap Proceed to checkout");
            Assert.StartsWith("== BasketCheckoutView", screen);
        }

        [Fact]
        public void DeliveryTakesAnAddressAndAddsItsCharge()
        {
            using var session = AtCheckout(7);
            // No "crash:" line may have been reported on the way to this product's checkout.
            Assert.False(session.Reported("crash:"));

            // Only the first address line is filled, so the postcode message appears first.
            var screen = session.Run("tap Delivery", "tap Add Delivery Address", "type 2 1 High Street", "tap Proceed to checkout");
            Assert.Contains("Please enter a postcode.", screen);

            screen = session.Run("type 3 Demo Town", "type 5 DT1 1AA", "pick 1 United Kingdom", "tap Proceed to checkout");
            Assert.StartsWith("== BasketCheckoutView", screen);
            // The total shown after delivery is £15.50, which includes the delivery charge.
            Assert.Contains("Total\n  £15.50", screen);
        }

        [Fact]
        public void TheDeliveryAddressCountsAfterAnotherPageCoveredItsForm()
        {
            using var session = AtCheckout(7);
            // A page opened by link covers the address form, and "back" returns to it; the address
            // typed afterwards must still count.
            session.Run("tap Delivery", "tap Add Delivery Address", "link ralbetra-content://?type=event&id=203", "back");

            var screen = session.Run("type 2 1 High Street", "type 3 Demo Town", "type 5 DT1 1AA", "tap Proceed to checkout");

            Assert.StartsWith("== BasketCheckoutView", screen);
            Assert.Contains("Total\n  £15.50", screen);
        }

        [Fact]
        public void TheBillingFormAsksForAStateOnlyInTheUnitedStates()
        {
            using var session = AtCheckout(3);

            // "type 3 " clears field 3, so both the state and the first-line messages appear while
            // United States is chosen.
            var screen = session.Run("tap Change", "pick 1 United States", "type 3 ", "tap Pay now");
            Assert.Contains("Please choose a state.", screen);
            Assert.Contains("Please enter the first line of the address.", screen);

            // Switching to United Kingdom removes the state requirement.
            screen = session.Run("pick 1 United Kingdom", "tap Pay now");
            Assert.DoesNotContain("Please choose a state.", screen);
        }

        [Fact]
        public void ACardPaymentIsDeclinedByTheBillingStandIn()
        {
            using var session = AtCheckout(3);

            // The server declines the card, and the payment page shows the failure and its reason.
            var screen = session.Run("tap Credit / debit card", "tap Pay by card");

            Assert.StartsWith("== BasketPaymentView", screen);
            Assert.Contains("Payment failed", screen);
            Assert.Contains("Declined by the card issuer", screen);
        }

        [Fact]
        public void ACardPaymentMarkedPaidCompletesTheOrder()
        {
            using var session = AtCheckout(3);
            // The purchase count and transaction id are read before paying, so the count can be
            // compared afterwards.
            var purchases = session.Server.Store.Purchases(2).Count;
            var transaction = session.Server.Store.GetBasket(session.SessionId).TransactionId;
            // When the app reports the payment page's analytics view, the handler marks the
            // transaction paid in the store, so the app then finds the payment complete.
            session.Phone.Reported += line =>
            {
                if (line == "analytics view: BasketPaymentView")
                    session.Server.Store.MarkPaymentPaid(transaction.ToString());
            };

            var screen = session.Run("tap Credit / debit card", "tap Pay by card");

            Assert.Contains("Order complete", screen);
            Assert.Equal(purchases + 1, session.Server.Store.Purchases(2).Count);
        }

        [Fact]
        public void AFreeBasketCompletesAndEmptiesTheBasket()
        {
            // Member 1 and product 5 lead to "Complete checkout" with no payment step.
            using var session = AtCheckout(5, member: 1);

            var screen = session.Run("tap Complete checkout");
            Assert.Contains("Order complete", screen);

            Assert.StartsWith("== HomeView", session.Run("tap Done"));
            // Completing empties the server's basket and leaves exactly one purchase for member 1.
            Assert.Empty(session.Server.Store.GetBasket(session.SessionId).Items);
            Assert.Single(session.Server.Store.Purchases(1));
        }
    }
}
