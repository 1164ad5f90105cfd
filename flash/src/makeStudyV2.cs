/*
 * Builds a study for one pack from a form: a name, two positive daily counts for the spaced type,
 * a multi-choice list of the pack's tags with their card counts, and a favourites box. OnCreate
 * reads the extras, hides the counts for the other type and fills the tag list. Make_Click checks
 * the form and turns it into a studySettings. It hands that to StudyMaker with the pack Id, name
 * and favourites flag, then opens the study list and closes itself.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using Calligraphy;
using flash.Model;
using flash.Model.Crud;
using flash.Model.ViewModel;
using flash.adapters;
using flash.bll;

namespace flash
{
    /// <summary>
    /// Makes a study of a pack (extra "PACKID"); "studyType" 1 is the spaced algorithm, 2 tip review.
    /// With no tag and no favourites chosen, the whole pack is studied.
    /// </summary>
    [Activity(Label = "ساخت مطالعه")]
    public class makeStudyV2 : AppCompatActivity
    {
        int packId;
        int studyType;
        /// <summary>
        /// Kept in the same order as the list rows, so a checked row index is also an index here.
        /// </summary>
        List<TagAndCardCount> tags;
        EditText name;
        EditText newCount;
        EditText reviewCount;
        ListView tagsList;
        CheckBox favorite;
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
            SetContentView(Resource.Layout.makeStudyV2);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.ic_arrow);

            packId = Intent.GetIntExtra("PACKID", 0);
            // Without the extra the spaced type is assumed.
            studyType = Intent.GetIntExtra("studyType", 1);
            name = FindViewById<EditText>(Resource.Id.makeStudy_name);
            newCount = FindViewById<EditText>(Resource.Id.makeStudy_newCount);
            reviewCount = FindViewById<EditText>(Resource.Id.makeStudy_reviewCount);
            favorite = FindViewById<CheckBox>(Resource.Id.makeStudy_favorite);
            // Daily counts belong to the spaced algorithm only; tip review takes all its cards at once.
            if (studyType != 1)
                FindViewById<LinearLayout>(Resource.Id.makeStudy_counts).Visibility = ViewStates.Gone;

            tags = new PackCrud().getTagsAndCardCount(packId);
            tagsList = FindViewById<ListView>(Resource.Id.makeStudy_tags);
            // Multiple choice lets IsItemChecked report each row in Make_Click.
            tagsList.ChoiceMode = ChoiceMode.Multiple;
            tagsList.Adapter = new GenericArrayAdapter<TagAndCardCount>(this, tags);

            FindViewById<Button>(Resource.Id.makeStudy_make).Click += Make_Click;
        }

        void Make_Click(object sender, System.EventArgs e)
        {
            // Both counts stay 0 for tip review, since the parse below runs only for type 1.
            int daily = 0, review = 0;
            if (name.Text.Trim().Length == 0)
            {
                Toast.MakeText(this, "نام مطالعه را وارد کنید", ToastLength.Short).Show();
                return;
            }
            // Both counts must parse and be above zero; for example "10" with "0" fails, as does
            // an empty field.
            if (studyType == 1 && (!int.TryParse(newCount.Text, out daily) || !int.TryParse(reviewCount.Text, out review) || daily <= 0 || review <= 0))
            {
                Toast.MakeText(this, "تعداد کارت های روزانه را درست وارد کنید", ToastLength.Short).Show();
                return;
            }
            studySettings settings = new studySettings();
            settings.learningType = studyType == 1 ? learningModel.superWelvivik : learningModel.simpleStudy;
            settings.newCard = daily;
            settings.reviewCard = review;
            // Rows checked at indexes 0 and 2 give the tags of tags[0] and tags[2].
            var chosen = tags.Where((t, i) => tagsList.IsItemChecked(i)).Select(t => t.tag).ToList();
            // null tags means every card of the pack.
            settings.tags = chosen.Count == 0 && !favorite.Checked ? null : chosen;
            new StudyMaker().makeStudy(packId, settings, name.Text.Trim(), favorite.Checked);
            // Closing this screen after opening the list keeps back from returning to the filled
            // form.
            StartActivity(new Intent(this, typeof(StudyList)));
            this.Finish();
        }
    }
}
