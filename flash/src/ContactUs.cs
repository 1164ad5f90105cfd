/*
 * Shows the support screen: a short description plus two tappable rows, one opening a mail app and
 * one opening the chat link shown in telegramId. It shares a navigation drawer with the app's
 * other screens. Choosing a drawer item only records the target activity in toNavigators and
 * closes the drawer, and the DrawerClosed handler is what starts that activity with a slide
 * animation. The drawer header's welcome line is built from the user name saved in default shared
 * preferences, with a fallback word when none is stored.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Preferences;
using Android.Support.V7.App;
using Android.Graphics;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Net;
using Calligraphy;

namespace flash
{
    /// <summary>
    /// SingleTask means returning here from the drawer reuses an existing instance instead of
    /// stacking a new one, so OnCreate is not rerun for it and per-visit state belongs in OnResume.
    /// </summary>
    [Activity(Label = "تماس با ما", LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]

    public class ContactUs : AppCompatActivity
    {
        /// <summary>
        /// Wrapping the base context lets the Calligraphy library apply its configured typeface to
        /// views this activity inflates; it has to happen here, before OnCreate inflates the
        /// layout.
        /// </summary>
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        /// <summary>
        /// Pending navigation target, set by NavigationView_NavigationItemSelected and consumed and
        /// cleared by DrawerLayout_DrawerClosed; null means closing the drawer goes nowhere.
        /// </summary>
        Intent toNavigators;
        NavigationView navigationView;

        TextView desTextView;
        LinearLayout telegram;
        LinearLayout email;

        TextView telegramId;

        DrawerLayout drawerLayout;
        protected override void OnCreate(Bundle bundle)
        {

            base.OnCreate(bundle);

            SetContentView(Resource.Layout.contactus_layout);

            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            navigationView = FindViewById<NavigationView>(Resource.Id.navView);
            var headerName = navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.userFullName);
            // If no user name has been stored yet, the header shows the fallback word given to
            // GetString followed by the welcome suffix.
            headerName.Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر") + @" عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

            // The toggle ties the toolbar's drawer icon to the drawer; as a drawer listener it
            // animates the icon while sliding, and SyncState sets the icon to match whether the
            // drawer is currently open.
            var toggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.openDrawer, Resource.String.closeDrawer);

            drawerLayout.AddDrawerListener(toggle);
            toggle.SyncState();

            // This handler is where a drawer choice actually leads to another screen.
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;

            desTextView = FindViewById<TextView>(Resource.Id.texxt);
            telegram = FindViewById<LinearLayout>(Resource.Id.telegram);
            email = FindViewById<LinearLayout>(Resource.Id.email);

            telegramId = FindViewById<TextView>(Resource.Id.telegramId);

            desTextView.Text = @"برای ارتباط با بخش پشتیبانی، اعلام نظرات و پیشنهادات خود و حتی اعلام تمایل برای همکاری با تیم یادیز، از یکی از دو راه زیر با ما در ارتباط باشید:";
            telegramId.Text = @"@cardstudyhelp";
            // The click handlers are on the whole LinearLayout rows, so a tap anywhere in a row
            // counts, not only on its text.
            telegram.Click += Telegram_Click;
            email.Click += Email_Click;
        }

        void Email_Click(object sender, EventArgs e)
        {
            // ActionSendto with a mailto URI offers only apps that handle mail addresses.
            // StartActivity throws if no installed app can take it, so the user is told instead.
            var uri = Android.Net.Uri.Parse("mailto:support@cardstudy.example");
            var intent = new Intent(Intent.ActionSendto, uri);
            try { StartActivity(intent); }
            catch (ActivityNotFoundException) { Toast.MakeText(this, "برنامه‌ای برای ارسال ایمیل روی گوشی نیست", ToastLength.Short).Show(); }
        }
        void Telegram_Click(object sender, EventArgs e)
        {
            // ActionView with an https URI lets the system pick whichever installed app handles
            // the link, such as a browser.
            var uri = Android.Net.Uri.Parse("https://telegram.me/cardstudyhelp");
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Re-marks the support item whenever the screen comes to the front, since the reused
            // SingleTask instance may still show the item tapped before leaving.
            navigationView.SetCheckedItem(Resource.Id.nav_menu_support);
        }
        void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (toNavigators != null)
            {
                // The launch waits until the drawer has fully closed, so the close animation
                // finishes before the new screen slides in with the same transition.
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
            }
            // Cleared in every case, so a later close, such as swiping the drawer shut without
            // picking anything, starts nothing.
            toNavigators = null;

        }
        void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Reset first, so an unmatched id or this screen's own item leaves nothing queued.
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
                case Resource.Id.nav_menu_help:
                    toNavigators = new Intent(this, typeof(Raahnamaa));
                    OverridePendingTransition(Resource.Animation.in_leftToRight, Resource.Animation.out_leftToRight);
                    break;
                // Picking the screen already shown queues nothing; the drawer simply closes.
                case Resource.Id.nav_menu_support:

                    break;
            }
            // Closing raises DrawerClosed, which reads the toNavigators value set above.
            drawerLayout.CloseDrawers();
        }
    }
}
