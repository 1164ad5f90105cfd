/*
 * Shows the user's packs in a grid on a screen with a navigation drawer. OnCreate wires up the
 * toolbar, the drawer header greeting, the navigation handler and the grid click handlers.
 * OnResume reloads every pack through PackCrud whenever the screen comes back, then either fills
 * the grid or shows a dialog that sends the user to the shop. Tapping a cell opens the detail
 * screen with that pack's Id, and a long press offers deletion. A drawer choice is stored in
 * toNavigators and only started once the drawer has finished closing.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using flash.Model.Crud;
using flash.Model.Table;
using Android.Preferences;
using Calligraphy;
using flash.Model;

namespace flash
{
    /// <summary>
    /// SingleTop makes a launch reuse this activity when it is already on top of the stack, instead
    /// of creating a second copy.
    /// </summary>
    [Activity(Label = "کتابخانه", LaunchMode = Android.Content.PM.LaunchMode.SingleTop) ]
    public class library : AppCompatActivity {
        private DrawerLayout drawerLayout;
        /// <summary>
        /// Destination picked in the drawer. NavigationView_NavigationItemSelected sets it, and
        /// DrawerLayout_DrawerClosed starts it and then clears it.
        /// </summary>
        private Intent toNavigators;
        private Android.Support.V7.Widget.Toolbar toolbar;
        private NavigationView navigationView;
        private ActionBarDrawerToggle drawerToggle;
        private GridView grid;
        private PackCrud pc;
        /// <summary>
        /// Filled only in OnResume. Grid positions index straight into this list, so it must stay
        /// in the same order as the adapter.
        /// </summary>
        private List<Pack> packs;
        private Intent goToLibraryDetail;

        private Dialog optionsModal;
        private ListView optionsList;

        /// <summary>
        /// The home item is passed to the base handler. Any other item finishes the activity before
        /// falling through to the base handler.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                case Resource.Id.home:
                    return base.OnOptionsItemSelected(item);
            }

            this.Finish();

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Wraps the incoming context so Calligraphy can apply its font settings to views inflated
        /// here.
        /// </summary>
        protected override void AttachBaseContext(Context @base) {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }

        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);


            SetContentView(Resource.Layout.library);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawerLayout);
            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            navigationView = FindViewById<NavigationView>(Resource.Id.navigationView);
            // Reads the stored username from the default shared preferences, falling back to the
            // given default text when none is saved.
            var headerName = navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.headerUsernameID);
            var prefUsername = PreferenceManager.GetDefaultSharedPreferences(this);
            var username = prefUsername.GetString("com.telronia.welvivik.username", "کاربر");
            headerName.Text = (username + " عزیز خوش آمدید");
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

            // The toggle is added as a drawer listener and synced so the toolbar icon matches the
            // drawer's current state.
            drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar, Resource.String.open_navigation_drawer, Resource.String.close_navigation_drawer);
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;
            drawerLayout.AddDrawerListener(drawerToggle);
            drawerToggle.SyncState();

            grid = FindViewById<GridView>(Resource.Id.libraryGV);
            // pc is created here, but packs stays unset until OnResume, which runs after OnCreate.
            pc = new PackCrud();
            grid.ItemClick += Grid_ItemClick;
            grid.ItemLongClick += Grid_ItemLongClick;

        }

        /// <summary>
        /// Builds a new options dialog on every long press. The nested handlers capture e.Position,
        /// so deletion targets the long-pressed pack. With a single list entry, only position 0 has
        /// an action.
        /// </summary>
        private void Grid_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e) {
            optionsModal = new Dialog(this);
            optionsModal.RequestWindowFeature((int)WindowFeatures.NoTitle);
            optionsModal.SetContentView(Resource.Layout.OptionsModal);
            optionsList = optionsModal.FindViewById<ListView>(Resource.Id.OptionsModalListView);
            List<string> listItems = new List<string>() { "حذف یادپک" };

            ArrayAdapter<string> adapter = new ArrayAdapter<string>(
                this,
                Android.Resource.Layout.SimpleListItem1,
                listItems);
            optionsList.Adapter = adapter;

            optionsList.ItemClick += (object sender2, AdapterView.ItemClickEventArgs e2) => {
                if (e2.Position == 0) {
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(this);
                    builder.SetMessage("آیا این یادپک را حذف می کنید؟");
                    builder.SetPositiveButton("بله حذف کن", (p, q) => {
                        // Deletes from storage, removes the same index from packs, then builds a
                        // fresh adapter over the updated list so grid positions stay aligned with
                        // packs. For example, with three packs, deleting position 1 moves the
                        // former position 2 to index 1.
                        pc.Delete(packs[e.Position]);
                        packs.RemoveAt(e.Position);
                        grid.Adapter = new LibraryGridCustomAdapter(this, packs);
                        optionsModal.Cancel();
                    });
                    // Declining only closes the options dialog, and nothing is deleted.
                    builder.SetNegativeButton("خیر حذف نکن", (y, p) => {
                        optionsModal.Cancel();
                    });
                    builder.Show();
                }
            };
            optionsModal.Show();
        }

        /// <summary>
        /// Because this is async void, base.OnResume and the drawer highlight run at once, and the
        /// grid is filled after getAllAsync completes. This repeats every time the screen returns.
        /// </summary>
        protected async override void OnResume() {
            base.OnResume();
            navigationView.SetCheckedItem(Resource.Id.library);
            this.packs = await pc.getAllAsync();
            // With no packs, the dialog is made non-cancelable, so back presses don't close it and
            // the shop button is its way out.
            if (packs.Count == 0) {
                //show dialog to redirect to shop
                Dialog dialog = new Dialog(this);
                dialog.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dialog.SetContentView(Resource.Layout.RedirectToShopModal);
                dialog.SetCancelable(false);
                Button goToShop = dialog.FindViewById<Button>(Resource.Id.goToShop);
                TextView TextInBox = dialog.FindViewById<TextView>(Resource.Id.TextRedirectToShopID);
                TextInBox.Text = "شما هنوز هیچ یادپکی برای کتابخونه خودت نداری! پس یه سری به فروشگاه بزن!";
                goToShop.Text = "برو به فروشگاه";
                goToShop.Click += (e, p) => {
                    dialog.Cancel();
                    // The dialog is closed before starting the shop screen, so it is not left
                    // showing over this activity.
                    this.StartActivity(new Intent(this, typeof(shopHome)));
                };
                dialog.Show();
            } else {
                grid.Adapter = new LibraryGridCustomAdapter(this, packs);
            }
        }

        /// <summary>
        /// Starts the pending navigation only after the drawer has closed, then clears it so a
        /// later plain close of the drawer starts nothing.
        /// </summary>
        void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e) {
            if (toNavigators != null) {
                this.StartActivity(toNavigators);
                this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
            }
            toNavigators = null;
        }

        /// <summary>
        /// Passes the tapped pack's Id under the "id" extra for librarydetail to use.
        /// </summary>
        private void Grid_ItemClick(object sender, AdapterView.ItemClickEventArgs e) {
            goToLibraryDetail = new Intent(this, typeof(librarydetail));
            goToLibraryDetail.PutExtra("id", packs[e.Position].Id);
            StartActivity(goToLibraryDetail);
        }

        /// <summary>
        /// Clears any earlier choice first so the library item and unmatched ids leave nothing
        /// pending. Every path ends by closing the drawers, after which DrawerLayout_DrawerClosed
        /// starts whatever was chosen.
        /// </summary>
        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e) {
            toNavigators = null;
            switch (e.MenuItem.ItemId) {
                case (Resource.Id.back_to_home):
                    toNavigators = new Intent(this, typeof(MainActivity));
                    this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
                    break;
                case (Resource.Id.account_page):
                    toNavigators = new Intent(this, typeof(AccountInfo));
                    this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
                    break;
                case (Resource.Id.studiedCardsLink):
                    toNavigators = new Intent(this, typeof(StudyList));
                    this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
                    break;
                // This screen is already showing, so toNavigators stays null and closing the
                // drawer starts nothing.
                case (Resource.Id.library):
                    //do Nothing
                    break;
                case (Resource.Id.shop):
                    toNavigators = new Intent(this, typeof(shopHome));
                    this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
                    break;
                case (Resource.Id.how_to_work_app):
                    toNavigators = new Intent(this, typeof(Raahnamaa));
                    this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
                    break;
                case (Resource.Id.contact_us):
                    toNavigators = new Intent(this, typeof(ContactUs));
                    this.OverridePendingTransition(Resource.Animation.translate_in_from_bottom, Resource.Animation.translate_out_from_bottom);
                    break;
            }

            drawerLayout.CloseDrawers();
        }
    }
}
