/*
 * Runs the store's home screen: a navigation drawer plus a scrolling column of baskets fetched
 * from the web service. When online, OnCreate starts two service calls, one for the baskets and
 * one for an update check; their completed handlers build the page or show dialogs, and a service
 * error shows a dialog that closes the screen. Banner baskets become tappable images whose
 * pictures arrive later over a separate POST, while other baskets get a header and a horizontal
 * row of packs loaded with await. Fields carry state between callbacks: the chosen drawer target
 * until the drawer closes, and a flag that ends the screen when it resumes after a forced update
 * was accepted.
 */
using System;
using System.Net;
using System.Linq;
using System.Collections.Specialized;

using flash.bll;
using flash.adapters;
using flash.yadservice;
using flash.Model.Table;

using SQLite;
using Calligraphy;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Widget;
using Android.Preferences;
using Android.Content.PM;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Support.Design.Widget;

using Toolbar = Android.Support.V7.Widget.Toolbar;
using AlertDialog = Android.App.AlertDialog;


namespace flash
{
    [Activity(Label = "فروشگاه", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class shopHome : AppCompatActivity
    {
        /// <summary>
        /// Wraps the base context with Calligraphy so views inflated by this screen go through the
        /// library's font handling.
        /// </summary>
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }

        LinearLayout parentLayout;
        DrawerLayout drawerLayout;
        /// <summary>
        /// One proxy serves both startup calls and every pack-row fetch in the baskets handler.
        /// </summary>
        flash.yadservice.WebService wb;
        ProgressBar progbar;
        Toolbar toolbar;
        NavigationView navigationView;
        ActionBarDrawerToggle drawerToggle;
        /// <summary>
        /// Set by a drawer selection and read once the drawer has closed; null means there is
        /// nothing to open.
        /// </summary>
        Intent toNavigators;
        /// <summary>
        /// Filled with the display size in OnCreate and used to size banner images to the screen
        /// width.
        /// </summary>
        Point point = new Point();
        Intent goToOtherPlace;
        /// <summary>
        /// One builder reused by the offline check and both error handlers, each setting the same
        /// message, button and title before Show.
        /// </summary>
        AlertDialog.Builder noNetwork;
        /// <summary>
        /// Overwritten for each banner basket; each banner's callback works from its own event args
        /// and captured ImageView, not from this field.
        /// </summary>
        WebClient wc;
        /// <summary>
        /// Turned false when a forced update is accepted; OnResume then finishes the screen.
        /// </summary>
        bool canStayInShop = true;

        LinearLayout catBTN;
        LinearLayout searchBTN;
        LinearLayout myYaadPackBTN;

        int versionCode;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.shopHome);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.nav_drawerLayout);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            navigationView = FindViewById<NavigationView>(Resource.Id.nv);
            var header = navigationView.GetHeaderView(0);
            // Greets the user by the name saved in default shared preferences, falling back to a
            // fixed default word when none is stored.
            header.FindViewById<TextView>(Resource.Id.nav_drawer_header_textView)
            .Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString(utility.SharedPreferences.username, "کاربر") + " عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
            // The toggle links the toolbar's drawer icon to the drawer; added as a listener it
            // follows drawer movement, and SyncState sets the icon to the drawer's current state.
            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.drawer_open, Resource.String.drawer_close);
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;
            drawerLayout.AddDrawerListener(drawerToggle);
            drawerToggle.SyncState();

            parentLayout = FindViewById<LinearLayout>(Resource.Id.shopHome_parentLayout);
            catBTN = FindViewById<LinearLayout>(Resource.Id.shophome_cat);
            searchBTN = FindViewById<LinearLayout>(Resource.Id.shophome_search);
            myYaadPackBTN = FindViewById<LinearLayout>(Resource.Id.shophome_myyaad);
            progbar = FindViewById<ProgressBar>(Resource.Id.progbar);
            wb = new WebService();
            this.WindowManager.DefaultDisplay.GetSize(point);
            noNetwork = new AlertDialog.Builder(this);
            versionCode = this.PackageManager.GetPackageInfo(this.PackageName, 0).VersionCode;

            // Without a connection neither service call is made; the dialog cannot be cancelled
            // and its only button finishes the screen, so the user cannot stay on an empty shop.
            if (utility.isOnline(this))
            {
                wb.getBasketsAsync(utility.requestToken);
                // Its own state object: the proxy refuses a second call while the baskets call is out.
                wb.checkForUpdateAsync(utility.requestToken, versionCode, new object());
            }
            else
            {
                noNetwork.SetMessage("اتصال به فروشگاه مقدور نیست. لطفا دسترسی خود را به اینترنت بررسی کنید");
                noNetwork.SetPositiveButton("باشه", (object g, DialogClickEventArgs h) =>
                {
                    this.Finish();
                });
                noNetwork.SetCancelable(false);
                LayoutInflater inflater = this.LayoutInflater;
                noNetwork.SetCustomTitle(inflater.Inflate(Resource.Layout.noNetworkTitleLayout, null));
                this.progbar.Visibility = ViewStates.Gone;
                noNetwork.Show();
            }

            // Attached on both paths; offline, no call was started for these events to report.
            wb.getBasketsCompleted += Wb_getBasketsCompleted;
            catBTN.Click += CatBTN_Click;
            searchBTN.Click += SearchBTN_Click;
            myYaadPackBTN.Click += MyYaadPackBTN_Click;
            wb.checkForUpdateCompleted += Wb_checkForUpdateCompleted;
        }

        /// <summary>
        /// IsFinishing stops a dialog from being built on a screen already closing. A forced update
        /// gets a dialog that cannot be cancelled, offering only the download link or leaving the
        /// shop; a merely needed update gets a dismissable dialog whose negative button does
        /// nothing. With neither flag set, nothing is shown.
        /// </summary>
        private void Wb_checkForUpdateCompleted(object sender, checkForUpdateCompletedEventArgs e)
        {
            if (IsFinishing) return;
            if (e.Error == null)
            {
                if (e.Result.force)
                {
                    AlertDialog.Builder updateDialog = new AlertDialog.Builder(this);
                    updateDialog.SetMessage(e.Result.message);
                    updateDialog.SetPositiveButton("بروز رسانی", (object g, DialogClickEventArgs h) =>
                    {
                        // Hands the download URL from the service to whichever app handles
                        // ActionView for it.
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetData(Android.Net.Uri.Parse(e.Result.urlToDownload));
                        // Set before leaving, so when the user comes back OnResume ends the shop
                        // instead of letting them continue past the forced update.
                        canStayInShop = false;
                        StartActivity(intent);
                    });
                    updateDialog.SetNegativeButton("بستن فروشگاه", (object cc, DialogClickEventArgs h) =>
                    {
                        this.Finish();
                    });
                    updateDialog.SetCancelable(false);
                    updateDialog.Show();
                }
                else if (e.Result.need)
                {
                    AlertDialog.Builder updateDialog = new AlertDialog.Builder(this);
                    updateDialog.SetMessage(e.Result.message);
                    updateDialog.SetPositiveButton("بروز رسانی", (object g, DialogClickEventArgs h) =>
                    {
                        Intent intent = new Intent(Intent.ActionView);
                        intent.SetData(Android.Net.Uri.Parse(e.Result.urlToDownload));
                        // Unlike the forced case, canStayInShop stays true here, so the user can
                        // return to the shop afterwards.
                        StartActivity(intent);
                    });
                    updateDialog.SetNegativeButton("خیر", (object dd, DialogClickEventArgs h) =>
                    {
                        return;
                    });
                    updateDialog.Show();
                }
            }
            else
            {
                // Any error from the update check ends in the same dialog, which finishes the
                // screen.
                noNetwork.SetMessage("اتصال به فروشگاه مقدور نیست. لطفا دسترسی خود را به اینترنت بررسی کنید");
                noNetwork.SetPositiveButton("باشه", (object g, DialogClickEventArgs h) =>
                {
                    this.Finish();
                });
                LayoutInflater inflater = this.LayoutInflater;
                noNetwork.SetCancelable(false);
                noNetwork.SetCustomTitle(inflater.Inflate(Resource.Layout.noNetworkTitleLayout, null));
                this.progbar.Visibility = ViewStates.Gone;
                noNetwork.Show();
            }
        }

        /// <summary>
        /// The three shortcut buttons share one pattern: ReorderToFront brings an existing instance
        /// of the target forward instead of creating another, utility.mainContext is raised so this
        /// screen's OnPause skips its animation, and OverridePendingTransition(0, 0) right after
        /// StartActivity turns the switch animation off.
        /// </summary>
        private void MyYaadPackBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(myYaadPacks));
            goToOtherPlace.AddFlags(ActivityFlags.ReorderToFront);
            utility.mainContext = true;
            StartActivity(goToOtherPlace);
            this.OverridePendingTransition(0, 0);
        }

        private void SearchBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(search));
            goToOtherPlace.AddFlags(ActivityFlags.ReorderToFront);
            utility.mainContext = true;
            StartActivity(goToOtherPlace);
            this.OverridePendingTransition(0, 0);
        }

        private void CatBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(shop));
            goToOtherPlace.AddFlags(ActivityFlags.ReorderToFront);
            utility.mainContext = true;
            StartActivity(goToOtherPlace);
            this.OverridePendingTransition(0, 0);
        }

        /// <summary>
        /// Builds the page from the basket list in the order the service returned it. Because the
        /// loop awaits each non-banner basket's packs before moving on, views are appended in
        /// basket order, while banner pictures fill in later inside ImageViews already placed.
        /// </summary>
        private async void Wb_getBasketsCompleted(object sender, getBasketsCompletedEventArgs e)
        {
            // Stops views being added to a screen that is already closing, for instance after a
            // dialog button finished it.
            if (IsFinishing) return;
            if (e.Error == null)
            {
                foreach (var item in e.Result)
                {
                    if (item.showAsBanner)
                    {
                        // Each banner gets its own WebClient, so several banner downloads can run
                        // at once.
                        wc = new WebClient();
                        ImageView banner = new ImageView(this);
                        // The POST form names the basket and carries the request token; land tells
                        // whether the screen is in landscape, as bool.ToString gives True or
                        // False.
                        var form = new NameValueCollection();
                        form["requesttoken"] = utility.requestToken;
                        form["basketId"] = item.id.ToString();
                        banner.LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent) { BottomMargin = (int)Resources.GetDimension(Resource.Dimension.threeDp) };
                        if (Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait)
                            form["land"] = false.ToString();
                        else
                            form["land"] = true.ToString();
                        wc.UploadValuesAsync(new Uri(WebService.BaseUrl + "/service/getbannerpic/"), form);
                        wc.UploadValuesCompleted += (sender3, e3) =>
                       {
                           // A failed download leaves the banner empty but still clickable.
                           if (e3.Error != null)
                               return;
                           Bitmap bmp = BitmapFactory.DecodeByteArray(e3.Result, 0, e3.Result.Length);
                           // Width is the screen width minus 50 px and height keeps the bitmap's
                           // ratio: on a 1080 px wide screen a 600 x 200 image becomes 1030 x 343
                           // (200 * 1030 / 600 = 343.3, truncated). The source bitmap is recycled
                           // once the scaled copy exists.
                           banner.SetImageBitmap(Bitmap.CreateScaledBitmap(bmp, point.X - 50, (int)(bmp.Height * (((float)point.X - 50) / bmp.Width)), false));
                           bmp.Recycle();
                           bmp.Dispose();
                       };
                        // The foreach variable is new on each pass, so every banner and header
                        // click opens its own basket, passing the title and id that
                        // showBasketPacks reads.
                        banner.Click += (sender4, e4) =>
                        {
                            Intent basketPacks = new Intent(this, typeof(showBasketPacks));
                            basketPacks.PutExtra(utility.IntentExtrasKeys.basketTitle, item.name);
                            basketPacks.PutExtra(utility.IntentExtrasKeys.basketId, item.id);
                            StartActivity(basketPacks);
                        };
                        parentLayout.AddView(banner);
                    }
                    else
                    {
                        // A non-banner basket gets a header with its name and a button that opens
                        // the full basket, followed by a row of its packs.
                        View basketHeader = LayoutInflater.Inflate(Resource.Layout.shopHomeHeader, null);
                        basketHeader.FindViewById<TextView>(Resource.Id.shopHomeHeader_text).Text = item.name;
                        basketHeader.FindViewById<Button>(Resource.Id.shopHomeHeader_moreBTN).Click += (sender2, e2) =>
                        {
                            Intent basketPacks = new Intent(this, typeof(showBasketPacks));
                            basketPacks.PutExtra(utility.IntentExtrasKeys.basketTitle, item.name);
                            basketPacks.PutExtra(utility.IntentExtrasKeys.basketId, item.id);
                            StartActivity(basketPacks);
                        };
                        parentLayout.AddView(basketHeader);

                        RecyclerView packRow = new RecyclerView(this);
                        packRow.LayoutParameters = new RecyclerView.LayoutParams(RecyclerView.LayoutParams.MatchParent, (int)Resources.GetDimension(Resource.Dimension.twoForthFiveDp));
                        packRow.HorizontalScrollBarEnabled = true;
                        packRow.SetLayoutManager(new LinearLayoutManager(this, LinearLayoutManager.Horizontal, false));
                        // The packs for this basket are awaited here, so the row is added only
                        // once they arrive, and the next basket waits until then.
                        packRow.SetAdapter(new flash.adapters.recycleShopHomeAdapter
                          (this,
                            (await asyncWebService.getPacksByBasketIdAsync(wb, utility.requestToken, item.id)).ToList()
                            )
                        );
                        // Hidden once the first pack row is ready; later rows just set it again.
                        this.progbar.Visibility = ViewStates.Gone;
                        parentLayout.AddView(packRow);
                    }
                }
            }
            else
            {
                // A failed basket request ends in the same non-cancelable dialog, which finishes
                // the screen.
                noNetwork.SetMessage("اتصال به فروشگاه مقدور نیست. لطفا دسترسی خود را به اینترنت بررسی کنید");
                noNetwork.SetPositiveButton("باشه", (object g, DialogClickEventArgs h) =>
                {
                    this.Finish();
                });
                LayoutInflater inflater = this.LayoutInflater;
                noNetwork.SetCancelable(false);
                noNetwork.SetCustomTitle(inflater.Inflate(Resource.Layout.noNetworkTitleLayout, null));
                this.progbar.Visibility = ViewStates.Gone;
                noNetwork.Show();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        /// <summary>
        /// Opening the chosen screen waits until the drawer has fully closed; clearing the field
        /// afterwards keeps a later close with no selection from opening it again.
        /// </summary>
        private void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (toNavigators != null)
            {
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
            }
            toNavigators = null;
        }
        /// <summary>
        /// Clears any earlier choice, then picks a target; an item not in the switch, such as the
        /// shop item itself, leaves it null, so the drawer just closes. The launch itself happens
        /// in DrawerLayout_DrawerClosed.
        /// </summary>
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            toNavigators = null;
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.navigationMenu_main:
                    toNavigators = new Intent(this, typeof(MainActivity));
                    this.OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
                    break;
                case Resource.Id.navigationMenu_account:
                    toNavigators = new Intent(this, typeof(AccountInfo));
                    this.OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
                    break;
                case Resource.Id.navigationMenu_myStudyList:
                    toNavigators = new Intent(this, typeof(StudyList));
                    this.OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
                    break;
                case Resource.Id.navigationMenu_shortHelp:
                    toNavigators = new Intent(this, typeof(library));
                    this.OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
                    break;
                case Resource.Id.navigationMenu_help:
                    toNavigators = new Intent(this, typeof(Raahnamaa));
                    this.OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
                    break;
                case Resource.Id.navigationMenu_help2:
                    toNavigators = new Intent(this, typeof(ContactUs));
                    this.OverridePendingTransition(Resource.Animation.enterAnimation, Resource.Animation.exitAnimation);
                    break;
            }
            drawerLayout.CloseDrawers();
        }

        /// <summary>
        /// Finishing here is how an accepted forced update closes the shop once the user returns.
        /// The shop item is checked again each time the screen comes back, and a raised mainContext
        /// flag turns off the entry animation and is then cleared.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (!canStayInShop)
            {
                this.Finish();
            }
            navigationView.SetCheckedItem(Resource.Id.navigationMenu_shop);
            if (utility.mainContext)
            {
                this.OverridePendingTransition(0, 0);
                utility.mainContext = false;
            }
        }

        /// <summary>
        /// While the flag is raised, leaving this screen also runs without animation; only OnResume
        /// lowers it.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            if (utility.mainContext)
            {
                this.OverridePendingTransition(0, 0);
            }
        }
    }
}
