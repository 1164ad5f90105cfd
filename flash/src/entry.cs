/*
 * Splash screen that prepares storage and push notifications, then picks the next screen from a
 * stored activation flag. For activated users it prepares today's items for each matching study
 * record and schedules local notifications; otherwise it targets the intro. When the timer
 * finishes, it opens the chosen screen and closes itself.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Com.OneSignal;
using Android.Support.V7.App;
using Android.Preferences;
using flash.bll;
using flash.Model.Crud;
using flash.Model;
using flash.Model.Table;
using Calligraphy;

namespace flash
{
    [Activity(Label = "یادیز", MainLauncher = true ,Icon = "@drawable/logo", ConfigurationChanges = (Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize))]
    public class entry : AppCompatActivity
    {
        /// <summary>
        /// Left empty so the back button cannot leave the splash before the timer fires.
        /// </summary>
        public override void OnBackPressed()
        {

        }

        ISharedPreferences prefs;
        protected override void AttachBaseContext(Context @base)
        {
            // Wraps the base context so Calligraphy can apply its font handling to this activity.
            base.AttachBaseContext(new CalligraphyContextWrapper(@base, 0));

        }
        bool isActive;
        Intent goToSomeWhere;
        mytimer timer;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.entry);
            prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            dbmaker.make();
            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit();
            isActive = prefs.GetBoolean("com.telronia.welvivik.useractivated", false);
            timer = new mytimer(2000, 1000);
            if (isActive)
            {

                StudyMaker superStudyMaker = new StudyMaker();
                StudyCrud cr = new StudyCrud();

            // Loads every study record, then keeps only those of the superWelvivik learning type.
            foreach (var item in
            cr.Select().ToList().Where(p => p.learningType == learningModel.superWelvivik))
                {
                    superStudyMaker.ProvideSuperWelvivikModelsForToday(item);
                }


                goToSomeWhere = new Intent(this, typeof(MainActivity));
                localnotif.MakeNotifications(this);
                timer.Start();
            }
            else
            {
                goToSomeWhere = new Intent(this, typeof(intro));
                timer.Start();

            }
            // The handler relies on goToSomeWhere, which both branches above set.
            timer.onFinish += Timer_onFinish;

        }

        private void Timer_onFinish(object sender, EventArgs e)
        {
            timer.Cancel();
            StartActivity(goToSomeWhere);
            // Finishing removes the splash from the back stack, so back from the next screen
            // cannot return here.
            Finish();



        }
    }
}
