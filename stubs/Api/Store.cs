// Stand-in for the app's back-end server: its state. Content comes from data.json (read once); what
// users do (registrations, PINs, invitations, sessions, push tokens, purchases, memberships) is kept
// in memory under one lock. The class is partial: the shop and voting keep their state in
// Store.Shop.cs and Store.Voting.cs under the same `gate` lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Api
{
    public sealed partial class Store
    {
        /// <summary>Options used to read data.json and the sections other groups read: camelCase, case-insensitive.</summary>
        public static readonly JsonSerializerOptions DataJsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web)
        {
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };

        public static readonly TimeSpan InvitationLifetime = TimeSpan.FromDays(7);
        public static readonly TimeSpan SessionLifetime = TimeSpan.FromDays(30);
        public static readonly TimeSpan SsoTicketLifetime = TimeSpan.FromMinutes(10);

        // Invitation codes are hex: the app's link pattern (NavigationService: [A-f0-9-]*) must still match
        // after System.Uri lower-cases the link's host part, where the code sits.
        const string CodeAlphabet = "0123456789ABCDEF";

        readonly object gate = new object();
        readonly JsonObject raw;
        readonly List<string> log = new List<string>();
        readonly Dictionary<int, MemberRecord> members = new Dictionary<int, MemberRecord>();
        readonly Dictionary<string, InvitationRecord> invitations = new Dictionary<string, InvitationRecord>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, SessionRecord> sessions = new Dictionary<string, SessionRecord>(StringComparer.Ordinal);
        readonly Dictionary<string, SsoTicket> ssoTickets = new Dictionary<string, SsoTicket>(StringComparer.Ordinal);
        int nextTransactionNumber = 2001;

        public Store(string dataFile)
        {
            DataFilePath = Path.GetFullPath(dataFile);
            var text = File.ReadAllText(DataFilePath);
            raw = JsonNode.Parse(text, documentOptions: new JsonDocumentOptions
            {
                CommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
            })?.AsObject() ?? new JsonObject();
            Data = raw.Deserialize<DataFile>(DataJsonOptions) ?? new DataFile();
            if (Data.PageSize <= 0)
                Data.PageSize = 5;

            foreach (var m in Data.Members)
            {
                if (members.ContainsKey(m.Id))
                    throw new InvalidDataException($"data.json: member id {m.Id} appears twice");
                var record = new MemberRecord(m, gate);
                members.Add(m.Id, record);
            }

            foreach (var i in Data.Institutions)
            {
                if (Data.Institutions.Count(x => x.ApiKey == i.ApiKey) > 1)
                    throw new InvalidDataException($"data.json: api key {i.ApiKey} appears twice");
            }
        }

        public string DataFilePath { get; }

        /// <summary>The typed content of data.json. Treat as read-only.</summary>
        public DataFile Data { get; }

        // ------------------------------------------------------------------ log

        /// <summary>Writes a line to stdout (as the server's log) and keeps it for tests.</summary>
        public void Log(string line)
        {
            lock (gate)
            {
                log.Add(line);
            }

            Console.WriteLine(line);
        }

        /// <summary>A snapshot of every line logged so far.</summary>
        public IReadOnlyList<string> LogLines
        {
            get
            {
                lock (gate)
                {
                    return log.ToArray();
                }
            }
        }

        // ------------------------------------------------------------------ data.json access

        /// <summary>A copy of a top-level section of data.json (null when absent), for groups with their own data.</summary>
        public JsonNode Section(string name) => raw.TryGetPropertyValue(name, out var node) ? node?.DeepClone() : null;

        /// <summary>A top-level section of data.json read as T (camelCase names, case-insensitive); default when absent.</summary>
        public T ReadSection<T>(string name)
        {
            var node = Section(name);
            return node == null ? default : node.Deserialize<T>(DataJsonOptions);
        }

        public IReadOnlyList<InstitutionData> Institutions => Data.Institutions;

        public InstitutionData InstitutionByKey(string apiKey) =>
            string.IsNullOrEmpty(apiKey) ? null : Data.Institutions.FirstOrDefault(i => i.ApiKey == apiKey);

        public InstitutionData InstitutionByTheme(string themeName) =>
            Data.Institutions.FirstOrDefault(i => string.Equals(i.ThemeName, themeName, StringComparison.OrdinalIgnoreCase));

        public NewsData FindNews(int id) => Data.News.FirstOrDefault(n => n.Id == id);

        public EventData FindEvent(int id) => Data.Events.FirstOrDefault(e => e.Id == id);

        public OrganisationData FindOrganisation(int id) => Data.Organisations.FirstOrDefault(o => o.Id == id);

        /// <summary>The membership product with this id (900-series) and the organisation selling it; (null, null) if none.</summary>
        public (OrganisationData Organisation, MembershipOfferData Offer) FindMembershipOffer(int productId)
        {
            foreach (var o in Data.Organisations)
            {
                var m = o.Memberships?.FirstOrDefault(x => x.Id == productId);
                if (m != null)
                    return (o, m);
            }

            return (null, null);
        }

        /// <summary>The organisation's id followed by the ids of every organisation below it.</summary>
        public IReadOnlyList<int> OrganisationAndDescendants(int organisationId)
        {
            var result = new List<int> { organisationId };
            for (var i = 0; i < result.Count; i++)
            {
                var parent = result[i];
                foreach (var child in Data.Organisations.Where(o => o.ParentId == parent && !result.Contains(o.Id)))
                    result.Add(child.Id);
            }

            return result;
        }

        // ------------------------------------------------------------------ members

        public MemberRecord GetMember(int id)
        {
            lock (gate)
            {
                return members.TryGetValue(id, out var m) ? m : null;
            }
        }

        /// <summary>The institution's member whose e-mail address or student id is the given text (case and spaces ignored).</summary>
        public MemberRecord FindMember(string themeName, string emailOrStudentId)
        {
            var wanted = Normalise(emailOrStudentId);
            if (wanted.Length == 0)
                return null;

            lock (gate)
            {
                return members.Values.FirstOrDefault(m =>
                    string.Equals(m.Institution, themeName, StringComparison.OrdinalIgnoreCase) &&
                    (Normalise(m.EmailAddress) == wanted || Normalise(m.StudentId) == wanted));
            }
        }

        static string Normalise(string s) =>
            new string((s ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray()).ToLowerInvariant();

        // ------------------------------------------------------------------ invitations

        public static string InvitationLink(string code, string themeName) => $"teldetor-invite://{code}/?instance={themeName}";

        /// <summary>
        /// Makes a new single-use invitation code for the member and "e-mails" it: logs
        /// "invitation sent to EMAIL: teldetor-invite://CODE/?instance=THEME". Returns the code.
        /// </summary>
        public string IssueInvitation(MemberRecord member) => IssueInvitation(member, sendEmail: true);

        string IssueInvitation(MemberRecord member, bool sendEmail)
        {
            string code;
            lock (gate)
            {
                do
                {
                    code = RandomNumberGenerator.GetString(CodeAlphabet, 8);
                } while (invitations.ContainsKey(code));

                invitations[code] = new InvitationRecord
                {
                    Code = code,
                    MemberId = member.Id,
                    Institution = member.Institution,
                    Issued = DateTime.UtcNow,
                    Expires = DateTime.UtcNow + InvitationLifetime,
                };
            }

            if (sendEmail)
                Log($"invitation sent to {member.EmailAddress}: {InvitationLink(code, member.Institution)}");
            return code;
        }

        /// <summary>
        /// Registers a phone: checks the invitation code (issued for this institution, unused, unexpired)
        /// and the PIN rule, binds the device guid and PIN (and mobile number, when given) to the member,
        /// uses up the code and opens a session. On failure returns null with a message for the user.
        /// </summary>
        public SessionRecord PreRegister(string themeName, string code, Guid deviceGuid, string pin, string mobileNumber, string deviceType, out string error)
        {
            code = (code ?? string.Empty).Trim();
            if (code.Length == 0)
            {
                error = "Please enter the invitation code from your e-mail.";
                return null;
            }

            var pinError = CheckPinRule(pin);
            if (pinError != null)
            {
                error = pinError;
                return null;
            }

            if (deviceGuid == Guid.Empty)
            {
                error = "This phone did not identify itself. Please try again.";
                return null;
            }

            MemberRecord member;
            lock (gate)
            {
                if (!invitations.TryGetValue(code, out var invitation) ||
                    !string.Equals(invitation.Institution, themeName, StringComparison.OrdinalIgnoreCase))
                {
                    error = "This invitation code is not valid. Please request a new invitation.";
                    return null;
                }

                if (invitation.Used != null)
                {
                    error = "This invitation code has already been used. Please request a new invitation.";
                    return null;
                }

                if (invitation.Expires < DateTime.UtcNow)
                {
                    error = "This invitation code has expired. Please request a new invitation.";
                    return null;
                }

                member = members[invitation.MemberId];
                invitation.Used = DateTime.UtcNow;
                member.Pin = pin;
                member.DeviceSet.Add(deviceGuid);
                if (!string.IsNullOrWhiteSpace(mobileNumber))
                    member.MobileNumber = mobileNumber.Trim();
                if (!string.IsNullOrWhiteSpace(deviceType))
                    member.DeviceTypes[deviceGuid] = deviceType;
            }

            error = null;
            Log($"registered {member.EmailAddress} on device {deviceGuid}");
            return CreateSession(member, deviceGuid);
        }

        /// <summary>Null when the PIN is acceptable (4 to 8 digits), else the message for the user.</summary>
        public static string CheckPinRule(string pin)
        {
            if (string.IsNullOrEmpty(pin))
                return "Please choose a PIN.";
            if (pin.Length < 4 || pin.Length > 8 || !pin.All(char.IsAsciiDigit))
                return "Your PIN must be 4 to 8 digits.";
            return null;
        }

        // ------------------------------------------------------------------ single sign-on

        /// <summary>A one-time ticket for /sso/login that signs this member in (stands in for the college's SSO).</summary>
        public string IssueSsoTicket(MemberRecord member)
        {
            var ticket = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
            lock (gate)
            {
                ssoTickets[ticket] = new SsoTicket { MemberId = member.Id, Expires = DateTime.UtcNow + SsoTicketLifetime };
            }

            return ticket;
        }

        /// <summary>Uses up the ticket and returns a fresh invitation code for its member, or null with a message.</summary>
        public string RedeemSsoTicket(string ticket, out string error)
        {
            MemberRecord member;
            lock (gate)
            {
                if (string.IsNullOrEmpty(ticket) || !ssoTickets.TryGetValue(ticket, out var t))
                {
                    error = "Your sign-in link is not valid. Please start again.";
                    return null;
                }

                ssoTickets.Remove(ticket);
                if (t.Expires < DateTime.UtcNow)
                {
                    error = "Your sign-in link has expired. Please start again.";
                    return null;
                }

                member = members[t.MemberId];
            }

            var code = IssueInvitation(member, sendEmail: false);
            Log($"single sign-on for {member.EmailAddress}: mslmobile://?code={code}");
            error = null;
            return code;
        }

        // ------------------------------------------------------------------ sessions and credentials

        /// <summary>Opens a new session for the member on that device (tests may call it to skip signing in).</summary>
        public SessionRecord CreateSession(MemberRecord member, Guid deviceGuid = default)
        {
            var session = new SessionRecord
            {
                SessionId = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant(),
                MemberId = member.Id,
                Institution = member.Institution,
                DeviceGuid = deviceGuid,
                Created = DateTime.UtcNow,
                Expires = DateTime.UtcNow + SessionLifetime,
            };
            lock (gate)
            {
                sessions[session.SessionId] = session;
            }

            return session.Copy();
        }

        /// <summary>The live (unexpired) session with this id, or null.</summary>
        public SessionRecord GetSession(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
                return null;
            lock (gate)
            {
                if (!sessions.TryGetValue(sessionId, out var s))
                    return null;
                if (s.Expires < DateTime.UtcNow)
                {
                    sessions.Remove(sessionId);
                    return null;
                }

                return s.Copy();
            }
        }

        /// <summary>Every live session.</summary>
        public IReadOnlyList<SessionRecord> Sessions
        {
            get
            {
                lock (gate)
                {
                    return sessions.Values.Where(s => s.Expires >= DateTime.UtcNow).Select(s => s.Copy()).ToArray();
                }
            }
        }

        public bool EndSession(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
                return false;
            lock (gate)
            {
                return sessions.Remove(sessionId);
            }
        }

        /// <summary>The institution's member registered on the device, or null; callers hold the gate.</summary>
        MemberRecord MemberOnDevice(string themeName, Guid deviceGuid) =>
            deviceGuid == Guid.Empty
                ? null
                : members.Values.FirstOrDefault(m =>
                    string.Equals(m.Institution, themeName, StringComparison.OrdinalIgnoreCase) && m.DeviceSet.Contains(deviceGuid));

        /// <summary>Signs in with the phone's device guid and PIN. On failure returns null with a message.</summary>
        public SessionRecord Login(string themeName, Guid deviceGuid, string pin, out string error)
        {
            MemberRecord member;
            lock (gate)
            {
                member = MemberOnDevice(themeName, deviceGuid);
                if (member == null)
                {
                    error = "This phone is not registered. Tap 'Register again' to request a new invitation.";
                    return null;
                }

                if (string.IsNullOrEmpty(pin) || member.Pin != pin)
                {
                    member.FailedLogins++;
                    error = "Incorrect PIN. Please try again.";
                    return null;
                }

                member.FailedLogins = 0;
            }

            error = null;
            Log($"login {member.EmailAddress} on device {deviceGuid}");
            return CreateSession(member, deviceGuid);
        }

        /// <summary>
        /// Changes the PIN of the member registered on the device after checking the old PIN; ends the
        /// member's other sessions on that device and returns a new one. On failure null with a message.
        /// </summary>
        public SessionRecord ChangePin(string themeName, Guid deviceGuid, string oldPin, string newPin, out string error)
        {
            var pinError = CheckPinRule(newPin);
            MemberRecord member;
            lock (gate)
            {
                member = MemberOnDevice(themeName, deviceGuid);
                if (member == null)
                {
                    error = "This phone is not registered.";
                    return null;
                }

                if (string.IsNullOrEmpty(oldPin) || member.Pin != oldPin)
                {
                    error = "Your current PIN is not correct.";
                    return null;
                }

                if (pinError != null)
                {
                    error = pinError;
                    return null;
                }

                member.Pin = newPin;
                foreach (var id in sessions.Values.Where(s => s.MemberId == member.Id && s.DeviceGuid == deviceGuid).Select(s => s.SessionId).ToList())
                    sessions.Remove(id);
            }

            error = null;
            Log($"PIN changed for {member.EmailAddress} on device {deviceGuid}");
            return CreateSession(member, deviceGuid);
        }

        // ------------------------------------------------------------------ push tokens

        public void SetPushToken(int memberId, string deviceToken, int deviceType, string bundleId)
        {
            MemberRecord member;
            lock (gate)
            {
                member = members[memberId];
                member.PushTokenList.RemoveAll(t => t.DeviceToken == deviceToken);
                member.PushTokenList.Add(new PushTokenRecord
                {
                    DeviceToken = deviceToken,
                    DeviceType = deviceType,
                    BundleId = bundleId,
                    Updated = DateTime.UtcNow,
                });
            }

            Log($"push token for {member.EmailAddress}: {deviceToken}");
        }

        public IReadOnlyList<PushTokenRecord> PushTokens(int memberId)
        {
            lock (gate)
            {
                return members.TryGetValue(memberId, out var m) ? m.PushTokenList.ToArray() : Array.Empty<PushTokenRecord>();
            }
        }

        // ------------------------------------------------------------------ purchases and memberships (hooks for the shop)

        /// <summary>
        /// Records a completed purchase for the member (shown by /members/purchasehistory). Fills in
        /// what is missing: TransactionId, TransactionDate (now), each line's LineTotal (Qty × UnitPrice)
        /// and Total (sum of lines).
        /// </summary>
        public PurchaseRecord AddPurchase(int memberId, PurchaseRecord purchase)
        {
            MemberRecord member;
            lock (gate)
            {
                member = members[memberId];
                Complete(purchase);
                member.PurchaseList.Add(purchase);
            }

            Log($"purchase {purchase.TransactionId} for {member.EmailAddress}: {purchase.Total:0.00}");
            return purchase;
        }

        void Complete(PurchaseRecord purchase)
        {
            purchase.Items ??= new List<PurchaseLine>();
            if (string.IsNullOrEmpty(purchase.TransactionId))
                purchase.TransactionId = "T-" + nextTransactionNumber++;
            if (purchase.TransactionDate == default)
                purchase.TransactionDate = DateTime.Now;
            foreach (var line in purchase.Items)
            {
                if (line.LineTotal == 0)
                    line.LineTotal = line.Qty * line.UnitPrice;
            }

            if (purchase.Total == 0)
                purchase.Total = purchase.Items.Sum(l => l.LineTotal);
        }

        /// <summary>The member's purchases, newest first.</summary>
        public IReadOnlyList<PurchaseRecord> Purchases(int memberId)
        {
            lock (gate)
            {
                return members.TryGetValue(memberId, out var m)
                    ? m.PurchaseList.OrderByDescending(p => p.TransactionDate).ToArray()
                    : Array.Empty<PurchaseRecord>();
            }
        }

        /// <summary>Records a membership for the member (shown by /members/memberships).</summary>
        public MembershipRecord AddMembership(int memberId, MembershipRecord membership)
        {
            MemberRecord member;
            lock (gate)
            {
                member = members[memberId];
                if (membership.EffectiveDate == default)
                    membership.EffectiveDate = DateTime.Now;
                if (string.IsNullOrEmpty(membership.Status))
                    membership.Status = "Active";
                member.MembershipList.Add(membership);
            }

            Log($"membership of organisation {membership.OrganisationId} ({membership.Group}) for {member.EmailAddress}");
            return membership;
        }

        /// <summary>
        /// Records the membership a membership product (901, 902...) grants: its organisation, group and
        /// expiry come from data.json. Throws if the product is not a membership.
        /// </summary>
        public MembershipRecord AddMembership(int memberId, int productId)
        {
            var (organisation, offer) = FindMembershipOffer(productId);
            if (offer == null)
                throw new ArgumentException($"product {productId} is not a membership", nameof(productId));
            return AddMembership(memberId, new MembershipRecord
            {
                OrganisationId = organisation.Id,
                OrganisationName = organisation.Name,
                ProductId = offer.Id,
                Group = offer.Group ?? offer.Description,
                EffectiveDate = DateTime.Now,
                ExpiryDate = offer.ExpiryDate,
                Status = "Active",
            });
        }

        /// <summary>The member's memberships, newest first.</summary>
        public IReadOnlyList<MembershipRecord> Memberships(int memberId)
        {
            lock (gate)
            {
                return members.TryGetValue(memberId, out var m)
                    ? m.MembershipList.OrderByDescending(x => x.EffectiveDate).ToArray()
                    : Array.Empty<MembershipRecord>();
            }
        }

        sealed class SsoTicket
        {
            public int MemberId;
            public DateTime Expires;
        }
    }

    /// <summary>A member and their mutable state. Changed only by the Store, under its lock.</summary>
    public sealed class MemberRecord
    {
        internal MemberRecord(MemberData data, object gate)
        {
            this.gate = gate;
            Id = data.Id;
            Institution = data.Institution;
            FirstName = data.FirstName;
            LastName = data.LastName;
            EmailAddress = data.EmailAddress;
            StudentId = data.StudentId;
            MobileNumber = data.MobileNumber;
            CardNumber = data.CardNumber;
            PostalAddress = data.PostalAddress ?? new AddressData();
            Pin = data.Pin;
            foreach (var d in data.Devices ?? new List<Guid>())
                DeviceSet.Add(d);
            MembershipList.AddRange(data.Memberships ?? new List<MembershipRecord>());
            foreach (var p in data.Purchases ?? new List<PurchaseRecord>())
            {
                p.Items ??= new List<PurchaseLine>();
                foreach (var line in p.Items.Where(l => l.LineTotal == 0))
                    line.LineTotal = line.Qty * line.UnitPrice;
                if (p.Total == 0)
                    p.Total = p.Items.Sum(l => l.LineTotal);
                PurchaseList.Add(p);
            }
        }

        public int Id { get; }

        /// <summary>ThemeName of the member's institution.</summary>
        public string Institution { get; }

        public string FirstName { get; }
        public string LastName { get; }
        public string FullName => FirstName + " " + LastName;
        public string EmailAddress { get; }
        public string StudentId { get; }
        public string MobileNumber { get; internal set; }
        public string CardNumber { get; }
        public AddressData PostalAddress { get; }

        /// <summary>The member's PIN; null until they register a phone.</summary>
        public string Pin { get; internal set; }

        public int FailedLogins { get; internal set; }

        /// <summary>Device guids of the phones registered to this member.</summary>
        public IReadOnlyCollection<Guid> Devices
        {
            get
            {
                lock (gate)
                {
                    return DeviceSet.ToArray();
                }
            }
        }

        public bool IsRegistered => Pin != null && Devices.Count > 0;

        readonly object gate;

        internal HashSet<Guid> DeviceSet { get; } = new HashSet<Guid>();
        internal Dictionary<Guid, string> DeviceTypes { get; } = new Dictionary<Guid, string>();
        internal List<PushTokenRecord> PushTokenList { get; } = new List<PushTokenRecord>();
        internal List<PurchaseRecord> PurchaseList { get; } = new List<PurchaseRecord>();
        internal List<MembershipRecord> MembershipList { get; } = new List<MembershipRecord>();
    }

    public sealed class InvitationRecord
    {
        public string Code { get; set; }
        public int MemberId { get; set; }
        public string Institution { get; set; }
        public DateTime Issued { get; set; }
        public DateTime Expires { get; set; }

        /// <summary>When the code was used to register; null while unused.</summary>
        public DateTime? Used { get; set; }
    }

    public sealed class SessionRecord
    {
        public string SessionId { get; set; }
        public int MemberId { get; set; }
        public string Institution { get; set; }
        public Guid DeviceGuid { get; set; }
        public DateTime Created { get; set; }
        public DateTime Expires { get; set; }

        internal SessionRecord Copy() => (SessionRecord)MemberwiseClone();
    }

    public sealed class PushTokenRecord
    {
        public string DeviceToken { get; set; }

        /// <summary>1 iOS, 2 Android.</summary>
        public int DeviceType { get; set; }

        public string BundleId { get; set; }
        public DateTime Updated { get; set; }
    }

    /// <summary>A completed purchase as purchase history shows it.</summary>
    public sealed class PurchaseRecord
    {
        public string TransactionId { get; set; }
        public string ShopName { get; set; }
        public DateTime TransactionDate { get; set; }
        public decimal Total { get; set; }
        public List<PurchaseLine> Items { get; set; } = new List<PurchaseLine>();
    }

    public sealed class PurchaseLine
    {
        public int ProductId { get; set; }
        public string Name { get; set; }

        /// <summary>ProductTypeCode name: BF, S, P, T, M.</summary>
        public string ProductType { get; set; }

        public int? OrganisationId { get; set; }
        public int Qty { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal LineTotal { get; set; }

        public PurchaseLine Copy() => (PurchaseLine)MemberwiseClone();
    }

    /// <summary>A membership of an organisation as membership history shows it.</summary>
    public sealed class MembershipRecord
    {
        public int OrganisationId { get; set; }

        /// <summary>Optional: taken from data.json's organisation when empty.</summary>
        public string OrganisationName { get; set; }

        /// <summary>The membership product bought (901, 902...), if any.</summary>
        public int? ProductId { get; set; }

        public string Group { get; set; }
        public DateTime EffectiveDate { get; set; }
        public DateTime? ExpiryDate { get; set; }

        /// <summary>e.g. "Active", "Expired".</summary>
        public string Status { get; set; }
    }
}
