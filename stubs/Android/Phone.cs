// Stand-in for the phone's own state that the platform stand-ins share: its main thread with a
// message queue, its storage folder, its log (the `device:` lines), its network switch, its answers
// to permission requests and the activity on screen. stubs/Phone sets it up and reads it.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;

namespace Android.Runtime
{
    public static class Phone
    {
        static string dataDirectory;
        static bool networkOn = true;

        public static MainLooper MainThread { get; } = new MainLooper();

        /// <summary>The phone's storage: preferences, cache and calendars are kept below it.</summary>
        public static string DataDirectory
        {
            get => dataDirectory ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ralbetra-phone");
            set => dataDirectory = value;
        }

        /// <summary>Raised for everything the device reports: shared text, opened URLs, mails, calendar entries, logs.</summary>
        public static event Action<string> Reported;

        public static void Report(string line) => Reported?.Invoke(line);

        public static event Action<bool> NetworkChanged;

        public static bool NetworkOn
        {
            get => networkOn;
            set
            {
                if (networkOn == value)
                    return;
                networkOn = value;
                NetworkChanged?.Invoke(value);
            }
        }

        /// <summary>How the phone's user answers a permission request; granted unless told otherwise.</summary>
        public static Func<string, bool> AnswerPermission { get; set; } = permission => true;

        public static Android.App.Activity CurrentActivity { get; set; }
    }

    /// <summary>
    /// The phone's main thread: one thread that runs posted work in order, with a synchronization
    /// context so awaits started on it come back to it, as on Android.
    /// </summary>
    public class MainLooper
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        Thread thread;
        long lastWork = Environment.TickCount64;
        int pending;

        /// <summary>Milliseconds since the main thread last ran or received work.</summary>
        public long IdleMilliseconds => pending > 0 ? 0 : Environment.TickCount64 - Interlocked.Read(ref lastWork);

        public bool IsCurrent => Thread.CurrentThread == thread;

        public void Post(Action action)
        {
            EnsureStarted();
            Interlocked.Increment(ref pending);
            queue.Add(action);
        }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public void Send(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null)
                throw new AggregateException(error);
        }

        void EnsureStarted()
        {
            if (thread != null)
                return;
            lock (queue)
            {
                if (thread != null)
                    return;
                var started = new Thread(Loop) { IsBackground = true, Name = "main" };
                started.Start();
                thread = started;
            }
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    Phone.Report($"crash: {ex.GetType().Name}: {ex.Message}");
                }
                finally
                {
                    Interlocked.Exchange(ref lastWork, Environment.TickCount64);
                    Interlocked.Decrement(ref pending);
                }
            }
        }

        class MainThreadContext : SynchronizationContext
        {
            readonly MainLooper looper;

            public MainThreadContext(MainLooper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => looper.Send(() => d(state));

            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
