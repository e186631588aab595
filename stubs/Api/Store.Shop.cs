// Stand-in for the app's back-end server: the shop. Its catalogue comes from data.json ("catalogues",
// "products", "shopSettings") together with the event tickets ("events"[].tickets, 800-series) and the
// organisations' memberships ("organisations"[].memberships, 900-series). What members do is kept in
// memory under the Store's `gate` lock: one basket per session (lines, customisation answers, accepted
// agreements, emergency contact, collection or delivery), and payments. Card payments go to the
// billing stand-in page, which always declines; only a test's own call to MarkPaymentPaid makes one
// paid. A basket with a zero total completes at once with the "NoPayment" method.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Api
{
    public sealed partial class Store
    {
        // BasketStatusCode as the app numbers it.
        public const int BasketLineOk = 0;
        public const int BasketLineNotOk = -1;
        public const int BasketLineRequirementsNotMet = 2;

        // ApiStatus.Success / SubmissionRequirement.Complete in the app.
        public const int ShopStatusSuccess = 1;
        public const int ShopStatusIncomplete = 0;

        // BasketFulfilmentStatus.RequiredOption.
        public const int FulfilmentCollectionOnly = 1;
        public const int FulfilmentDeliveryOnly = 2;
        public const int FulfilmentEither = 3;
        public const int FulfilmentMessageOnly = 4;

        public const string NoPaymentMethod = "NoPayment";

        ShopCatalogue shopCatalogue;
        readonly Dictionary<string, ShopBasketState> shopBaskets = new Dictionary<string, ShopBasketState>(StringComparer.Ordinal);
        readonly List<ShopPaymentRecord> shopPayments = new List<ShopPaymentRecord>();
        readonly HashSet<string> shopPurchaseIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<int, ShopContactRecord> shopSavedContacts = new Dictionary<int, ShopContactRecord>();
        int shopNextPaymentNumber = 1;

        /// <summary>The shop's catalogue, read from data.json on first use (treat as read-only).</summary>
        public ShopCatalogue Shop
        {
            get
            {
                lock (gate)
                {
                    return shopCatalogue ??= ShopCatalogue.Load(this);
                }
            }
        }

        // ------------------------------------------------------------------ basket

        /// <summary>The session's basket as GET /basket answers it (an empty basket is created on first use).</summary>
        public ShopBasketDto GetBasket(SessionRecord session)
        {
            lock (gate)
            {
                return BasketDto(Evaluate(BasketFor(session)));
            }
        }

        /// <summary>The basket of a session by id (tests); null when that session has none yet.</summary>
        public ShopBasketDto GetBasket(string sessionId)
        {
            lock (gate)
            {
                return shopBaskets.TryGetValue(sessionId ?? string.Empty, out var s) ? BasketDto(Evaluate(s)) : null;
            }
        }

        /// <summary>
        /// Replaces the session's basket with the wanted lines (POST /basket): a product listed more than once
        /// takes its last line's quantity, a quantity of 0 or less drops it, delivery lines (type S) are
        /// ignored because the fulfilment step chooses them. Prices come from the catalogue.
        /// </summary>
        public ShopBasketDto SetBasket(SessionRecord session, IEnumerable<(int ProductId, int Qty)> wanted)
        {
            lock (gate)
            {
                var shop = ShopUnlocked();
                var s = BasketFor(session);
                var order = new List<int>();
                var quantities = new Dictionary<int, int>();
                foreach (var (productId, qty) in wanted ?? Enumerable.Empty<(int, int)>())
                {
                    if (!quantities.ContainsKey(productId))
                        order.Add(productId);
                    quantities[productId] = qty;
                }

                s.Lines = order
                    .Where(id => quantities[id] > 0 && shop.FindDeliveryOption(id) == null)
                    .Select(id => new ShopBasketLineState { ProductId = id, Qty = quantities[id] })
                    .ToList();
                s.LastUpdated = DateTime.Now;
                return BasketDto(Evaluate(s));
            }
        }

        /// <summary>Empties the session's basket (DELETE /basket); the next basket gets a new transaction id.</summary>
        public ShopBasketDto ClearBasket(SessionRecord session)
        {
            lock (gate)
            {
                shopBaskets.Remove(session.SessionId);
                return BasketDto(Evaluate(BasketFor(session)));
            }
        }

        /// <summary>GET /basket/requirements/{productId}; null for a product the shop does not know.</summary>
        public ShopRequirementsDto GetRequirements(SessionRecord session, int productId)
        {
            lock (gate)
            {
                var shop = ShopUnlocked();
                var sku = shop.FindSku(productId);
                var product = sku?.Product ?? shop.FindProduct(productId);
                if (product == null)
                    return null;

                var name = sku?.Name ?? product.Name;
                var requirements = product.Requirements ?? new List<ShopRequirementData>();
                var result = new ShopRequirementsDto
                {
                    Requirements = requirements.Select(r => new ShopRequirementDto
                    {
                        Requirement = r.Requirement ?? string.Empty,
                        OptionCode = r.OptionCode ?? string.Empty,
                        RequirementType = r.RequirementType,
                    }).ToList(),
                    QualifyingProducts = requirements
                        .SelectMany(r => r.QualifyingProductIds ?? new List<int>())
                        .Distinct()
                        .Select(id => shop.FindSku(id))
                        .Where(q => q != null)
                        .Select(q => shop.ListItem(q))
                        .ToList(),
                };

                if (requirements.Count == 0)
                {
                    result.StatusMessage = $"{name} has no requirements.";
                    return result;
                }

                var ev = Evaluate(BasketFor(session));
                var line = ev.Lines.FirstOrDefault(l => l.ProductId == productId);
                result.StatusMessage = line != null && line.Status == BasketLineRequirementsNotMet
                    ? line.StatusMessage
                    : line != null && line.Status == BasketLineOk
                        ? $"The requirements of {name} are met."
                        : RequirementMessage(name, requirements[0]);
                return result;
            }
        }

        // ------------------------------------------------------------------ customisations

        /// <summary>GET /basket/customisations: one field per customisation, product line and (when per item) unit.</summary>
        public ShopBasketCustomisationsDto GetCustomisations(SessionRecord session)
        {
            lock (gate)
            {
                var ev = Evaluate(BasketFor(session));
                return new ShopBasketCustomisationsDto
                {
                    TransactionId = ev.State.TransactionId.ToString(CultureInfo.InvariantCulture),
                    Customisations = ev.Slots.Select(slot => CustomisationDto(slot, ev.State)).ToList(),
                };
            }
        }

        /// <summary>
        /// POST /basket/customisations: stores the answers; status 1 when every required field of the basket
        /// has a valid answer (the basket's customisations then count as done), else 0 with a message.
        /// </summary>
        public ShopCustomisationResultDto SubmitCustomisations(SessionRecord session, IEnumerable<ShopCustomisationAnswer> answers)
        {
            lock (gate)
            {
                var s = BasketFor(session);
                var ev = Evaluate(s);
                var updated = new List<ShopCustomisationDto>();
                var issues = new List<ShopCustomisationDto>();
                var nonMatching = new List<ShopCustomisationDto>();
                var problems = new List<string>();
                var pending = new Dictionary<string, string>(StringComparer.Ordinal);

                foreach (var a in answers ?? Enumerable.Empty<ShopCustomisationAnswer>())
                {
                    if (a == null)
                        continue;
                    var slot = ev.Slots.FirstOrDefault(x =>
                        x.Definition.Id == a.CustomisationId && x.ProductId == a.ProductId && x.ItemNumber == Math.Max(a.ItemNumber, 1));
                    if (slot == null)
                    {
                        nonMatching.Add(new ShopCustomisationDto
                        {
                            CustomisationId = a.CustomisationId,
                            ProductId = a.ProductId,
                            ItemNumber = a.ItemNumber,
                            Label = string.Empty,
                            ProductName = string.Empty,
                            Value = a.Value ?? string.Empty,
                        });
                        continue;
                    }

                    var value = (a.Value ?? string.Empty).Trim();
                    var problem = CheckCustomisation(slot, value);
                    var dto = CustomisationDto(slot, s);
                    dto.Value = value;
                    if (problem != null)
                    {
                        // Not acceptable: reported and not stored.
                        pending[slot.Key] = null;
                        problems.Add(problem);
                        issues.Add(dto);
                    }
                    else
                    {
                        pending[slot.Key] = value;
                        updated.Add(dto);
                    }
                }

                foreach (var slot in ev.Slots.Where(x => x.Definition.IsRequired && !pending.ContainsKey(x.Key)))
                {
                    if (string.IsNullOrEmpty(s.CustomisationValues.TryGetValue(slot.Key, out var v) ? v : null))
                    {
                        problems.Add($"{slot.Definition.Label} for {SlotTitle(slot)} is required.");
                        issues.Add(CustomisationDto(slot, s));
                    }
                }

                foreach (var kv in pending.Where(kv => kv.Value != null))
                    s.CustomisationValues[kv.Key] = kv.Value;

                var ok = problems.Count == 0;
                if (ok)
                    s.CustomisationsDone = ev.SlotSignature;
                s.LastUpdated = DateTime.Now;

                return new ShopCustomisationResultDto
                {
                    Status = ok ? ShopStatusSuccess : ShopStatusIncomplete,
                    Message = ok
                        ? (ev.Slots.Count == 0 ? "Nothing in your basket needs customising." : "Your customisations have been saved.")
                        : string.Join(" ", problems.Distinct()),
                    TransactionId = s.TransactionId,
                    Result = new ShopCustomisationResultLists { ItemsUpdated = updated, ItemsWithIssues = issues, NonMatchingItems = nonMatching },
                };
            }
        }

        static string CheckCustomisation(ShopCustomisationSlot slot, string value)
        {
            var d = slot.Definition;
            if (value.Length == 0)
                return d.IsRequired ? $"{d.Label} for {SlotTitle(slot)} is required." : null;
            if (d.MaxLength > 0 && value.Length > d.MaxLength)
                return $"{d.Label} for {SlotTitle(slot)} must be at most {d.MaxLength} characters.";
            if (d.LimitToList && (d.Values?.Count ?? 0) > 0 && !d.Values.Any(x => string.Equals(x, value, StringComparison.OrdinalIgnoreCase)))
                return $"{d.Label} for {SlotTitle(slot)} must be one of: {string.Join(", ", d.Values)}.";
            return null;
        }

        static string SlotTitle(ShopCustomisationSlot slot) =>
            slot.Definition.IsPerItem && slot.Quantity > 1 ? $"{slot.ProductName} (item {slot.ItemNumber})" : slot.ProductName;

        // ------------------------------------------------------------------ submission requirements (agreements, emergency contact)

        /// <summary>GET /basket/submissionrequirements: the agreements of the basket's products and, when one needs it, the emergency contact.</summary>
        public ShopBasketAgreementDto GetSubmissionRequirements(SessionRecord session)
        {
            lock (gate)
            {
                var ev = Evaluate(BasketFor(session));
                var s = ev.State;
                var shop = ShopUnlocked();
                ShopEmergencyContactDto contact = null;
                if (ev.ContactNeeded)
                {
                    var given = s.Contact ?? (shopSavedContacts.TryGetValue(s.MemberId, out var saved) ? saved : null);
                    contact = new ShopEmergencyContactDto
                    {
                        SubmissionId = 1,
                        Title = shop.Settings.EmergencyContact?.Title ?? "Emergency contact",
                        Text = shop.Settings.EmergencyContact?.Text ?? string.Empty,
                        ConfirmationText = shop.Settings.EmergencyContact?.ConfirmationText ?? string.Empty,
                        Name = given?.Name ?? string.Empty,
                        Relationship = given?.Relationship ?? string.Empty,
                        PhoneNumber = given?.PhoneNumber ?? string.Empty,
                        EmailAddress = given?.EmailAddress ?? string.Empty,
                        LastUpdated = given?.LastUpdated,
                        RequiresReview = s.Contact == null,
                    };
                }

                return new ShopBasketAgreementDto
                {
                    TransactionId = s.TransactionId.ToString(CultureInfo.InvariantCulture),
                    Agreements = ev.Agreements.Select(a => new ShopAgreementDto
                    {
                        Id = a.Id,
                        SubmissionId = a.SubmissionId,
                        Title = a.Title ?? string.Empty,
                        Text = a.Text ?? string.Empty,
                        ConfirmationText = a.ConfirmationText ?? string.Empty,
                        RequiresAgreement = !s.AcceptedSubmissions.Contains(a.SubmissionId),
                        LastAgreementDate = s.AcceptedSubmissions.Contains(a.SubmissionId) ? s.LastUpdated : null,
                    }).ToList(),
                    EmergencyContactInfo = contact,
                };
            }
        }

        /// <summary>
        /// POST /basket/submissionrequirements: accepts the listed agreements (by submission id or id; unknown
        /// ids are ignored) and the emergency contact. Status 1 once every agreement of the basket is accepted
        /// and, when needed, a contact with name, relationship, phone number and a valid e-mail is given.
        /// </summary>
        public ShopSubmissionStatusDto SubmitSubmissionRequirements(SessionRecord session, IEnumerable<int> acceptedIds, ShopContactRecord contact)
        {
            lock (gate)
            {
                var s = BasketFor(session);
                var ev = Evaluate(s);
                var ids = new HashSet<int>(acceptedIds ?? Enumerable.Empty<int>());
                foreach (var a in ev.Agreements.Where(a => ids.Contains(a.SubmissionId) || ids.Contains(a.Id)))
                    s.AcceptedSubmissions.Add(a.SubmissionId);

                string contactProblem = null;
                if (contact != null && ev.ContactNeeded)
                {
                    contactProblem = CheckContact(contact);
                    if (contactProblem == null)
                    {
                        var record = new ShopContactRecord
                        {
                            Name = contact.Name.Trim(),
                            Relationship = contact.Relationship.Trim(),
                            PhoneNumber = contact.PhoneNumber.Trim(),
                            EmailAddress = contact.EmailAddress.Trim(),
                            LastUpdated = DateTime.Now,
                        };
                        s.Contact = record;
                        shopSavedContacts[s.MemberId] = record;
                    }
                }

                s.LastUpdated = DateTime.Now;
                ev = Evaluate(s);
                var problems = new List<string>();
                var missing = ev.Agreements.Where(a => !s.AcceptedSubmissions.Contains(a.SubmissionId)).Select(a => a.Title).ToList();
                if (missing.Count > 0)
                    problems.Add("Please accept: " + string.Join(", ", missing) + ".");
                if (contactProblem != null)
                    problems.Add(contactProblem);
                else if (ev.ContactNeeded && s.Contact == null)
                    problems.Add("Please give an emergency contact.");

                var complete = problems.Count == 0;
                return new ShopSubmissionStatusDto
                {
                    TransactionId = s.TransactionId,
                    SubmissionRequirementStatus = new ShopSubmissionRequirementStatusDto
                    {
                        Status = complete ? ShopStatusSuccess : ShopStatusIncomplete,
                        Message = complete
                            ? (ev.Agreements.Count == 0 && !ev.ContactNeeded ? "Nothing in your basket needs agreements." : "Thank you. Your answers have been recorded.")
                            : string.Join(" ", problems),
                    },
                };
            }
        }

        static string CheckContact(ShopContactRecord c)
        {
            if (string.IsNullOrWhiteSpace(c.Name) || string.IsNullOrWhiteSpace(c.Relationship) ||
                string.IsNullOrWhiteSpace(c.PhoneNumber) || string.IsNullOrWhiteSpace(c.EmailAddress))
                return "Please give the emergency contact's name, relationship, phone number and e-mail address.";
            if (!IsEmailAddress(c.EmailAddress.Trim()))
                return "Please give a valid e-mail address for the emergency contact.";
            return null;
        }

        /// <summary>local@domain.tld: one @, nothing empty, no spaces, a dot in the domain.</summary>
        public static bool IsEmailAddress(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Any(char.IsWhiteSpace))
                return false;
            var at = text.IndexOf('@');
            if (at <= 0 || at != text.LastIndexOf('@') || at == text.Length - 1)
                return false;
            var domain = text.Substring(at + 1);
            var dot = domain.IndexOf('.');
            return dot > 0 && dot < domain.Length - 1 && !domain.EndsWith(".");
        }

        // ------------------------------------------------------------------ fulfilment (collection or delivery)

        /// <summary>GET /basket/fulfilment.</summary>
        public ShopBasketFulfilmentDto GetFulfilment(SessionRecord session)
        {
            lock (gate)
            {
                return FulfilmentDto(Evaluate(BasketFor(session)), null);
            }
        }

        /// <summary>
        /// POST /basket/fulfilment: SelectedOption 1 with a collection option id, or 2 with delivery
        /// information (stored) and/or a delivery option (adds an S line). On a refusal, error is set and the
        /// answer carries it as statusMessage.
        /// </summary>
        public ShopBasketFulfilmentDto SubmitFulfilment(SessionRecord session, ShopFulfilmentRequest request, out string error)
        {
            lock (gate)
            {
                var s = BasketFor(session);
                var ev = Evaluate(s);
                error = null;
                if (!ev.HasFulfilment)
                    error = "Nothing in your basket needs collecting or delivering.";
                else if (ev.RequiredOption == FulfilmentMessageOnly)
                    error = ev.FulfilmentMessage;
                else if (request == null)
                    error = "The fulfilment request was empty.";
                else if (request.SelectedOption == FulfilmentCollectionOnly)
                {
                    var id = request.SelectedCollectionOption?.Id;
                    if (ev.RequiredOption != FulfilmentCollectionOnly && ev.RequiredOption != FulfilmentEither)
                        error = "Your order cannot be collected; please choose delivery.";
                    else if (id == null || ev.CollectionOptions.All(o => o.Id != id))
                        error = "Please choose one of the collection points offered.";
                    else
                    {
                        s.SelectedOption = FulfilmentCollectionOnly;
                        s.CollectionOptionId = id;
                        s.DeliveryProductId = null;
                    }
                }
                else if (request.SelectedOption == FulfilmentDeliveryOnly)
                {
                    if (ev.RequiredOption != FulfilmentDeliveryOnly && ev.RequiredOption != FulfilmentEither)
                        error = "Your order cannot be delivered; please choose a collection point.";
                    else
                    {
                        var info = request.DeliveryInformation;
                        if (info?.Address != null)
                        {
                            var a = info.Address;
                            if (string.IsNullOrWhiteSpace(info.Addressee))
                                error = "Please give the name of the person the order is for.";
                            else if (string.IsNullOrWhiteSpace(a.Line1) || string.IsNullOrWhiteSpace(a.Postcode))
                                error = "Please give the first line of the address and the postcode.";
                            else if (string.IsNullOrWhiteSpace(a.CountryCode) ||
                                     !Data.Countries.Any(c => string.Equals(c.Code, a.CountryCode.Trim(), StringComparison.OrdinalIgnoreCase)))
                                error = "Please choose a country we deliver to.";
                            else
                            {
                                s.Addressee = info.Addressee.Trim();
                                s.Instructions = info.Instructions?.Trim() ?? string.Empty;
                                s.Address = new AddressData
                                {
                                    Line1 = a.Line1.Trim(),
                                    Line2 = a.Line2?.Trim() ?? string.Empty,
                                    Line3 = a.Line3?.Trim() ?? string.Empty,
                                    Line4 = a.Line4?.Trim() ?? string.Empty,
                                    Postcode = a.Postcode.Trim().ToUpperInvariant(),
                                    CountryCode = a.CountryCode.Trim().ToUpperInvariant(),
                                    StateCode = a.StateCode?.Trim() ?? string.Empty,
                                };
                            }
                        }

                        var optionId = request.SelectedDeliveryOption?.ProductId;
                        if (error == null && optionId.HasValue && optionId.Value != 0)
                        {
                            if (ev.DeliveryOptions.All(o => o.ProductId != optionId.Value))
                                error = "Please choose one of the delivery options offered.";
                            else if (s.Address == null)
                                error = "Please give a delivery address.";
                            else
                            {
                                s.SelectedOption = FulfilmentDeliveryOnly;
                                s.DeliveryProductId = optionId.Value;
                                s.CollectionOptionId = null;
                            }
                        }
                        else if (error == null && info?.Address == null)
                        {
                            error = "Please give a delivery address or choose a delivery option.";
                        }
                    }
                }
                else
                {
                    error = "Please choose collection (1) or delivery (2).";
                }

                s.LastUpdated = DateTime.Now;
                return FulfilmentDto(Evaluate(s), error);
            }
        }

        // ------------------------------------------------------------------ payments

        /// <summary>
        /// POST /payments/register. Checks that the basket can be checked out and the payment method fits its
        /// total. "NoPayment" (total 0 only) completes at once: the purchase and any memberships are
        /// recorded and the basket starts afresh. A card payment answers the billing page's URL. On a
        /// refusal returns null with error set.
        /// </summary>
        public ShopRegisterPaymentDto RegisterPayment(SessionRecord session, ShopCustomer customer, string baseUrl, out string error)
        {
            ShopPaymentRecord payment;
            ShopCompletion completion = null;
            lock (gate)
            {
                var s = BasketFor(session);
                var ev = Evaluate(s);
                error = CheckoutProblem(ev);
                var method = customer?.PaymentMethod?.Trim() ?? string.Empty;
                var isZero = string.Equals(method, NoPaymentMethod, StringComparison.OrdinalIgnoreCase);
                if (error == null)
                {
                    if (customer == null)
                        error = "The payment request was empty.";
                    else if (isZero && ev.Total != 0)
                        error = $"Your basket has {Money(ev.Total)} to pay. Please choose a payment method.";
                    else if (!isZero && ev.Total == 0)
                        error = "Your basket has nothing to pay. No card payment is needed.";
                    else if (!isZero && !Data.PaymentMethods.Any(m => string.Equals(m.Name, method, StringComparison.OrdinalIgnoreCase)))
                        error = $"The payment method '{method}' is not accepted.";
                    else if (!isZero && (string.IsNullOrWhiteSpace(customer.FirstName) || string.IsNullOrWhiteSpace(customer.LastName)))
                        error = "Please give the card holder's first and last name.";
                    else if (!isZero && (string.IsNullOrWhiteSpace(customer.BillingAddress?.Line1) || string.IsNullOrWhiteSpace(customer.BillingAddress?.Postcode)))
                        error = "Please give the billing address of the card, with its postcode.";
                }

                if (error != null)
                    return null;

                var txn = s.TransactionId.ToString(CultureInfo.InvariantCulture);
                var number = shopNextPaymentNumber++;
                payment = new ShopPaymentRecord
                {
                    PaymentId = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant(),
                    PaymentReference = isZero ? txn : $"RT-{txn}-{number}",
                    TransactionId = txn,
                    MemberId = s.MemberId,
                    SessionId = s.SessionId,
                    PaymentMethod = isZero ? NoPaymentMethod : method,
                    IsZeroPayment = isZero,
                    Total = ev.Total,
                    ShopName = ShopNameFor(ev),
                    Lines = PurchaseLines(ev),
                    FirstName = customer.FirstName ?? string.Empty,
                    LastName = customer.LastName ?? string.Empty,
                    BillingAddress = new AddressData
                    {
                        Line1 = customer.BillingAddress?.Line1 ?? string.Empty,
                        Line2 = customer.BillingAddress?.Line2 ?? string.Empty,
                        Line3 = customer.BillingAddress?.TownCity ?? string.Empty,
                        Postcode = customer.BillingAddress?.Postcode ?? string.Empty,
                        CountryCode = customer.BillingAddress?.CountryCode ?? string.Empty,
                        StateCode = customer.BillingAddress?.StateCode ?? string.Empty,
                    },
                    Created = DateTime.Now,
                    Paid = isZero,
                };
                shopPayments.Add(payment);
                if (isZero)
                    completion = CompleteUnlocked(payment);
                payment = payment.Copy();
            }

            Log(payment.IsZeroPayment
                ? $"payment {payment.PaymentReference} registered for member {payment.MemberId}: nothing to pay ({payment.Lines.Count} line(s))"
                : $"payment {payment.PaymentReference} registered for member {payment.MemberId}: {Money(payment.Total)} by {payment.PaymentMethod}, billing page {baseUrl}/billing/{payment.PaymentId}");
            Finish(completion);
            return new ShopRegisterPaymentDto
            {
                PaymentId = payment.PaymentId,
                PaymentUrl = payment.IsZeroPayment ? string.Empty : $"{baseUrl}/billing/{payment.PaymentId}",
                TransactionId = payment.TransactionId,
                PaymentReference = payment.PaymentReference,
            };
        }

        /// <summary>
        /// GET /payments/{reference}/status for the member: the reference may be the payment reference, the
        /// payment id or the transaction id. A paid payment's purchase is recorded the first time its status
        /// is read. Null when the member has no such payment.
        /// </summary>
        public ShopPaymentStatusDto PaymentStatus(int memberId, string reference)
        {
            ShopPaymentRecord p;
            ShopCompletion completion = null;
            lock (gate)
            {
                p = FindPaymentUnlocked(reference, memberId);
                if (p == null)
                    return null;
                if (p.Paid && !p.Recorded)
                    completion = CompleteUnlocked(p);
                p = p.Copy();
            }

            Finish(completion);
            var declined = ShopUnlockedSettingsMessage();
            return new ShopPaymentStatusDto
            {
                Successful = p.Paid,
                Status = p.Paid ? "OK" : "DECLINED",
                StatusDescription = p.IsZeroPayment
                    ? "No payment was needed."
                    : p.Paid ? "Payment authorised." : declined,
                PaymentId = p.PaymentId,
                TransactionId = p.TransactionId,
            };
        }

        string ShopUnlockedSettingsMessage()
        {
            var text = Shop.Settings.CardDeclinedMessage;
            return string.IsNullOrWhiteSpace(text) ? "Declined by the card issuer" : text;
        }

        /// <summary>
        /// Tests only (no HTTP route does this): marks the card payment with this reference (or payment id)
        /// as paid, as if the card issuer had authorised it. Its purchase is recorded when its status is next
        /// read (GET /payments/{reference}/status). False when there is no such payment.
        /// </summary>
        public bool MarkPaymentPaid(string paymentReference)
        {
            ShopPaymentRecord p;
            lock (gate)
            {
                p = FindPaymentUnlocked(paymentReference, null);
                if (p == null)
                    return false;
                p.Paid = true;
                p = p.Copy();
            }

            Log($"payment {p.PaymentReference} marked paid (test)");
            return true;
        }

        /// <summary>A copy of the payment with this reference, payment id or transaction id, or null.</summary>
        public ShopPaymentRecord FindPayment(string reference)
        {
            lock (gate)
            {
                return FindPaymentUnlocked(reference, null)?.Copy();
            }
        }

        ShopPaymentRecord FindPaymentUnlocked(string reference, int? memberId)
        {
            reference = reference?.Trim();
            if (string.IsNullOrEmpty(reference))
                return null;
            var mine = shopPayments.Where(p => memberId == null || p.MemberId == memberId).ToList();
            var byRef = mine.LastOrDefault(p => string.Equals(p.PaymentReference, reference, StringComparison.OrdinalIgnoreCase))
                        ?? mine.LastOrDefault(p => string.Equals(p.PaymentId, reference, StringComparison.OrdinalIgnoreCase));
            if (byRef != null)
                return byRef;
            var txn = reference.StartsWith("T-", StringComparison.OrdinalIgnoreCase) ? reference.Substring(2) : reference;
            var byTxn = mine.Where(p => p.TransactionId == txn).ToList();
            return byTxn.LastOrDefault(p => p.Paid) ?? byTxn.LastOrDefault();
        }

        /// <summary>
        /// Marks the payment recorded (once per payment) and resets the basket it paid for, if that basket is
        /// still on the same transaction; the recording itself is done after the lock by Finish. The purchase
        /// id is "T-{transaction}", or a fresh "T-n" when another payment of that transaction was recorded.
        /// </summary>
        ShopCompletion CompleteUnlocked(ShopPaymentRecord p)
        {
            p.Recorded = true;
            var txn = int.Parse(p.TransactionId, CultureInfo.InvariantCulture);
            var purchaseId = "T-" + p.TransactionId;
            if (!shopPurchaseIds.Add(purchaseId))
            {
                purchaseId = "T-" + nextTransactionNumber++;
                shopPurchaseIds.Add(purchaseId);
            }

            p.PurchaseTransactionId = purchaseId;
            p.Completed = DateTime.Now;
            if (shopBaskets.TryGetValue(p.SessionId ?? string.Empty, out var s) && s.TransactionId == txn)
                shopBaskets.Remove(p.SessionId);

            return new ShopCompletion
            {
                Payment = p.Copy(),
                Purchase = new PurchaseRecord
                {
                    TransactionId = p.PurchaseTransactionId,
                    ShopName = p.ShopName,
                    TransactionDate = p.Completed.Value,
                    Total = p.Total,
                    Items = p.Lines.Select(l => l.Copy()).ToList(),
                },
                MembershipProductIds = p.Lines
                    .Where(l => l.ProductType == "M" && FindMembershipOffer(l.ProductId).Offer != null)
                    .Select(l => l.ProductId)
                    .ToList(),
            };
        }

        void Finish(ShopCompletion completion)
        {
            if (completion == null)
                return;

            AddPurchase(completion.Payment.MemberId, completion.Purchase);
            foreach (var productId in completion.MembershipProductIds)
                AddMembership(completion.Payment.MemberId, productId);
            Log(completion.Payment.IsZeroPayment
                ? $"zero-total purchase {completion.Purchase.TransactionId} completed for member {completion.Payment.MemberId}"
                : $"card payment {completion.Payment.PaymentReference} completed: purchase {completion.Purchase.TransactionId} for member {completion.Payment.MemberId}, {Money(completion.Purchase.Total)}");
        }

        string CheckoutProblem(ShopBasketEval ev)
        {
            if (ev.ItemCount == 0)
                return "Your basket is empty.";
            if (!ev.Ready)
                return ev.Message;
            if (ev.HasCustomisations)
                return "Please complete the customisations of the items in your basket.";
            if (ev.HasSubmissions)
                return "Please accept the terms and give the details the items in your basket need.";
            if (ev.HasFulfilment && !ev.FulfilmentValid)
                return ev.State.SelectedOption == FulfilmentDeliveryOnly && ev.State.Address == null
                    ? "Please give a delivery address."
                    : "Please choose how you will receive your order.";
            return null;
        }

        string ShopNameFor(ShopBasketEval ev)
        {
            var organisations = ev.Lines.Where(l => l.Sku != null).Select(l => l.Sku.Product.OrganisationId).Distinct().ToList();
            if (organisations.Count == 1 && organisations[0].HasValue)
            {
                var o = FindOrganisation(organisations[0].Value);
                if (o != null && o.ParentId != null)
                    return o.Name;
            }

            return string.IsNullOrWhiteSpace(ShopUnlocked().Settings.ShopName) ? "Union Shop" : ShopUnlocked().Settings.ShopName;
        }

        static List<PurchaseLine> PurchaseLines(ShopBasketEval ev) =>
            ev.Lines.Select(l => new PurchaseLine
            {
                ProductId = l.ProductId,
                Name = l.Name,
                ProductType = l.TypeCode,
                OrganisationId = l.Sku?.Product.OrganisationId,
                Qty = l.Qty,
                UnitPrice = l.UnitPrice,
                LineTotal = l.LineTotal,
            }).ToList();

        public static string Money(decimal amount) => "£" + amount.ToString("0.00", CultureInfo.InvariantCulture);

        // ------------------------------------------------------------------ evaluation

        ShopCatalogue ShopUnlocked() => shopCatalogue ??= ShopCatalogue.Load(this);

        ShopBasketState BasketFor(SessionRecord session)
        {
            if (!shopBaskets.TryGetValue(session.SessionId, out var s))
            {
                s = new ShopBasketState
                {
                    SessionId = session.SessionId,
                    MemberId = session.MemberId,
                    TransactionId = nextTransactionNumber++,
                    LastUpdated = DateTime.Now,
                };
                shopBaskets[session.SessionId] = s;
            }

            return s;
        }

        static string RequirementMessage(string productName, ShopRequirementData r) =>
            !string.IsNullOrWhiteSpace(r.Message)
                ? r.Message
                : $"{productName} needs: {r.Requirement}. Add a qualifying product to your basket first.";

        /// <summary>Prices the basket's lines and works out its state. Drops fulfilment choices that no longer fit. Call under the lock.</summary>
        ShopBasketEval Evaluate(ShopBasketState s)
        {
            var shop = ShopUnlocked();
            members.TryGetValue(s.MemberId, out var member);
            var ev = new ShopBasketEval { State = s };

            foreach (var l in s.Lines)
            {
                var sku = shop.FindSku(l.ProductId);
                var line = new ShopEvalLine { ProductId = l.ProductId, Qty = l.Qty, Sku = sku, StatusMessage = string.Empty };
                if (sku == null)
                {
                    var family = shop.FindProduct(l.ProductId);
                    line.Name = family?.Name ?? "Unknown product";
                    line.TypeCode = family?.ProductType ?? "P";
                    line.Status = BasketLineNotOk;
                    line.StatusMessage = family != null
                        ? $"Please choose the {string.Join(" and ", (family.OptionNames ?? new List<string>()).Select(n => n.ToLowerInvariant()))} of the {family.Name}."
                        : $"Product {l.ProductId} is not sold in the shop.";
                }
                else
                {
                    line.Name = sku.Name;
                    line.TypeCode = sku.Product.ProductType;
                    line.UnitPrice = sku.Price;
                    if (sku.Product.MaxQty is int max && max > 0 && l.Qty > max)
                    {
                        line.Status = BasketLineNotOk;
                        line.StatusMessage = max == 1
                            ? $"You can buy only one {sku.Name}."
                            : $"{sku.Name}: you can buy at most {max} per person.";
                    }
                    else if (sku.Product.ProductType == "M" && member != null && member.MembershipList.Any(m =>
                                 m.ProductId == sku.Id && string.Equals(m.Status, "Active", StringComparison.OrdinalIgnoreCase) &&
                                 (m.ExpiryDate == null || m.ExpiryDate > DateTime.Now)))
                    {
                        line.Status = BasketLineNotOk;
                        line.StatusMessage = $"You already hold an active {sku.Name}.";
                    }
                }

                line.LineTotal = line.UnitPrice * line.Qty;
                ev.Lines.Add(line);
            }

            // Requirements: met by a qualifying product that is in the basket (and fine) or was bought before.
            var okIds = new HashSet<int>(ev.Lines.Where(x => x.Status == BasketLineOk).Select(x => x.ProductId));
            foreach (var line in ev.Lines.Where(x => x.Sku?.Product.Requirements?.Count > 0))
            {
                ev.HasRequirements = true;
                if (line.Status != BasketLineOk)
                    continue;
                var unmet = line.Sku.Product.Requirements.FirstOrDefault(r =>
                {
                    var qualifying = r.QualifyingProductIds ?? new List<int>();
                    return !qualifying.Any(q => q != line.ProductId && okIds.Contains(q)) &&
                           !(member != null && member.PurchaseList.Any(p => p.Items.Any(i => qualifying.Contains(i.ProductId))));
                });
                if (unmet != null)
                {
                    line.Status = BasketLineRequirementsNotMet;
                    line.StatusMessage = RequirementMessage(line.Name, unmet);
                }
            }

            ev.RequirementsMet = ev.Lines.All(x => x.Status != BasketLineRequirementsNotMet);

            // Fulfilment: what the basket's products allow.
            var fulfilled = ev.Lines.Where(x => x.Sku != null && !string.IsNullOrWhiteSpace(x.Sku.Product.Fulfilment))
                .Select(x => x.Sku.Product).Distinct().ToList();
            ev.HasFulfilment = fulfilled.Count > 0;
            if (ev.HasFulfilment)
            {
                var canCollect = fulfilled.All(p => p.AllowsCollection);
                var canDeliver = fulfilled.All(p => p.AllowsDelivery);
                var collections = (shop.Settings.CollectionOptions ?? new List<ShopCollectionOptionData>())
                    .Where(o => fulfilled.All(p => !p.AllowsCollection || p.CollectionOptionIds == null || p.CollectionOptionIds.Count == 0 || p.CollectionOptionIds.Contains(o.Id)))
                    .ToList();
                if (collections.Count == 0)
                    canCollect = false;
                var deliveries = shop.Settings.DeliveryOptions ?? new List<ShopDeliveryOptionData>();
                if (deliveries.Count == 0)
                    canDeliver = false;

                ev.RequiredOption = canCollect && canDeliver ? FulfilmentEither
                    : canCollect ? FulfilmentCollectionOnly
                    : canDeliver ? FulfilmentDeliveryOnly
                    : FulfilmentMessageOnly;
                ev.CollectionOptions = canCollect ? collections : new List<ShopCollectionOptionData>();
                ev.DeliveryOptions = canDeliver ? deliveries : new List<ShopDeliveryOptionData>();
                ev.FulfilmentMessage = ev.RequiredOption switch
                {
                    FulfilmentCollectionOnly => "Your order is for collection.",
                    FulfilmentDeliveryOnly => "Your order will be delivered.",
                    FulfilmentEither => "Choose whether to collect your order or have it delivered.",
                    _ => "Your basket holds items that can only be collected and items that can only be delivered. Please buy them in separate orders.",
                };

                if (s.SelectedOption == FulfilmentCollectionOnly && ev.CollectionOptions.All(o => o.Id != s.CollectionOptionId))
                {
                    s.SelectedOption = 0;
                    s.CollectionOptionId = null;
                }

                if (s.SelectedOption == FulfilmentDeliveryOnly && ev.DeliveryOptions.All(o => o.ProductId != s.DeliveryProductId))
                {
                    s.SelectedOption = 0;
                    s.DeliveryProductId = null;
                }
            }
            else
            {
                ev.RequiredOption = 0;
                ev.FulfilmentMessage = "Nothing in your basket needs collecting or delivering.";
                s.SelectedOption = 0;
                s.CollectionOptionId = null;
                s.DeliveryProductId = null;
            }

            if (s.SelectedOption == FulfilmentDeliveryOnly && s.DeliveryProductId is int deliveryId)
            {
                var option = shop.FindDeliveryOption(deliveryId);
                ev.Lines.Add(new ShopEvalLine
                {
                    ProductId = option.ProductId,
                    Name = string.IsNullOrWhiteSpace(option.Name) ? option.Description : option.Name,
                    Qty = 1,
                    UnitPrice = option.UnitPrice,
                    LineTotal = option.UnitPrice,
                    TypeCode = "S",
                    Status = BasketLineOk,
                    StatusMessage = string.Empty,
                });
            }

            ev.FulfilmentValid = !ev.HasFulfilment ||
                                 (s.SelectedOption == FulfilmentCollectionOnly && s.CollectionOptionId != null) ||
                                 (s.SelectedOption == FulfilmentDeliveryOnly && s.DeliveryProductId != null && s.Address != null);

            // Customisations: one slot per definition, product line and (per item) unit.
            foreach (var line in ev.Lines.Where(x => x.Sku?.Product.Customisations?.Count > 0))
            {
                var definitions = line.Sku.Product.Customisations.OrderBy(d => d.SortOrder).ThenBy(d => d.Id).ToList();
                var perItemCount = Math.Max(line.Qty, 1);
                for (var item = 1; item <= perItemCount; item++)
                {
                    foreach (var d in definitions.Where(d => d.IsPerItem || item == 1))
                    {
                        ev.Slots.Add(new ShopCustomisationSlot
                        {
                            Definition = d,
                            ProductId = line.ProductId,
                            ProductName = line.Name,
                            ItemNumber = item,
                            Quantity = line.Qty,
                        });
                    }
                }
            }

            ev.Slots = ev.Slots.OrderBy(x => ev.Lines.FindIndex(l => l.ProductId == x.ProductId)).ThenBy(x => x.ItemNumber)
                .ThenBy(x => x.Definition.SortOrder).ThenBy(x => x.Definition.Id).ToList();
            ev.SlotSignature = string.Join(",", ev.Slots.Select(x => x.Key));
            ev.HasCustomisations = ev.Slots.Count > 0 && s.CustomisationsDone != ev.SlotSignature;

            // Submission requirements: agreements (one per submission id) and the emergency contact.
            ev.Agreements = ev.Lines.Where(x => x.Sku != null)
                .SelectMany(x => x.Sku.Product.Agreements ?? new List<ShopAgreementData>())
                .GroupBy(a => a.SubmissionId).Select(g => g.First()).ToList();
            ev.ContactNeeded = ev.Lines.Any(x => x.Sku != null && x.Sku.Product.EmergencyContact);
            var submissionsComplete = ev.Agreements.All(a => s.AcceptedSubmissions.Contains(a.SubmissionId)) &&
                                      (!ev.ContactNeeded || s.Contact != null);
            ev.HasSubmissions = (ev.Agreements.Count > 0 || ev.ContactNeeded) && !submissionsComplete;

            var products = ev.Lines.Where(x => x.TypeCode != "S").ToList();
            ev.Total = ev.Lines.Sum(x => x.LineTotal);
            ev.ItemCount = products.Sum(x => x.Qty);
            ev.ProductCount = products.Count;
            ev.Ready = ev.ItemCount > 0 && ev.Lines.All(x => x.Status == BasketLineOk) && ev.RequiredOption != FulfilmentMessageOnly;

            var problems = ev.Lines.Where(x => x.Status != BasketLineOk).Select(x => x.StatusMessage).Where(m => !string.IsNullOrEmpty(m)).Distinct().ToList();
            ev.Message = problems.Count > 0 ? string.Join(" ", problems)
                : ev.ItemCount == 0 ? "Your basket is empty."
                : ev.RequiredOption == FulfilmentMessageOnly ? ev.FulfilmentMessage
                : "Your basket is ready for checkout.";
            return ev;
        }

        ShopBasketDto BasketDto(ShopBasketEval ev) => new ShopBasketDto
        {
            LastUpdated = ev.State.LastUpdated,
            Status = new ShopBasketStatusDto
            {
                HasItems = ev.ItemCount > 0,
                IsOpen = true,
                HasRequirements = ev.HasRequirements,
                RequirementsMet = ev.RequirementsMet,
                HasCustomisations = ev.HasCustomisations,
                CustomisationsValid = !ev.HasCustomisations,
                HasSubmissions = ev.HasSubmissions,
                SubmissionsValid = !ev.HasSubmissions,
                HasFulfilment = ev.HasFulfilment,
                FulfilmentValid = ev.FulfilmentValid,
                IsReadyForCheckout = ev.Ready,
                Message = ev.Message,
            },
            StatusMessage = ev.Message,
            Total = ev.Total,
            ItemCount = ev.ItemCount,
            ProductCount = ev.ProductCount,
            TransactionId = ev.State.TransactionId,
            Items = ev.Lines.Select(l => new ShopBasketItemDto
            {
                ProductId = l.ProductId,
                ProductName = l.Name,
                Qty = l.Qty,
                UnitPrice = l.UnitPrice,
                LineTotal = l.LineTotal,
                Status = l.Status,
                StatusMessage = l.StatusMessage ?? string.Empty,
                ProductType = ShopUnlocked().BasketItemType(l.TypeCode, l.Sku != null || l.TypeCode == "S"),
            }).ToList(),
        };

        static ShopCustomisationDto CustomisationDto(ShopCustomisationSlot slot, ShopBasketState s) => new ShopCustomisationDto
        {
            CustomisationId = slot.Definition.Id,
            ProductId = slot.ProductId,
            ProductName = slot.ProductName,
            ItemNumber = slot.ItemNumber,
            IsPerItem = slot.Definition.IsPerItem,
            IsRequired = slot.Definition.IsRequired,
            Label = slot.Definition.Label ?? string.Empty,
            LimitToList = slot.Definition.LimitToList,
            MaxLength = slot.Definition.MaxLength,
            SortOrder = slot.Definition.SortOrder,
            Values = (slot.Definition.Values ?? new List<string>()).ToList(),
            Value = s.CustomisationValues.TryGetValue(slot.Key, out var v) ? v : string.Empty,
        };

        ShopBasketFulfilmentDto FulfilmentDto(ShopBasketEval ev, string error)
        {
            var s = ev.State;
            var shop = ShopUnlocked();
            members.TryGetValue(s.MemberId, out var member);
            var collection = s.CollectionOptionId is int cid ? ev.CollectionOptions.FirstOrDefault(o => o.Id == cid) : null;
            var delivery = s.DeliveryProductId is int did ? shop.FindDeliveryOption(did) : null;
            return new ShopBasketFulfilmentDto
            {
                TransactionId = s.TransactionId,
                Status = new ShopFulfilmentStatusDto
                {
                    RequiredOption = ev.RequiredOption,
                    SelectedOption = s.SelectedOption,
                    IsValid = ev.FulfilmentValid,
                    DeliveryInfoPresent = s.Address != null,
                    DeliveryOptionsValid = s.SelectedOption != FulfilmentDeliveryOnly || delivery != null,
                },
                StatusMessage = error ?? ev.FulfilmentMessage,
                Message = error ?? string.Empty,
                AvailableCollectionOptions = ev.CollectionOptions.Select(CollectionDto).ToList(),
                AvailableDeliveryOptions = ev.DeliveryOptions.Select(DeliveryDto).ToList(),
                DeliveryInformation = new ShopDeliveryInformationDto
                {
                    Addressee = s.Addressee ?? member?.FullName ?? string.Empty,
                    Address = s.Address == null ? null : new AddressData
                    {
                        Line1 = s.Address.Line1,
                        Line2 = s.Address.Line2,
                        Line3 = s.Address.Line3,
                        Line4 = s.Address.Line4,
                        Postcode = s.Address.Postcode,
                        CountryCode = s.Address.CountryCode,
                        StateCode = s.Address.StateCode,
                    },
                    Instructions = s.Instructions ?? string.Empty,
                    DeliveryArea = string.Empty,
                    TransactionId = s.TransactionId,
                },
                SelectedOption = s.SelectedOption,
                SelectedCollectionOption = collection == null ? null : CollectionDto(collection),
                SelectedDeliveryOption = s.SelectedOption == FulfilmentDeliveryOnly && delivery != null ? DeliveryDto(delivery) : null,
            };
        }

        static ShopCollectionOptionDto CollectionDto(ShopCollectionOptionData o) => new ShopCollectionOptionDto
        {
            Id = o.Id,
            Name = o.Name ?? string.Empty,
            Description = o.Description ?? string.Empty,
        };

        static ShopDeliveryOptionDto DeliveryDto(ShopDeliveryOptionData o) => new ShopDeliveryOptionDto
        {
            ProductId = o.ProductId,
            Description = o.Description ?? o.Name ?? string.Empty,
            UnitPrice = o.UnitPrice,
        };
    }

    // ====================================================================== catalogue (read from data.json)

    /// <summary>The shop's catalogue: the catalogues, the browsable products and every sellable product id.</summary>
    public sealed class ShopCatalogue
    {
        public const int CatalogueItemListContentType = 31;
        public const int CatalogueItemContentType = 32;

        readonly Store store;
        readonly Dictionary<int, ShopProductData> products = new Dictionary<int, ShopProductData>();
        readonly Dictionary<int, ShopProductData> familyOf = new Dictionary<int, ShopProductData>();
        readonly Dictionary<int, ShopSku> skus = new Dictionary<int, ShopSku>();

        ShopCatalogue(Store store) => this.store = store;

        public ShopSettingsData Settings { get; private set; } = new ShopSettingsData();

        public IReadOnlyList<ShopCatalogueData> Catalogues { get; private set; } = new List<ShopCatalogueData>();

        /// <summary>Browsable products (regular products, ticket and membership products), by id.</summary>
        public IReadOnlyDictionary<int, ShopProductData> Products => products;

        internal static ShopCatalogue Load(Store store)
        {
            var c = new ShopCatalogue(store)
            {
                Settings = store.ReadSection<ShopSettingsData>("shopSettings") ?? new ShopSettingsData(),
                Catalogues = store.ReadSection<List<ShopCatalogueData>>("catalogues") ?? new List<ShopCatalogueData>(),
            };

            foreach (var p in store.ReadSection<List<ShopProductData>>("products") ?? new List<ShopProductData>())
                c.Add(p);

            foreach (var e in store.Data.Events)
            {
                foreach (var t in e.Tickets ?? new List<TicketData>())
                {
                    c.Add(new ShopProductData
                    {
                        Id = t.Id,
                        Name = $"{e.Title} - {t.Description}",
                        Summary = e.Description,
                        Description = $"<p>{t.Description} for {e.Title}, {e.StartDate:dddd d MMMM yyyy, HH:mm}, {e.Location?.Description}.</p>{e.Content}",
                        ProductType = "T",
                        OrganisationId = e.OrganisationId,
                        ImageUrl = e.ImageUrl,
                        Price = t.Price,
                        MaxQty = t.PerPersonLimit,
                        EventId = e.Id,
                    });
                }
            }

            foreach (var o in store.Data.Organisations)
            {
                foreach (var m in o.Memberships ?? new List<MembershipOfferData>())
                {
                    c.Add(new ShopProductData
                    {
                        Id = m.Id,
                        Name = $"{o.Name} - {m.Description}",
                        Summary = o.ShortDescription,
                        Description = $"<p>{m.Description} of the {o.Name}.</p>",
                        ProductType = "M",
                        OrganisationId = o.Id,
                        ImageUrl = o.ImageUrl,
                        Price = m.Price,
                        MaxQty = 1,
                    });
                }
            }

            foreach (var d in c.Settings.DeliveryOptions ?? new List<ShopDeliveryOptionData>())
            {
                if (c.skus.ContainsKey(d.ProductId) || c.familyOf.ContainsKey(d.ProductId))
                    throw new InvalidDataException($"data.json: delivery option product id {d.ProductId} is also a shop product");
            }

            foreach (var catalogue in c.Catalogues)
            {
                if (c.Catalogues.Count(x => x.Id == catalogue.Id) > 1)
                    throw new InvalidDataException($"data.json: catalogue id {catalogue.Id} appears twice");
                foreach (var id in catalogue.ProductIds ?? new List<int>())
                {
                    if (!c.products.ContainsKey(id))
                        throw new InvalidDataException($"data.json: catalogue {catalogue.Id} lists product {id}, which is not a product");
                }
            }

            return c;
        }

        void Add(ShopProductData p)
        {
            p.ProductType = string.IsNullOrWhiteSpace(p.ProductType) ? "P" : p.ProductType.Trim().ToUpperInvariant();
            void Claim(int id)
            {
                if (familyOf.ContainsKey(id))
                    throw new InvalidDataException($"data.json: shop product id {id} appears twice");
                familyOf[id] = p;
            }

            Claim(p.Id);
            products[p.Id] = p;
            if (p.Variants != null && p.Variants.Count > 0)
            {
                foreach (var v in p.Variants)
                {
                    Claim(v.Id);
                    var values = (p.OptionNames ?? new List<string>())
                        .Select(n => v.Options != null && v.Options.TryGetValue(n, out var x) ? x : null)
                        .Where(x => !string.IsNullOrEmpty(x)).ToList();
                    skus[v.Id] = new ShopSku
                    {
                        Id = v.Id,
                        Name = !string.IsNullOrWhiteSpace(v.Name) ? v.Name : values.Count > 0 ? $"{p.Name} ({string.Join(", ", values)})" : p.Name,
                        Price = v.Price ?? p.Price,
                        Discount = v.Discount ?? p.Discount,
                        Product = p,
                        Variant = v,
                    };
                }
            }
            else
            {
                skus[p.Id] = new ShopSku { Id = p.Id, Name = p.Name, Price = p.Price, Discount = p.Discount, Product = p };
            }
        }

        /// <summary>The sellable product (simple product, variant, ticket or membership) with this id, or null.</summary>
        public ShopSku FindSku(int id) => skus.TryGetValue(id, out var s) ? s : null;

        /// <summary>The browsable product with this id, or the one a variant id belongs to; null if none.</summary>
        public ShopProductData FindProduct(int id) => familyOf.TryGetValue(id, out var p) ? p : null;

        public ShopCatalogueData FindCatalogue(int id) => Catalogues.FirstOrDefault(c => c.Id == id);

        public ShopDeliveryOptionData FindDeliveryOption(int productId) =>
            Settings.DeliveryOptions?.FirstOrDefault(d => d.ProductId == productId);

        public IEnumerable<ShopSku> SkusOf(ShopProductData p) =>
            p.Variants != null && p.Variants.Count > 0 ? p.Variants.Select(v => skus[v.Id]) : new[] { skus[p.Id] };

        public string TypeName(string code) =>
            Settings.ProductTypes != null && Settings.ProductTypes.TryGetValue(code ?? string.Empty, out var name) && !string.IsNullOrEmpty(name)
                ? name
                : code switch
                {
                    "BF" => "Booking fee",
                    "S" => "Delivery",
                    "T" => "Ticket",
                    "M" => "Membership",
                    _ => "Product",
                };

        /// <summary>A basket line's product type: S and BF lines can be neither removed nor changed, M lines only removed.</summary>
        public ShopBasketItemTypeDto BasketItemType(string code, bool sellable = true) => new ShopBasketItemTypeDto
        {
            Code = string.IsNullOrEmpty(code) ? "P" : code,
            Name = TypeName(code),
            IsDeletable = code != "S" && code != "BF",
            IsUpdateable = sellable && (code == "P" || code == "T" || string.IsNullOrEmpty(code)),
        };

        public ShopCatalogueListItemDto CatalogueListItem(ShopCatalogueData c) => new ShopCatalogueListItemDto
        {
            Id = c.Id,
            Title = c.Title ?? string.Empty,
            Name = c.Title ?? string.Empty,
            Description = c.Description ?? string.Empty,
            ImageUrl = c.ImageUrl ?? string.Empty,
            ContentType = new ShopContentTypeDto { Id = CatalogueItemListContentType, Name = "CatalogueItemList" },
            OrganisationId = c.OrganisationId ?? 0,
            OrganisationName = c.OrganisationId is int o ? store.FindOrganisation(o)?.Name ?? string.Empty : string.Empty,
            StatusMessage = string.Empty,
        };

        /// <summary>The list shape (app's Models.Product) of a browsable product.</summary>
        public ShopProductListItemDto ListItem(ShopProductData p)
        {
            var variants = SkusOf(p).ToList();
            var isFamily = p.Variants != null && p.Variants.Count > 0;
            var min = variants.Min(v => v.Price);
            var max = variants.Max(v => v.Price);
            var discount = isFamily ? variants.Max(v => v.Discount) : p.Discount;
            return ListItem(p.Id, p.Name, p, min, max, discount, isFamily);
        }

        /// <summary>The list shape of one sellable product (as requirements' qualifying products show it).</summary>
        public ShopProductListItemDto ListItem(ShopSku sku) =>
            sku.Variant == null
                ? ListItem(sku.Product)
                : ListItem(sku.Id, sku.Name, sku.Product, sku.Price, sku.Price, sku.Discount, false);

        ShopProductListItemDto ListItem(int id, string name, ShopProductData p, decimal min, decimal max, decimal discount, bool isFamily) =>
            new ShopProductListItemDto
            {
                Id = id,
                ProductId = id,
                Name = name,
                Title = name,
                Description = p.Summary ?? string.Empty,
                ImageUrl = p.ImageUrl ?? string.Empty,
                Price = max,
                PriceInfo = new ShopPriceInfoDto { MinPrice = min, MaxPrice = max, Discount = discount },
                IsFamilyItem = isFamily,
                ProductType = new ShopProductTypeDto { Code = p.ProductType, Name = TypeName(p.ProductType) },
                ContentType = new ShopContentTypeDto { Id = CatalogueItemContentType, Name = "CatalogueItem" },
                OrganisationId = p.OrganisationId ?? 0,
                OrganisationName = p.OrganisationId is int o ? store.FindOrganisation(o)?.Name ?? string.Empty : string.Empty,
                StatusMessage = string.Empty,
            };

        /// <summary>GET /shop/catalogue/items/v2/{id}: the product (or the family a variant id belongs to) with its variants and options.</summary>
        public ShopCatalogueProductDto Detail(ShopProductData p)
        {
            var isFamily = p.Variants != null && p.Variants.Count > 0;
            var result = new ShopCatalogueProductDto
            {
                Products = SkusOf(p).Select(sku => new ShopProductDetailDto
                {
                    ProductId = sku.Id,
                    Name = sku.Name,
                    Description = p.Description ?? string.Empty,
                    UnitPrice = sku.Price + sku.Discount,
                    Discount = sku.Discount,
                    ExtPrice = sku.Price,
                    OnSale = p.OnSale,
                    OffSale = p.OffSale,
                    Options = new List<ShopOptionDto>(),
                    Images = Images(p, sku.Variant),
                    ProductType = new ShopProductTypeDto { Code = p.ProductType, Name = TypeName(p.ProductType) },
                }).ToList(),
                Options = new List<ShopOptionDto>(),
            };

            if (isFamily)
            {
                foreach (var name in p.OptionNames ?? new List<string>())
                {
                    result.Options.Add(new ShopOptionDto
                    {
                        Name = name,
                        Items = p.Variants
                            .Where(v => v.Options != null && v.Options.ContainsKey(name))
                            .Select(v => new ShopOptionItemDto { OptionValue = v.Options[name], ProductId = v.Id })
                            .ToList(),
                    });
                }
            }

            return result;
        }

        static List<ShopImageDto> Images(ShopProductData p, ShopVariantData v)
        {
            var images = v?.Images?.Count > 0 ? v.Images : p.Images;
            if (images == null || images.Count == 0)
            {
                return string.IsNullOrEmpty(p.ImageUrl)
                    ? new List<ShopImageDto>()
                    : new List<ShopImageDto> { new ShopImageDto { Url = p.ImageUrl, Filename = FileName(p.ImageUrl), IsDefault = true } };
            }

            return images.Select(i => new ShopImageDto { Url = i.Url, Filename = FileName(i.Url), IsDefault = i.IsDefault }).ToList();
        }

        static string FileName(string url) => (url ?? string.Empty).Split('?')[0].Split('/').Last();
    }

    /// <summary>One sellable product: a simple product, a variant of a family, a ticket or a membership.</summary>
    public sealed class ShopSku
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>The price paid (after any discount).</summary>
        public decimal Price { get; set; }

        /// <summary>The amount off the original price (original = Price + Discount).</summary>
        public decimal Discount { get; set; }

        public ShopProductData Product { get; set; }

        /// <summary>The variant, for members of a family; null for simple products.</summary>
        public ShopVariantData Variant { get; set; }
    }

    // ---------------------------------------------------------------------- data.json shapes

    /// <summary>data.json "shopSettings".</summary>
    public sealed class ShopSettingsData
    {
        /// <summary>Shop name in purchase history when a basket mixes organisations.</summary>
        public string ShopName { get; set; } = "Union Shop";

        /// <summary>ProductTypeCode (BF, S, P, T, M) → display name.</summary>
        public Dictionary<string, string> ProductTypes { get; set; } = new Dictionary<string, string>();

        public List<ShopCollectionOptionData> CollectionOptions { get; set; } = new List<ShopCollectionOptionData>();

        /// <summary>Delivery options; each is a basket line of type S when chosen.</summary>
        public List<ShopDeliveryOptionData> DeliveryOptions { get; set; } = new List<ShopDeliveryOptionData>();

        public ShopEmergencyContactTextData EmergencyContact { get; set; } = new ShopEmergencyContactTextData();

        public string CardDeclinedMessage { get; set; } = "Declined by the card issuer";
    }

    public sealed class ShopCollectionOptionData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public sealed class ShopDeliveryOptionData
    {
        public int ProductId { get; set; }

        /// <summary>The basket line's name.</summary>
        public string Name { get; set; }

        public string Description { get; set; }
        public decimal UnitPrice { get; set; }
    }

    public sealed class ShopEmergencyContactTextData
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string ConfirmationText { get; set; }
    }

    /// <summary>data.json "catalogues"[].</summary>
    public sealed class ShopCatalogueData
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }

        /// <summary>Relative ("/images/...").</summary>
        public string ImageUrl { get; set; }

        public int? OrganisationId { get; set; }

        /// <summary>Browsable product ids, in list order (products, ticket and membership ids).</summary>
        public List<int> ProductIds { get; set; } = new List<int>();
    }

    /// <summary>data.json "products"[] (tickets and memberships are made from events and organisations).</summary>
    public sealed class ShopProductData
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>Plain text shown in lists.</summary>
        public string Summary { get; set; }

        /// <summary>HTML shown on the product page.</summary>
        public string Description { get; set; }

        /// <summary>ProductTypeCode: BF, S, P (default), T, M.</summary>
        public string ProductType { get; set; } = "P";

        public int? OrganisationId { get; set; }

        /// <summary>Relative ("/images/...").</summary>
        public string ImageUrl { get; set; }

        public List<ShopImageData> Images { get; set; }

        /// <summary>Price paid; variants may override.</summary>
        public decimal Price { get; set; }

        /// <summary>Amount off the original price (shown struck through); variants may override.</summary>
        public decimal Discount { get; set; }

        /// <summary>Largest quantity a member may buy (tickets: the per-person limit; memberships: 1).</summary>
        public int? MaxQty { get; set; }

        public DateTime? OnSale { get; set; }
        public DateTime? OffSale { get; set; }

        /// <summary>For families: the option names, e.g. ["Size", "Colour"].</summary>
        public List<string> OptionNames { get; set; }

        /// <summary>For families: the sellable variants. The family's own id is not sellable.</summary>
        public List<ShopVariantData> Variants { get; set; }

        public List<ShopCustomisationData> Customisations { get; set; }
        public List<ShopAgreementData> Agreements { get; set; }

        /// <summary>Buying it needs an emergency contact (next of kin).</summary>
        public bool EmergencyContact { get; set; }

        public List<ShopRequirementData> Requirements { get; set; }

        /// <summary>Null (nothing to fulfil), "collection", "delivery" or "either".</summary>
        public string Fulfilment { get; set; }

        /// <summary>Collection points this product can be collected from (all when empty).</summary>
        public List<int> CollectionOptionIds { get; set; }

        /// <summary>Set for ticket products: the event.</summary>
        public int? EventId { get; set; }

        internal bool AllowsCollection => Fulfilment is "collection" or "either";
        internal bool AllowsDelivery => Fulfilment is "delivery" or "either";
    }

    public sealed class ShopVariantData
    {
        public int Id { get; set; }

        /// <summary>Optional; default "Family name (value, value)".</summary>
        public string Name { get; set; }

        public decimal? Price { get; set; }
        public decimal? Discount { get; set; }

        /// <summary>Option name → value, e.g. {"Size": "M", "Colour": "Grey"}.</summary>
        public Dictionary<string, string> Options { get; set; } = new Dictionary<string, string>();

        public List<ShopImageData> Images { get; set; }
    }

    public sealed class ShopImageData
    {
        public string Url { get; set; }
        public bool IsDefault { get; set; }
    }

    public sealed class ShopCustomisationData
    {
        public int Id { get; set; }
        public string Label { get; set; }
        public bool IsRequired { get; set; }

        /// <summary>Asked once per unit (item numbers 1..qty) rather than once per line.</summary>
        public bool IsPerItem { get; set; }

        public int MaxLength { get; set; }
        public int SortOrder { get; set; }

        /// <summary>Picker values; empty for a free-text field.</summary>
        public List<string> Values { get; set; } = new List<string>();

        /// <summary>False: the app offers "Other" with free text.</summary>
        public bool LimitToList { get; set; }
    }

    public sealed class ShopAgreementData
    {
        public int Id { get; set; }

        /// <summary>The id the app posts back when accepting (not 1: the app adds 1 for the emergency contact).</summary>
        public int SubmissionId { get; set; }

        public string Title { get; set; }
        public string Text { get; set; }
        public string ConfirmationText { get; set; }
    }

    public sealed class ShopRequirementData
    {
        public string Requirement { get; set; }
        public string OptionCode { get; set; }
        public int RequirementType { get; set; }

        /// <summary>Any one of these in the basket (or bought before) meets the requirement.</summary>
        public List<int> QualifyingProductIds { get; set; } = new List<int>();

        /// <summary>The line's status message while unmet.</summary>
        public string Message { get; set; }
    }

    // ---------------------------------------------------------------------- state

    sealed class ShopBasketState
    {
        public string SessionId;
        public int MemberId;
        public int TransactionId;
        public DateTime LastUpdated;
        public List<ShopBasketLineState> Lines = new List<ShopBasketLineState>();
        public readonly Dictionary<string, string> CustomisationValues = new Dictionary<string, string>(StringComparer.Ordinal);
        public string CustomisationsDone;
        public readonly HashSet<int> AcceptedSubmissions = new HashSet<int>();
        public ShopContactRecord Contact;
        public int SelectedOption;
        public int? CollectionOptionId;
        public int? DeliveryProductId;
        public string Addressee;
        public AddressData Address;
        public string Instructions;
    }

    sealed class ShopBasketLineState
    {
        public int ProductId;
        public int Qty;
    }

    sealed class ShopEvalLine
    {
        public int ProductId;
        public string Name;
        public int Qty;
        public decimal UnitPrice;
        public decimal LineTotal;
        public int Status;
        public string StatusMessage;
        public string TypeCode;
        public ShopSku Sku;
    }

    sealed class ShopCustomisationSlot
    {
        public ShopCustomisationData Definition;
        public int ProductId;
        public string ProductName;
        public int ItemNumber;
        public int Quantity;
        public string Key => $"{Definition.Id}:{ProductId}:{ItemNumber}";
    }

    sealed class ShopBasketEval
    {
        public ShopBasketState State;
        public List<ShopEvalLine> Lines = new List<ShopEvalLine>();
        public bool HasRequirements, RequirementsMet, HasCustomisations, HasSubmissions, HasFulfilment, FulfilmentValid, Ready;
        public string Message;
        public decimal Total;
        public int ItemCount, ProductCount;
        public List<ShopCustomisationSlot> Slots = new List<ShopCustomisationSlot>();
        public string SlotSignature;
        public List<ShopAgreementData> Agreements = new List<ShopAgreementData>();
        public bool ContactNeeded;
        public int RequiredOption;
        public string FulfilmentMessage;
        public List<ShopCollectionOptionData> CollectionOptions = new List<ShopCollectionOptionData>();
        public List<ShopDeliveryOptionData> DeliveryOptions = new List<ShopDeliveryOptionData>();
    }

    sealed class ShopCompletion
    {
        public ShopPaymentRecord Payment;
        public PurchaseRecord Purchase;
        public List<int> MembershipProductIds = new List<int>();
    }

    /// <summary>An emergency contact as the app posts it and a basket keeps it (LastUpdated: when given).</summary>
    public class ShopContactRecord
    {
        public string Name { get; set; }
        public string Relationship { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public DateTime? LastUpdated { get; set; }
    }

    /// <summary>A registered payment. Card payments stay unpaid unless a test calls Store.MarkPaymentPaid.</summary>
    public sealed class ShopPaymentRecord
    {
        public string PaymentId { get; set; }

        /// <summary>"RT-{transaction}-{n}" for card payments; the transaction id for a zero payment.</summary>
        public string PaymentReference { get; set; }

        /// <summary>The basket's transaction id (digits, e.g. "2001").</summary>
        public string TransactionId { get; set; }

        public int MemberId { get; set; }
        public string SessionId { get; set; }
        public string PaymentMethod { get; set; }
        public bool IsZeroPayment { get; set; }
        public decimal Total { get; set; }
        public string ShopName { get; set; }

        /// <summary>The basket's lines when the payment was registered (with the delivery line, if any).</summary>
        public List<PurchaseLine> Lines { get; set; } = new List<PurchaseLine>();

        public string FirstName { get; set; }
        public string LastName { get; set; }

        /// <summary>Line3 holds the posted TownCity.</summary>
        public AddressData BillingAddress { get; set; }

        public DateTime Created { get; set; }
        public bool Paid { get; set; }

        /// <summary>True once its completion was handled (purchase recorded).</summary>
        public bool Recorded { get; set; }

        /// <summary>"T-{transaction}", the purchase history id, once recorded.</summary>
        public string PurchaseTransactionId { get; set; }

        public DateTime? Completed { get; set; }

        public ShopPaymentRecord Copy()
        {
            var copy = (ShopPaymentRecord)MemberwiseClone();
            copy.Lines = Lines.Select(l => l.Copy()).ToList();
            return copy;
        }
    }

    // ---------------------------------------------------------------------- requests (PascalCase from the app; read case-insensitively)

    public sealed class ShopCustomisationAnswer
    {
        public int CustomisationId { get; set; }
        public int ProductId { get; set; }
        public int ItemNumber { get; set; }
        public string Value { get; set; }
    }

    public sealed class ShopCustomer
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public bool SaveDetails { get; set; }
        public string PaymentMethod { get; set; }
        public ShopBillingAddress BillingAddress { get; set; }
    }

    public sealed class ShopBillingAddress
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string TownCity { get; set; }
        public string Postcode { get; set; }
        public string CountryCode { get; set; }
        public string StateCode { get; set; }
        public string StatusCode { get; set; }
    }

    public sealed class ShopFulfilmentRequest
    {
        public int SelectedOption { get; set; }
        public ShopFulfilmentRequestCollection SelectedCollectionOption { get; set; }
        public ShopFulfilmentRequestDelivery SelectedDeliveryOption { get; set; }
        public ShopFulfilmentRequestInformation DeliveryInformation { get; set; }
    }

    public sealed class ShopFulfilmentRequestCollection
    {
        public int? Id { get; set; }
    }

    public sealed class ShopFulfilmentRequestDelivery
    {
        public int? ProductId { get; set; }
    }

    public sealed class ShopFulfilmentRequestInformation
    {
        public string Addressee { get; set; }
        public string Instructions { get; set; }
        public AddressData Address { get; set; }
    }

    // ---------------------------------------------------------------------- responses (camelCase on the wire)

    public sealed class ShopContentTypeDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }

    public sealed class ShopCatalogueListItemDto
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public ShopContentTypeDto ContentType { get; set; }
        public int OrganisationId { get; set; }
        public string OrganisationName { get; set; }
        public bool IsFeatured { get; set; }
        public string StatusMessage { get; set; }
    }

    public sealed class ShopProductTypeDto
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public sealed class ShopPriceInfoDto
    {
        public decimal MinPrice { get; set; }
        public decimal MaxPrice { get; set; }
        public decimal Discount { get; set; }
    }

    public sealed class ShopProductListItemDto
    {
        public int Id { get; set; }
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public decimal Price { get; set; }
        public ShopPriceInfoDto PriceInfo { get; set; }
        public bool IsFamilyItem { get; set; }
        public ShopProductTypeDto ProductType { get; set; }
        public ShopContentTypeDto ContentType { get; set; }
        public int OrganisationId { get; set; }
        public string OrganisationName { get; set; }
        public bool IsFeatured { get; set; }
        public string StatusMessage { get; set; }
    }

    public sealed class ShopImageDto
    {
        public string Url { get; set; }
        public string Filename { get; set; }
        public bool IsDefault { get; set; }
    }

    public sealed class ShopOptionItemDto
    {
        public string OptionValue { get; set; }
        public int ProductId { get; set; }
    }

    public sealed class ShopOptionDto
    {
        public string Name { get; set; }
        public List<ShopOptionItemDto> Items { get; set; } = new List<ShopOptionItemDto>();
    }

    public sealed class ShopProductDetailDto
    {
        public int ProductId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>Original price (shown struck through when Discount > 0).</summary>
        public decimal UnitPrice { get; set; }

        public decimal Discount { get; set; }

        /// <summary>Price paid.</summary>
        public decimal ExtPrice { get; set; }

        public DateTime? OnSale { get; set; }
        public DateTime? OffSale { get; set; }
        public List<ShopOptionDto> Options { get; set; } = new List<ShopOptionDto>();
        public List<ShopImageDto> Images { get; set; } = new List<ShopImageDto>();
        public ShopProductTypeDto ProductType { get; set; }
    }

    public sealed class ShopCatalogueProductDto
    {
        public List<ShopProductDetailDto> Products { get; set; } = new List<ShopProductDetailDto>();
        public List<ShopOptionDto> Options { get; set; } = new List<ShopOptionDto>();
    }

    public sealed class ShopBasketStatusDto
    {
        public bool HasItems { get; set; }
        public bool IsOpen { get; set; }
        public bool HasRequirements { get; set; }
        public bool RequirementsMet { get; set; }
        public bool HasCustomisations { get; set; }
        public bool CustomisationsValid { get; set; }
        public bool HasSubmissions { get; set; }
        public bool SubmissionsValid { get; set; }
        public bool HasFulfilment { get; set; }
        public bool FulfilmentValid { get; set; }
        public bool IsReadyForCheckout { get; set; }
        public string Message { get; set; }
    }

    public sealed class ShopBasketItemTypeDto
    {
        /// <summary>ProductTypeCode name: BF, S, P, T, M.</summary>
        public string Code { get; set; }

        public bool IsDeletable { get; set; }
        public bool IsUpdateable { get; set; }
        public string Name { get; set; }
    }

    public sealed class ShopBasketItemDto
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal LineTotal { get; set; }

        /// <summary>BasketStatusCode: 0 Ok, -1 NotOk, 2 RequirementsNotMet.</summary>
        public int Status { get; set; }

        public string StatusMessage { get; set; }
        public ShopBasketItemTypeDto ProductType { get; set; }
    }

    public sealed class ShopBasketDto
    {
        public DateTime LastUpdated { get; set; }
        public ShopBasketStatusDto Status { get; set; }
        public string StatusMessage { get; set; }
        public decimal Total { get; set; }

        /// <summary>Units of products (the delivery line not counted): the basket badge.</summary>
        public int ItemCount { get; set; }

        public int ProductCount { get; set; }
        public int TransactionId { get; set; }
        public List<ShopBasketItemDto> Items { get; set; } = new List<ShopBasketItemDto>();
    }

    public sealed class ShopRequirementDto
    {
        public string Requirement { get; set; }
        public string OptionCode { get; set; }
        public int RequirementType { get; set; }
    }

    public sealed class ShopRequirementsDto
    {
        public List<ShopRequirementDto> Requirements { get; set; } = new List<ShopRequirementDto>();
        public List<ShopProductListItemDto> QualifyingProducts { get; set; } = new List<ShopProductListItemDto>();
        public string StatusMessage { get; set; }
    }

    public sealed class ShopCustomisationDto
    {
        public int CustomisationId { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public int ItemNumber { get; set; }
        public bool IsPerItem { get; set; }
        public bool IsRequired { get; set; }
        public string Label { get; set; }
        public bool LimitToList { get; set; }
        public int MaxLength { get; set; }
        public int SortOrder { get; set; }
        public List<string> Values { get; set; } = new List<string>();
        public string Value { get; set; }
    }

    public sealed class ShopBasketCustomisationsDto
    {
        public string TransactionId { get; set; }
        public List<ShopCustomisationDto> Customisations { get; set; } = new List<ShopCustomisationDto>();
    }

    public sealed class ShopCustomisationResultLists
    {
        public List<ShopCustomisationDto> ItemsUpdated { get; set; } = new List<ShopCustomisationDto>();
        public List<ShopCustomisationDto> ItemsWithIssues { get; set; } = new List<ShopCustomisationDto>();
        public List<ShopCustomisationDto> NonMatchingItems { get; set; } = new List<ShopCustomisationDto>();
    }

    public sealed class ShopCustomisationResultDto
    {
        /// <summary>1 success (ApiStatus.Success), 0 not accepted.</summary>
        public int Status { get; set; }

        public string Message { get; set; }
        public int TransactionId { get; set; }
        public ShopCustomisationResultLists Result { get; set; }
    }

    public sealed class ShopAgreementDto
    {
        public int Id { get; set; }
        public int SubmissionId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string ConfirmationText { get; set; }
        public bool RequiresAgreement { get; set; }
        public DateTime? LastAgreementDate { get; set; }
    }

    public sealed class ShopEmergencyContactDto : ShopContactRecord
    {
        public int SubmissionId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string ConfirmationText { get; set; }
        public bool RequiresReview { get; set; }
    }

    public sealed class ShopBasketAgreementDto
    {
        public string TransactionId { get; set; }
        public List<ShopAgreementDto> Agreements { get; set; } = new List<ShopAgreementDto>();

        /// <summary>Null when nothing in the basket needs an emergency contact.</summary>
        public ShopEmergencyContactDto EmergencyContactInfo { get; set; }
    }

    public sealed class ShopSubmissionRequirementStatusDto
    {
        /// <summary>1 complete (SubmissionRequirement.Complete), 0 not yet.</summary>
        public int Status { get; set; }

        public string Message { get; set; }
    }

    public sealed class ShopSubmissionStatusDto
    {
        public ShopSubmissionRequirementStatusDto SubmissionRequirementStatus { get; set; }
        public int TransactionId { get; set; }
    }

    public sealed class ShopFulfilmentStatusDto
    {
        /// <summary>1 collection only, 2 delivery only, 3 the member chooses, 4 message only (0: nothing to fulfil).</summary>
        public int RequiredOption { get; set; }

        public int SelectedOption { get; set; }
        public bool IsValid { get; set; }
        public bool DeliveryInfoPresent { get; set; }
        public bool DeliveryOptionsValid { get; set; }
    }

    public sealed class ShopCollectionOptionDto
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public sealed class ShopDeliveryOptionDto
    {
        public int ProductId { get; set; }
        public string Description { get; set; }
        public decimal UnitPrice { get; set; }
    }

    public sealed class ShopDeliveryInformationDto
    {
        public string Addressee { get; set; }

        /// <summary>Null until a delivery address is given.</summary>
        public AddressData Address { get; set; }

        public string Instructions { get; set; }
        public string DeliveryArea { get; set; }
        public long TransactionId { get; set; }
    }

    public sealed class ShopBasketFulfilmentDto
    {
        public long TransactionId { get; set; }
        public ShopFulfilmentStatusDto Status { get; set; }
        public string StatusMessage { get; set; }

        /// <summary>The refusal, when a POST was refused (also in StatusMessage); empty otherwise.</summary>
        public string Message { get; set; }

        public List<ShopCollectionOptionDto> AvailableCollectionOptions { get; set; } = new List<ShopCollectionOptionDto>();
        public List<ShopDeliveryOptionDto> AvailableDeliveryOptions { get; set; } = new List<ShopDeliveryOptionDto>();
        public ShopDeliveryInformationDto DeliveryInformation { get; set; }
        public int SelectedOption { get; set; }
        public ShopCollectionOptionDto SelectedCollectionOption { get; set; }
        public ShopDeliveryOptionDto SelectedDeliveryOption { get; set; }
    }

    public sealed class ShopRegisterPaymentDto
    {
        public string PaymentId { get; set; }

        /// <summary>Absolute: this server's /billing/{paymentId}; empty for a zero payment.</summary>
        public string PaymentUrl { get; set; }

        public string TransactionId { get; set; }
        public string PaymentReference { get; set; }
    }

    public sealed class ShopPaymentStatusDto
    {
        public bool Successful { get; set; }
        public string Status { get; set; }
        public string StatusDescription { get; set; }
        public string PaymentId { get; set; }
        public string TransactionId { get; set; }
    }
}
