/*
 * Shows one study card at a time for the study session named by the studyId extra. The session's
 * stored list of model ids and its current index pick a simple model, whose Card_id selects the
 * card. Question text and images appear at once, while the answer and its images wait for the show
 * button. Grading advances the index, saves the study and restarts this activity for the next
 * entry; a miss also raises the model's notBaladHit count and appends its id to the list so it
 * returns in the same session. The favorite checkbox writes straight through to the card record.
 */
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
     /// No launch mode is set, so each StartActivity of this type creates a fresh instance; moving
     /// to the next card relies on that, together with Finish on the current one.
     /// </summary>
     [Activity(Label = "مطالعه")]
    public class simpleCardViewer : AppCompatActivity
    {
         CheckBox favorite;
        /// <summary>
        /// thisCard and cc are fields rather than locals because Favorite_CheckedChange, outside
        /// OnCreate, needs the loaded card and the crud object to save it.
        /// </summary>
        Card thisCard;
        CardCrud cc;
        RelativeLayout soalLayout;
        RelativeLayout javabLayout;
        /// <summary>
        /// Base is not called, so the back key never closes the screen directly; it only offers a
        /// confirm dialog whose positive button opens StudyList and whose negative button just
        /// dismisses it.
        /// </summary>
        public override void OnBackPressed()
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage("آیا به مطالعه پایان می دهید؟");
            alert.SetTitle("پایان مطالعه");
            alert.SetPositiveButton("بله کافی است", (senderAlert, args) =>
            {

                StartActivity(new Intent(this, typeof(StudyList)));

            });
            alert.SetNegativeButton("خیر، ادامه می دهم", (senderAlert, args) =>
            {
                //do nooooo thing bby
            });

            alert.Show();

        }
       
        /// <summary>
        /// Every toolbar action, including the home-as-up icon enabled in OnCreate, opens the same
        /// end-of-study dialog; Show does not block, so the base result is returned before the user
        /// chooses.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
            alert.SetMessage("آیا به مطالعه پایان می دهید؟");
            alert.SetTitle("پایان مطالعه");
            alert.SetNeutralButton("بله کافی است", (senderAlert, args) =>
            {

                StartActivity(new Intent(this, typeof(StudyList)));

            });
            alert.SetNegativeButton("خیر ادامه می دهم", (senderAlert, args) =>
            {
                //do nooooo thing bby
            });

            alert.Show();
            return base.OnOptionsItemSelected(item);
        }
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.simplecardLayout);
            // The entry slides from right to left, the direction used for moving forward.
            this.OverridePendingTransition(Resource.Animation.in_rightToLeft, Resource.Animation.out_rightToLeft);

            var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetHomeButtonEnabled(true);
            // The up affordance is shown with the lightning drawable as its icon, and tapping it
            // reaches OnOptionsItemSelected.
            SupportActionBar.SetHomeAsUpIndicator(Resource.Drawable.lightning);
            TextView normalSoalTx = FindViewById<TextView>(Resource.Id.Tpretext);
            TextView soalTx = FindViewById<TextView>(Resource.Id.Tpre);
            TextView normalJavabTx = FindViewById<TextView>(Resource.Id.TBack);
            TextView javabTx = FindViewById<TextView>(Resource.Id.TBackL);
            soalLayout = FindViewById<RelativeLayout>(Resource.Id.labelDetailPre);
            javabLayout = FindViewById<RelativeLayout>(Resource.Id.labelDetailBack);
            FrameLayout iKnowBTN = FindViewById<FrameLayout>(Resource.Id.iKnowBtn);
            FrameLayout iDontKnowBTN = FindViewById<FrameLayout>(Resource.Id.iDontKnowBtn);
            Button showJavabBtn = FindViewById<Button>(Resource.Id.showBack);

            favorite = FindViewById<CheckBox>(Resource.Id.favorite);

            StudyCrud sc = new StudyCrud();
            simpleCrud simc = new simpleCrud();
            cc = new CardCrud();

            // A missing extra yields 0, which is then passed to sc.Find as the study id.
            int id = Intent.GetIntExtra("studyId", 0);
            Study thisStudy = sc.Find(id);
            // todayModels is stored as a string and converted to an int array of simple-model ids;
            // currentModel_Index must lie inside that array, or indexing models throws
            // IndexOutOfRangeException.
            int[] models = utility.convertStringToIntArray(thisStudy.todayModels);
            int currentModel = thisStudy.currentModel_Index;
            
            simple thisModel =  simc.Find(models[currentModel]);
            // The card holds the content, while the simple model holds this session's per-card
            // state such as the miss count.
            thisCard = cc.Find(thisModel.Card_id);

            // A model missed at least once gets red labels on both question and answer; for
            // example, one tap on the don't-know button makes notBaladHit 1, so the card shows red
            // when it comes around again.
            if (thisModel.notBaladHit > 0)
            {
                javabLayout.SetBackgroundResource(Resource.Drawable.redlabel);
                soalLayout.SetBackgroundResource(Resource.Drawable.redlabel);
            }
            else
            {
                javabLayout.SetBackgroundResource(Resource.Drawable.wlayout);
                soalLayout.SetBackgroundResource(Resource.Drawable.wlayout);
            }
                // Each of the five question image slots is filled only when its byte array is
                // non-null; the bytes are decoded as an encoded image and the view is made visible
                // at once, while empty slots keep their layout visibility.
                if (thisCard.soalAx != null)
                {
                    Bitmap imgPre = BitmapFactory.DecodeByteArray(thisCard.soalAx, 0, thisCard.soalAx.Length);
                    ImageView img =  FindViewById<ImageView>(Resource.Id.imagePreFront);
                    img.SetImageBitmap(imgPre);
                    img.Visibility = ViewStates.Visible;
                }
                if (thisCard.soalAx2 != null)
                {
                    Bitmap imgPre = BitmapFactory.DecodeByteArray(thisCard.soalAx2, 0, thisCard.soalAx2.Length);
                    ImageView img =  FindViewById<ImageView>(Resource.Id.imagePreFront2);
                    img.SetImageBitmap(imgPre);
                    img.Visibility = ViewStates.Visible;
                }
                if (thisCard.soalAx3 != null)
                {
                    Bitmap imgPre = BitmapFactory.DecodeByteArray(thisCard.soalAx3, 0, thisCard.soalAx3.Length);
                    ImageView img =  FindViewById<ImageView>(Resource.Id.imagePreFront3);
                    img.SetImageBitmap(imgPre);
                    img.Visibility = ViewStates.Visible;
                }
                if (thisCard.soalAx4 != null)
                {
                    Bitmap imgPre = BitmapFactory.DecodeByteArray(thisCard.soalAx4, 0, thisCard.soalAx4.Length);
                    ImageView img =  FindViewById<ImageView>(Resource.Id.imagePreFront4);
                    img.SetImageBitmap(imgPre);
                    img.Visibility = ViewStates.Visible;
                }
                if (thisCard.soalAx5 != null)
                {
                    Bitmap imgPre = BitmapFactory.DecodeByteArray(thisCard.soalAx5, 0, thisCard.soalAx5.Length);
                    ImageView img =  FindViewById<ImageView>(Resource.Id.imagePreFront5);
                    img.SetImageBitmap(imgPre);
                    img.Visibility = ViewStates.Visible;
                }

            
            soalTx.Text = thisCard.soal;
            javabTx.Text = thisCard.javab;
            // The box is set before Favorite_CheckedChange is attached, so showing the saved state
            // triggers no write; it is only ever set to checked here, otherwise the layout default
            // stays.
            if (thisCard.favorite) { favorite.Checked = true; }

         

             // Placeholders give the show-answer handler non-null references; each is replaced by
             // the layout view only when its answer image exists, and the handler makes visible
             // only those same slots, so a placeholder is never shown.
             ImageView imgPreBack1 = new ImageView(this);
             ImageView imgPreBack2 = new ImageView(this);
             ImageView imgPreBack3 = new ImageView(this);
             ImageView imgPreBack4 = new ImageView(this);
             ImageView imgPreBack5 = new ImageView(this);
      

            // Answer images are decoded now but stay at their layout visibility until the answer
            // is revealed.
            if (thisCard.javabAx != null)
                {
                    Bitmap imgB = BitmapFactory.DecodeByteArray(thisCard.javabAx, 0, thisCard.javabAx.Length);
                imgPreBack1 =  FindViewById<ImageView>(Resource.Id.imgPreBack1);
                imgPreBack1.SetImageBitmap(imgB);
                 
                }
                if (thisCard.javabAx2 != null)
                {
                    Bitmap imgB = BitmapFactory.DecodeByteArray(thisCard.javabAx2, 0, thisCard.javabAx2.Length);
                    imgPreBack2 = FindViewById<ImageView>(Resource.Id.imgPreBack2);
                    imgPreBack2.SetImageBitmap(imgB);
                }
                if (thisCard.javabAx3 != null)
                {
                    Bitmap imgB = BitmapFactory.DecodeByteArray(thisCard.javabAx3, 0, thisCard.javabAx3.Length);
                    imgPreBack3 = FindViewById<ImageView>(Resource.Id.imgPreBack3);
                    imgPreBack3.SetImageBitmap(imgB);
                }
                if (thisCard.javabAx4 != null)
                {
                    Bitmap imgB = BitmapFactory.DecodeByteArray(thisCard.javabAx4, 0, thisCard.javabAx4.Length);
                    imgPreBack4 = FindViewById<ImageView>(Resource.Id.imgPreBack4);
                    imgPreBack4.SetImageBitmap(imgB);
                }
                if (thisCard.javabAx5 != null)
                {
                    Bitmap imgB = BitmapFactory.DecodeByteArray(thisCard.javabAx5, 0, thisCard.javabAx5.Length);
                    imgPreBack5 = FindViewById<ImageView>(Resource.Id.imgPreBack5);
                    imgPreBack5.SetImageBitmap(imgB);
                }


          


            favorite.CheckedChange += Favorite_CheckedChange;

            // Revealing the answer swaps the show button for the two grading buttons, so a card
            // can only be graded after its answer has been shown.
            showJavabBtn.Click += delegate
            {

                javabLayout.Visibility = ViewStates.Visible;
                if (thisCard.javabAx != null)
                {imgPreBack1.Visibility = ViewStates.Visible;}
                if (thisCard.javabAx2 != null)
                {imgPreBack2.Visibility = ViewStates.Visible;}
                if (thisCard.javabAx3 != null)
                {imgPreBack3.Visibility = ViewStates.Visible;}
                if (thisCard.javabAx4 != null)
                {imgPreBack4.Visibility = ViewStates.Visible;}
                if (thisCard.javabAx5 != null)
                {imgPreBack5.Visibility = ViewStates.Visible;}
                showJavabBtn.Visibility = ViewStates.Gone;
                iKnowBTN.Visibility = ViewStates.Visible;
                iDontKnowBTN.Visibility = ViewStates.Visible;


            };
            iKnowBTN.Click += delegate
            {
                // This decrement is stored only by the next sc.Update call on thisStudy, in
                // whichever branch runs.
                thisStudy.todayavailableNew--;
                // Example: with 3 ids and currentModel 1, 2 < 3, so index 2 is saved and a fresh
                // viewer opens; at currentModel 2, 3 < 3 fails and the end dialog appears instead.
                if (currentModel + 1 < models.Length)
                {
                   
                    currentModel++;
                    thisStudy.currentModel_Index = currentModel;
                    // Saving must come before StartActivity, because the new instance reads
                    // currentModel_Index from the stored study; the intent carries only the study
                    // id.
                    sc.Update(thisStudy);
                    var intent = new Intent(this, typeof(simpleCardViewer));
                    intent.PutExtra("studyId", id);
                    StartActivity(intent);
                    // Finishing removes this card from the back stack, so going back from the next
                    // card does not return to it.
                    this.Finish();
                }
                else
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    alert.SetTitle("پایان مطالعه");
                    alert.SetMessage("کارت های امروز تمام شد");
                    alert.SetNeutralButton("خب", (senderAlert, args) =>
                    {
                        // The index is moved past the last entry before saving, so the stored
                        // study records that today's list has been used up.
                        currentModel++;
                        thisStudy.currentModel_Index = currentModel;
                        sc.Update(thisStudy);
                        this.StartActivity(new Intent(this, typeof(StudyList)));
                    });
                    // Not cancelable, so the dialog can only be left through its button, which is
                    // the step that saves the study.
                    alert.SetCancelable(false);
                    alert.Show();
                }
            
            };
            iDontKnowBTN.Click += delegate
            {
                // The miss count is saved on the model first, so the red labels appear when this
                // id comes up again.
                thisModel.notBaladHit++;
                simc.Update(thisModel);
                List<int> modelCheck = models.ToList();
                // Inserting at models.Length appends: ids [4,7,9] with 7 missed become [4,7,9,7],
                // and the longer list is saved so the relaunched viewer works from it.
                modelCheck.Insert(models.Length, thisModel.id);
                 models = modelCheck.ToArray();
                thisStudy.todayModels = utility.convertIntArrayToString(models);
                sc.Update(thisStudy);
                
                
                if (currentModel + 1 < models.Length)
                {
                    
                    currentModel++;
                    thisStudy.currentModel_Index = currentModel;
                    sc.Update(thisStudy);
                    // The same relaunch pattern as the known path: save the index, start a fresh
                    // viewer for the same study id, and finish this one.
                    var intent = new Intent(this, typeof(simpleCardViewer));
                    intent.PutExtra("studyId", id);
                    StartActivity(intent);
                    this.Finish();
                }
                else
                {
                    Android.App.AlertDialog.Builder alert = new Android.App.AlertDialog.Builder(this);
                    alert.SetTitle("پایان مطالعه");
                    alert.SetMessage(@"کارت های امروز تمام شد");
                    alert.SetNeutralButton("خب", (senderAlert, args) =>
                    {
                       
                        // As on the known path, the index is saved one past the end before
                        // returning to StudyList.
                        currentModel++;
                        thisStudy.currentModel_Index = currentModel;
                        sc.Update(thisStudy);
                        this.StartActivity(new Intent(this, typeof(StudyList)));
                    });
                    alert.SetCancelable(false);
                    alert.Show();
                }
            
            };


        }

        void Favorite_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {

            // The card's favorite flag simply mirrors the new checkbox state.
            if (e.IsChecked)
            {
               thisCard.favorite = true; 
            }
            else
            {
                thisCard.favorite = false;
            }
           // The whole card record is written back through cc on every toggle, so the flag
           // persists without any separate save step.
           cc.Update(thisCard);
        }
       

    }
}
