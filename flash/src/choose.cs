/*
 * Shows the packs from PackCrud.getAllAsync in a grid and opens selectStudyType for the tapped
 * pack, passing its Id as the "PACKID" extra. OnCreate sets up the toolbar with an up arrow,
 * awaits the pack list, and only then builds the adapter and hooks item clicks, so a tap can't
 * arrive before packs is set.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using flash.Model;
using flash.Model.Crud;
using flash.Model.Table;
using Android.Preferences;

namespace flash
{
    [Activity(Label = "انتخاب يادپک")]
    public class choose : AppCompatActivity
    {
        Intent toNavigators;
        Android.Support.V7.Widget.Toolbar toolbar;
        GridView grid;
        PackCrud pc;
        List<Pack> packs;
        Intent goToMakeStudy;
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Any item other than settings, including the toolbar's up arrow, closes this screen.
            switch (item.ItemId)
            {
                case Resource.Id.action_settings:
                    return base.OnOptionsItemSelected(item);
                default:
                    this.Finish();
                    return base.OnOptionsItemSelected(item);
            }
        }
        protected override void AttachBaseContext(Context @base)
        {
            // Calligraphy wraps the base context before the activity uses it.
            base.AttachBaseContext(new Calligraphy.CalligraphyContextWrapper(@base, 0));
        }
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.choose);

            toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.backimg);

            grid = FindViewById<GridView>(Resource.Id.grid);
            pc = new PackCrud();
            packs=await pc.getAllAsync();

            goToMakeStudy = new Intent(this,typeof(selectStudyType));
             grid.Adapter = new LibraryGridCustomAdapter(this,packs);
             grid.ItemClick += Grid_ItemClick;
        }

        private void Grid_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes packs, the same list the adapter was built from, so a grid
            // position always names the right pack; the one Intent is reused, and PutExtra
            // overwrites the previous id.
            goToMakeStudy.PutExtra("PACKID", packs[e.Position].Id);
            this.StartActivity(goToMakeStudy);
        }
    }
}
