/*
 * Shows the packs of one group, whose id arrives as the "groupId" intent extra, in a vertical grid
 * whose column count follows the orientation and the smallest screen width. OnCreate fetches the
 * packs from the web service and fills the RecyclerView through recyclerAdapterForShopItems. A
 * tapped pack opens packdetail; if the call fails, a dialog appears that closes the screen.
 * Rotation and size changes do not recreate the activity; OnConfigurationChanged rebuilds the grid
 * layout manager and scrolls back to the item that was first fully visible.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.OneSignal;
using flash.yadservice;
using System.Linq;
using Orientation = Android.Content.Res.Orientation;

namespace flash
{
    /// <summary>
    /// Listing orientation and screen size here makes Android call OnConfigurationChanged instead
    /// of recreating the activity, so the loaded adapter survives rotation.
    /// </summary>
    [Activity(Label = "انتخاب کنید", ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]

    public class selectPack : AppCompatActivity
    {
        /// <summary>
        /// Replaced by a new GridLayoutManager whenever the column count is recalculated.
        /// </summary>
        RecyclerView.LayoutManager manager;
        RecyclerView recycle;

        bool isConfigChanged;

        public override void OnConfigurationChanged(Configuration newConfig)
        {
            base.OnConfigurationChanged(newConfig);

            int smallestWidth = Resources.Configuration.SmallestScreenWidthDp;
            // GridLayoutManager derives from LinearLayoutManager, so this cast works on the
            // manager set earlier. The position is read before the manager is replaced so the
            // scroll can be restored afterwards.
            int whichItemVisible = (recycle.GetLayoutManager() as LinearLayoutManager).FindFirstCompletelyVisibleItemPosition();
            int spanCount = 1;

            // One column by default, two in portrait above 720dp smallest width, two in landscape,
            // and three in landscape above 720dp. For example, a landscape screen with a smallest
            // width of 800dp gets 3 columns, and a portrait one with 600dp gets 1.
            if (Resources.Configuration.Orientation == Orientation.Portrait && smallestWidth > 720)
            {
                spanCount = 2;
            }
            if (Resources.Configuration.Orientation == Orientation.Landscape)
            {
                spanCount = 2;
                if (smallestWidth > 720)
                {
                    spanCount = 3;
                }
            }
            manager = new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false);
            recycle.SetLayoutManager(manager);

            // A new layout manager starts at the top, so this returns the list to the item that
            // was in view before the change.
            recycle.ScrollToPosition(whichItemVisible);
        }

        /// <summary>
        /// Any menu item, including the toolbar back arrow, closes the screen.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.Finish();
            return base.OnOptionsItemSelected(item);

        }
        protected override void AttachBaseContext(Context @base)
        {
            // Wrapping the base context in Calligraphy's wrapper lets its font handling apply to
            // the views this activity inflates.
            base.AttachBaseContext(new Calligraphy.CalligraphyContextWrapper(@base, 0));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.selectPack);

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);

            // The back arrow shown here is handled by OnOptionsItemSelected, which finishes the
            // activity.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.abc_ic_ab_back_mtrl_am_alpha);

            if (!isConfigChanged)
            {
                recycle = FindViewById<RecyclerView>(Resource.Id.selectPack_recyclerView1);

                int smallestWidth = Resources.Configuration.SmallestScreenWidthDp;

                int spanCount = 1;

                // Same column rules as in OnConfigurationChanged.
                if (Resources.Configuration.Orientation == Orientation.Portrait && smallestWidth > 720)
                {
                    spanCount = 2;
                }
                if (Resources.Configuration.Orientation == Orientation.Landscape)
                {
                    spanCount = 2;
                    if (smallestWidth > 720)
                    {
                        spanCount = 3;
                    }
                }
                manager = new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false);
                recycle.SetLayoutManager(manager);

                /*<><><> WebService reference start <><><>*/
                ProgressBar progbar = FindViewById<ProgressBar>(Resource.Id.progressBar1);
                // A missing extra gives group id 0, which is still sent to the service.
                int groupId = Intent.GetIntExtra("groupId", 0);
                WebService ws = new WebService();
                ws.getPackagesByGroupIdAsync("YOUR_SERVICE_API_KEY", groupId);
                ws.getPackagesByGroupIdCompleted += new getPackagesByGroupIdCompletedEventHandler((sender, e) =>
                {
                    // A screen already left shows no dialog for a late answer.
                    if (IsFinishing) return;
                    if (e.Error == null)
                    {
                        // The adapter gets a list copy of the result array, while the click
                        // handler below indexes the array itself. Both keep the service's order,
                        // so a position maps to the same pack.
                        recyclerAdapterForShopItems adapter = new recyclerAdapterForShopItems(this, e.Result.ToList());
                        recycle.SetAdapter(adapter);
                        progbar.Visibility = ViewStates.Gone;
                        adapter.ItemClick += (sender2, pos) =>
                        {
                            Intent packDetail = new Intent(this, typeof(packdetail));
                            // putPackDetailExtras fills the intent with the tapped pack's data,
                            // and packdetail is started with that intent.
                            StartActivity(flash.bll.androidUtility.putPackDetailExtras(packDetail, e.Result[pos]));
                        };
                    }
                    else
                    {
                        Android.App.AlertDialog.Builder alr = new Android.App.AlertDialog.Builder(this);
                        alr.SetMessage("اتصال به فروشگاه مقدور نیست. لطفا دسترسی خود را به اینترنت بررسی کنید");
                        // The dialog's only button closes this screen, since there is nothing to
                        // show without the packs.
                        alr.SetNeutralButton("باشه", (dialogSender, args) => { this.Finish(); });
                        var inflat = LayoutInflater;
                        alr.SetCustomTitle(inflat.Inflate(Resource.Layout.customDialogTitle, null));
                        // The progress bar is hidden on both outcomes.
                        progbar.Visibility = ViewStates.Gone;
                        alr.Show();
                    }
                });
                /*<><><> WebService reference end <><><>*/
            }
            else
            {
                int smallestWidth = Resources.Configuration.SmallestScreenWidthDp;

                int spanCount = 1;

                if (Resources.Configuration.Orientation == Orientation.Portrait && smallestWidth > 720)
                {
                    spanCount = 2;
                }
                if (Resources.Configuration.Orientation == Orientation.Landscape)
                {
                    spanCount = 2;
                    if (smallestWidth > 720)
                    {
                        spanCount = 3;
                    }
                }
                manager = new GridLayoutManager(this, spanCount, GridLayoutManager.Vertical, false);
                recycle.SetLayoutManager(manager);
            }
        }
    }
}
