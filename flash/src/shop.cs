/*
 * Browses the store's group tree: each shop screen loads the child groups of the id given as the
 * "ParId" extra, with 0 meaning the top level, and lists them. Tapping a group opens another shop
 * for its children, or selectPack for its packs when the group is marked as the end of the chain.
 * The top-level screen has a navigation drawer whose chosen target starts only after the drawer
 * closes, while deeper screens show a back arrow instead. Three bottom buttons switch screens and
 * use the shared utility.mainContext flag to suppress transition animations.
 * LibraryGridCustomAdapter binds pack records to grid cells showing name, card count and picture.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.OneSignal;
using flash.adapters;
using flash.bll;
using flash.yadservice;
using System;
using System.Collections.Generic;

using System.Linq;
using AlertDialog = Android.App.AlertDialog;

namespace flash
{
    /// <summary>
    /// Handling these changes here keeps the activity and its loaded list across rotation instead
    /// of recreating them.
    /// </summary>
    [Activity(Label = "فروشگاه", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]

    public class shop : AppCompatActivity
    {
        private WebService wb;
        private DrawerLayout drawerLayout;
        private ListView list;
        private Android.Support.V7.Widget.Toolbar toolbar;
        private NavigationView navigationView;
        private ProgressBar progbar;
        /// <summary>
        /// Parent group id: 0 selects the top-level layout with a drawer, and any other value
        /// selects the nested layout with a back arrow.
        /// </summary>
        private int id;
        private ActionBarDrawerToggle drawerToggle;
        /// <summary>
        /// Set when a drawer item is picked, and consumed when the drawer finishes closing.
        /// </summary>
        private Intent toNavigators;
        /// <summary>
        /// One builder is shared by the offline message and the service error message.
        /// </summary>
        private AlertDialog.Builder alert;

        /// <summary>
        /// Set from the service result and indexed by list position in List_ItemClick; it stays
        /// null until the result arrives.
        /// </summary>
        private group[] thisGroups;
        private Intent goToNextStep;
        private Intent goToOtherPlace;
        private LinearLayout homeBTN;
        private LinearLayout searchBTN;
        private LinearLayout myYaadPackBTN;


        /// <summary>
        /// Any menu item closes the screen; on nested screens this is the back arrow, which returns
        /// to the parent group's list.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.Finish();
            return base.OnOptionsItemSelected(item);

        }
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new Calligraphy.CalligraphyContextWrapper(@base, 0));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.Shop);

            id = Intent.GetIntExtra("ParId", 0);
            if (id != 0)
            {
                this.drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer);
                this.toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                this.navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
                // Nested screens hide the drawer's menu view and use the toolbar arrow to go back
                // up the tree.
                navigationView.Visibility = ViewStates.Gone;

                SetSupportActionBar(toolbar);
                SupportActionBar.SetDisplayHomeAsUpEnabled(true);
                SupportActionBar.SetHomeButtonEnabled(true);
                SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.abc_ic_ab_back_mtrl_am_alpha);
            }
            else
            {
                this.drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer);
                this.toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
                SetSupportActionBar(toolbar);
                this.navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
                // The header greets the stored user name, or a default word when no name is saved.
                navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.drawer_header_tv).Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر") + " عزیز خوش آمدید";

                navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

                // The toggle ties the toolbar's drawer icon to the drawer, and SyncState below
                // makes the icon match the drawer's current open or closed state.
                this.drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.open, Resource.String.close);

                this.drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;
                drawerLayout.AddDrawerListener(drawerToggle);

                drawerToggle.SyncState();
            }

            this.list = FindViewById<ListView>(Resource.Id.shopList);
            this.progbar = FindViewById<ProgressBar>(Resource.Id.shopProgress);


            
            this.homeBTN = FindViewById<LinearLayout>(Resource.Id.imageView1);
            this.searchBTN = FindViewById<LinearLayout>(Resource.Id.imageView2);
            this.myYaadPackBTN = FindViewById<LinearLayout>(Resource.Id.imageView3);

            this.alert = new AlertDialog.Builder(this);
            this.wb = new WebService();
            // When offline, the request is never sent: the progress bar is hidden and the dialog's
            // button closes the screen.
            if (utility.isOnline(this))
            {
                wb.getGroupsByParrentIdAsync("YOUR_SERVICE_API_KEY", id);
            }
            else
            {
                progbar.Visibility = ViewStates.Gone;
                alert.SetMessage("خطا در برقراری ارتباط  با سرور. لطفاً  دسترسی خود را به اینترنت بررسی کرده و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (e, p) => { this.Finish(); });
                alert.Show();
            }
            // These handlers are detached again in OnDestroy.
            wb.getGroupsByParrentIdCompleted += Wb_getGroupsByParrentIdCompleted;
            this.list.ItemClick += List_ItemClick;


            homeBTN.Click += HomeBTN_Click;
            searchBTN.Click += SearchBTN_Click;
            myYaadPackBTN.Click += MyYaadPackBTN_Click;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            wb.getGroupsByParrentIdCompleted -= Wb_getGroupsByParrentIdCompleted;
            this.list.ItemClick -= List_ItemClick;

            homeBTN.Click -= HomeBTN_Click;
            searchBTN.Click -= SearchBTN_Click;
            myYaadPackBTN.Click -= MyYaadPackBTN_Click;
        }

        private void HomeBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(shopHome));
            // ReorderToFront brings an existing instance of the target screen forward instead of
            // stacking a new one.
            goToOtherPlace.AddFlags(ActivityFlags.ReorderToFront);
            // Setting the flag before StartActivity makes OnPause here skip the transition
            // animation, and OnResume clears it when this screen comes back.
            utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }

        private void MyYaadPackBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(myYaadPacks));
            goToOtherPlace.AddFlags(ActivityFlags.ReorderToFront);
            utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }

        private void SearchBTN_Click(object sender, EventArgs e)
        {
            goToOtherPlace = new Intent(this, typeof(search));
            goToOtherPlace.AddFlags(ActivityFlags.ReorderToFront);
            utility.mainContext = true;
            StartActivity(goToOtherPlace);
            OverridePendingTransition(0, 0);
        }

        /// <summary>
        /// The position indexes thisGroups, which holds the same array the adapter was built from,
        /// so the row and the group match.
        /// </summary>
        private void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // End-of-chain groups hold packs and open selectPack with "groupId"; other groups open
            // another shop with "ParId", one level deeper.
            if (thisGroups[e.Position].isEndOfChain)
            {
                goToNextStep = new Intent(this, typeof(selectPack));
                goToNextStep.PutExtra("groupId", thisGroups[e.Position].id);

                StartActivity(goToNextStep);
            }
            else
            {
                goToNextStep = new Intent(this, typeof(shop));
                goToNextStep.PutExtra("ParId", thisGroups[e.Position].id);

                StartActivity(goToNextStep);
            }
        }

        /// <summary>
        /// Starting the chosen screen only after the drawer has closed keeps the close animation
        /// from being cut off.
        /// </summary>
        private void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            // toNavigators stays null when the selected item has no case, so nothing starts.
            if (toNavigators != null)
            {
                StartActivity(toNavigators);
                OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit);
            }
            // Clearing it means a later close without a new selection starts nothing.
            toNavigators = null;
        }

        private void Wb_getGroupsByParrentIdCompleted(object sender, getGroupsByParrentIdCompletedEventArgs e)
        {
            // A screen that is already finishing ignores a late reply, so no dialog appears over a
            // closed screen.
            if (IsFinishing) return;
            if (e.Error == null)
            {
                thisGroups = e.Result;
                // The adapter gets a list copy of the result, while thisGroups keeps the array for
                // looking up clicks.
                this.list.Adapter = new GroupCustomAdapter(this, e.Result.ToList());
                progbar.Visibility = ViewStates.Gone;
            }
            else
            {
                alert.SetMessage("اتصال به فروشگاه مقدور نیست. لطفاً کمی بعد تلاش کنید");
                alert.SetPositiveButton("باشه", (x, p) => { this.Finish(); });
                var inflat = LayoutInflater;
                alert.SetCustomTitle(inflat.Inflate(Resource.Layout.customDialogTitle, null));
                progbar.Visibility = ViewStates.Gone;
                alert.Show();
            }
        }

        /// <summary>
        /// Selecting an item only records the target and closes the drawer;
        /// DrawerLayout_DrawerClosed starts the screen.
        /// </summary>
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            toNavigators = null;
            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.nav_1: toNavigators = new Intent(this, typeof(MainActivity)); OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit); break;
                case Resource.Id.nav_2: toNavigators = new Intent(this, typeof(AccountInfo)); OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit); break;
                case Resource.Id.nav_3: toNavigators = new Intent(this, typeof(StudyList)); OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit); break;
                case Resource.Id.nav_4: toNavigators = new Intent(this, typeof(library)); OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit); break;

                // nav_5 has no case, so picking it leaves toNavigators null and only closes the
                // drawer; OnResume marks nav_5 as checked on the top-level screen.
                case Resource.Id.nav_6: toNavigators = new Intent(this, typeof(Raahnamaa)); OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit); break;
                case Resource.Id.nav_7: toNavigators = new Intent(this, typeof(ContactUs)); OverridePendingTransition(Resource.Animation.r2l_enter, Resource.Animation.r2l_exit); break;

            }
            this.drawerLayout.CloseDrawers();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Only the top-level screen uses the drawer, so only there is this screen's own entry
            // marked as checked.
            if (id == 0)
            {
                navigationView.SetCheckedItem(Resource.Id.nav_5);
            }

            // After a switch through a bottom button the flag is set, so the transition animation
            // is removed and the flag is reset for the next switch.
            if (utility.mainContext)
            {
                OverridePendingTransition(0, 0);
                utility.mainContext = false;
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // The flag is left set here so that OnResume can still see it.
            if (utility.mainContext)
            {
                OverridePendingTransition(0, 0);
            }
        }

    }

    /// <summary>
    /// Adapter for a grid, built over a list of Pack records passed in by the caller. The font is
    /// loaded from the assets once in the constructor and reused for every cell.
    /// </summary>
    public class LibraryGridCustomAdapter : BaseAdapter<flash.Model.Table.Pack>
    {
        private List<flash.Model.Table.Pack> items;
        private Android.App.Activity context;
        private Android.Graphics.Typeface face;

        public LibraryGridCustomAdapter(Android.App.Activity Context, List<flash.Model.Table.Pack> Items) : base()
        {
            context = Context;
            items = Items;

            face = Android.Graphics.Typeface.CreateFromAsset(context.Assets, "IRANSansMobile(FaNum).ttf");

        }

        /// <summary>
        /// The position doubles as the item id.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override flash.Model.Table.Pack this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }

        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
            flash.Model.Table.Pack item = items[position];

            Android.Views.View view = convertView;
            // A recycled convertView is reused, and a new cell is inflated only when none is
            // given.
            if (view == null) view = context.LayoutInflater.Inflate(Resource.Layout.customLibraryGrid, null);

            view.FindViewById<Android.Widget.TextView>(Resource.Id.customLibraryGrid1_packName).Text = item.name;

            // Only the card count text uses the loaded font; it shows the count followed by a
            // suffix word.
            view.FindViewById<Android.Widget.TextView>(Resource.Id.customLibraryGrid1_packCardCount).Typeface = face;
            view.FindViewById<Android.Widget.TextView>(Resource.Id.customLibraryGrid1_packCardCount).Text = item.cardsCount.ToString() + " کارت";

            // Null and empty image data both clear the picture, so a recycled view does not keep the
            // previous item's picture.
            if (item.img != null && item.img.Length != 0) view.FindViewById<Android.Widget.ImageView>(Resource.Id.customLibraryGrid1_packImage).SetImageBitmap(utility.getRoundedCornerBitmap(Android.Graphics.BitmapFactory.DecodeByteArray(item.img, 0, item.img.Length), 35));
            else view.FindViewById<Android.Widget.ImageView>(Resource.Id.customLibraryGrid1_packImage).SetImageBitmap(null);

            return view;
        }
    }
}
