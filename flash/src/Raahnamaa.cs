/*
 * Shows the in-app help page, whose text comes from a string resource holding HTML markup rendered
 * into a TextView. It carries the same drawer navigation as the other screens: a menu choice is
 * stored in toNavigators and launched only from the DrawerClosed handler. The drawer header greets
 * the user by the name kept in default shared preferences. Every options-menu selection pops a
 * toast with the item's title before the base class handles it.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Preferences;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Calligraphy;
using Android.Text;

namespace flash
{
    [Activity(Label = "راهنما", LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]

     public class Raahnamaa : AppCompatActivity
    {

         /// <summary>
         /// Each options-menu selection shows a short toast with the item's formatted title, then
         /// the base class's return value decides whether the event counts as handled.
         /// </summary>
         public override bool OnOptionsItemSelected(IMenuItem item)
         {
             Toast.MakeText(this, "Action selected: " + item.TitleFormatted,
                 ToastLength.Short).Show();

             return base.OnOptionsItemSelected(item);
         }

        /// <summary>
        /// The Calligraphy wrapper must be attached here, before any layout is inflated, for its
        /// font to reach this screen's views.
        /// </summary>
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        /// <summary>
        /// Holds the activity chosen in the drawer until the drawer has finished closing; null
        /// means there is nowhere to go.
        /// </summary>
        Intent toNavigators;
        NavigationView navigationView;

        TextView desTextView;
 
        DrawerLayout drawerLayout;
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.raahnamaa_layout);

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            navigationView = FindViewById<NavigationView>(Resource.Id.navView);
            var headerName = navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.userFullName);
            // A missing stored name falls back to the default word passed to GetString.
            headerName.Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر") + @" عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

            var toggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.openDrawer, Resource.String.closeDrawer);

            drawerLayout.AddDrawerListener(toggle);
            // SyncState makes the toolbar icon match the drawer's current open or closed state
            // after the toggle is registered.
            toggle.SyncState();

            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;

            desTextView = FindViewById<TextView>(Resource.Id.texxt);
            // Html.FromHtml turns the markup in the raahnamaa string resource into styled spans,
            // and assigning TextFormatted keeps those spans so the tags render instead of showing
            // as literal text.
            desTextView.TextFormatted = Html.FromHtml(Resources.GetString(Resource.String.raahnamaa));

         
      
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Marks help as the current drawer item on every return, because this SingleTask
            // instance is reused rather than recreated.
            navigationView.SetCheckedItem(Resource.Id.nav_menu_help);
        }
        void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (toNavigators != null)
            {
                // The chosen screen starts only once the drawer is fully shut, with the same
                // left-to-right slide used across the drawer screens.
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
            }
            // Reset after each close so a later close without a new choice does not relaunch the
            // previous target.
            toNavigators = null;

        }
        void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Cleared first so an id with no matching case queues nothing.
            toNavigators = null;
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.nav_menu_myCard:
                    toNavigators = new Intent(this, typeof(MainActivity));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
                case Resource.Id.nav_menu_account:
                    toNavigators = new Intent(this, typeof(AccountInfo));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
                case Resource.Id.nav_menu_study:
                    toNavigators = new Intent(this, typeof(StudyList));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
                case Resource.Id.nav_menu_bank:
                    toNavigators = new Intent(this, typeof(library));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
                case Resource.Id.nav_menu_shop:
                    toNavigators = new Intent(this, typeof(shopHome));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
                // This screen's own item queues no intent, so choosing it only closes the drawer.
                case Resource.Id.nav_menu_help:

                    break;
                case Resource.Id.nav_menu_support:
                    toNavigators = new Intent(this, typeof(ContactUs));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
            }
            // Closing triggers DrawerLayout_DrawerClosed, which performs any launch recorded
            // above.
            drawerLayout.CloseDrawers();
        }

    }
}
