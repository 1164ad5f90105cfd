// Stand-in for Mono.Android's Android.App: activities and their attributes, dialogs, alarms, pending intents, notifications.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public bool Exported { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }
    [Flags] public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }
    [Flags] public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000 }
    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    public class Application : ContextWrapper
    {
        public Application() : base(null) { }
        public static new Context Context => Device.AppContext;
    }

    public class Activity : ContextWrapper
    {
        internal View content;
        internal bool finished;
        public Activity() : base(null) { }
        public bool IsFinishing => finished;
        public Intent Intent { get; set; }
        public string Title { get; set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public IWindowManager WindowManager { get; } = new WindowManagerImpl();
        public Window Window { get; } = new Window();
        public virtual void SetContentView(int layoutResID) => content = LayoutInflater.Inflate(layoutResID, null);
        public virtual void SetContentView(View view) => content = view;
        public View FindViewById(int id) => content?.Find(id);
        public T FindViewById<T>(int id) where T : View => View.Cast<T>(FindViewById(id), id);
        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnConfigurationChanged(Content.Res.Configuration newConfig) { }
        public virtual void Finish() => Device.Post(() => Device.Finish(this), this);
        public void FinishAffinity() => Device.Post(() => Device.FinishAll(), this);
        /// <summary>
        /// Does nothing here, whereas Android applies the given enter and exit animations to the
        /// activity switch.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }

        /// <summary>
        /// Always passes a null Bundle to OnCreate, so unlike Android no saved state ever reaches a
        /// recreated activity.
        /// </summary>
        internal void Create(Context @base) { AttachBaseContext(@base); OnCreate(null); OnStart(); }
        internal void Resume() => OnResume();
        internal void Pause() => OnPause();
        internal void Destroy() { OnStop(); OnDestroy(); }
        internal void NewIntent(Intent i) => OnNewIntent(i);
        internal void ActivityResult(int code, Result r, Intent data) => OnActivityResult(code, r, data);
    }

    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal View content;
        internal bool cancelable = true;
        internal string title;
        public Dialog(Context context) { Context = context; }
        public Context Context { get; }
        public Window Window { get; } = new Window();
        /// <summary>
        /// Ignores the feature and always returns true, whereas Android's Dialog reports whether
        /// the feature was granted.
        /// </summary>
        public bool RequestWindowFeature(int featureId) => true;
        public void SetContentView(int layoutResID) => content = LayoutInflater.From(Context).Inflate(layoutResID, null);
        public void SetContentView(View view) => content = view;
        public T FindViewById<T>(int id) where T : View => View.Cast<T>(content?.Find(id), id);
        public void SetCancelable(bool flag) => cancelable = flag;
        public void SetTitle(string text) => title = text;
        public virtual void Show() => Device.ShowDialog(this, true);
        public void Hide() => Device.ShowDialog(this, false);
        public void Dismiss() => Device.ShowDialog(this, null);
        /// <summary>
        /// Only dismisses; Android's Dialog.cancel also notifies a cancel listener, and this Dialog
        /// offers no way to register one.
        /// </summary>
        public void Cancel() => Dismiss();
    }

    public class AlertDialog : Dialog
    {
        internal string message;
        internal View customTitle;
        internal readonly SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> buttons = new SortedDictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();
        AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            View customTitle;
            bool cancelable = true;
            readonly Dictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>> buttons = new Dictionary<int, Tuple<string, EventHandler<DialogClickEventArgs>>>();
            public Builder(Context context) { this.context = context; }
            public Builder SetTitle(string t) { title = t; return this; }
            public Builder SetMessage(string m) { message = m; return this; }
            public Builder SetCustomTitle(View v) { customTitle = v; return this; }
            public Builder SetCancelable(bool c) { cancelable = c; return this; }
            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> h) { buttons[which] = Tuple.Create(text, h); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-3, text, handler);
            public AlertDialog Create()
            {
                var d = new AlertDialog(context) { title = title, message = message, customTitle = customTitle, cancelable = cancelable };
                foreach (var b in buttons) d.buttons[b.Key] = b.Value;
                return d;
            }
            public AlertDialog Show() { var d = Create(); d.Show(); return d; }
        }
    }

    public class Notification : Java.Lang.Object
    {
        internal string title, text;
        internal PendingIntent contentIntent;
        internal bool autoCancel;
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        internal Intent intent;
        internal int requestCode;
        internal bool broadcast;
        static readonly Dictionary<string, PendingIntent> made = new Dictionary<string, PendingIntent>();
        internal static void Reset() { lock (made) made.Clear(); }
        /// <summary>
        /// Matching looks only at receiver or activity, request code and component or action, so
        /// two intents that differ only in data share one PendingIntent here, while Android's
        /// matching also compares data, type and categories.
        /// </summary>
        internal string Key => (broadcast ? "receiver " : "activity ") + requestCode + " " + (intent.Component?.Name ?? intent.Action);

        static PendingIntent Get(bool broadcast, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            var p = new PendingIntent { intent = intent, requestCode = requestCode, broadcast = broadcast };
            lock (made)
            {
                made.TryGetValue(p.Key, out var old);
                if (flags.HasFlag(PendingIntentFlags.NoCreate)) return old;
                if (old != null && flags.HasFlag(PendingIntentFlags.CancelCurrent)) { old.Cancel(); old = null; }
                if (old != null && flags.HasFlag(PendingIntentFlags.UpdateCurrent)) old.intent = intent;
                return old ?? (made[p.Key] = p);
            }
        }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(false, requestCode, intent, flags);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(true, requestCode, intent, flags);
        public void Cancel() { lock (made) made.Remove(Key); Device.CancelAlarm(this); }
        internal void Send() { if (broadcast) Device.Broadcast(intent); else Device.Launch(intent, null); }
    }

    public class AlarmManager : Java.Lang.Object
    {
        public const long IntervalFifteenMinutes = 900000, IntervalHalfHour = 1800000, IntervalHour = 3600000, IntervalHalfDay = 43200000, IntervalDay = 86400000;
        /// <summary>
        /// The alarm type is ignored and the trigger time is stored as given, so an ElapsedRealtime
        /// time is treated like wall-clock milliseconds; the alarm never fires by itself, only when
        /// Device.Alarm sends it.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) => Device.SetAlarm(operation, triggerAtMillis, 0);
        public void SetExact(AlarmType type, long triggerAtMillis, PendingIntent operation) => Device.SetAlarm(operation, triggerAtMillis, 0);
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Device.SetAlarm(operation, triggerAtMillis, intervalMillis);
        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) => Device.SetAlarm(operation, triggerAtMillis, intervalMillis);
        public void Cancel(PendingIntent operation) => Device.CancelAlarm(operation);
    }
}
