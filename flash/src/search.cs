/*
 * Lets the user search store packages by text and shows the matches in a grid whose column count
 * depends on orientation and smallest screen width. A submitted query is checked for blank text
 * and connectivity, then sent through the WebService with the search box disabled and a progress
 * bar shown. Ws_searchAQueryCompleted restores both controls and then either fills the grid or
 * explains, through a reusable alert, why nothing changed. Tab buttons switch to sibling store
 * screens without animation by way of the static utility.mainContext flag, drawer choices are
 * launched after the drawer closes, and OnDestroy detaches the handlers attached in OnCreate.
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
    /// Handling these configuration changes in-process keeps the activity and its current search
    /// results across rotation; OnConfigurationChanged rebuilds only the layout manager.
    /// </summary>
    [Activity(Label = "فروشگاه", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    public class search : AppCompatActivity
    {
        #region properties
        DrawerLayout drawerLayout;
        Android.Support.V7.Widget.Toolbar toolbar;
        NavigationView navigationView;
        ActionBarDrawerToggle drawerToggle;
        Intent toNavigators, goToOtherPlace;
        Android.Graphics.Point point = new Android.Graphics.Point();
        /// <summary>
        /// A single builder serves every message on this screen; each Show makes a new dialog from
        /// the builder's latest message and button.
        /// </summary>
        Android.App.AlertDialog.Builder alert;
        LinearLayout homeBTN, catBTN, myYaadPackBTN;
        ProgressBar progbar;
        RecyclerView.LayoutManager manager;
        RecyclerView recycle;
        /// <summary>
        /// Kept as a field so the same instance delivers responses to the handler attached in
        /// OnCreate and can be detached from in OnDestroy.
        /// </summary>
        WebService ws;
        Android.Widget.SearchView searchView;
        #endregion
        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);
            int smallestWidthDp = this.Resources.Configuration.SmallestScreenWidthDp;
            // Captured before the managers are swapped so the view can return to the first fully
            // visible item; the cast works because GridLayoutManager extends LinearLayoutManager.
            int scrollPosition = ((LinearLayoutManager)recycle.GetLayoutManager()).FindFirstCompletelyVisibleItemPosition();
            // Portrait uses 1 column unless the smallest width exceeds 720dp, which gives 2;
            // landscape uses 2, or 3 above 720dp. A 411dp phone gets 1 or 2 columns and a 768dp
            // tablet 2 or 3, while at exactly 720dp the smaller count applies.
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
            // The span count is passed to the constructor, so a new manager replaces the old one
            // while the adapter and its results are kept.
            manager = new GridLayoutManager(this, spanRequested);
            recycle.SetLayoutManager(manager);
            recycle.ScrollToPosition(scrollPosition);
        }
        protected override void AttachBaseContext(Context @base)
        {
            // Wrapping the base context before inflation lets Calligraphy apply its fonts to this
            // activity's views.
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.search);

            #region instantiate
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.search_drawerlayout);
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            navigationView = FindViewById<NavigationView>(Resource.Id.search_drawer);
            var header = navigationView.GetHeaderView(0);
            var nameHeader = header.FindViewById<TextView>(Resource.Id.header_name);
            // Greets the saved user name, or a default word when none is stored.
            nameHeader.Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر") + " عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;
            // Adding the toggle as a drawer listener lets it track the drawer's movement, and
            // SyncState makes its icon match the drawer's present state.
            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.OpenMenu, Resource.String.CloseMenu);
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed; ;
            drawerLayout.AddDrawerListener(drawerToggle);
            drawerToggle.SyncState();
            searchView = FindViewById<Android.Widget.SearchView>(Resource.Id.searchView);
            homeBTN = FindViewById<LinearLayout>(Resource.Id.shophometab);
            catBTN = FindViewById<LinearLayout>(Resource.Id.shopcategabtab);
            myYaadPackBTN = FindViewById<LinearLayout>(Resource.Id.shopMyYaadBtn);
            progbar = FindViewById<ProgressBar>(Resource.Id.search_progbar);
            recycle = FindViewById<RecyclerView>(Resource.Id.catPackList);
            alert = new Android.App.AlertDialog.Builder(this);
            ws = new WebService();
            // Must match the rule in OnConfigurationChanged; otherwise a fresh start and a
            // rotation would choose different column counts.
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
            // No adapter is set here, so the grid starts empty until the first search that returns
            // results.
            recycle.SetLayoutManager(manager);
            #endregion

            #region eventhandler
            searchView.QueryTextSubmit += SearchView_QueryTextSubmit;
            ws.searchAQueryCompleted += Ws_searchAQueryCompleted;
            homeBTN.Click += HomeBTN_Click;
            catBTN.Click += CatBTN_Click;
            myYaadPackBTN.Click += MyYaadPackBTN_Click;
            #endregion
        }
        /// <summary>
        /// Each tab handler sets mainContext before starting its target so that this activity's
        /// OnPause and the target's OnResume both cancel the transition; ClearTop closes activities
        /// above an existing instance of the target.
        /// </summary>
        private void MyYaadPackBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(myYaadPacks));
            goToOtherPlace.AddFlags(ActivityFlags.ClearTop);
            flash.bll.utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }
        private void CatBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(shop));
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
        private void Ws_searchAQueryCompleted(object sender, searchAQueryCompletedEventArgs e)
        {
            // Skips a response that arrives after Finish, so no view change or dialog is attempted
            // on a closing screen.
            if (IsFinishing) return;
            // The box is re-enabled and the progress bar hidden before any branch, so every
            // outcome (results, empty, null or error) leaves the screen usable again.
            searchView.Enabled = true;
            progbar.Visibility = ViewStates.Gone;
            if (e.Error ==null)
            {
                // A null result without an error gets a generic error message, and an empty array
                // gets the no-results message. In both cases any previous adapter stays, so
                // earlier results remain on screen.
                if (e.Result != null)
                {
                    if (e.Result.Length > 0)
                    {
                        // Each successful search builds a new adapter that replaces the old one;
                        // the click handler indexes e.Result, whose order matches the list handed
                        // to the adapter.
                        var adapter = new recyclerAdapterForShopItems(this, e.Result.ToList());
                        adapter.ItemClick += (object sender2, int position) =>
                        {
                            Intent goToPackDetail = new Intent(this, typeof(packdetail));
                            // putPackDetailExtras fills the intent from the tapped item and
                            // returns it to be started.
                            StartActivity(androidUtility.putPackDetailExtras(goToPackDetail, e.Result[position]));
                        };
                        recycle.SetAdapter(adapter);
                    }
                    else
                    {
                        alert.SetMessage("جستجو نتیجه ای نداشت");
                        alert.SetPositiveButton("باشه", (x, v) => { });
                        alert.Show();
                    }

                }
                else
                {
                    alert.SetMessage("خطا");
                    alert.SetPositiveButton("باشه", (x, v) => { });
                    alert.Show();
                }
            }
            else
            {
                alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (x, v) => { });
                alert.Show();
            }
        }
        private void SearchView_QueryTextSubmit(object sender, Android.Widget.SearchView.QueryTextSubmitEventArgs e)
        {
            searchView.ClearFocus();
            // Blank or whitespace-only text, for example three spaces, is rejected before
            // connectivity is checked.
            if (!String.IsNullOrWhiteSpace(e.Query))
            {
                if (bll.utility.isOnline(this))
                {
                    try
                    {
                        // The box is disabled and progress shown before the call, while the
                        // request is pending; the completion handler undoes both.
                        searchView.Enabled = false;
                        progbar.Visibility = ViewStates.Visible;
                        ws.searchAQueryAsync("YOUR_API_KEY", e.Query);
                    }
                    catch
                    {
                        // Reached only when starting the request throws; the box and progress bar
                        // are restored here because the completion handler, which normally
                        // restores them, is not the path taken.
                        alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                        alert.SetPositiveButton("باشه", (x, v) => { });
                        alert.Show();
                        searchView.Enabled = true;
                        progbar.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // When offline, nothing is sent and the box was never disabled, so only the
                    // alert is needed.
                    alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                    alert.SetPositiveButton("باشه", (x, v) => { });
                    alert.Show();
                }
            }
            else
            {
                alert.SetMessage("عبارت جستجو خالی است");
                alert.SetPositiveButton("باشه", (x, v) => { });
                alert.Show();
            }
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Detaching removes the links from the WebService and the views to this instance, so a
            // search response arriving later does not call Ws_searchAQueryCompleted for this
            // destroyed activity.
            searchView.QueryTextSubmit -= SearchView_QueryTextSubmit;
            ws.searchAQueryCompleted -= Ws_searchAQueryCompleted;
            homeBTN.Click -= HomeBTN_Click;
            catBTN.Click -= CatBTN_Click;
            myYaadPackBTN.Click -= MyYaadPackBTN_Click;
        }
        private void DrawerLayout_DrawerClosed(object sender, DrawerClosedEventArgs e)
        {
            // toNavigators stays null when the chosen item matches no case, for example the shop entry this
            // screen already shows, so closing the drawer then navigates nowhere.
            if (toNavigators != null)
            {
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.abc_fade_in, Resource.Animation.abc_fade_out);
            }
            toNavigators = null;
        }
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Cleared before the switch so that an earlier choice cannot carry over to this
            // selection.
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
            // Closing the drawer raises DrawerClosed, which performs the launch stored above.
            drawerLayout.CloseDrawers();
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Highlights the shop entry again each time this screen resumes.
            navigationView.SetCheckedItem(Resource.Id.nav_shop);
            // True only when a tab button opened this screen: the transition is cancelled and the
            // flag is reset so later navigation animates.
            if (flash.bll.utility.mainContext)
            {
                OverridePendingTransition(0, 0);
                flash.bll.utility.mainContext = false;
            }
        }
        protected override void OnPause()
        {
            base.OnPause();
            // Still true while leaving through a tab button, so the exit transition is cancelled
            // too; the incoming screen's OnResume resets the flag.
            if (flash.bll.utility.mainContext)
            {
                OverridePendingTransition(0, 0);
            }
        }
    }
}
