/*
 * Shows a shop pack from its intent extras and drives its purchase through two web service
 * proxies. On start it checks the local library by the pack's global Id. When online, it asks one
 * proxy for the comments and afterwards for the user's owned packs, while sample pictures arrive
 * one after another on the other proxy. The owned list sets canDownload, which picks whether the
 * button downloads or buys; a successful purchase switches it to download and presses the button
 * again. A finished download is written into the local database with the cached icon, and the
 * button is then shown as received and disabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Calligraphy;
using flash.bll;
using flash.adapters;
using flash.Model.Crud;
using flash.Model.viewHolders;
using flash.yadservice;

namespace flash
{
    /// <summary>
    /// A shop pack from the extras androidUtility.putPackDetailExtras puts: details, sample
    /// pictures, comments, and one button that reads received, downloads, or buys with the wallet
    /// balance and then downloads into the library.
    /// </summary>
    [Activity(Label = "جزئیات بسته")]
    public class packdetail : AppCompatActivity
    {
        WebService ws, sampleWs;
        ISharedPreferences prefs;
        Button actionBTN;
        ProgressBar progbar;
        /// <summary>
        /// Shared with sampleAdapter, so adding here and notifying the adapter shows the new
        /// picture.
        /// </summary>
        List<byte[]> samples = new List<byte[]>();
        RecyclerView sampleList;
        /// <summary>
        /// sampleIndex is the index of the next sample picture to request.
        /// </summary>
        int packId, price, sampleIndex;
        /// <summary>
        /// True for a free or owned pack, or after a successful purchase.
        /// </summary>
        bool canDownload;

        /// <summary>
        /// Any menu item, the home arrow included, closes the screen.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.Finish();
            return base.OnOptionsItemSelected(item);
        }

        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.packdetail);
            SetSupportActionBar(FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar));
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.nav_back);

            packId = Intent.GetIntExtra("packId", 0);
            // A missing price reads as 0, so the pack is then treated as free.
            price = Intent.GetIntExtra("packprice", 0);
            SupportActionBar.Title = Intent.GetStringExtra("packtitle");
            FindViewById<TextView>(Resource.Id.packdetail_title).Text = Intent.GetStringExtra("packtitle");
            FindViewById<TextView>(Resource.Id.packdetail_corp).Text = Intent.GetStringExtra("packcorp");
            FindViewById<TextView>(Resource.Id.packdetail_description).Text = Intent.GetStringExtra("packDes");
            // Price 0 shows the free label; 5000 shows "5000" followed by the currency word.
            FindViewById<TextView>(Resource.Id.packdetail_price).Text = price == 0 ? "رایگان" : price + " تومان";
            FindViewById<RatingBar>(Resource.Id.packdetail_rate).Rating = (float)Intent.GetDoubleExtra("rate", 0);
            // myYaadPacks puts only the first six extras, so the rest may be missing.
            if (Intent.HasExtra("edition"))
                FindViewById<TextView>(Resource.Id.packdetail_info).Text = "ویرایش " + Intent.GetIntExtra("edition", 0) + " (" + Intent.GetStringExtra("editionDate") + ")\n"
                    + "دسته: " + Intent.GetStringExtra("category") + "\n"
                    + "تعداد کارت: " + Intent.GetIntExtra("totalCards", 0) + "\n"
                    + "حجم: " + Intent.GetIntExtra("packHajm", 0) + " بایت\n"
                    + "دریافت: " + Intent.GetIntExtra("totalDownload", 0);

            sampleList = FindViewById<RecyclerView>(Resource.Id.packdetail_samples);
            sampleList.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));
            sampleList.SetAdapter(new sampleAdapter(samples));
            actionBTN = FindViewById<Button>(Resource.Id.packdetail_button);
            progbar = FindViewById<ProgressBar>(Resource.Id.packdetail_progbar);
            // The session Id and token from these preferences go with the owned-packs, buy and
            // download calls.
            prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            // The proxy takes one call at a time: calls on ws follow each other, samples come one by one on sampleWs.
            ws = new WebService();
            sampleWs = new WebService();
            ws.getCommentsByPackIdCompleted += Ws_getCommentsByPackIdCompleted;
            sampleWs.getSamplePicCompleted += Ws_getSamplePicCompleted;
            ws.getOwnedPackagesCompleted += Ws_getOwnedPackagesCompleted;
            ws.buyPackageCompleted += Ws_buyPackageCompleted;
            ws.downloadPackageCompleted += Ws_downloadPackageCompleted;
            actionBTN.Click += ActionBTN_Click;

            // The shop Id is matched against the globalId of local packs; a match disables the
            // button before any network call.
            if (new PackCrud().Where(p => p.globalId == packId).FirstOrDefault() != null)
                showReceived();
            if (utility.isOnline(this))
            {
                ws.getCommentsByPackIdAsync(utility.apiKey, packId);
                // Starts the sample chain at index 0 while the comments request is under way.
                nextSample();
            }
            else
                showError("اتصال به فروشگاه مقدور نیست. لطفا دسترسی خود را به اینترنت بررسی کنید");
        }

        /// <summary>
        /// The disabled button is also the mark that later handlers test to skip the ownership
        /// query and its result.
        /// </summary>
        private void showReceived()
        {
            actionBTN.Text = "دریافت شده";
            actionBTN.Enabled = false;
            actionBTN.Visibility = ViewStates.Visible;
            progbar.Visibility = ViewStates.Gone;
        }

        private void showError(string message)
        {
            progbar.Visibility = ViewStates.Gone;
            new Android.App.AlertDialog.Builder(this).SetMessage(message).SetPositiveButton("باشه", (x, v) => { }).Show();
        }

        private void Ws_getCommentsByPackIdCompleted(object sender, getCommentsByPackIdCompletedEventArgs e)
        {
            // Failed comments leave the list empty but do not stop the ownership query.
            if (e.Error == null)
                FindViewById<ListView>(Resource.Id.packdetail_comments).Adapter = new commentAdapter(this, e.Result.ToList());
            // A disabled button means the pack is already received, so no ownership check is
            // needed.
            if (actionBTN.Enabled)
                ws.getOwnedPackagesAsync(utility.apiKey, prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""));
        }

        private void nextSample()
        {
            // Post-increment: with sampleCount 3 the requests use 0, 1 and 2, and the fourth call
            // sends nothing.
            if (sampleIndex < Intent.GetIntExtra("sampleCount", 0))
                sampleWs.getSamplePicAsync(utility.apiKey, packId, sampleIndex++);
        }

        private void Ws_getSamplePicCompleted(object sender, getSamplePicCompletedEventArgs e)
        {
            // A failed or empty picture is skipped, but the chain still asks for the next one.
            if (e.Error == null && e.Result != null && e.Result.Length != 0)
            {
                samples.Add(e.Result);
                sampleList.GetAdapter().NotifyDataSetChanged();
            }
            nextSample();
        }

        /// <summary>
        /// A free pack or one the user owns is downloaded; any other is bought first.
        /// </summary>
        private void Ws_getOwnedPackagesCompleted(object sender, getOwnedPackagesCompletedEventArgs e)
        {
            // The bar is hidden first so it goes away even when the button is already in its
            // received state.
            progbar.Visibility = ViewStates.Gone;
            if (!actionBTN.Enabled)
                return;
            // The Result getter throws on error, so it is read only after the error test, and an
            // error on a paid pack falls to buying. At price 3000, a pack in the owned list gives
            // download and one not in it gives buy.
            canDownload = price == 0 || (e.Error == null && e.Result.Any(p => p.id == packId));
            actionBTN.Text = canDownload ? "دریافت" : "خرید با اعتبار کیف پول";
            actionBTN.Visibility = ViewStates.Visible;
        }

        private void ActionBTN_Click(object sender, EventArgs e)
        {
            // Disabling first blocks a second tap while a request is out; the buy and download
            // failure paths enable it again.
            actionBTN.Enabled = false;
            progbar.Visibility = ViewStates.Visible;
            if (canDownload)
                ws.downloadPackageAsync(utility.apiKey, prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""), packId);
            else
                ws.buyPackageAsync(utility.apiKey, prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""), packId);
        }

        /// <summary>
        /// The server answers "1" for a purchase, else its message (too little balance), shown as it is.
        /// </summary>
        private void Ws_buyPackageCompleted(object sender, buyPackageCompletedEventArgs e)
        {
            if (e.Error == null && e.Result == "1")
            {
                canDownload = true;
                // Re-entering the click handler with canDownload set starts the download under the
                // same session values.
                ActionBTN_Click(actionBTN, EventArgs.Empty);
                return;
            }
            actionBTN.Enabled = true;
            // On a transport error a fixed connection message replaces the server text.
            showError(e.Error == null ? e.Result : "خطا در برقراری ارتباط با سرور");
        }

        private async void Ws_downloadPackageCompleted(object sender, downloadPackageCompletedEventArgs e)
        {
            // A null body counts as a failure, like an error, and lets the user retry.
            if (e.Error != null || e.Result == null)
            {
                actionBTN.Enabled = true;
                showError("دریافت بسته مقدور نیست. لطفا دوباره تلاش کنید");
                return;
            }
            // The icon comes from the shared icon cache and is stored with the pack, together with
            // the title and description from the extras.
            byte[] icon = await packIconCache.getAsync(packId);
            // The downloaded bytes are read through a MemoryStream, and the pack's shop Id is
            // passed with them.
            await new dataImporter().insertPackToDBAsync(new MemoryStream(e.Result), icon, Intent.GetStringExtra("packtitle"), Intent.GetStringExtra("packDes"), packId);
            // The button turns into its received state only after the import finishes.
            showReceived();
            Toast.MakeText(this, "بسته به کتابخانه اضافه شد", ToastLength.Short).Show();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching the handlers keeps replies that arrive after the screen closes from
            // touching its views.
            ws.getCommentsByPackIdCompleted -= Ws_getCommentsByPackIdCompleted;
            sampleWs.getSamplePicCompleted -= Ws_getSamplePicCompleted;
            ws.getOwnedPackagesCompleted -= Ws_getOwnedPackagesCompleted;
            ws.buyPackageCompleted -= Ws_buyPackageCompleted;
            ws.downloadPackageCompleted -= Ws_downloadPackageCompleted;
        }

        /// <summary>
        /// The sample pictures in the order they arrive.
        /// </summary>
        class sampleAdapter : RecyclerView.Adapter
        {
            List<byte[]> items;

            public sampleAdapter(List<byte[]> items)
            {
                this.items = items;
            }

            public override int ItemCount
            {
                get { return items.Count; }
            }

            /// <summary>
            /// Each bind decodes the stored bytes again into a bitmap.
            /// </summary>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                (holder as showSampleViewHolder).image.SetImageBitmap(BitmapFactory.DecodeByteArray(items[position], 0, items[position].Length));
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.packdetailSample, parent, false);
                // Sample pictures react to no click, so the callback does nothing.
                return new showSampleViewHolder(itemView, position => { });
            }
        }
    }
}
