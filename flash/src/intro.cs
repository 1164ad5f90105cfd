/*
 * Runs a sign-in flow in a ViewFlipper whose pages are advanced with ShowNext: an opening page, a
 * phone-number page (child 1), a confirmation-code page and a registration form. Each step calls a
 * WebService method asynchronously and shows a non-cancelable loading dialog, and the matching
 * Completed handler hides it and picks the next step. What the server returns (token, user id,
 * session id) and the outcome (name, activated flag) are written to the default shared
 * preferences, and later calls read those values back. A two-minute mytimer gates the resend
 * button, and a five-second mytimer sets the window for a double back press to exit.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Preferences;
using Android.Support.V7.App;
using Android.Widget;
using Android.Views;
using System;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;
using flash.yadservice;
using System.Text.RegularExpressions;
using flash.bll;

namespace flash
{
    /// <summary>
    /// Because these changes are handled here, rotating or hiding the keyboard does not recreate
    /// the activity, so the flipper page, both timers and any pending web call are kept.
    /// </summary>
    [Activity(Label = "یادیز", MainLauncher = false, Icon = "@drawable/icon",ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize)]
    public class intro : AppCompatActivity
    {
		/// <summary>
		/// Two minutes in one-second steps; its ticks write the countdown into timerTextView and
		/// its finish enables resendSMSBtn again.
		/// </summary>
		mytimer resendTimer = new mytimer(120000, 1000);
		/// <summary>
		/// Holds the last reading shown; the first tick overwrites this two-minute start value
		/// before it is ever displayed.
		/// </summary>
		TimeSpan countDownToRetry = new System.TimeSpan(0, 2, 0);

		ViewFlipper flipper;
        Button welcomeNextBtn, sendSMSBtn, resendSMSBtn, ConfirmPhoneNextBtn, endRegisterBtn;
        EditText phoneNumber;
        EditText ConfirmCode, Name, Email;
        Spinner Grade, Field;
        /// <summary>
        /// True only between a first back press and the end of backTimer's window.
        /// </summary>
        bool exit = false;
        Spinner Gender;
        TextView fieldTextView;
		mytimer backTimer;
        ISharedPreferences prefs;
        /// <summary>
        /// One editor serves every save, and each handler calls Apply after its puts so they are
        /// written together.
        /// </summary>
        ISharedPreferencesEditor editor;
        Dialog dlg;
        /// <summary>
        /// Shared builder for most messages; the device-limit branch replaces it with a new
        /// non-cancelable one.
        /// </summary>
        AlertDialog.Builder alert;
        TextView timerTextView;
        Intent goToMainPage;
        /// <summary>
        /// One WebService serves every call; its Completed handlers are attached once in OnCreate
        /// and are the only way results come back.
        /// </summary>
        WebService wb = new WebService();
		public override void OnBackPressed()
		{
			// A second press inside the window closes this activity and the ones below it in the
			// task.
			if (exit)
			{
				this.FinishAffinity();
			}
			else
			{
				Toast.MakeText(this, "برای خروج یک بار دیگر بازگشت را بزنید", ToastLength.Long).Show();
				// Starting backTimer opens the window; its onFinish sets exit back to false.
				backTimer.Start();

				exit = true;
			}
		}
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new Calligraphy.CalligraphyContextWrapper(@base, 0));
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            prefs = PreferenceManager.GetDefaultSharedPreferences(this);
            editor = prefs.Edit();

            SetContentView(Resource.Layout.intro);
            flipper = FindViewById<ViewFlipper>(Resource.Id.intro_flipper);

            welcomeNextBtn = FindViewById<Button>(Resource.Id.welcome_next_btn);

            sendSMSBtn = FindViewById<Button>(Resource.Id.send_sms_btn);
            phoneNumber = FindViewById<EditText>(Resource.Id.send_sms_cell_number);
            timerTextView = FindViewById<TextView>(Resource.Id.timer);
            resendSMSBtn = FindViewById<Button>(Resource.Id.resend_sms_btn);

            ConfirmPhoneNextBtn = FindViewById<Button>(Resource.Id.confirm_cell_next_btn);
            ConfirmCode = FindViewById<EditText>(Resource.Id.confirm_sms_cell_number);

            endRegisterBtn = FindViewById<Button>(Resource.Id.end_registring_btn);
            Name = FindViewById<EditText>(Resource.Id.register_Name);
            Email = FindViewById<EditText>(Resource.Id.Register_email);
            Field = FindViewById<Spinner>(Resource.Id.register_field);
            Grade = FindViewById<Spinner>(Resource.Id.register_grade);
            Gender = FindViewById<Spinner>(Resource.Id.register_gender);
            fieldTextView = FindViewById<TextView>(Resource.Id.fieldTextView);

            // Grade positions 0, 1 and 2 are read by Grade_ItemSelected and EndRegisterBtn_Click,
            // so this order must stay in step with their switches.
            Grade.Adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem,new[] {"دانش آموز","دانشجو","سایر" });
            Gender.Adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, new[] { "آقا", "خانم" });

            wb.Timeout = 20000;
			// This is the five-second window for the second back press. Each first press calls
			// Start again, which gives a whole new window.
			backTimer = new mytimer(5000, 1000);
			backTimer.onFinish += BackTimer_onFinish;

            dlg = new Dialog(this);
            // The no-title feature must be requested before SetContentView. Setting the dialog
            // non-cancelable keeps the loading dialog up until a web-service callback hides it.
            dlg.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dlg.SetContentView(Resource.Layout.loading_dialog);
            dlg.SetCancelable(false);

            alert = new AlertDialog.Builder(this);

            flipper.SetInAnimation(this, Resource.Animation.enter_right2left);
            flipper.SetOutAnimation(this, Resource.Animation.exit_right2left);
            goToMainPage = new Intent(this, typeof(MainActivity));



            // Each result handler below continues the step its button started, so the buttons and
            // the Completed events work in pairs.
            welcomeNextBtn.Click += WelcomeNextBtn_Click;
            resendTimer.onTick += ResendTimer_onTick;
            resendTimer.onFinish += ResendTimer_onFinish;
            sendSMSBtn.Click += SendSMSBtn_Click;
            wb.generateSMSCodeAndSendCompleted += Wb_generateSMSCodeAndSendCompleted;
            resendSMSBtn.Click += ResendSMSBtn_Click;
            ConfirmPhoneNextBtn.Click += ConfirmPhoneNextBtn_Click;
            wb.activeSessionCompleted += Wb_activeSessionCompleted;
            endRegisterBtn.Click += EndRegisterBtn_Click;
            Grade.ItemSelected += Grade_ItemSelected;
            wb.registerUserCompleted += Wb_registerUserCompleted;
        }

		private void BackTimer_onFinish(object sender, EventArgs e)
		{
			exit = false;
		}

		/// <summary>
		/// A set e.Error means the call itself failed; otherwise a true result saves the typed name
		/// and the activated flag before offering the way on.
		/// </summary>
		private void Wb_registerUserCompleted(object sender, registerUserCompletedEventArgs e)
        {
            dlg.Hide();
            if (e.Error == null)
            {
                if (e.Result==true)
                {
                    editor.PutString("com.telronia.welvivik.username", Name.Text);
                    editor.PutBoolean("com.telronia.welvivik.useractivated", true);
                    editor.Apply();
                    alert.SetMessage("ثبت نام با موفقیت انجام شد");
                    // The button's callback, not this handler, opens MainActivity and finishes
                    // this screen, so the user stays here until they tap it.
                    alert.SetPositiveButton("بزن بریم", (q, p) =>
                        {
                            this.StartActivity(goToMainPage);
                            Finish();
                        });
                    alert.Show();
                }
                else
                {
                    alert.SetMessage("خطا");
                    alert.Show();
                }
            }
            else
            {
                alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (x, p) => { });
                alert.Show();
            }
        }

        private void Grade_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // Positions 0 and 1 each load their own field list and show the field picker; position
            // 2 hides it, and EndRegisterBtn_Click then keeps field as saayer.
            switch (e.Position)
            {
                case 0://دانش آموز
                    // Positions 0 to 4 here map to riazi, tajrobi, ensaani, faniherfeyi and saayer
                    // in EndRegisterBtn_Click.
                    Field.Adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, new[] { "ریاضی و فیزیک", "علوم تجربی", "علوم انسانی","فنی حرفه ای", "سایر" });
                    Field.Visibility = ViewStates.Visible;
                    fieldTextView.Visibility = ViewStates.Visible;
                    break;
                case 1://دانشجو
                    // Positions 0 to 5 here map to fani, pezeshki, oloompaaye, olomensaani, honar
                    // and saayer in EndRegisterBtn_Click.
                    Field.Adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, new[] { "فنی و مهندسی", "پزشکی", "علوم پایه", "علوم انسانی", "هنر", "سایر" });
                    Field.Visibility = ViewStates.Visible;
                    fieldTextView.Visibility = ViewStates.Visible;
                    break;
                case 2://سایر
                    Field.Visibility = ViewStates.Gone;
                    fieldTextView.Visibility = ViewStates.Gone;
                    break;
            }
        }

        private void EndRegisterBtn_Click(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first failure: empty name, then empty email,
            // then email format.
            if (string.IsNullOrWhiteSpace(Name.Text))
            {
                alert.SetMessage("نام خود را به درستی وارد کنید");
                alert.SetPositiveButton("باشه", (q, p) => { });
                alert.Show();
                return;
            }
            if (string.IsNullOrWhiteSpace(Email.Text))
            {
                alert.SetMessage("ایمیل خود را به درستی وارد کنید");
                alert.SetPositiveButton("باشه", (q, p) => { });
                alert.Show();
                return;
            }
            if (!Regex.IsMatch(Email.Text,@"^[_A-Za-z0-9-\+]+(\.[_A-Za-z0-9-]+)*@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*(\.[A-Za-z]{2,4})$"))
            { 
                alert.SetMessage("ایمیل خود را به درستی وارد کنید");
                alert.SetPositiveButton("باشه", (q, p) => { });
                alert.Show();
                return;
            }
            // These defaults stand when no branch sets a value, so Grade position 2 sends saayer
            // for both grade and field.
            grade tempGrade = grade.saayer;
            field tempField = field.saayer;
            gender tempgender = gender.male;
            if(Grade.SelectedItemPosition==0)//دانش آموز
            {
                tempGrade = grade.daneshamooz;
                // Field.SelectedItemPosition indexes the list Grade_ItemSelected loaded for this
                // grade.
                switch (Field.SelectedItemPosition)
                {
                    case 0:
                        tempField = field.riazi;
                        break;
                    case 1:
                        tempField = field.tajrobi;
                        break;
                    case 2:
                        tempField = field.ensaani;
                        break;
                    case 3:
                        tempField = field.faniherfeyi;
                        break;
                    case 4:
                        tempField = field.saayer;
                        break;
                    default:
                        break;
                }
            }
            else if (Grade.SelectedItemPosition == 1)//دانشجو
            {
                tempGrade = grade.daneshjoo;
                switch (Field.SelectedItemPosition)
                {
                    case 0://فنی و مهندسی
                        tempField = field.fani;
                        break;
                    case 1://پزشکی
                        tempField = field.pezeshki;
                        break;
                    case 2:
                        tempField = field.oloompaaye;
                        break;
                    case 3:
                        tempField = field.olomensaani;
                        break;
                    case 4:
                        tempField = field.honar;
                        break;
                    case 5:
                        tempField = field.saayer;
                        break;
                    default:
                        break;
                }
            }
            if (Gender.SelectedItemPosition == 0)
                tempgender = gender.male;
            else if (Gender.SelectedItemPosition == 1)
                tempgender = gender.female;
            if (utility.isOnline(this))
            {
				// The tags go out before the registration call, whatever its result.
				var tags = new Dictionary<string, string>();
				tags.Add("field", tempField.ToString());
				tags.Add("grade", tempGrade.ToString());
				tags.Add("gender", tempgender.ToString());
				Com.OneSignal.OneSignal.Current.SendTags(tags);

                // Sends the token stored by the SMS callback, or "0" if none is stored; the
                // loading dialog stays up until Wb_registerUserCompleted hides it.
                wb.registerUserAsync(utility.apiKey, prefs.GetString("com.telronia.welvivik.systemtoken", "0"), utility.getUniqueID(), Name.Text, Email.Text, "0", tempGrade, tempField, tempgender);
                dlg.Show();
            }
            else
            {
                alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (q, p) => { });
                alert.Show();
            }
        }
        /// <summary>
        /// Ends the two-minute wait: it clears the countdown text and lets the user ask for a new
        /// code.
        /// </summary>
        private void ResendTimer_onFinish(object sender, EventArgs e)
        {
            timerTextView.Text = "";
            resendSMSBtn.Enabled = true;
        }
        private void ResendTimer_onTick(object sender, long e)
        {
            // The milliseconds left become a TimeSpan, so 119000 ms is 1 minute 59 seconds.
            // Seconds are not zero-padded, so 65000 ms shows as "(1:5)".
            countDownToRetry = new TimeSpan(e * TimeSpan.TicksPerMillisecond);
            timerTextView.Text = "(" + countDownToRetry.Minutes + ":" + countDownToRetry.Seconds + ")";
        }

        /// <summary>
        /// Every branch hides the loading dialog that ConfirmPhoneNextBtn_Click showed, and the
        /// result picks what comes next.
        /// </summary>
        private async void Wb_activeSessionCompleted(object sender, activeSessionCompletedEventArgs e)
        {
            if (e.Error == null)
            {

                // On success the name is fetched with a blocking call on a pool thread, so the UI
                // thread stays free, using the session id stored by the SMS callback. The countdown
                // is cancelled so its ticks stop touching this screen after the user leaves.
                if (e.Result == activeReport.successful)
                {
                    editor.PutString("com.telronia.welvivik.username",await Task.Run(() => wb.getName(utility.apiKey,prefs.GetInt("com.telronia.welvivik.sessionid", 0),utility.getUniqueID(),prefs.GetString("com.telronia.welvivik.systemtoken", ""))));
                    editor.PutBoolean("com.telronia.welvivik.useractivated", true);
                    editor.Apply();
                    resendTimer.Cancel();
                    dlg.Hide();
                    this.StartActivity(goToMainPage);
                    Toast.MakeText(this, "وارد شدید", ToastLength.Short).Show();
                    Finish();
                }
                else if (e.Result == activeReport.notRegistered)
                {
                    dlg.Hide();
                    resendTimer.Cancel();
                    flipper.ShowNext();
                }
                else if (e.Result == activeReport.wrongCode)
                {
                    dlg.Hide();
                    Toast.MakeText(this, "کد وارد شده اشتباه است", ToastLength.Long).Show();
                }
                else if (e.Result == activeReport.codeExpired)
                {
                    dlg.Hide();
                    Toast.MakeText(this, "کد وارد شده انقضا شده است  . کد جدیدی برای شما ارسال شد", ToastLength.Long).Show();
                    wb.generateSMSCodeAndSendAsync(utility.apiKey,"+98" + phoneNumber.Text.TrimStart('0'), utility.getUniqueID(), deviceType.android);
                }
                else
                {
                    dlg.Hide();
                    Toast.MakeText(this, "خطا", ToastLength.Long).Show();
                }
            }
            else
            {
                dlg.Hide();
                alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (q, p) => {  });
                alert.Show();
            }

        }


        private void ConfirmPhoneNextBtn_Click(object sender, EventArgs e)
        {
            // Only six digits pass, so Convert.ToInt32 below always has a number to read.
            if (Regex.IsMatch(ConfirmCode.Text, "^[0-9]{6}$"))
            {
                if (utility.isOnline(this))
                {
                    // The code is sent as a number, so leading zeros drop: "012345" goes as 12345.
                    wb.activeSessionAsync(utility.apiKey, prefs.GetString("com.telronia.welvivik.systemtoken", "0"), utility.getUniqueID(), Convert.ToInt32(ConfirmCode.Text));
                    dlg.Show();
                }
                else
                {
                    alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                    alert.SetPositiveButton("باشه", (q, p) => {  });
                    alert.Show();
                    return;
                }

            }
            else
            {
                alert.SetMessage("کد تایید 6 رقمی خود را به درستی وارد کنید");
                alert.SetPositiveButton("باشه", (x, p) => { });
                alert.Show();
            }
        }

        /// <summary>
        /// The button stays disabled until the countdown's onFinish enables it again. If the user
        /// is offline, or the send fails, no new countdown starts, so it is enabled again at once.
        /// </summary>
        private void ResendSMSBtn_Click(object sender, EventArgs e)
        {
            
            resendSMSBtn.Enabled = false;
            if (utility.isOnline(this))
            {
                dlg.Show();
                // The number is rebuilt from the phone field at each resend, in the same form as
                // the first send.
                wb.generateSMSCodeAndSendAsync(utility.apiKey,"+98" + phoneNumber.Text.TrimStart('0'), utility.getUniqueID(), deviceType.android);
            }
            else
            {
                alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (q, p) => {  });
                alert.Show();
                resendSMSBtn.Enabled = true;
                return;
            }
        }

        /// <summary>
        /// The first send, each resend and the expired-code resend all end here, so this handler
        /// must work from whichever flipper page is showing.
        /// </summary>
        private void Wb_generateSMSCodeAndSendCompleted(object sender, generateSMSCodeAndSendCompletedEventArgs e)
        {
            dlg.Hide();
            if (e.Error == null)
            {
                // When all three fields hold these values, 0, "0" and 0, the response is treated
                // as a refusal: the dialog can't be dismissed, and its button closes the whole
                // task.
                if (e.Result.sessionId == 0 && e.Result.token == "0" && e.Result.userId == 0)
                {
                    alert = new AlertDialog.Builder(this);
                    alert.SetCancelable(false);
                    alert.SetMessage("تعداد دستگاه های شما از 3 عدد بیشتر شده است. با پشبیبانی در تماس باشید.");
                    alert.SetPositiveButton("باشه", (q, p) => { this.FinishAffinity(); });
                    alert.Show();
                    return;
                }
                // Later calls read these values: the token goes to activeSessionAsync and
                // registerUserAsync, and the session id goes to getName.
                editor.PutString("com.telronia.welvivik.systemtoken", e.Result.token);
                editor.PutInt("com.telronia.welvivik.userid", e.Result.userId);
                editor.PutInt("com.telronia.welvivik.sessionid", e.Result.sessionId);
                editor.Apply();
                // Each successful send restarts the two-minute wait from its full length.
                resendTimer.Start();

                // Only the phone page (child 1) moves on to the code page; a resend made from the
                // code page stays where it is.
                if (flipper.DisplayedChild == 1)
                {
                    flipper.ShowNext();
                }

            }
            else
            {
                alert.SetMessage("خطا در برقراری ارتباط  با سرور . لطفا  دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (x, p) => {  });
                alert.Show();
                // Enabled again at once, because no countdown was started that could do it.
                resendSMSBtn.Enabled = true;
            }
        }

        private void SendSMSBtn_Click(object sender, EventArgs e)
        {
            // The accepted number is 10 digits beginning with 9, or 11 with a leading 0, and the
            // second digit is 0 to 3. The leading 0 is dropped where "+98" takes its place.
            if (Regex.IsMatch(phoneNumber.Text, "^0?9[0123]\\d{8}$"))
            {
                if (utility.isOnline(this))
                {
                    // The number becomes international: "09121234567" is sent as "+989121234567",
                    // and "9121234567" gives the same result.
                    wb.generateSMSCodeAndSendAsync(utility.apiKey,"+98" + phoneNumber.Text.TrimStart('0'), utility.getUniqueID(), deviceType.android);
                    dlg.Show();
                }
                else
                {
                    alert.SetMessage("خطا در برقراری ارتباط با سرور. لطفاً دسترسی خود را به اینترنت بررسی کنید و دوباره تلاش کنید");
                    alert.SetPositiveButton("باشه", (q, p) => { });
                    alert.Show();
                    return;
                }

            }
            else
            {
                alert.SetMessage("شماره ی همراه خود را به درستی و مانند 09121234567 وارد کنید");
                alert.SetPositiveButton("باشه", (x, p) => { });
                alert.Show();
            }
        }

        /// <summary>
        /// The first page can be left only when the device is online.
        /// </summary>
        private void WelcomeNextBtn_Click(object sender, EventArgs e)
        {

            if (utility.isOnline(this))
            {
                flipper.ShowNext();
            }
            else
            {
                alert.SetMessage("برای ورود کاربر به برنامه و یا ثبت نام ، دسترسی به اینترنت نیاز است. لطفا دسترسی دستگاه را به اینترنت برقرار کنید و دوباره تلاش کنید.");
                alert.SetPositiveButton("باشه", (q, p) => { });
                alert.Show();
            }
        }
    }
}
