/*
 * Lets the user pick one of two study methods for a package and opens makeStudyV2 with that
 * choice. The package id arrives as the PACKID extra and is passed on unchanged, while the tapped
 * list position becomes a studyType extra of 1 or 2.
 */
using Android.App;
using Android.OS;
using Android.Support.V7.App;
using Android.Widget;
using Android.Content;
using Android.Views;
using Calligraphy;
using flash.Model.ViewModel;
using flash.adapters;

namespace flash
{
    [Activity(Label = "انتخاب نوع مطالعه")]
    public class selectStudyType : AppCompatActivity
    {
        ListView list; 
        Intent goToMakeStudy;
        int packId;
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Any menu item, the up arrow included, closes this screen.
            this.Finish();
            return base.OnOptionsItemSelected(item);
        }
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.selectStudyType);
            // The opening transition slides this screen in from the bottom.
            OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Resource.Animation.abc_slide_out_top);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow);
            list = FindViewById<ListView>(Resource.Id.studyTypeList);
            // Defaults to 0 when the caller sent no PACKID, and that value is forwarded as it is.
            packId = this.Intent.GetIntExtra("PACKID", 0);
            // The order of this list defines the positions List_ItemClick maps: the first entry
            // becomes studyType 1 and the second studyType 2, so reordering the entries here
            // changes which type is started.
            var studyTypes = new System.Collections.Generic.List<StudyTypeViewModel>();
            studyTypes.Add(new StudyTypeViewModel()
            {
                title = "الگوریتم پیشرفتۀ یادیز",
                description = "این روش به شما کمک می کند تا با مرور مطالب در روزهای متوالی، آن ها را آسان تر به خاطر بسپارید\n(اگر وقت کمی برای مطالعه دارید، بهتر است روش دوم را انتخاب کنید)",
                iconResource = Resource.Drawable.preferedAlgorithm
            });
            studyTypes.Add(new StudyTypeViewModel()
            {
                title = "مرور نکات",
                description = "این روش مطالعه صرفاً برای مرور نکات و خواندن مطالبی که جنبه حفظی کمتری داشته و بیشتر مفهومی هستند، مناسب تر است.",
                iconResource = Resource.Drawable.tipSelect
            });
            list.Adapter = new StudyTypeSelectListAdapter(this, studyTypes);
            list.ItemClick += List_ItemClick;
        }
        void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Positions other than 0 and 1 start nothing, and this screen stays open behind
            // makeStudyV2.
            switch (e.Position)
            {
                case 0:
                    goToMakeStudy = new Intent(this, typeof(makeStudyV2));
                    goToMakeStudy.PutExtra("PACKID", packId);
                    goToMakeStudy.PutExtra("studyType", 1);
                    StartActivity(goToMakeStudy);
                    break;
                case 1:
                    goToMakeStudy = new Intent(this, typeof(makeStudyV2));
                    goToMakeStudy.PutExtra("PACKID", packId);
                    goToMakeStudy.PutExtra("studyType", 2);
                    StartActivity(goToMakeStudy);
                    break;
            }
        }
    }
}
