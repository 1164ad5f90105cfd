/*
 * Home screen that lists the library's packs and hosts the navigation drawer. OnCreate wires up
 * the toolbar, the drawer toggle, the greeting built from the saved username, and the list's
 * layout manager. OnResume reloads the packs and builds a fresh adapter; tapping a row opens
 * librarydetail with that pack's local Id. A drawer choice only records the target intent in
 * toNavigators and closes the drawers. DrawerClosed then starts that intent and clears the field,
 * so the new screen opens once the drawer animation has ended.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Preferences;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Widget;
using Calligraphy;
using flash.bll;
using flash.Model.Crud;
using flash.Model.Table;

namespace flash
{
    /// <summary>
    /// Home ("my cards"): the library's packs as rows; a tap opens the pack in librarydetail.
    /// </summary>
    [Activity(Label = "کارت های من", LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
    public class MainActivity : AppCompatActivity
    {
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        /// <summary>
        /// The drawer's chosen screen, started once the drawer has closed. Null means stay here.
        /// </summary>
        Intent toNavigators;
        NavigationView navigationView;
        DrawerLayout drawerLayout;
        RecyclerView recycle;
        PackCrud pc = new PackCrud();
        List<Pack> packs;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.mainactivity_layout);

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            navigationView = FindViewById<NavigationView>(Resource.Id.navView);
            // When no username is stored, the default name is used in the greeting.
            navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.userFullName).Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString(utility.SharedPreferences.username, "کاربر") + @" عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

            var toggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.openDrawer, Resource.String.closeDrawer);
            drawerLayout.AddDrawerListener(toggle);
            // SyncState makes the toolbar's drawer icon match whether the drawer is currently
            // open.
            toggle.SyncState();
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;

            recycle = FindViewById<RecyclerView>(Resource.Id.mainPackList);
            recycle.SetLayoutManager(new LinearLayoutManager(this));
        }

        /// <summary>
        /// Reloads the packs on every return, so packs downloaded or deleted elsewhere show.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            // Re-checks "my cards" on each return, since another drawer item may have been left
            // checked.
            navigationView.SetCheckedItem(Resource.Id.nav_menu_myCard);
            packs = pc.getAll();
            var adapter = new recyclerAdapterForMainActivity(packs);
            // The handler reads the packs field by position. OnResume replaces the field and the
            // adapter together, so positions always match the list on screen.
            adapter.ItemClick += (object sender, int position) =>
            {
                var goToLibraryDetail = new Intent(this, typeof(librarydetail));
                goToLibraryDetail.PutExtra("id", packs[position].Id);
                StartActivity(goToLibraryDetail);
            };
            recycle.SetAdapter(adapter);
        }

        void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (toNavigators != null)
            {
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
            }
            // Cleared after use, so closing the drawer later without a choice starts nothing.
            toNavigators = null;
        }

        void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Reset first, so choosing "my cards" or an unlisted id leaves it null and closing the
            // drawer just stays on this screen.
            toNavigators = null;
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.nav_menu_myCard:
                    break;
                case Resource.Id.nav_menu_account:
                    toNavigators = new Intent(this, typeof(AccountInfo));
                    break;
                case Resource.Id.nav_menu_study:
                    toNavigators = new Intent(this, typeof(StudyList));
                    break;
                case Resource.Id.nav_menu_bank:
                    toNavigators = new Intent(this, typeof(library));
                    break;
                case Resource.Id.nav_menu_shop:
                    toNavigators = new Intent(this, typeof(shopHome));
                    break;
                case Resource.Id.nav_menu_help:
                    toNavigators = new Intent(this, typeof(Raahnamaa));
                    break;
                case Resource.Id.nav_menu_support:
                    toNavigators = new Intent(this, typeof(ContactUs));
                    break;
            }
            drawerLayout.CloseDrawers();
        }
    }
}
