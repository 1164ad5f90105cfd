// Stand-in for the Android system around the app: the one UI thread, the activity stack, the app's resource files and the driving API (Device).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

namespace Android.Host
{
    /// <summary>The UI thread: runs posted actions, async continuations and Completed events in order and counts
    /// what is still to come (queued actions, async void methods, AsyncOperations), so idle is exact.</summary>
    internal sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;
        int busy;
        public UiLoop() { thread = new Thread(Run) { IsBackground = true, Name = "ui" }; thread.Start(); }
        public bool OnThread => Thread.CurrentThread == thread;
        public bool Idle => Volatile.Read(ref busy) == 0;
        public void Enqueue(Action a) { Interlocked.Increment(ref busy); queue.Add(a); }
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnThread) { d(state); return; }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Enqueue(() => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
        }
        public override void OperationStarted() => Interlocked.Increment(ref busy);
        public override void OperationCompleted() => Interlocked.Decrement(ref busy);
        public override SynchronizationContext CreateCopy() => this;
        void Run()
        {
            SetSynchronizationContext(this);
            foreach (var a in queue.GetConsumingEnumerable())
            {
                // An exception thrown here is recorded through Device.Crash and the loop goes on
                // with the next action, whereas on Android an uncaught exception on the main
                // thread ends the app process.
                try { a(); }
                catch (Exception e) { Device.Crash(e); }
                finally { Interlocked.Decrement(ref busy); }
            }
        }
    }

    /// <summary>The app's files next to its assembly (Resources/, Assets/, AndroidManifest.xml) and the generated Resource class.</summary>
    internal static class AppFiles
    {
        internal static Assembly App;
        internal static string Dir = AppDomain.CurrentDomain.BaseDirectory;
        static Type res;
        static readonly Dictionary<string, int> made = new Dictionary<string, int>();
        static Dictionary<string, string> values;
        internal static (string Package, int VersionCode, string VersionName) Manifest = ("app", 1, "1.0");

        internal static void Init(Assembly app)
        {
            App = app;
            Dir = Path.GetDirectoryName(app.Location);
            res = app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            values = null;
            var m = new[] { "AndroidManifest.xml", "Properties/AndroidManifest.xml" }.Select(f => Path.Combine(Dir, f)).FirstOrDefault(File.Exists);
            if (m == null) return;
            var root = XDocument.Load(m).Root;
            Manifest = ((string)root.Attribute("package") ?? "app", int.TryParse(Attr(root, "versionCode"), out var c) ? c : 1, Attr(root, "versionName") ?? "1.0");
        }

        static IEnumerable<FieldInfo> Fields(Type t, string kind) => t?.GetNestedType(kind)?.GetFields(BindingFlags.Public | BindingFlags.Static) ?? new FieldInfo[0];
        internal static string Name(string kind, int id) => Fields(res, kind).FirstOrDefault(f => f.GetValue(null) is int v && v == id)?.Name;
        internal static int Id(string kind, string name)
        {
            var f = Fields(res, kind).FirstOrDefault(x => x.Name == name);
            if (f != null) return (int)f.GetValue(null);
            lock (made) return made.TryGetValue(kind + "/" + name, out var id) ? id : made[kind + "/" + name] = 0x7f990000 + made.Count;
        }
        internal static string IdName(int id) => Name("Id", id) ?? Fields(typeof(Android.Resource), "Id").FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name.ToLowerInvariant()
            ?? made.Where(p => p.Value == id).Select(p => p.Key.Substring(p.Key.IndexOf('/') + 1)).FirstOrDefault() ?? "#" + id;
        internal static bool IsFramework(int layout) => layout == 0 || Fields(typeof(Android.Resource), "Layout").Any(f => (int)f.GetValue(null) == layout);

        internal static string Attr(XElement e, string name) => (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == name);
        internal static string Text(XElement e, string name)
        {
            var v = Attr(e, name);
            return v != null && v.StartsWith("@string/") ? Value("string", v.Substring(8)) : v;
        }
        internal static string Value(string kind, string name)
        {
            if (values == null)
            {
                var d = new Dictionary<string, string>();
                var dir = Path.Combine(Dir, "Resources", "values");
                foreach (var f in Directory.Exists(dir) ? Directory.GetFiles(dir, "*.xml") : new string[0])
                    foreach (var e in XDocument.Load(f).Root.Elements())
                    {
                        var v = e.Value.Trim();
                        if (e.Name.LocalName == "string" && v.Length > 1 && v[0] == '"' && v[v.Length - 1] == '"') v = v.Substring(1, v.Length - 2);
                        d[(e.Name.LocalName == "item" ? (string)e.Attribute("type") : e.Name.LocalName) + "/" + (string)e.Attribute("name")] =
                            v.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\\\", "\\");
                    }
                values = d;
            }
            // A missing value throws KeyNotFoundException, where Android's Resources throws
            // Resources.NotFoundException.
            return values.TryGetValue(kind + "/" + name, out var s) ? s : throw new KeyNotFoundException($"no {kind} resource '{name}'");
        }
    }

    /// <summary>Makes stand-in views from the app's layout files (Resources/layout/NAME.xml) and menus (Resources/menu/NAME.xml).</summary>
    internal static class Inflater
    {
        static Dictionary<string, Type> types;

        internal static View Inflate(int layout, Context context)
        {
            // Every framework layout, and id 0, inflates to one TextView with id Text1, so a
            // built-in layout with more views, such as the two-line list item, has only that one
            // view here.
            if (AppFiles.IsFramework(layout)) return new TextView(context) { Id = Android.Resource.Id.Text1 };
            return Inflate(AppFiles.Name("Layout", layout) ?? throw new InvalidOperationException("no layout with id " + layout), context);
        }
        internal static View Inflate(string name, Context context)
        {
            var root = XDocument.Load(Path.Combine(AppFiles.Dir, "Resources", "layout", name + ".xml")).Root;
            if (root.Name.LocalName != "merge") return Build(root, context);
            var g = new FrameLayout(context);
            Children(g, root, context);
            return g;
        }
        static View Build(XElement e, Context context)
        {
            var n = e.Name.LocalName;
            View v;
            if (n == "include")
            {
                var l = AppFiles.Attr(e, "layout");
                v = Inflate(l.Substring(l.IndexOf('/') + 1), context);
            }
            else
            {
                if (n == "view") n = (string)e.Attribute("class");
                v = (View)Activator.CreateInstance(Type(n, e.HasElements), context);
            }
            var id = AppFiles.Attr(e, "id");
            if (id != null) v.Id = id.StartsWith("@android:id/") ? (int)typeof(Android.Resource.Id).GetFields().First(f => string.Equals(f.Name, id.Substring(12).Replace("_", ""), StringComparison.OrdinalIgnoreCase)).GetValue(null)
                : AppFiles.Id("Id", id.Substring(id.IndexOf('/') + 1));
            var vis = AppFiles.Attr(e, "visibility");
            if (vis != null) v.Visibility = vis == "gone" ? ViewStates.Gone : vis == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if (AppFiles.Attr(e, "enabled") == "false") v.Enabled = false;
            if (n == "include") return v;
            v.Inflated(e);
            if (v is ViewGroup g) Children(g, e, context);
            return v;
        }
        static void Children(ViewGroup g, XElement e, Context context)
        {
            // requestFocus and tag elements are skipped, whereas Android applies them to the
            // parent view.
            foreach (var c in e.Elements().Where(c => c.Name.LocalName != "requestFocus" && c.Name.LocalName != "tag"))
                g.AddView(Build(c, context));
        }
        static Type Type(string name, bool container)
        {
            if (types == null)
                types = typeof(View).Assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.IsPublic || t.IsNestedPublic && typeof(View).IsAssignableFrom(t))
                    .GroupBy(t => t.Name).ToDictionary(g => g.Key, g => g.First());
            var simple = name.Substring(name.LastIndexOf('.') + 1);
            if (simple.StartsWith("AppCompat")) simple = simple.Substring(9);
            // An unknown tag becomes a plain ViewGroup or View instead of failing; Android's
            // LayoutInflater throws InflateException for a class it cannot find.
            return types.TryGetValue(simple, out var t) ? t : AppFiles.App?.GetType(name) ?? (container ? typeof(ViewGroup) : typeof(View));
        }
        internal static IEnumerable<MenuItem> Menu(string name) =>
            XDocument.Load(Path.Combine(AppFiles.Dir, "Resources", "menu", name + ".xml")).Root.Descendants().Where(e => e.Name.LocalName == "item").Select(e =>
            {
                var id = AppFiles.Attr(e, "id");
                return new MenuItem { ItemId = id == null ? -1 : AppFiles.Id("Id", id.Substring(id.IndexOf('/') + 1)), title = AppFiles.Text(e, "title") };
            }).ToList();
    }

    /// <summary>Drives the app as Android and a user would: start it, act on the screen, wait until idle, print the screen.</summary>
    public static class Device
    {
        static UiLoop loop = new UiLoop();
        internal static int Generation;
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<Dialog> shown = new List<Dialog>();
        static readonly List<string> toasts = new List<string>(), opened = new List<string>();
        static readonly List<Exception> errors = new List<Exception>();
        static readonly SortedDictionary<int, Notification> notifications = new SortedDictionary<int, Notification>();
        static readonly List<(PendingIntent Op, long At, long Interval)> alarms = new List<(PendingIntent, long, long)>();
        static readonly HashSet<object> layouts = new HashSet<object>();

        /// <summary>The Personal folder ($HOME under Mono), where the app keeps database.db3.</summary>
        public static string Home => Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        /// <summary>Where SharedPreferences files live (NAME.xml each; the default one is PACKAGE_preferences.xml): the Personal folder too.</summary>
        public static string PrefsFolder => Home;
        public static bool IsOnline { get; set; } = true;
        /// <summary>The device's Settings.Secure.AndroidId: the one in $HOME/android_id if a test set it, else one made from the machine's name.</summary>
        public static string AndroidId
        {
            get
            {
                var f = Path.Combine(Home, "android_id");
                if (File.Exists(f)) return File.ReadAllText(f).Trim();
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)).Take(8).Select(b => b.ToString("x2")));
            }
            set => File.WriteAllText(Path.Combine(Home, "android_id"), value);
        }
        /// <summary>Purchases the billing stand-in owns; empty unless a test adds one.</summary>
        public static readonly List<Xamarin.InAppBilling.Purchase> Purchases = new List<Xamarin.InAppBilling.Purchase>();
        public static string PushAppId { get; internal set; }
        public static readonly Dictionary<string, string> PushTags = new Dictionary<string, string>();
        internal static Context AppContext { get; private set; } = new Application();

        // ---- what the stand-in calls -------------------------------------------------------------
        internal static void Post(Action a, Context from = null)
        {
            if (from != null && from.Generation != Generation) return;
            loop.Enqueue(a);
        }
        internal static void Crash(Exception e) { lock (errors) errors.Add(e is TargetInvocationException t ? t.InnerException : e); }
        internal static void Layout(object view, Action a)
        {
            lock (layouts) if (!layouts.Add(view)) return;
            loop.Enqueue(() => { lock (layouts) layouts.Remove(view); a(); });
        }
        internal static void Toast(string text) { lock (toasts) toasts.Add(text); }
        internal static void Notify(int id, Notification n) { lock (notifications) { if (n == null) notifications.Remove(id); else notifications[id] = n; } }
        internal static void ShowDialog(Dialog d, bool? show) { lock (shown) { shown.Remove(d); if (show == true) shown.Add(d); } }
        internal static void SetAlarm(PendingIntent op, long at, long interval) { lock (alarms) { alarms.RemoveAll(a => a.Op.Key == op.Key); alarms.Add((op, at, interval)); } }
        internal static void CancelAlarm(PendingIntent op) { lock (alarms) alarms.RemoveAll(a => a.Op.Key == op.Key); }

        static IEnumerable<Type> AppTypes => AppFiles.App.GetTypes();
        static Activity Top => stack.LastOrDefault();

        /// <summary>Starts an intent's activity (on the UI loop), as Android's activity manager does.</summary>
        internal static void Launch(Intent intent, Activity from)
        {
            // Implicit intents resolve only to activities whose IntentFilter has a DataScheme
            // equal to the intent's scheme and lists its action; hosts, categories and filters
            // without a scheme are not considered as in Android's resolution, and an unmatched
            // intent is recorded as opened instead of throwing ActivityNotFoundException.
            var type = intent.Component ?? AppTypes.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && t.GetCustomAttributes<IntentFilterAttribute>()
                .Any(f => f.DataScheme != null && f.DataScheme == intent.Data?.Scheme && f.Actions.Contains(intent.Action)));
            if (type == null) { lock (opened) opened.Add(intent.ToString()); return; }
            intent.Component = type;
            var mode = type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode ?? Content.PM.LaunchMode.Multiple;
            var top = Top;
            var old = stack.LastOrDefault(a => a.GetType() == type);
            bool clear = intent.Flags.HasFlag(ActivityFlags.ClearTop), single = mode != Content.PM.LaunchMode.Multiple || intent.Flags.HasFlag(ActivityFlags.SingleTop);
            if (old != null && (mode >= Content.PM.LaunchMode.SingleTask || clear))
            {
                if (top != old) top.Pause();
                while (Top != old) Destroy(Top);
                if (single)
                {
                    if (top == old) old.Pause();
                    old.NewIntent(intent);
                    old.Resume();
                    return;
                }
                if (top == old) old.Pause();
                Destroy(old);
                top = null;
            }
            else if (old != null && old == top && single) { old.Pause(); old.NewIntent(intent); old.Resume(); return; }
            else if (old != null && intent.Flags.HasFlag(ActivityFlags.ReorderToFront))
            {
                top.Pause();
                stack.Remove(old);
                stack.Add(old);
                old.NewIntent(intent);
                old.Resume();
                return;
            }
            top?.Pause();
            var act = (Activity)Activator.CreateInstance(type);
            act.Intent = intent;
            stack.Add(act);
            act.Create(AppContext);
            if (stack.Contains(act)) act.Resume();
        }

        static void Destroy(Activity a)
        {
            stack.Remove(a);
            a.finished = true;
            lock (shown) shown.RemoveAll(d => d.Context == a);
            a.Destroy();
        }
        internal static void Finish(Activity a)
        {
            if (!stack.Contains(a)) return;
            bool top = a == Top;
            if (top) a.Pause();
            stack.Remove(a);
            if (top) Top?.Resume();
            stack.Add(a);
            Destroy(a);
        }
        internal static void FinishAll() { Top?.Pause(); while (Top != null) Destroy(Top); }

        internal static void Broadcast(Intent intent)
        {
            // Receivers are found by action alone and each runs synchronously in turn; filter
            // Priority and the receiver attribute's Enabled flag are not consulted as Android
            // does.
            var receivers = intent.Component != null ? new[] { intent.Component } : AppTypes.Where(t => typeof(BroadcastReceiver).IsAssignableFrom(t) && !t.IsAbstract
                && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(intent.Action)));
            foreach (var t in receivers.ToList()) ((BroadcastReceiver)Activator.CreateInstance(t)).OnReceive(AppContext, intent);
        }

        // ---- the driving API ----------------------------------------------------------------------
        /// <summary>Starts the app afresh: a new UI loop and state, then the activity marked MainLauncher in the app assembly
        /// (by default the one the calling program references). Database and preferences stay as they are on disk.</summary>
        public static void Start(Assembly app = null)
        {
            app = app ?? (Assembly.GetEntryAssembly() ?? Assembly.GetCallingAssembly()).GetReferencedAssemblies().Select(Assembly.Load)
                .First(a => a.GetTypes().Any(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true));
            Generation++;
            loop = new UiLoop();
            stack.Clear(); shown.Clear(); toasts.Clear(); opened.Clear(); errors.Clear(); notifications.Clear(); alarms.Clear(); layouts.Clear();
            lock (Purchases) Purchases.Clear();
            PushTags.Clear(); PushAppId = null; IsOnline = true;
            Prefs.Reset(); PendingIntent.Reset();
            AppFiles.Init(app);
            AppContext = new Application();
            var main = AppTypes.First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Act(() => Launch(new Intent(AppContext, main), null));
        }

        /// <summary>Runs one launcher action (tap ID, type ID TEXT, item ID N, longpress ID N, pick ID N, check ID, nav ITEMID,
        /// button positive|negative|neutral, back, up, drawer, search ID TEXT, open URI, start ACTIVITY [key=value...], alarm N,
        /// notification N, boot, wait [SECONDS], offline, online) and returns the screen print.</summary>
        public static string Do(string line)
        {
            var w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string a(int i) => w.Length > i ? w[i] : throw new ArgumentException("missing argument in: " + line);
            int n(int i) => int.Parse(a(i));
            switch (w.Length == 0 ? "" : w[0])
            {
                case "tap": Tap(a(1)); break;
                case "type": TypeText(a(1), w.Length > 2 ? w[2] : ""); break;
                case "item": Item(a(1), n(2)); break;
                case "longpress": LongPress(a(1), n(2)); break;
                case "pick": Pick(a(1), n(2)); break;
                case "check": Check(a(1)); break;
                case "nav": Nav(a(1)); break;
                case "button": PressButton(a(1)); break;
                case "back": Back(); break;
                case "up": Up(); break;
                case "drawer": Drawer(); break;
                case "search": Search(a(1), w.Length > 2 ? w[2] : ""); break;
                case "open": Open(a(1)); break;
                case "start": StartActivity(a(1), w.Length > 2 ? w[2].Split(' ') : new string[0]); break;
                case "alarm": Alarm(n(1)); break;
                case "notification": PressNotification(n(1)); break;
                case "boot": Boot(); break;
                case "wait": Wait(w.Length > 1 ? double.Parse(w[1], System.Globalization.CultureInfo.InvariantCulture) : 150); break;
                case "offline": IsOnline = false; break;
                case "online": IsOnline = true; break;
                case "": break;
                default: throw new ArgumentException("unknown action: " + line);
            }
            return Screen();
        }

        public static void Tap(string id) => Act(() =>
        {
            var v = Find<View>(id);
            if (!v.Enabled) throw new InvalidOperationException(id + " is disabled");
            (v as CompoundButton)?.Toggle();
            v.PerformClick();
        });
        public static void TypeText(string id, string text) => Act(() => Find<EditText>(id).Text = text);
        public static void Item(string id, int n) => Act(() =>
        {
            var v = Find<View>(id);
            if (v is RecyclerView r) (n < r.holders.Count ? r.holders[n].ItemView : throw new ArgumentOutOfRangeException(nameof(n), $"no row {n} (rows: {r.holders.Count})")).PerformClick();
            else if (v is Spinner s) s.SetSelection(n);
            else ((AdapterView)v).Click(n);
        });
        public static void LongPress(string id, int n) => Act(() => Find<AdapterView>(id).LongClick(n));
        public static void Pick(string id, int n) => Act(() => Find<Spinner>(id).SetSelection(n));
        public static void Check(string id) => Act(() => Find<CompoundButton>(id).Toggle());
        public static void Search(string id, string text) => Act(() => Find<SearchView>(id).SetQuery(text, true));
        /// <summary>Opens the drawer and picks the menu item with that id.</summary>
        public static void Nav(string itemId) => Act(() =>
        {
            if (Dialogs().Any()) throw new InvalidOperationException("a dialog is open");
            var nav = All(Top?.content).OfType<NavigationView>().FirstOrDefault(x => x.Visibility == ViewStates.Visible) ?? throw new InvalidOperationException("no drawer on this screen");
            var item = nav.items.FirstOrDefault(i => AppFiles.IdName(i.ItemId) == itemId) ?? throw new ArgumentException("no drawer item " + itemId);
            if (nav.Parent is DrawerLayout d) d.open = true;
            nav.Select(item);
        });
        public static void PressButton(string which) => Act(() =>
        {
            int w = which == "positive" ? -1 : which == "negative" ? -2 : which == "neutral" ? -3 : throw new ArgumentException("button positive|negative|neutral");
            var d = Dialogs().OfType<AlertDialog>().LastOrDefault(x => x.buttons.ContainsKey(w)) ?? throw new InvalidOperationException("no open dialog with a " + which + " button");
            d.buttons[w].Item2?.Invoke(d, new DialogClickEventArgs(w));
            d.Dismiss();
        });
        public static void Back() => Act(() =>
        {
            var d = Dialogs().LastOrDefault();
            if (d != null) { if (d.cancelable) d.Cancel(); }
            else Top?.OnBackPressed();
        });
        /// <summary>Opens the drawer and closes it again without a choice, as a swipe out and back does.</summary>
        public static void Drawer() => Act(() =>
        {
            var d = All(Top?.content).OfType<DrawerLayout>().FirstOrDefault() ?? throw new InvalidOperationException("no drawer on this screen");
            d.open = true;
            d.CloseDrawers();
        });
        public static void Up() => Act(() => Top?.OnOptionsItemSelected(new MenuItem { ItemId = Android.Resource.Id.Home, title = "up" }));
        /// <summary>An incoming link (as from a browser): goes to the activity whose IntentFilter scheme fits, else is shown as opened.</summary>
        public static void Open(string uri) => Act(() => Launch(new Intent(Intent.ActionView, Net.Uri.Parse(uri)), null));
        /// <summary>Starts an activity by class name with string extras, as `am start` would.</summary>
        public static void StartActivity(string activity, params string[] extras) => Act(() =>
        {
            var i = new Intent(AppContext, AppTypes.FirstOrDefault(t => t.Name == activity || t.FullName == activity) ?? throw new ArgumentException("no activity " + activity));
            foreach (var kv in extras.Where(x => x.Contains("="))) i.PutExtra(kv.Substring(0, kv.IndexOf('=')), kv.Substring(kv.IndexOf('=') + 1));
            Launch(i, null);
        });
        /// <summary>Fires the alarm whose PendingIntent request code is n.</summary>
        public static void Alarm(int n) => Act(() =>
        {
            (PendingIntent Op, long At, long Interval) a;
            lock (alarms)
            {
                a = alarms.FirstOrDefault(x => x.Op.requestCode == n);
                if (a.Op == null) throw new ArgumentException("no alarm " + n);
                alarms.Remove(a);
                if (a.Interval > 0) alarms.Add((a.Op, a.At + a.Interval, a.Interval));
            }
            a.Op.Send();
        });
        public static void PressNotification(int id) => Act(() =>
        {
            Notification n;
            lock (notifications) if (!notifications.TryGetValue(id, out n)) throw new ArgumentException("no notification " + id);
            if (n.autoCancel) Notify(id, null);
            n.contentIntent?.Send();
        });
        public static void Boot() => Act(() => Broadcast(new Intent(Intent.ActionBootCompleted)));
        /// <summary>Waits until idle and until no System.Timers timer the activities hold (directly or in a field's object) is running, at most this long.</summary>
        public static void Wait(double seconds = 150)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                WaitIdle();
                if (!loop.Send(() => stack.Any(Timing))) { Thread.Sleep(100); WaitIdle(); if (!loop.Send(() => stack.Any(Timing))) break; }
                if (DateTime.UtcNow > end) break;
                Thread.Sleep(50);
            }
            Check();
        }
        public static void Offline() => IsOnline = false;
        public static void Online() => IsOnline = true;
        public static IEnumerable<string> Alarms { get { lock (alarms) return alarms.Select(a => a.Op.requestCode + " at " + DateTimeOffset.FromUnixTimeMilliseconds(a.At).LocalDateTime.ToString("yyyy-MM-dd HH:mm") + (a.Interval > 0 ? " every " + TimeSpan.FromMilliseconds(a.Interval) : "")).ToList(); } }
        public static string CurrentActivity => loop.Send(() => Top?.GetType().Name);

        /// <summary>Waits until the UI loop has nothing queued and nothing outstanding.</summary>
        public static void WaitIdle(int timeoutSeconds = 120)
        {
            var end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            for (int quiet = 0; quiet < 3; Thread.Sleep(10))
            {
                quiet = loop.Idle ? quiet + 1 : 0;
                if (DateTime.UtcNow > end) throw new TimeoutException("the app is still busy after " + timeoutSeconds + " s");
            }
        }

        static bool Timing(Activity a)
        {
            bool On(object o) => o is System.Timers.Timer t && t.Enabled;
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = a.GetType(); t != null && t.Assembly == AppFiles.App; t = t.BaseType)
                foreach (var f in t.GetFields(all).Select(f => f.GetValue(a)).Where(x => x != null))
                    if (On(f) || f.GetType().Assembly == AppFiles.App && f.GetType().GetFields(all).Any(g => On(g.GetValue(f)))) return true;
            return false;
        }

        static T Send<T>(this UiLoop l, Func<T> f) { T r = default(T); l.Send(_ => r = f(), null); return r; }

        static void Act(Action a)
        {
            WaitIdle();
            lock (toasts) toasts.Clear();
            lock (opened) opened.Clear();
            lock (errors) errors.Clear();
            loop.Send(() => { a(); return 0; });
            WaitIdle();
            Check();
        }
        static void Check()
        {
            lock (errors) if (errors.Count > 0) throw new AggregateException("the app crashed", errors);
        }

        static IEnumerable<Dialog> Dialogs() { lock (shown) return shown.Where(d => d.Context == Top || !(d.Context is Activity)).ToList(); }
        static IEnumerable<View> All(View v) => v == null ? Enumerable.Empty<View>() : new[] { v }.Concat((v as ViewGroup)?.children.SelectMany(All) ?? Enumerable.Empty<View>());
        static IEnumerable<View> Visible(View v) => v == null || v.Visibility != ViewStates.Visible ? Enumerable.Empty<View>() : new[] { v }.Concat(v.Shown.SelectMany(Visible));
        /// <summary>Names of the visible views a user can act on: the id's name, or the type's name for an id-less list or
        /// clickable view; the second and later of one name get #2, #3...</summary>
        static Dictionary<View, string> Named(IEnumerable<View> roots)
        {
            var counts = new Dictionary<string, int>();
            var names = new Dictionary<View, string>();
            foreach (var v in roots.SelectMany(Visible))
            {
                var b = v.Id != -1 ? AppFiles.IdName(v.Id) : v is AdapterView || v is RecyclerView || v.HasClick ? v.GetType().Name : null;
                if (b == null) continue;
                counts[b] = counts.TryGetValue(b, out var k) ? k + 1 : 1;
                names[v] = counts[b] == 1 ? b : b + "#" + counts[b];
            }
            return names;
        }
        static T Find<T>(string id) where T : View
        {
            var d = Dialogs().LastOrDefault();
            var roots = d != null ? new[] { (d as AlertDialog)?.customTitle, d.content } : new[] { Top?.content };
            var v = Named(roots).FirstOrDefault(x => x.Value == id).Key ?? throw new ArgumentException($"no visible view {id}" + (d != null ? " in the open dialog" : ""));
            return v as T ?? throw new InvalidCastException($"{id} is a {v.GetType().Name}, not a {typeof(T).Name}");
        }

        /// <summary>The screen as text: the activity and its title, the visible views by id with their text or state, list rows,
        /// the open dialogs with their buttons, this action's toasts and opened links, notifications, alarms.</summary>
        public static string Screen()
        {
            WaitIdle();
            return loop.Send(() =>
            {
                var sb = new StringBuilder();
                var top = Top;
                if (top == null) sb.AppendLine("== (no activity)");
                else
                {
                    var title = (top as Support.V7.App.AppCompatActivity)?.SupportActionBar?.Title ?? top.Title ?? top.GetType().GetCustomAttribute<ActivityAttribute>()?.Label;
                    sb.AppendLine($"== {top.GetType().Name} «{title}»   (stack: {string.Join(" > ", stack.Select(a => a.GetType().Name))})");
                    Print(sb, top.content, 1, Named(new[] { top.content }));
                }
                foreach (var d in Dialogs())
                {
                    var ad = d as AlertDialog;
                    sb.AppendLine("-- dialog" + (d.title != null ? " «" + d.title + "»" : "") + (ad?.message != null ? ": «" + ad.message + "»" : "") + (d.cancelable ? "" : " (not cancelable)"));
                    var names = Named(new[] { ad?.customTitle, d.content });
                    Print(sb, ad?.customTitle, 1, names);
                    Print(sb, d.content, 1, names);
                    if (ad != null && ad.buttons.Count > 0)
                        sb.AppendLine("   buttons: " + string.Join("  ", ad.buttons.Select(b => (b.Key == -1 ? "positive" : b.Key == -2 ? "negative" : "neutral") + " «" + b.Value.Item1 + "»")));
                }
                lock (toasts) foreach (var t in toasts) sb.AppendLine("toast: «" + t + "»");
                lock (opened) foreach (var o in opened) sb.AppendLine("opened: " + o);
                lock (notifications) foreach (var n in notifications) sb.AppendLine($"notification {n.Key}: «{n.Value.title}» «{n.Value.text}»");
                lock (alarms) if (alarms.Count > 0) sb.AppendLine("alarms: " + string.Join(" ", alarms.Select(a => a.Op.requestCode).OrderBy(x => x)));
                if (!IsOnline) sb.AppendLine("(offline)");
                lock (errors) foreach (var e in errors) sb.AppendLine("!! crash: " + e.GetType().Name + ": " + e.Message);
                return sb.ToString();
            });
        }

        static void Print(StringBuilder sb, View v, int depth, Dictionary<View, string> names)
        {
            if (v == null || v.Visibility != ViewStates.Visible) return;
            var state = v.State;
            names.TryGetValue(v, out var name);
            bool line = name != null || v is TextView t && t.Text != "";
            if (line)
                sb.Append(' ', depth * 2).Append(name != null ? name + " " : "").Append('[').Append(v.GetType().Name).Append(']')
                  .Append(state != null ? " " + state : "").AppendLine(v.Enabled ? "" : " (disabled)");
            var rows = v is AdapterView av ? av.rows : v is RecyclerView rv ? rv.holders.Select(h => h.ItemView).ToList() : null;
            for (int i = 0; rows != null && i < rows.Count; i++)
                sb.Append(' ', depth * 2 + 2).Append($"[{i}] ").AppendLine(string.Join(" | ", Visible(rows[i]).Where(x => x is TextView || x is RatingBar).Select(x => x.State)));
            foreach (var c in v.Shown) Print(sb, c, line ? depth + 1 : depth, names);
        }
    }
}
