/*
 * Shows one card from a study's queue for today and records how the user rates it. OnCreate reads
 * the study named by the "studyId" extra and takes the model id at currentModel_Index from
 * todayModels. It then loads that model's card and fills in the question, the answer and the
 * pictures. The answer side and the rating buttons appear only after the show-answer button is
 * pressed. A rating goes through rate, which updates the model and may append it to the queue.
 * rate then saves the study and either starts a fresh CardViewer at the next index or ends the day
 * with a dialog. The queue and index are stored in the Study row, so each new instance reads them
 * again from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using flash.Model.Table;
using flash.Model.Crud;
using flash.bll;

using Calligraphy;
using Android.Support.V7.App;
namespace flash
{
    /// <summary>
    /// The spaced study of today's list (extra "studyId"). As in simpleCardViewer, each card is
    /// shown by a new instance; the old one finishes after passing on the same studyId.
    /// </summary>
    [Activity(Label = "مطالعه")]
    public class CardViewer : AppCompatActivity
    {
        CheckBox favorite;
        Card thisCard;
        CardCrud cc;
        StudyCrud sc;
        superWelvivikCrud syc;
        Study thisStudy;
        superWelvivik thisModel;
        /// <summary>
        /// Today's queue of model ids, parsed from thisStudy.todayModels; rate replaces it with a
        /// copy that may be one longer.
        /// </summary>
        int[] models;
        /// <summary>
        /// Position in models of the card on screen; kept equal to thisStudy.currentModel_Index
        /// whenever the study is saved.
        /// </summary>
        int currentModel;
        /// <summary>
        /// The study's row id from the intent, passed unchanged to the next instance.
        /// </summary>
        int id;
        /// <summary>
        /// Leaving needs confirmation. The saved index is not touched here, so the study resumes at
        /// this card.
        /// </summary>
        public override void OnBackPressed()
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage("آیا به مطالعه پایان می دهید؟");
            alert.SetTitle("پایان مطالعه");
            alert.SetPositiveButton("بله کافی است", (senderAlert, args) => { StartActivity(new Intent(this, typeof(StudyList))); });
            alert.SetNegativeButton("خیر، ادامه می دهم", (senderAlert, args) => { });
            alert.Show();
        }
        /// <summary>
        /// Every toolbar item, including the home icon, asks the same question; the base result is
        /// returned whatever the user chooses.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage("آیا به مطالعه پایان می دهید؟");
            alert.SetTitle("پایان مطالعه");
            alert.SetNeutralButton("بله کافی است", (senderAlert, args) => { StartActivity(new Intent(this, typeof(StudyList))); });
            alert.SetNegativeButton("خیر ادامه می دهم", (senderAlert, args) => { });
            alert.Show();
            return base.OnOptionsItemSelected(item);
        }
        protected override void AttachBaseContext(Context @base)
        {
            // Wraps the context so Calligraphy can apply its fonts to the views this screen
            // inflates.
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.CardViewer);
            this.OverridePendingTransition(Resource.Animation.in_rightToLeft, Resource.Animation.out_rightToLeft);
            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.lightning);
            RelativeLayout javabLayout = FindViewById<RelativeLayout>(Resource.Id.labelDetailBack);
            LinearLayout rateLayout = FindViewById<LinearLayout>(Resource.Id.rateLayout);
            Button showJavabBtn = FindViewById<Button>(Resource.Id.showBack);
            Button againBtn = FindViewById<Button>(Resource.Id.againBtn);
            Button hardBtn = FindViewById<Button>(Resource.Id.hardBtn);
            Button goodBtn = FindViewById<Button>(Resource.Id.goodBtn);
            Button easyBtn = FindViewById<Button>(Resource.Id.easyBtn);
            favorite = FindViewById<CheckBox>(Resource.Id.favorite);

            sc = new StudyCrud();
            cc = new CardCrud();
            syc = new superWelvivikCrud();
            id = Intent.GetIntExtra("studyId", 0);
            thisStudy = sc.Find(id);
            // todayModels holds superWelvivik ids; StudyList opens this screen only while
            // currentModel_Index is inside that list.
            models = utility.convertStringToIntArray(thisStudy.todayModels);
            currentModel = thisStudy.currentModel_Index;
            thisModel = syc.Find(models[currentModel]);
            thisCard = cc.Find(thisModel.Card_id);

            FindViewById<TextView>(Resource.Id.Tpre).Text = thisCard.soal;
            FindViewById<TextView>(Resource.Id.TBackL).Text = thisCard.javab;
            // Question pictures show at once; answer pictures wait for the answer.
            byte[][] soalAx = { thisCard.soalAx, thisCard.soalAx2, thisCard.soalAx3, thisCard.soalAx4, thisCard.soalAx5 };
            int[] soalImg = { Resource.Id.imagePreFront, Resource.Id.imagePreFront2, Resource.Id.imagePreFront3, Resource.Id.imagePreFront4, Resource.Id.imagePreFront5 };
            byte[][] javabAx = { thisCard.javabAx, thisCard.javabAx2, thisCard.javabAx3, thisCard.javabAx4, thisCard.javabAx5 };
            int[] javabImg = { Resource.Id.imgPreBack1, Resource.Id.imgPreBack2, Resource.Id.imgPreBack3, Resource.Id.imgPreBack4, Resource.Id.imgPreBack5 };
            // Each of the five slots is checked on its own, so a card with pictures 1 and 3 but
            // not 2 still shows both. Answer bitmaps are decoded now, but their views are made
            // visible only when the answer is shown.
            for (int i = 0; i < 5; i++)
            {
                if (soalAx[i] != null)
                {
                    ImageView img = FindViewById<ImageView>(soalImg[i]);
                    img.SetImageBitmap(BitmapFactory.DecodeByteArray(soalAx[i], 0, soalAx[i].Length));
                    img.Visibility = ViewStates.Visible;
                }
                if (javabAx[i] != null)
                    FindViewById<ImageView>(javabImg[i]).SetImageBitmap(BitmapFactory.DecodeByteArray(javabAx[i], 0, javabAx[i].Length));
            }
            // Set before the handler is attached, so loading the saved state writes nothing back.
            if (thisCard.favorite) { favorite.Checked = true; }
            // Every toggle writes the whole card back at once, separately from any rating.
            favorite.CheckedChange += (sender, e) => { thisCard.favorite = e.IsChecked; cc.Update(thisCard); };

            // Each button shows the interval its press leads to.
            againBtn.Text = "دوباره\n" + intervalText(thisModel.againDays, 0);
            // Hard and easy always lead to days, so they pass XDays. Again and good use the status
            // the model holds, and for a minute status the day count is ignored.
            hardBtn.Text = "سخت\n" + intervalText(timestatus.XDays, thisModel.hardDays);
            goodBtn.Text = "خوب\n" + intervalText(thisModel.goodDaysStatus, thisModel.goodDays);
            easyBtn.Text = "آسان\n" + intervalText(timestatus.XDays, thisModel.easyDays);

            // Reveals the answer side and only its non-null pictures, then swaps the show button
            // for the rating row.
            showJavabBtn.Click += delegate
            {
                javabLayout.Visibility = ViewStates.Visible;
                for (int i = 0; i < 5; i++)
                    if (javabAx[i] != null)
                        FindViewById<ImageView>(javabImg[i]).Visibility = ViewStates.Visible;
                showJavabBtn.Visibility = ViewStates.Gone;
                rateLayout.Visibility = ViewStates.Visible;
                // The calculator knows "hard" only while reviewing.
                hardBtn.Visibility = thisModel.status == algorithmEnum.reviewing ? ViewStates.Visible : ViewStates.Gone;
            };
            // Each handler passes the same status and days its label was built from, so the
            // applied interval matches the text on the button.
            againBtn.Click += delegate { rate(btnSelect.again, thisModel.againDays, 0); };
            hardBtn.Click += delegate { rate(btnSelect.hard, timestatus.XDays, thisModel.hardDays); };
            goodBtn.Click += delegate { rate(btnSelect.good, thisModel.goodDaysStatus, thisModel.goodDays); };
            easyBtn.Click += delegate { rate(btnSelect.easy, timestatus.XDays, thisModel.easyDays); };
        }

        /// <summary>
        /// Example: (TenMinutes, 5) gives the ten-minute text, while (XDays, 5) gives "5 روز".
        /// </summary>
        static string intervalText(timestatus status, int days)
        {
            switch (status)
            {
                case timestatus.OneMinutes: return "1 دقیقه";
                case timestatus.TenMinutes: return "10 دقیقه";
                default: return days + " روز";
            }
        }

        /// <summary>
        /// Takes the interval the pressed button showed: minutes put the card back at the end of
        /// today's list, days set NextShow and take the card off today's counts.
        /// </summary>
        void rate(btnSelect btn, timestatus status, int days)
        {
            // Taken before goToNextStep replaces thisModel, so the count decremented below follows
            // the status the card had when it was shown.
            bool wasNew = thisModel.status == algorithmEnum.learning;
            List<int> queue = models.ToList();
            thisModel = SuperWelvivikCalculator.goToNextStep(btn, thisModel);
            // A day interval sets NextShow and leaves the queue as it is. A minute interval leaves
            // NextShow alone and appends the id, so the card comes round again later today.
            if (status == timestatus.XDays)
            {
                thisModel.NextShow = DateTime.Now.AddDays(days);
                if (wasNew) thisStudy.todayavailableNew--; else thisStudy.todayavailableReview--;
            }
            else
                queue.Add(thisModel.id);
            syc.Update(thisModel);
            models = queue.ToArray();
            thisStudy.todayModels = utility.convertIntArrayToString(models);
            // Example: models [4,7,9] with currentModel 2. A minute rating makes the queue
            // [4,7,9,9], and since 3 < 4 the next viewer shows model 9 again. A day rating keeps
            // three ids, 3 < 3 fails, and the end dialog appears.
            if (currentModel + 1 < models.Length)
            {
                currentModel++;
                thisStudy.currentModel_Index = currentModel;
                sc.Update(thisStudy);
                var intent = new Intent(this, typeof(CardViewer));
                intent.PutExtra("studyId", id);
                StartActivity(intent);
                // Finishing after starting the next instance keeps a single viewer on the back
                // stack.
                this.Finish();
            }
            else
            {
                // The queue and counts are saved before the dialog. The index moves past the end
                // only when the button is tapped.
                sc.Update(thisStudy);
                Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                alert.SetTitle("پایان مطالعه");
                alert.SetMessage("کارت های امروز تمام شد");
                alert.SetNeutralButton("خب", (senderAlert, args) =>
                {
                    // The index ends at the list's length, which StudyList reads as finished today.
                    currentModel++;
                    thisStudy.currentModel_Index = currentModel;
                    sc.Update(thisStudy);
                    this.StartActivity(new Intent(this, typeof(StudyList)));
                });
                // The dialog cannot be dismissed, so the only way out is the button that moves the
                // index.
                alert.SetCancelable(false);
                alert.Show();
            }
        }
    }
}
