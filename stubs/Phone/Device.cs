// Stand-in for the phone itself: launches the app's MainLauncher activity, plays its renderer
// (pages appear and disappear, lists show their items, web views load their pages) and its touch
// screen, and waits for the app to settle before drawing the screen.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace PhoneStandIn
{
    public sealed class Device : IDisposable
    {
        static int requestsInFlight;
        static readonly HttpClient web = new HttpClient();

        readonly Screen screen = new Screen();
        readonly List<string> lines = new List<string>();
        Page appeared;

        static Device()
        {
            HttpClient.DefaultProxy = new NetworkSwitch();
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                            Interlocked.Increment(ref requestsInFlight);
                        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                            Interlocked.Decrement(ref requestsInFlight);
                    }), name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }));
        }

        /// <summary>A phone whose storage is the given folder, with the app not yet started.</summary>
        public Device(string dataDirectory)
        {
            Directory.CreateDirectory(dataDirectory);
            Phone.DataDirectory = dataDirectory;
            Phone.NetworkOn = true;
            Phone.Reported += OnReported;
            screen.LoadPage = LoadWebPage;
        }

        /// <summary>Everything the device reported, in order (the `device:` lines).</summary>
        public IReadOnlyList<string> Lines
        {
            get
            {
                lock (lines)
                    return lines.ToList();
            }
        }

        public event Action<string> Reported;

        /// <summary>Starts the app as the launcher does, or as a tapped link does, and returns the first screen.</summary>
        public string Start(string link = null)
        {
            Phone.MainThread.Send(() => ActivityStack.Launch(typeof(RalbeTra.Droid.WhiteLabel.SplashScreenActivity).Assembly, link));
            return Settle();
        }

        /// <summary>Carries out one command as the phone's user and returns the screen after it.</summary>
        public string Run(string command)
        {
            var space = command.IndexOf(' ');
            var verb = space < 0 ? command : command.Substring(0, space);
            var rest = space < 0 ? string.Empty : command.Substring(space + 1).Trim();
            string error = null;
            Phone.MainThread.Send(() => error = Perform(verb, rest));
            if (error != null)
                return error;
            return Settle();
        }

        string Perform(string verb, string rest)
        {
            switch (verb)
            {
                case "screen":
                    return null;
                case "tap":
                    return screen.Tap(rest);
                case "type":
                    return WithNumber(rest, (n, text) => screen.Type(n, text));
                case "pick":
                    return WithNumber(rest, (n, text) => screen.Pick(n, text));
                case "toggle":
                    return WithNumber(rest, (n, text) => screen.Toggle(n));
                case "item":
                    return WithNumber(rest, (n, text) => screen.Item(n));
                case "back":
                    ActivityStack.Back();
                    return null;
                case "menu":
                    if (Application.Current?.MainPage is FlyoutPage flyout)
                    {
                        flyout.IsPresented = true;
                        return null;
                    }
                    return "there is no menu on this screen";
                case "link":
                    ActivityStack.Launch(typeof(RalbeTra.Droid.WhiteLabel.SplashScreenActivity).Assembly, rest);
                    return null;
                case "scan":
                    return screen.Scan(rest);
                case "network":
                    Phone.NetworkOn = rest == "on";
                    return null;
                default:
                    return "unknown command: " + verb;
            }
        }

        static string WithNumber(string rest, Func<int, string, string> action)
        {
            var space = rest.IndexOf(' ');
            var number = space < 0 ? rest : rest.Substring(0, space);
            if (!int.TryParse(number, out var n))
                return "a number is needed: " + rest;
            return action(n, space < 0 ? string.Empty : rest.Substring(space + 1));
        }

        /// <summary>
        /// Waits until the app has been quiet for a short while and two drawings of the screen in a
        /// row, each after such a while, are the same; the renderer's work (appearing pages, list
        /// paging, web pages) is done on each drawing. A screen that has not settled in 30 s is an
        /// error, with its last drawing.
        /// </summary>
        string Settle()
        {
            var clock = Stopwatch.StartNew();
            var quietSince = TimeSpan.Zero;
            string last = null;
            while (clock.Elapsed < TimeSpan.FromSeconds(30))
            {
                Thread.Sleep(5);
                if (Working())
                    quietSince = clock.Elapsed;
                else if (clock.Elapsed - quietSince >= Window)
                {
                    string drawn = null;
                    Phone.MainThread.Send(() =>
                    {
                        UpdateAppearing();
                        drawn = screen.Draw();
                    });
                    if (drawn == last)
                        return drawn;
                    last = drawn;
                    quietSince = clock.Elapsed;
                }
            }
            throw new TimeoutException("the app did not settle in 30 s; the screen last drawn:\n" + (last ?? "(none)"));
        }

        static readonly TimeSpan Window = TimeSpan.FromMilliseconds(20);

        static long stayingTimers = long.MaxValue, stayingWorkers = long.MaxValue;

        /// <summary>
        /// Whether the app is at work: the main thread busy lately or with work queued, a request in
        /// flight, thread-pool work queued or running, a timer running (an animation, a delay).
        /// Timers and workers still there after a second of an idle main thread with no request in
        /// flight stay (servers' heartbeats, pools' cleaners, the host's threads) and do not count,
        /// until fewer are seen. Read in the order work passes on, so that work passed on between
        /// two readings is seen by the later one.
        /// </summary>
        static bool Working()
        {
            var timers = Timer.ActiveCount;
            var requests = Volatile.Read(ref requestsInFlight);
            var queued = ThreadPool.PendingWorkItemCount;
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            long workers = max - available;
            var idle = Phone.MainThread.IdleMilliseconds;
            var stayed = idle > 1000 && requests == 0;
            stayingTimers = stayed ? timers : Math.Min(stayingTimers, timers);
            stayingWorkers = stayed ? workers : Math.Min(stayingWorkers, workers);
            return timers > stayingTimers || requests > 0 || queued > 0 || workers > stayingWorkers || idle < Window.TotalMilliseconds;
        }

        /// <summary>As Android's renderers do, the page on show gets Appearing and the one it replaced Disappearing.</summary>
        void UpdateAppearing()
        {
            var page = Screen.ShownPage();
            if (page == appeared)
                return;
            appeared?.SendDisappearing();
            appeared = page;
            page?.SendAppearing();
        }

        Task<(string, string)> LoadWebPage(string url)
        {
            Interlocked.Increment(ref requestsInFlight);
            return Task.Run(async () =>
            {
                try
                {
                    if (!Phone.NetworkOn)
                        return ((string)null, "no network connection");
                    var response = await web.GetAsync(url);
                    var html = await response.Content.ReadAsStringAsync();
                    return response.IsSuccessStatusCode ? (html, (string)null) : (html, $"{(int)response.StatusCode} {response.ReasonPhrase}");
                }
                catch (Exception ex)
                {
                    return ((string)null, ex.Message);
                }
                finally
                {
                    Interlocked.Decrement(ref requestsInFlight);
                }
            });
        }

        void OnReported(string line)
        {
            lock (lines)
                lines.Add(line);
            Reported?.Invoke(line);
        }

        /// <summary>Closes the app: activities finish, popups close, the application goes.</summary>
        public void Dispose()
        {
            Phone.MainThread.Send(() =>
            {
                appeared?.SendDisappearing();
                foreach (var activity in ActivityStack.Activities.Reverse())
                    activity.Finish();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAllAsync(false);
                Application.Current = null;
            });
            Phone.Reported -= OnReported;
        }

        /// <summary>
        /// The phone's network, the default proxy of the process's HttpClients: while on, requests
        /// go straight out; while off, through a proxy that no name lookup finds, so they fail as
        /// they do on a phone without a connection.
        /// </summary>
        sealed class NetworkSwitch : IWebProxy
        {
            public ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination) => new Uri("http://no-network.invalid");

            public bool IsBypassed(Uri host) => Phone.NetworkOn;
        }

        sealed class Observer<T> : IObserver<T>
        {
            readonly Action<T> next;

            public Observer(Action<T> next) => this.next = next;

            public void OnNext(T value) => next(value);

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
