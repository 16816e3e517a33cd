// Stand-in for the Android device itself: its one UI thread (looper), the activity stack, services,
// notifications, dialogs, the device log, and the text screen and commands the launcher hands the terminal to.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static class DeviceHost
    {
        static readonly object _lock = new object();
        static readonly List<(long Due, Action Action)> _queue = new List<(long, Action)>();
        static readonly Stopwatch _clock = Stopwatch.StartNew();
        static Thread _ui;
        static bool _running;
        static long _idleSince;
        static int _http;
        static Assembly _app;
        static TextWriter _stdout;

        public static readonly List<Activity> Activities = new List<Activity>();
        public static readonly List<(int Id, Notification Notification)> Notifications = new List<(int, Notification)>();
        public static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public static readonly List<AlertDialog> Dialogs = new List<AlertDialog>();
        public static readonly List<string> LogLines = new List<string>();
        public static readonly Dictionary<string, Action<string>> Commands = new Dictionary<string, Action<string>>();
        public static Func<Activity, string> Screen = a => $"== {a.GetType().Name} ({a.GetType().Name}) ==";

        public static string DataDir => Directory.CreateDirectory(Environment.GetEnvironmentVariable("DEVICE_DATA_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".elsarel-device")).FullName;

        public static bool IsUiThread => Thread.CurrentThread == _ui;

        public static void Log(string source, string message) =>
            Console.WriteLine($"[log] {source}: {message?.Replace("\r", "").Replace("\n", " | ")}");

        public static void Post(Action action) => PostDelayed(action, 0);

        public static void PostDelayed(Action action, long delayMs)
        {
            lock (_lock)
            {
                long due = _clock.ElapsedMilliseconds + delayMs;
                _queue.Insert(_queue.FindLastIndex(q => q.Due <= due) + 1, (due, action));
                Monitor.PulseAll(_lock);
            }
        }

        public static T Invoke<T>(Func<T> func)
        {
            if (IsUiThread) return func();
            T result = default;
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(() => { try { result = func(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
            if (error != null) throw error;
            return result;
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperContext());
            while (true)
            {
                Action action;
                lock (_lock)
                {
                    long now = 0;
                    while (_queue.Count == 0 || _queue[0].Due > (now = _clock.ElapsedMilliseconds))
                    {
                        Monitor.Wait(_lock, _queue.Count == 0 ? Timeout.Infinite : (int)(_queue[0].Due - now));
                    }
                    action = _queue[0].Action;
                    _queue.RemoveAt(0);
                    _running = true;
                }
                try { action(); }
                catch (Exception e)
                {
                    // An exception that no handler marks as handled is only logged, and the loop
                    // goes on; on Android, an uncaught exception on the main thread ends the app's
                    // process.
                    if (!Runtime.AndroidEnvironment.Raise(e)) Log("AndroidRuntime", "FATAL EXCEPTION: main " + e);
                }
                lock (_lock) { _running = false; _idleSince = _clock.ElapsedMilliseconds; }
            }
        }

        class LooperContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => DeviceHost.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });
            public override SynchronizationContext CreateCopy() => this;
        }

        static bool Settled()
        {
            lock (_lock)
            {
                long now = _clock.ElapsedMilliseconds;
                return !_running && _http == 0 && now - _idleSince >= 300 && !_queue.Any(q => q.Due < now + 1000);
            }
        }

        public static void Settle()
        {
            long end = _clock.ElapsedMilliseconds + 20000;
            while (!Settled() && _clock.ElapsedMilliseconds < end) Thread.Sleep(50);
        }

        public static void StartActivity(Intent intent) => Post(() => Launch(intent));

        static void Launch(Intent intent)
        {
            Type type = intent.Component;
            if (type == null)
            {
                // An intent without a component is only logged here, whereas Android resolves it
                // to a matching activity or throws ActivityNotFoundException.
                Log("ActivityManager", $"START act={intent.Action} dat={intent.Data}");
                return;
            }
            Log("ActivityManager", $"START cmp={type.Name}");
            var attr = type.GetCustomAttribute<ActivityAttribute>() ?? new ActivityAttribute();
            Activity top = Activities.LastOrDefault();
            Activity existing = attr.LaunchMode == Content.PM.LaunchMode.SingleTask ? Activities.FirstOrDefault(a => a.GetType() == type)
                : attr.LaunchMode == Content.PM.LaunchMode.SingleTop && top?.GetType() == type ? top : null;
            if (existing != null)
            {
                while (Activities.Last() != existing) Remove(Activities.Last());
                existing.NewIntent(intent);
                return;
            }
            if (top != null && top.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Remove(top);
            else top?.Hide();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            Activities.Add(activity);
            activity.Create();
        }

        internal static void Finish(Activity activity)
        {
            bool top = Activities.LastOrDefault() == activity;
            Remove(activity);
            if (top) Activities.LastOrDefault()?.Show();
        }

        static void Remove(Activity activity)
        {
            if (Activities.Remove(activity)) activity.Destroy();
        }

        public static void StartService(string filter, Intent intent)
        {
            Type type = _app.GetTypes().FirstOrDefault(t => typeof(Service).IsAssignableFrom(t)
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(filter)));
            // Each call makes a new service instance and runs OnCreate and OnStartCommand at once
            // on the caller's thread; Android keeps one running instance, calls onCreate only when
            // the service starts, and delivers commands on the main thread.
            var service = (Service)Activator.CreateInstance(type);
            service.OnCreate();
            service.OnStartCommand(intent);
        }

        internal static void Notify(int id, Notification notification)
        {
            lock (Notifications)
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.O && !Channels.ContainsKey(notification.ChannelId ?? ""))
                {
                    Log("NotificationService", $"No Channel found for id={id} channel={notification.ChannelId}");
                    return;
                }
                Notifications.RemoveAll(n => n.Id == id);
                Notifications.Add((id, notification));
            }
            Log("NotificationService", $"notify {id}: {notification.ContentTitle}");
        }

        static void SetDevice(string type, string property, Func<Type, object> value)
        {
            PropertyInfo p = Type.GetType(type, true).GetProperty(property);
            p.SetValue(null, value(p.PropertyType));
        }

        static string ScreenText()
        {
            Activity top = Activities.LastOrDefault();
            var text = new StringBuilder(top == null ? "== Home screen (Launcher) ==" : Screen(top));
            foreach (AlertDialog d in Dialogs)
            {
                text.Append($"\n!! alert \"{d.Title}\": {d.Message} [{string.Join(", ", d.Buttons.Select(b => b.Text))}]");
            }
            return text.ToString();
        }

        static void Execute(string command, string arg)
        {
            string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch (command)
            {
                case "back":
                    Invoke(() => { if (Dialogs.Count > 0) Dialogs.Last().Cancel(); else Activities.LastOrDefault()?.OnBackPressed(); return 0; });
                    break;
                case "answer":
                    Invoke(() => { (Dialogs.LastOrDefault() ?? throw new InvalidOperationException("no alert")).Click(arg); return 0; });
                    break;
                case "push":
                    var data = new Intent("com.google.firebase.MESSAGING_EVENT");
                    foreach (JsonProperty p in JsonDocument.Parse(arg).RootElement.EnumerateObject())
                    {
                        data.PutExtra(p.Name, p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText());
                    }
                    StartService("com.google.firebase.MESSAGING_EVENT", data);
                    break;
                case "token":
                    StartService("com.google.firebase.MESSAGING_EVENT", new Intent("com.google.firebase.messaging.NEW_TOKEN").PutExtra("token", arg));
                    break;
                case "notifications":
                    lock (Notifications)
                    {
                        for (int i = 0; i < Notifications.Count; i++)
                        {
                            Console.WriteLine($"notification {i}: \"{Notifications[i].Notification.ContentTitle}\" {Notifications[i].Notification.ContentText}");
                        }
                    }
                    break;
                case "open":
                    Notification n;
                    lock (Notifications)
                    {
                        n = Notifications[int.Parse(arg)].Notification;
                        if (n.AutoCancel) Notifications.RemoveAt(int.Parse(arg));
                    }
                    n.ContentIntent?.Send();
                    break;
                case "position":
                    SetDevice("Xamarin.Essentials.Geolocation, Xamarin.Essentials", "DeviceLocation", t => args.Length < 2 ? null
                        : Activator.CreateInstance(t, double.Parse(args[0], CultureInfo.InvariantCulture), double.Parse(args[1], CultureInfo.InvariantCulture)));
                    break;
                case "permission":
                    SetDevice("Plugin.Permissions.CrossPermissions, Plugin.Permissions", "DeviceAnswer", t => Enum.Parse(t, arg, true));
                    break;
                case "wait":
                    long end = _clock.ElapsedMilliseconds + 15000;
                    while (!Invoke(ScreenText).Contains(arg))
                    {
                        if (_clock.ElapsedMilliseconds > end) throw new TimeoutException("not on screen: " + arg);
                        Thread.Sleep(200);
                    }
                    break;
                case "log":
                    lock (LogLines) LogLines.ForEach(_stdout.WriteLine);
                    break;
                case "screen":
                    break;
                default:
                    Action<string> handler = Commands.TryGetValue(command, out var h) ? h : throw new InvalidOperationException("unknown command: " + command);
                    Invoke(() => { handler(arg); return 0; });
                    break;
            }
        }

        public static void Run(Type launcher, TextReader input)
        {
            Console.SetOut(new LogWriter(_stdout = Console.Out));
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(l =>
            {
                if (l.Name == "HttpHandlerDiagnosticListener") l.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                {
                    if (e.Key.EndsWith("Out.Start")) Interlocked.Increment(ref _http);
                    if (e.Key.EndsWith("Out.Stop")) lock (_lock) { _http--; _idleSince = _clock.ElapsedMilliseconds; }
                }));
            }));
            _app = launcher.Assembly;
            _ui = new Thread(Loop) { IsBackground = true, Name = "main" };
            _ui.Start();
            StartActivity(new Intent(null, launcher) { Action = "android.intent.action.MAIN" });
            string line = "screen";
            do
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                if (line == "quit") break;
                int space = line.IndexOf(' ');
                Try(() => Execute(space < 0 ? line : line.Substring(0, space), space < 0 ? "" : line.Substring(space + 1).Trim()));
                Settle();
                Try(() => Console.WriteLine(Invoke(ScreenText)));
                Console.WriteLine(">");
                Console.Out.Flush();
            }
            while ((line = input.ReadLine()) != null);
        }

        static void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.WriteLine("?? " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e).Message);
            }
        }

        class Observer<T> : IObserver<T>
        {
            readonly Action<T> _next;
            public Observer(Action<T> next) => _next = next;
            public void OnNext(T value) => _next(value);
            public void OnError(Exception error) { }
            public void OnCompleted() { }
        }

        class LogWriter : TextWriter
        {
            readonly TextWriter _out;
            readonly StringBuilder _line = new StringBuilder();
            public LogWriter(TextWriter output) => _out = output;
            public override Encoding Encoding => _out.Encoding;
            public override void Flush() => _out.Flush();

            public override void Write(char[] buffer, int index, int count) => Write(new string(buffer, index, count));

            public override void Write(string value)
            {
                _out.Write(value);
                foreach (char c in value ?? "") Track(c);
            }

            public override void Write(char value)
            {
                _out.Write(value);
                Track(value);
            }

            void Track(char value)
            {
                if (value != '\n') { _line.Append(value); return; }
                string line = _line.ToString().TrimEnd('\r');
                _line.Clear();
                if (line.StartsWith("[log] ")) lock (LogLines) LogLines.Add(line);
            }
        }
    }
}
