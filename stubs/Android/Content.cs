// Stand-in for Mono.Android's Android.Content (contexts, intents, receivers, preferences), Android.OS, Android.Net and Android.Provider.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Host;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity", AlarmService = "alarm", NotificationService = "notification";
        internal readonly int Generation = Device.Generation;
        public virtual Res.Resources Resources => Res.Resources.Instance;
        public virtual Res.AssetManager Assets => Res.AssetManager.Instance;
        public virtual string PackageName => AppFiles.Manifest.Package;
        public virtual PM.PackageManager PackageManager => new PM.PackageManager();
        public virtual ContentResolver ContentResolver => new ContentResolver();
        /// <summary>
        /// Only connectivity and alarm give a service; NotificationService and any other name give
        /// null here, whereas Android returns a NotificationManager for the notification service.
        /// </summary>
        public virtual object GetSystemService(string name) => name == ConnectivityService ? new Android.Net.ConnectivityManager()
            : name == AlarmService ? (object)new Android.App.AlarmManager() : null;
        public virtual void StartActivity(Intent intent) => Device.Post(() => Device.Launch(intent, this as Android.App.Activity), this);
    }

    public class ContextWrapper : Context
    {
        public Context BaseContext { get; private set; }
        public ContextWrapper(Context @base) { BaseContext = @base; }
        protected virtual void AttachBaseContext(Context @base) { BaseContext = @base; }
    }

    public class ContentResolver : Java.Lang.Object { }
    public class ActivityNotFoundException : Exception { }
    public enum ActivityFlags { ClearTop = 0x4000000, NewTask = 0x10000000, ReorderToFront = 0x20000, SingleTop = 0x20000000, ClearTask = 0x8000, NoHistory = 0x40000000 }
    public enum IntentFilterPriority { LowPriority = -1000, HighPriority = 1000 }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSendto = "android.intent.action.SENDTO", ActionBootCompleted = "android.intent.action.BOOT_COMPLETED",
            CategoryDefault = "android.intent.category.DEFAULT", CategoryBrowsable = "android.intent.category.BROWSABLE";
        internal readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        public Type Component { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public Intent() { }
        public Intent(Context context, Type type) { Component = type; }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent SetData(Android.Net.Uri uri) { Data = uri; return this; }
        public Intent AddFlags(ActivityFlags f) { Flags |= f; return this; }
        Intent Put(string k, object v) { extras[k] = v; return this; }
        public Intent PutExtra(string k, string v) => Put(k, v);
        public Intent PutExtra(string k, int v) => Put(k, v);
        public Intent PutExtra(string k, long v) => Put(k, v);
        public Intent PutExtra(string k, float v) => Put(k, v);
        public Intent PutExtra(string k, double v) => Put(k, v);
        public Intent PutExtra(string k, bool v) => Put(k, v);
        public bool HasExtra(string k) => extras.ContainsKey(k);
        /// <summary>
        /// Converts with Convert.ChangeType, so a string extra "5" read by GetIntExtra gives 5 and
        /// a non-numeric string throws FormatException; Android's getIntExtra returns the default
        /// when the stored type differs.
        /// </summary>
        T Get<T>(string k, T d) => extras.TryGetValue(k, out var v) && v != null ? (T)Convert.ChangeType(v, typeof(T), System.Globalization.CultureInfo.InvariantCulture) : d;
        public string GetStringExtra(string k) => extras.TryGetValue(k, out var v) ? v?.ToString() : null;
        public int GetIntExtra(string k, int d) => Get(k, d);
        public double GetDoubleExtra(string k, double d) => Get(k, d);
        public override string ToString() => (Component?.Name ?? Action) + (Data != null ? " " + Data : "") +
            string.Concat(extras.Select(e => " " + e.Key + "=" + e.Value));
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public int Priority { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public interface IDialogInterface { void Cancel(); void Dismiss(); }
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        IDictionary<string, object> All { get; }
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>One preferences file ($HOME/shared_prefs/NAME.xml, Android's own format), kept in memory and written on Commit/Apply.</summary>
    internal sealed class Prefs : ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly Dictionary<string, Prefs> open = new Dictionary<string, Prefs>();
        readonly string file;
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        Dictionary<string, object> pending;
        bool clear;

        internal static void Reset() { lock (open) open.Clear(); }
        internal static Prefs Get(string name)
        {
            lock (open)
            {
                if (!open.TryGetValue(name, out var p)) open[name] = p = new Prefs(Path.Combine(Device.PrefsFolder, name + ".xml"));
                return p;
            }
        }

        Prefs(string file)
        {
            this.file = file;
            if (!File.Exists(file)) return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                string k = (string)e.Attribute("name"), v = (string)e.Attribute("value");
                map[k] = e.Name.LocalName == "string" ? e.Value : e.Name.LocalName == "int" ? int.Parse(v) : e.Name.LocalName == "long" ? long.Parse(v)
                    : e.Name.LocalName == "float" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)bool.Parse(v);
            }
        }

        /// <summary>
        /// A stored value of another type gives the default here, whereas Android's
        /// SharedPreferences throws ClassCastException.
        /// </summary>
        T Get<T>(string k, T d) { lock (map) return map.TryGetValue(k, out var v) && v is T t ? t : d; }
        public bool Contains(string key) { lock (map) return map.ContainsKey(key); }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public IDictionary<string, object> All { get { lock (map) return new Dictionary<string, object>(map); } }

        public ISharedPreferencesEditor Edit() { lock (map) { pending = new Dictionary<string, object>(); clear = false; } return this; }
        ISharedPreferencesEditor Put(string k, object v) { lock (map) (pending ?? (pending = new Dictionary<string, object>()))[k] = v; return this; }
        public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
        public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
        public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
        public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
        public ISharedPreferencesEditor Remove(string key) => Put(key, null);
        public ISharedPreferencesEditor Clear() { clear = true; return this; }
        /// <summary>
        /// Writes the file synchronously, just as Commit does; Android's apply writes to disk in
        /// the background.
        /// </summary>
        public void Apply() => Commit();
        public bool Commit()
        {
            lock (map)
            {
                if (clear) map.Clear();
                foreach (var p in pending ?? new Dictionary<string, object>())
                    if (p.Value == null) map.Remove(p.Key); else map[p.Key] = p.Value;
                pending = null; clear = false;
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                new XDocument(new XElement("map", map.Select(p => p.Value is string s
                    ? new XElement("string", new XAttribute("name", p.Key), s)
                    : new XElement(p.Value is int ? "int" : p.Value is long ? "long" : p.Value is float ? "float" : "boolean",
                        new XAttribute("name", p.Key), new XAttribute("value", Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant()))))).Save(file);
            }
            return true;
        }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Orientation = 0x80, KeyboardHidden = 0x20, Keyboard = 0x10, ScreenSize = 0x400, Locale = 4 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum PackageInfoFlags { Activities = 1 }
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { PackageName = packageName, VersionCode = AppFiles.Manifest.VersionCode, VersionName = AppFiles.Manifest.VersionName };
    }
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName, VersionName;
        public int VersionCode;
    }
}

namespace Android.Content.Res
{
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
    public class Configuration : Java.Lang.Object
    {
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public int SmallestScreenWidthDp { get; set; } = 360;
        public int ScreenWidthDp { get; set; } = 360;
    }
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
    }
    /// <summary>The app's values files (Resources/values/*.xml), looked up by the generated Resource class's field names.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();
        public Configuration Configuration { get; } = new Configuration();
        public string GetString(int id) => AppFiles.Value("string", AppFiles.Name("String", id));
        /// <summary>
        /// Formats with .NET string.Format, so the resource needs {0}-style placeholders; Android
        /// formats with Java's String.format and %1$s-style placeholders.
        /// </summary>
        public string GetString(int id, params object[] args) => string.Format(GetString(id), args);
        public float GetDimension(int id)
        {
            var v = AppFiles.Value("dimen", AppFiles.Name("Dimension", id)).Trim();
            var n = new string(v.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            // Every unit other than px is multiplied by 2, so 16dp, 16sp and 16pt all give 32;
            // Android converts each unit by its own rule and the display metrics.
            return float.Parse(n, System.Globalization.CultureInfo.InvariantCulture) * (v.EndsWith("px") ? 1 : 2);
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object { }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Content.ISharedPreferences GetDefaultSharedPreferences(Content.Context context) => Content.Prefs.Get(AppFiles.Manifest.Package + "_preferences");
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string s) { text = s; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public string Scheme => text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null;
        string Rest => text.Substring(text.IndexOf(':') + 1).Split('#')[0];
        public string Host => Rest.StartsWith("//") ? Rest.Substring(2).Split('/', '?')[0] : null;
        public string Path { get { var r = Rest.Split('?')[0]; if (r.StartsWith("//")) { int i = r.IndexOf('/', 2); r = i < 0 ? "" : r.Substring(i); } return r; } }
        public IList<string> PathSegments => Path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(System.Uri.UnescapeDataString).ToList();
        public string GetQueryParameter(string key) => Rest.Contains("?") ? Rest.Substring(Rest.IndexOf('?') + 1).Split('&').Select(p => p.Split(new[] { '=' }, 2))
            .Where(p => System.Uri.UnescapeDataString(p[0]) == key).Select(p => p.Length > 1 ? System.Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "").FirstOrDefault() : null;
        public override string ToString() => text;
    }
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => Device.IsOnline ? new NetworkInfo() : null;
    }
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => Device.IsOnline;
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";
            /// <summary>
            /// Any name other than android_id gives null here, whereas Android returns that
            /// setting's value.
            /// </summary>
            public static string GetString(Content.ContentResolver resolver, string name) => name == AndroidId ? Device.AndroidId : null;
        }
    }
}
