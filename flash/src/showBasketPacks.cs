/*
 * Lists every pack in one basket as a grid. The basket's title and id come from intent extras, the
 * packs are fetched with await during OnCreate, and tapping a pack opens the pack detail screen
 * with that pack's extras.
 */
using System;

using Android.OS;
using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Content;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;

using System.Linq;
using System.Collections.Generic;

using Calligraphy;

using flash.yadservice;
using flash.bll;
using flash.adapters;

using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace flash
{
    [Activity(Label = "showBasketPacks")]
    public class showBasketPacks : AppCompatActivity
    {
        DrawerLayout drawerLayout;
        Toolbar toolbar;
        GridView grid;
        List<pack> packs;
        Intent detail;
        flash.yadservice.WebService ws;
        int basketId;

        /// <summary>
        /// Any item other than Resource.Id.home finishes the screen; that id only falls through to
        /// the base handling.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Resource.Id.home:
                    break;
                default:
                    this.Finish();
                    break;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.showBasketPacks);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.nav_drawerLayout);
            toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.nav_back);

            SupportActionBar.Title = Intent.GetStringExtra(utility.IntentExtrasKeys.basketTitle);

            ws = new WebService();
            // A missing extra gives id 0, which is still sent to the service.
            basketId = Intent.GetIntExtra(utility.IntentExtrasKeys.basketId, 0);
            grid = FindViewById<GridView>(Resource.Id.showBasketPacks_GridViewPack);
            // The screen shows only the spinner until this await completes; the same packs list
            // then feeds both the adapter and Grid_ItemClick, so a grid position indexes the
            // matching pack.
            packs = (await asyncWebService.getPacksByBasketIdAsync(ws, utility.requestToken, basketId)).ToList();
            FindViewById<ProgressBar>(Resource.Id.progbar).Visibility = ViewStates.Gone;
            grid.Adapter = new showBasketGridCustomAdapter(this, packs);
            // Attached only after packs is filled, so a click can never index a list that is still
            // null.
            grid.ItemClick += Grid_ItemClick;
        }

        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }

        private void Grid_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            detail = new Intent(this, typeof(packdetail));
            StartActivity(detail.putPackDetailExtras(packs[e.Position]));
        }
    }
}
