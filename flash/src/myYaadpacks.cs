/*
 * Shows the packages the user owns, fetched from the web service, in a grid whose column count
 * follows orientation and smallest screen width. OnCreate wires the views and, when online, starts
 * the asynchronous owned-packages request. The completion handler either fills the grid, with each
 * item opening a package detail screen, or shows an alert whose button closes the activity. The
 * tab buttons and the lifecycle methods share the static utility.mainContext flag so that
 * switching between sibling store screens runs without transition animations. A drawer choice is
 * stored in toNavigators and launched only after the drawer has finished closing.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Preferences;
using Android.Net;
using static Android.Support.V7.Widget.RecyclerView;
using System.Linq;
using Android.Support.V7.Widget;
using flash.yadservice;
using flash.bll;
using Com.OneSignal;
using Com.OneSignal.Abstractions;
using SQLite;
using Android.Provider;
using Android.Support.V4.App;
using static Android.Provider.Settings;
using Calligraphy;
using Android.Support.Design.Widget;
using static Android.Support.V4.Widget.DrawerLayout;
using System.Net.Configuration;
using Xamarin.InAppBilling;
using System.Security.Cryptography;

namespace flash
{
    /// <summary>
    /// Because the activity handles orientation, screen size and keyboard changes itself, it is not
    /// recreated on rotation, so the loaded list survives and OnConfigurationChanged has to rebuild
    /// the grid.
    /// </summary>
    [Activity(Label = "فروشگاه", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class myYaadPacks : AppCompatActivity
    {
        /// <summary>
        /// Intent picked from the drawer, held until DrawerLayout_DrawerClosed starts it; null
        /// means there is nothing to open.
        /// </summary>
        Intent toNavigators;
        DrawerLayout drawerLayout;
        NavigationView navigationView;
        Android.Support.V7.Widget.Toolbar toolbar;
        ActionBarDrawerToggle drawerToggle;
        Android.Support.V7.Widget.RecyclerView.LayoutManager manager;
        Android.Support.V7.Widget.RecyclerView recycle;
        ISharedPreferences prefs;
        Android.Widget.ProgressBar progbar;
        /// <summary>
        /// One builder is reused for every error dialog; each Show creates a dialog from the
        /// message, button and title most recently set on it.
        /// </summary>
        Android.App.AlertDialog.Builder noNetwork;
        Android.Widget.LinearLayout homeBTN, catBTN, searchBTN;
        Intent goToOtherPlace;
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            int smallestWidthDp = this.Resources.Configuration.SmallestScreenWidthDp;
            // Read before the layout manager is replaced so the first fully visible row can be
            // restored afterwards; GridLayoutManager derives from LinearLayoutManager, so the cast
            // holds for the manager set in OnCreate.
            int scrollPosition = ((LinearLayoutManager)recycle.GetLayoutManager()).FindFirstCompletelyVisibleItemPosition();
            // Column rule: portrait gets 1, or 2 when the smallest width exceeds 720dp; landscape
            // gets 2, or 3 above 720dp. A 600dp phone gives 1 upright and 2 sideways, an 800dp
            // tablet 2 and 3, and exactly 720dp counts as the smaller class. Any other orientation
            // value keeps 1.
            int spanRequested = 1;
            if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait)
            {
                if (smallestWidthDp > 720)
                    spanRequested = 2;
            }
            else if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                spanRequested = 2;
                if (smallestWidthDp > 720)
                    spanRequested = 3;
            }
            // The span count is set in the constructor, so a new manager replaces the old one; the
            // adapter and its data stay in place, so nothing is fetched again.
            manager = new GridLayoutManager(this, spanRequested);
            recycle.SetLayoutManager(manager);
            recycle.ScrollToPosition(scrollPosition);
        }
        protected override void AttachBaseContext(Context @base)
        {
            // Wrapping the base context before any layout is inflated lets Calligraphy apply its
            // fonts to the views this activity creates.
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.myYaadpack);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.myyaadpack_drawerlayout);
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            navigationView = FindViewById<NavigationView>(Resource.Id.myyaadpack_drawer);
            var header = navigationView.GetHeaderView(0);
            var nameHeader = header.FindViewById<TextView>(Resource.Id.header_name);
            // Greets the stored user name, falling back to a default word when no name has been
            // saved.
            nameHeader.Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر") + " عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
            // The toggle has to be added as a drawer listener to follow the drawer's movement, and
            // SyncState aligns its icon with whether the drawer is currently open or closed.
            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.OpenMenu, Resource.String.CloseMenu);
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed; ;
            drawerLayout.AddDrawerListener(drawerToggle);
            drawerToggle.SyncState();
            prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            noNetwork = new Android.App.AlertDialog.Builder(this);
            homeBTN = FindViewById<Android.Widget.LinearLayout>(Resource.Id.shophometab);
            catBTN = FindViewById<Android.Widget.LinearLayout>(Resource.Id.shopcategabtab);
            searchBTN = FindViewById<Android.Widget.LinearLayout>(Resource.Id.shopsearchtab);
            recycle = FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.myyaadpacklist);
            homeBTN.Click += HomeBTN_Click;
            searchBTN.Click += SearchBTN_Click;
            catBTN.Click += CatBTN_Click;
            // This is the same column rule as in OnConfigurationChanged; both copies must change
            // together, or a fresh start and a rotation would pick different column counts.
            int smallestWidthDp = this.Resources.Configuration.SmallestScreenWidthDp;
            int spanRequested = 1;
            if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Portrait)
            {
                if (smallestWidthDp > 720)
                    spanRequested = 2;
            }
            else if (this.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                spanRequested = 2;
                if (smallestWidthDp > 720)
                    spanRequested = 3;
            }
            manager = new GridLayoutManager(this, spanRequested);
            recycle.SetLayoutManager(manager);
            progbar = FindViewById<Android.Widget.ProgressBar>(Resource.Id.myyaadpackprogbar);
            WebService ws = new WebService();

            // When offline, no request is sent, the progress bar is hidden and the alert's only
            // button closes this screen.
            if (bll.utility.isOnline(this))
            {
                // The request carries the stored session id (0 if absent), the device id from
                // utility and the stored system token ("0" if absent); the result arrives through
                // getOwnedPackagesCompleted.
                ws.getOwnedPackagesAsync("YOUR_API_KEY", (prefs.GetInt("com.telronia.welvivik.sessionid", 0)), bll.utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", "0"));
            }
            else
            {
                noNetwork.SetMessage("اتصال به فروشگاه مقدور نیست. لطفا دسترسی خود را به اینترنت بررسی کنید");
                noNetwork.SetPositiveButton("باشه", (e, p) => { this.Finish(); });
                LayoutInflater inflater = this.LayoutInflater;
                noNetwork.SetCustomTitle(inflater.Inflate(Resource.Layout.customizedTitlebydic, null));
                progbar.Visibility = ViewStates.Gone;
                noNetwork.Show();
            }
            ws.getOwnedPackagesCompleted += Wb_getOwnedPackagesCompleted;
        }
        /// <summary>
        /// Each tab handler sets the shared mainContext flag before starting its target, so this
        /// activity's OnPause and the target's OnResume both cancel the transition. ClearTop closes
        /// any activities stacked above an existing instance of the target.
        /// </summary>
        private void CatBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(shop));
            goToOtherPlace.AddFlags(ActivityFlags.ClearTop);
            flash.bll.utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }
        private void SearchBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(search));
            goToOtherPlace.AddFlags(ActivityFlags.ClearTop);
            flash.bll.utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }
        private void HomeBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(shopHome));
            goToOtherPlace.AddFlags(ActivityFlags.ClearTop);
            flash.bll.utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }
        private void Wb_getOwnedPackagesCompleted(object sender, getOwnedPackagesCompletedEventArgs e)
        {
            // A response can arrive after Finish was called, for example after the offline alert
            // was confirmed; in that case no view is updated and no dialog is shown.
            if (IsFinishing) return;
            if (e.Error == null)
            {
                // The adapter receives a list copy of the array, while the click handler below
                // indexes e.Result directly; both keep the same order, so a position refers to the
                // same package in each.
                var adapter = new recyclerAdapterForMyYaadPacks(e.Result.ToList());
                recycle.SetAdapter(adapter);
                progbar.Visibility = ViewStates.Gone;
                adapter.ItemClick += (object sender2, int position) =>
                {
                    Intent packDetail = new Intent(this, typeof(packdetail));
                    packDetail.PutExtra("packId", e.Result[position].id);
                    packDetail.PutExtra("sampleCount", e.Result[position].sampleCount);
                    packDetail.PutExtra("packtitle", e.Result[position].Title);
                    packDetail.PutExtra("packcorp", e.Result[position].corpName);
                    packDetail.PutExtra("packDes", e.Result[position].Description);
                    packDetail.PutExtra("packprice", e.Result[position].price);
                    StartActivity(packDetail);
                };
            }
            else
            {
                // Every failed call is treated as a connection problem, and as in OnCreate,
                // confirming the alert closes the activity.
                noNetwork.SetMessage("اتصال به فروشگاه مقدور نیست. لطفاً دسترسی خود را به اینترنت بررسی کنید");
                noNetwork.SetPositiveButton("باشه", (y, p) => { this.Finish(); });
                LayoutInflater inflater = this.LayoutInflater;
                noNetwork.SetCustomTitle(inflater.Inflate(Resource.Layout.customizedTitlebydic, null));
                progbar.Visibility = ViewStates.Gone;
                noNetwork.Show();
            }
        }
        private void DrawerLayout_DrawerClosed(object sender, DrawerClosedEventArgs e)
        {
            // Launching here rather than in the selection handler waits for the close animation to
            // finish; resetting the field afterwards stops a later close from reopening the same
            // screen.
            if (toNavigators != null)
            {
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
            }
            toNavigators = null;
        }
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Reset first so that an item with no case, such as the shop entry this screen belongs
            // to, leaves nothing to launch.
            toNavigators = null;
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.nav_home:
                    toNavigators = new Intent(this, typeof(MainActivity));
                    OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
                    break;
                case Resource.Id.nav_userinfo:
                    toNavigators = new Intent(this, typeof(AccountInfo));
                    OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
                    break;
                case Resource.Id.nav_studylist:

                    toNavigators = new Intent(this, typeof(StudyList));
                    OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);

                    break;
                case Resource.Id.nav_library:

                    toNavigators = new Intent(this, typeof(library));
                    OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
                    break;
                case Resource.Id.nav_help:
                    toNavigators = new Intent(this, typeof(Raahnamaa));
                    OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
                    break;
                case Resource.Id.nav_about:
                    toNavigators = new Intent(this, typeof(ContactUs));
                    OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
                    break;
            }
            drawerLayout.CloseDrawers();
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Re-checks the shop entry each time the activity resumes, so returning here
            // highlights it again.
            navigationView.SetCheckedItem(Resource.Id.nav_shop);
            // This is true only when a tab button started this activity: the transition is
            // cancelled and the flag is cleared so that later navigation animates normally.
            if (flash.bll.utility.mainContext)
            {
                OverridePendingTransition(0, 0);
                flash.bll.utility.mainContext = false;
            }
        }
        protected override void OnPause()
        {
            base.OnPause();
            // The flag is still true while leaving through a tab button, so the outgoing
            // transition is cancelled too; it is not cleared here because the incoming activity's
            // OnResume clears it.
            if (flash.bll.utility.mainContext)
            {
                OverridePendingTransition(0, 0);
            }
        }
    }
}
