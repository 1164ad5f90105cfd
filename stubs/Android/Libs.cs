// Stand-in for the other libraries the app calls: Calligraphy, OneSignal, the floating action button and the in-app billing component.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Host;

namespace Calligraphy
{
    /// <summary>Passes the context through (fonts are not drawn here).</summary>
    public class CalligraphyContextWrapper : ContextWrapper
    {
        public CalligraphyContextWrapper(Context @base) : base(@base) { }
        public CalligraphyContextWrapper(Context @base, int attributeId) : base(@base) { }
    }
}

namespace Com.OneSignal.Abstractions
{
    public interface IOneSignal
    {
        OneSignalBuilder StartInit(string appId);
        void SendTag(string key, string value);
        void SendTags(IDictionary<string, string> tags);
        void DeleteTag(string key);
    }
    public class OneSignalBuilder
    {
        readonly string appId;
        internal OneSignalBuilder(string appId) { this.appId = appId; }
        public void EndInit() => Device.PushAppId = appId;
    }
}

namespace Com.OneSignal
{
    using Com.OneSignal.Abstractions;
    /// <summary>Records the init and the tags (Device.PushAppId, Device.PushTags).</summary>
    public static class OneSignal
    {
        public static IOneSignal Current { get; } = new Recorder();
        class Recorder : IOneSignal
        {
            public OneSignalBuilder StartInit(string appId) => new OneSignalBuilder(appId);
            public void SendTag(string key, string value) { lock (Device.PushTags) Device.PushTags[key] = value; }
            public void SendTags(IDictionary<string, string> tags) { foreach (var t in tags) SendTag(t.Key, t.Value); }
            public void DeleteTag(string key) { lock (Device.PushTags) Device.PushTags.Remove(key); }
        }
    }
}

namespace com.refractored.fab
{
    public class FloatingActionButton : Android.Widget.ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public void AttachToListView(Android.Widget.ListView listView) { }
        public void AttachToRecyclerView(Android.Support.V7.Widget.RecyclerView recyclerView) { }
    }
}

namespace Xamarin.InAppBilling
{
    public static class ItemType { public const string Product = "inapp", Subscription = "subs"; }
    public static class PurchaseState { public const int Purchased = 0, Canceled = 1, Refunded = 2; }
    public class Purchase
    {
        public string OrderId { get; set; }
        public string ProductId { get; set; }
        public int PurchaseState { get; set; }
        public string PurchaseToken { get; set; }
        public string DeveloperPayload { get; set; }
    }

    public interface IInAppBillingHelper
    {
        void LaunchPurchaseFlow(string sku, string itemType, string payload);
        void HandleActivityResult(int requestCode, Result resultCode, Intent data);
        Task<IList<Purchase>> GetPurchasesAsync(string itemType);
        Task<bool> ConsumePurchaseAsync(Purchase purchase);
    }

    /// <summary>No store here: the purchase flow answers Ok only for a purchase a test put in Device.Purchases, otherwise Canceled.</summary>
    public class InAppBillingServiceConnection : Java.Lang.Object
    {
        readonly Activity activity;
        public InAppBillingServiceConnection(Activity activity, string publicKey) { this.activity = activity; }
        public event EventHandler OnConnected;
        public event EventHandler OnDisconnected;
        public bool Connected { get; private set; }
        public IInAppBillingHelper BillingHelper { get; private set; }
        public void Connect() => Device.Post(() => { Connected = true; BillingHelper = new Helper(activity); OnConnected?.Invoke(this, EventArgs.Empty); }, activity);
        public void Disconnected() { if (!Connected) return; Connected = false; OnDisconnected?.Invoke(this, EventArgs.Empty); }

        class Helper : IInAppBillingHelper
        {
            const int RequestCode = 1001;
            readonly Activity activity;
            public Helper(Activity activity) { this.activity = activity; }
            public void LaunchPurchaseFlow(string sku, string itemType, string payload)
            {
                bool owned;
                lock (Device.Purchases) owned = Device.Purchases.Any(p => p.ProductId == sku);
                Device.Post(() => activity.ActivityResult(RequestCode, owned ? Result.Ok : Result.Canceled, new Intent()), activity);
            }
            public void HandleActivityResult(int requestCode, Result resultCode, Intent data) { }
            public Task<IList<Purchase>> GetPurchasesAsync(string itemType) { lock (Device.Purchases) return Task.FromResult<IList<Purchase>>(Device.Purchases.ToList()); }
            public Task<bool> ConsumePurchaseAsync(Purchase purchase) { lock (Device.Purchases) return Task.FromResult(Device.Purchases.Remove(purchase)); }
        }
    }
}
