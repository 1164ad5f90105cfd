/*
 * Shows a library pack's name, description, card count and picture, read once from the local
 * database by the Id in the "id" extra. It sends that pack's Id on to the study-type chooser when
 * the make-study button is pressed. The pack loaded in OnCreate is kept in a field so the click
 * handler can read it later.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Calligraphy;
using flash.Model.Crud;
using flash.Model.Table;

namespace flash
{
    /// <summary>
    /// Shows one pack of the library (extra "id", the pack's Id) and opens study making for it.
    /// </summary>
    [Activity(Label = "جزئیات یادپک")]
    public class librarydetail : AppCompatActivity
    {
        Pack pack;
        /// <summary>
        /// Any menu item, the home arrow included, closes this screen.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            this.Finish();
            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Wraps the context with Calligraphy so the layout's text picks up its font settings.
        /// </summary>
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.librarydetail);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow);

            // The extra defaults to 0 when it is absent.
            pack = new PackCrud().Find(Intent.GetIntExtra("id", 0));
            FindViewById<TextView>(Resource.Id.librarydetail_name).Text = pack.name;
            FindViewById<TextView>(Resource.Id.librarydetail_description).Text = pack.description;
            // A pack of 12 cards reads "12" followed by the card label.
            FindViewById<TextView>(Resource.Id.librarydetail_cardCount).Text = pack.cardsCount.ToString() + " کارت";
            // Without picture data the layout's default image stays.
            if (pack.img != null && pack.img.Length != 0)
                FindViewById<ImageView>(Resource.Id.librarydetail_image).SetImageBitmap(BitmapFactory.DecodeByteArray(pack.img, 0, pack.img.Length));

            FindViewById<Button>(Resource.Id.librarydetail_makeStudy).Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(selectStudyType));
                // The chooser reads the Id under the key "PACKID".
                intent.PutExtra("PACKID", pack.Id);
                StartActivity(intent);
            };
        }
    }
}
