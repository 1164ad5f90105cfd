/*
 * Loads the study named by the "studyId" extra into three fields and hides the count fields for
 * studies that are not superWelvivik. Save checks the name and, for superWelvivik studies, that
 * both counts parse as positive integers. It then writes the trimmed name and the counts to the
 * study row and closes. Any toolbar item closes the screen without saving.
 */
using Android.App;
using Android.Content;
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
    /// Edits a study's name and daily counts (extra "studyId"); the new counts apply from the next
    /// day's list.
    /// </summary>
    [Activity(Label = "ویرایش مطالعه")]
    public class editstudy : AppCompatActivity
    {
        StudyCrud sc;
        Study study;
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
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
            SetContentView(Resource.Layout.editstudy);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow);

            sc = new StudyCrud();
            study = sc.Find(Intent.GetIntExtra("studyId", 0));
            EditText name = FindViewById<EditText>(Resource.Id.editstudy_name);
            EditText newCount = FindViewById<EditText>(Resource.Id.editstudy_newCount);
            EditText reviewCount = FindViewById<EditText>(Resource.Id.editstudy_reviewCount);
            name.Text = study.name;
            newCount.Text = study.DailyNewCard.ToString();
            reviewCount.Text = study.DailyReviewCard.ToString();
            if (study.learningType != learningModel.superWelvivik)
                FindViewById<LinearLayout>(Resource.Id.editstudy_counts).Visibility = ViewStates.Gone;

            FindViewById<Button>(Resource.Id.editstudy_save).Click += (sender, e) =>
            {
                // Both start at 0; for other study kinds they are never written.
                int daily = 0, review = 0;
                if (name.Text.Trim().Length == 0)
                {
                    Toast.MakeText(this, "نام مطالعه را وارد کنید", ToastLength.Short).Show();
                    return;
                }
                // The && skips parsing for other study kinds. The || chain stops at the first
                // failure: a newCount of "abc" shows the toast without reading reviewCount, and
                // "0" or "-2" parse but fail the > 0 test.
                if (study.learningType == learningModel.superWelvivik && (!int.TryParse(newCount.Text, out daily) || !int.TryParse(reviewCount.Text, out review) || daily <= 0 || review <= 0))
                {
                    Toast.MakeText(this, "تعداد کارت های روزانه را درست وارد کنید", ToastLength.Short).Show();
                    return;
                }
                // Reached only when every check has passed, so a rejected save leaves the study
                // unchanged.
                study.name = name.Text.Trim();
                if (study.learningType == learningModel.superWelvivik)
                {
                    study.DailyNewCard = daily;
                    study.DailyReviewCard = review;
                }
                sc.Update(study);
                Toast.MakeText(this, "مطالعه ذخیره شد", ToastLength.Short).Show();
                this.Finish();
            };
        }
    }
}
