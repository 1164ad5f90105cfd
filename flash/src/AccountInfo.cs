/*
 * Shows the signed-in user's wallet balance in a drawer-menu screen and lets them top it up,
 * either with a promotion code or with an in-app purchase. OnCreate builds the views, opens the
 * billing connection and asks the shared WebService for the balance; Ws_getBalanceCompleted
 * reveals the text and buttons once the reply comes. A purchase runs through four steps that share
 * the amount and dlg fields: picking an amount requests a payload, Ws_generatePayloadCompleted
 * launches the purchase flow with it, OnActivityResult consumes the purchase and reports it, and
 * Ws_bazzarChargeWalletCompleted refreshes the balance. A link on the registered scheme is stored
 * by OnNewIntent and read in OnResume to show a charge outcome, while drawer choices are started
 * only after the drawer closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using flash.yadservice;
using flash.bll;
using Android.Preferences;
using Android.Net;
using Android.Graphics;
using Android.Provider;
using AlertDialog = Android.App.AlertDialog;
using StringBuilder = System.Text.StringBuilder;
using View = Android.Views.View;
using TextView = Android.Widget.TextView;
using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;
using Uri = Android.Net.Uri;

using com.refractored.fab;
using Android.Support.V7.Widget;
using Android.Support.V7.App;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using AppCompatActivity = Android.Support.V7.App.AppCompatActivity;
using Calligraphy;
using Xamarin.InAppBilling;

namespace flash
{
    /// <summary>
    /// The intent filter lets a browsable VIEW link with this scheme open the activity; with
    /// SingleTop, a link that arrives while this activity is on top reaches OnNewIntent instead of
    /// creating a new instance.
    /// </summary>
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable }, DataScheme = "welvivik.balance.in")]
    [Activity(Label = "حساب کاربری", Exported=true, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class AccountInfo : AppCompatActivity
    {



        // Activity chosen from the drawer menu, held until DrawerLayout_DrawerClosed starts it;
        // null means closing the drawer opens nothing.
        Intent toNavigators;
        NavigationView navigationView;
        DrawerLayout drawerLayout;


        TextView contentTextView;
        Button chargeBTN;
        Button inputPromotionCodeBTN;
        ProgressBar prog;

        // Link URI from the latest OnNewIntent; OnResume reads it and sets it back to null, so
        // each link is handled once.
        Uri data;

        ISharedPreferences prefs;

        AlertDialog.Builder alert;

        // Balance from the last getBalance reply; OnResume adds amount to it on an OK link so the
        // text can change without another request.
        int preAmount;
        // Amount picked in the charge list, later read by Ws_generatePayloadCompleted to build the
        // product id and by OnResume on an OK link.
        int amount;

        // Set only in HandleOnConnected, so it stays null until the billing connection reports it
        // is connected.
        IInAppBillingHelper billingHelper;
        InAppBillingServiceConnection serviceConnection;


        // One proxy shared by the balance, payload and wallet-charge calls; its completion
        // handlers are attached once in OnCreate.
        WebService ws;
        // Non-cancelable progress dialog shown while a payload or a purchase report is pending; it
        // is replaced on each use and closed by the matching completion or failure path.
        Dialog dlg;
        protected override void AttachBaseContext(Context @base)
        {
            // Wrapping the base context in CalligraphyContextWrapper lets the Calligraphy library
            // apply its fonts to the views this activity inflates.
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }


        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // Only stores the URI; the outcome is shown in OnResume, which Android runs after
            // OnNewIntent when the activity comes back to the front.
            data = intent.Data;
        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);


            SetContentView(Resource.Layout.DrawerSideMenu);
            drawerLayout = FindViewById<DrawerLayout>(Resource.Id.drawer_layout);
            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            SetSupportActionBar(toolbar);

            

            navigationView = FindViewById<NavigationView>(Resource.Id.nav_view);
            // The header greeting uses the stored username, or a default word when none was saved.
            navigationView.GetHeaderView(0).FindViewById<TextView>(Resource.Id.name).Text = PreferenceManager.GetDefaultSharedPreferences(this).GetString("com.telronia.welvivik.username", "کاربر")+ " عزیز خوش آمدید";
            navigationView.NavigationItemSelected += NavigationView_NavigationItemSelected;

            // SyncState makes the toolbar icon match the drawer's current open or closed state.
            ActionBarDrawerToggle drawerToggle = new ActionBarDrawerToggle(this, drawerLayout, toolbar,Resource.String.open, Resource.String.closee);
            drawerLayout.AddDrawerListener(drawerToggle);
            drawerToggle.SyncState();
            // Navigation waits for the drawer to finish closing, so the new activity starts after
            // the closing animation.
            drawerLayout.DrawerClosed += DrawerLayout_DrawerClosed;

            prefs = PreferenceManager.GetDefaultSharedPreferences(this);

            chargeBTN = FindViewById<Button>(Resource.Id.charge);

            inputPromotionCodeBTN = FindViewById<Button>(Resource.Id.inputPromotion);

            contentTextView = FindViewById<TextView>(Resource.Id.contentTextView);
            prog = FindViewById<ProgressBar>(Resource.Id.progressBar);

            inputPromotionCodeBTN.Click += InputPromotionCodeBTN_Click;
            chargeBTN.Click += ChargeBTN_Click;

            // The billing connection starts before any purchase can be made; billingHelper stays
            // null until HandleOnConnected runs.
            StartSetup();
            

            ws = new WebService();
            // When offline, no request is sent and a non-cancelable alert is shown whose only
            // button finishes the activity.
            if (utility.isOnline(this))
            {
                try
                {
                    // The request sends the stored session id (0 if none), the device id from
                    // utility and the stored system token (empty if none); the answer arrives
                    // through getBalanceCompleted.
                    ws.getBalanceAsync("YOUR_SERVICE_KEY", prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""));
                }
                catch (Exception e)
                {
                    // An exception thrown while starting the call gets the same treatment as no
                    // connection: the alert's only button closes the screen.
                    alert = new AlertDialog.Builder(this);
                    alert.SetCancelable(false);
                    alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا کمی بعد تلاش کنید");
                    alert.SetPositiveButton("باشه", (object sender, DialogClickEventArgs args) => { Finish(); });
                    alert.Show();
                }
            }
            else
            {
                alert = new AlertDialog.Builder(this);
                alert.SetCancelable(false);
                alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا " + " " + "دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                alert.SetPositiveButton("باشه", (object sender, DialogClickEventArgs args) => { Finish(); });
                alert.Show();
            }


            // These handlers are attached once per activity instance, so the later balance
            // refreshes after a code or a charge reuse Ws_getBalanceCompleted.
            ws.getBalanceCompleted += Ws_getBalanceCompleted;
            ws.generatePayloadCompleted += Ws_generatePayloadCompleted;
            ws.bazzarChargeWalletCompleted += Ws_bazzarChargeWalletCompleted;

        }
        private void Ws_getBalanceCompleted(object sender, getBalanceCompletedEventArgs e)
        {
            // The reply can arrive after the activity has begun finishing; in that case no views
            // or dialogs are touched.
            if (IsFinishing) return;
            if (e.Error == null)
            {
                // Keeps the balance so OnResume can add a charged amount locally; e.g. a reply of
                // 5000 shows the name line and a credit line ending in "5000 تومان".
                preAmount = e.Result;
                contentTextView.Text = "نام : " + prefs.GetString("com.telronia.welvivik.username", "") + "\n" + "میزان اعتبار : " + e.Result + " تومان";
                contentTextView.Visibility = ViewStates.Visible;
                inputPromotionCodeBTN.Visibility = ViewStates.Visible;
                chargeBTN.Visibility = ViewStates.Visible;
                prog.Visibility = ViewStates.Gone;
            }
            else
            {
                // On error the spinner is hidden and the alert's button finishes the activity,
                // since the screen has nothing else to show.
                prog.Visibility = ViewStates.Gone;
                alert = new AlertDialog.Builder(this);
                alert.SetCancelable(false);
                alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا کمی بعد تلاش کنید");
                alert.SetPositiveButton("باشه", (object q, DialogClickEventArgs p) => { Finish(); });
                alert.Show();
            }
        }
        // Opens a list of six fixed amounts; tapping one records it, asks the server for a
        // purchase payload and shows the progress dialog until the reply.
        private void ChargeBTN_Click(object sender, EventArgs e)
        {
            
            Dialog chargeDialog = new Dialog(this);
            chargeDialog.RequestWindowFeature((int) WindowFeatures.NoTitle);
            chargeDialog.SetContentView(Resource.Layout.AmountList);
            ListView amountListView = chargeDialog.FindViewById<ListView>(Resource.Id.listView);
            amountListView.Adapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleListItem1, new string[] { "1000 تومان", "2000 تومان", "5000 تومان", "10000 تومان", "15000 تومان", "25000 تومان" });
            chargeDialog.Show();
            amountListView.ItemClick += (sender2, e2) =>
            {
                // Positions match the labels in order, e.g. position 2 (the third row, "5000
                // تومان") sets amount to 5000; the default of 0 is reached only by a position
                // outside the six rows.
                switch (e2.Position)
                {
                    case 0:
                        amount = 1000;
                        break;
                    case 1:
                        amount = 2000;
                        break;
                    case 2:
                        amount = 5000;
                        break;
                    case 3:
                        amount = 10000;
                        break;
                    case 4:
                        amount = 15000;
                        break;
                    case 5:
                        amount = 25000;
                        break;
                    default:
                        amount = 0;
                        break;
                }

                // A new progress dialog replaces dlg on each pick and stays up until
                // Ws_generatePayloadCompleted cancels it.
                dlg=new Dialog(this);
                dlg.RequestWindowFeature((int)WindowFeatures.NoTitle);
                dlg.SetContentView(Resource.Layout.progressBar);
                dlg.SetCancelable(false);

                
                // The chosen amount goes with the request; the string the server returns becomes
                // the developer payload of the purchase.
                ws.generatePayloadAsync("YOUR_SERVICE_KEY", prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""), amount);
                dlg.Show();
                chargeDialog.Cancel();
            };
        }
        // Closes the progress dialog and, on success, starts the purchase of the product id built
        // from amount plus "toman", e.g. 2000 gives "2000toman", with the server result as
        // payload; the store's answer comes back through OnActivityResult.
        private void Ws_generatePayloadCompleted(object sender, generatePayloadCompletedEventArgs e)
        {
            
            dlg.Cancel();
            if (e.Error == null)
            {
                billingHelper.LaunchPurchaseFlow(amount.ToString() + "toman", "inapp", e.Result);
            }
            else
            {
                
                // Unlike a balance error, this alert only dismisses itself and the activity stays
                // open so another amount can be tried.
                alert = new AlertDialog.Builder(this);
                alert.SetCancelable(false);
                alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا کمی بعد تلاش کنید");
                alert.SetPositiveButton("باشه", (object q, DialogClickEventArgs p) => { return; });
                alert.Show();
            }
        }
        // Opens a non-cancelable code dialog; its register button checks the length, sends the
        // code, hides the inputs while waiting and shows the outcome.
        private void InputPromotionCodeBTN_Click(object sender, EventArgs e)
        {
            Dialog inputPromotionCode = new Dialog(this);
            inputPromotionCode.RequestWindowFeature((int)WindowFeatures.NoTitle);
            inputPromotionCode.SetContentView(Resource.Layout.promotionCode);
            inputPromotionCode.SetCancelable(false);

            Button cancelBTN = inputPromotionCode.FindViewById<Button>(Resource.Id.cancel);
            Button registerBTN = inputPromotionCode.FindViewById<Button>(Resource.Id.register);
            EditText codeEditText = inputPromotionCode.FindViewById<EditText>(Resource.Id.editText);
            ProgressBar promotionProg = inputPromotionCode.FindViewById<ProgressBar>(Resource.Id.progressBar);

            cancelBTN.Click += (object q, EventArgs p) =>
            {
                inputPromotionCode.Cancel();
            };

            registerBTN.Click += (object sender2, EventArgs p) =>
            {
                // Only a code of exactly 10 characters is sent; any other length shows a message
                // asking for the 10-digit code, and the characters themselves are not checked.
                if (codeEditText.Text.Length == 10)
                {


                    if (utility.isOnline(this))
                    {
                        // The inputs are hidden while the request runs so the same code cannot be
                        // sent twice; they return only when the server rejects the code.
                        cancelBTN.Visibility = ViewStates.Invisible;
                        registerBTN.Visibility = ViewStates.Invisible;
                        codeEditText.Visibility = ViewStates.Invisible;
                        promotionProg.Visibility = ViewStates.Visible;
                        try
                        {
                            // A proxy of its own per press, so an earlier press's handler does not answer again.
                            WebService promotionWs = new WebService();
                            promotionWs.usePromotionCodeAsync("YOUR_SERVICE_KEY", prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""), codeEditText.Text);
                            promotionWs.usePromotionCodeCompleted += (object sender3, usePromotionCodeCompletedEventArgs e2) =>
                            {
                                if (e2.Error == null)
                                {
                                    // A result of "1" means the code was accepted: the code dialog
                                    // closes, and the success alert's button shows the main
                                    // spinner and asks ws for the balance so
                                    // Ws_getBalanceCompleted rewrites the text.
                                    if (e2.Result == "1")
                                    {
                                        inputPromotionCode.Cancel();
                                        alert = new AlertDialog.Builder(this);
                                        alert.SetCancelable(false);

                                        alert.SetMessage("مبلغ هدیه با موفقیت به حساب شما اضافه شد.");
                                        alert.SetPositiveButton("باشه", (object x, DialogClickEventArgs y) =>
                                        {
                                            prog.Visibility = ViewStates.Visible;
                                            ws.getBalanceAsync("YOUR_SERVICE_KEY", prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""));
                                        });
                                        alert.Show();
                                    }

                                    else
                                    {
                                        // Any other result string is shown as the server sent it,
                                        // and the inputs come back so the user can correct the
                                        // code and retry.
                                        cancelBTN.Visibility = ViewStates.Visible;
                                        registerBTN.Visibility = ViewStates.Visible;
                                        codeEditText.Visibility = ViewStates.Visible;
                                        promotionProg.Visibility = ViewStates.Gone;
                                        
                                        alert = new AlertDialog.Builder(this);
                                        alert.SetCancelable(false);
                                        
                                        alert.SetMessage(e2.Result);
                                        alert.SetPositiveButton("باشه", (object dialogSender, DialogClickEventArgs dialogArgs) =>
                                        {
                                            return;
                                        });
                                        alert.Show();
                                    }
                                        

                                }
                                else
                                {
                                    
                                    // A transport error shows the connection alert, and its button
                                    // closes the code dialog.
                                    alert = new AlertDialog.Builder(this);
                                    alert.SetCancelable(false);
                                    
                                    alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا کمی بعد تلاش کنید");
                                    alert.SetPositiveButton("باشه", (object dialogSender, DialogClickEventArgs dialogArgs) =>
                                    {
                                        inputPromotionCode.Cancel();
                                    });
                                    alert.Show();
                                }
                            };
                        }
                        catch
                        {
                            // An exception while starting the call is handled like a transport
                            // error, closing the code dialog from the alert.
                            alert = new AlertDialog.Builder(this);
                            alert.SetCancelable(false);
                            alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا کمی بعد تلاش کنید");
                            alert.SetPositiveButton("باشه", (object dialogSender, DialogClickEventArgs dialogArgs) =>
                            {
                                inputPromotionCode.Cancel();
                            });
                            alert.Show();
                        }
                    }
                    else
                    {
                        // When offline, only an alert is shown; the code dialog keeps its text for
                        // another try.
                        alert = new AlertDialog.Builder(this);
                        alert.SetCancelable(false);
                        alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا " + " " + "دسترسی خود را به اینترنت برسی کنید و دوباره تلاش کنید");
                        alert.SetPositiveButton("باشه", (object dt, DialogClickEventArgs ev) => { return; });
                        alert.Show();

                    }

                }
                else
                {
                    alert = new AlertDialog.Builder(this);
                    alert.SetCancelable(false);
                    alert.SetMessage("کد هدیه 10 رقمی را به درستی وارد کنید.");
                    alert.SetPositiveButton("باشه", (object dialogSender, DialogClickEventArgs dialogArgs) => { return; });
                    alert.Show();
                }



            };
            inputPromotionCode.Show();
        }


        // Receives the purchase flow's result: shows the progress dialog, lets the billing helper
        // process the result, then on Ok takes the first owned product purchase, consumes it and
        // reports it to the server. Each failure shows a payment error toast and closes dlg; only
        // the reporting path leaves dlg for Ws_bazzarChargeWalletCompleted.
        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            dlg = new Dialog(this);
            dlg.RequestWindowFeature((int)WindowFeatures.NoTitle);
            dlg.SetContentView(Resource.Layout.progressBar);
            dlg.SetCancelable(false);
            dlg.Show();


            // The billing helper gets the result before the owned purchases are queried.
            billingHelper.HandleActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                try
                {
                    IList<Xamarin.InAppBilling.Purchase> purchases = await billingHelper.GetPurchasesAsync(ItemType.Product);
                    // First() throws on an empty purchase list; the catch below turns that into
                    // the payment error toast.
                    Xamarin.InAppBilling.Purchase purchasedItem = purchases.First();
                    bool isConsumed = await billingHelper.ConsumePurchaseAsync(purchasedItem);
                    // The server is told only when consuming succeeded and the purchase state is
                    // Purchased; otherwise the error toast is shown.
                    if (isConsumed && purchasedItem.PurchaseState == PurchaseState.Purchased)
                    {
                        // Sends the purchase token and the developer payload that came from
                        // generatePayload, together with the session id, device id and system
                        // token.
                        ws.bazzarChargeWalletAsync("YOUR_SERVICE_KEY", prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""), purchasedItem.PurchaseToken, purchasedItem.DeveloperPayload);
                    }
                    else
                    {
                        Toast.MakeText(this, "خطا در هنگام پرداخت", ToastLength.Short).Show();
                        dlg.Cancel();
                    }
                }
                catch
                {
                    Toast.MakeText(this, "خطا در هنگام پرداخت", ToastLength.Short).Show();
                    dlg.Cancel();
                }

            }
            else
            {
                Toast.MakeText(this, "خطا در هنگام پرداخت", ToastLength.Short).Show();
                dlg.Cancel();
            }
        }

        // Closes the progress dialog; a true result shows a success alert whose button refreshes
        // the balance, false shows the payment error toast, and a transport error shows an alert
        // that only dismisses.
        private void Ws_bazzarChargeWalletCompleted(object sender, bazzarChargeWalletCompletedEventArgs e)
        {
            dlg.Cancel();
            if (e.Error == null)
            {
                if (e.Result)
                {
                    alert = new AlertDialog.Builder(this);
                    alert.SetCancelable(false);

                    alert.SetMessage("مبلغ شارژ با موفقیت به حساب شما اضافه شد.");
                    alert.SetPositiveButton("باشه", (object q, DialogClickEventArgs p) =>
                    {
                        ws.getBalanceAsync("YOUR_SERVICE_KEY", prefs.GetInt("com.telronia.welvivik.sessionid", 0), utility.getUniqueID(), prefs.GetString("com.telronia.welvivik.systemtoken", ""));
                    });
                    alert.Show();
                }
                else
                {
                    Toast.MakeText(this, "خطا در هنگام پرداخت", ToastLength.Short).Show();

                }
            }
            else
            {

                alert = new AlertDialog.Builder(this);
                alert.SetCancelable(false);

                alert.SetMessage("خطا در برقراری ارتباط " + " " + "با سرور" + " . " + "لطفا کمی بعد تلاش کنید");
                alert.SetPositiveButton("باشه", (object x, DialogClickEventArgs p) => { return; });
                alert.Show();
            }
        }

        // Marks the account item in the drawer each time the screen returns, then handles any link
        // stored by OnNewIntent.
        protected override void OnResume()
        {
            base.OnResume();
            navigationView.SetCheckedItem(Resource.Id.account);
            if (data!=null)
            {
                // The first path segment decides the outcome; data is cleared before it is
                // checked, so a later resume does not show the same result again, and an empty or
                // missing segment shows nothing.
                string param = data.PathSegments.FirstOrDefault();
                data = null;
                if(!string.IsNullOrEmpty(param))
                {
                    // On "OK" the balance is raised locally by the amount picked last, e.g. 5000
                    // plus 2000 shows 7000, with no server call; "CANCEL" shows a
                    // failed-transaction message and any other segment shows a transaction error.
                    if(param=="OK")
                    {
                        preAmount += amount;
                        contentTextView.Text = "نام : " + prefs.GetString("com.telronia.welvivik.username", "") + "\n" + "میزان اعتبار : " + preAmount.ToString() + " تومان";
                        alert = new AlertDialog.Builder(this);
                        alert.SetMessage("حساب شما با موفقیت به مبلغ " +amount.ToString() + " تومان شارژ شد.");
                        alert.SetPositiveButton("باشه", (object e, DialogClickEventArgs p) => { return; });
                        alert.Show();
                    }
                    else if(param=="CANCEL")
                    {
                        alert = new AlertDialog.Builder(this);
                        alert.SetMessage("تراکنش نا موفق بود");
                        alert.SetPositiveButton("باشه", (object e, DialogClickEventArgs p) => { return; });
                        alert.Show();
                    }
                    else
                    {
                        alert = new AlertDialog.Builder(this);
                        alert.SetMessage("خطا در تراکنش");
                        alert.SetPositiveButton("باشه", (object e, DialogClickEventArgs p) => { return; });
                        alert.Show();
                    }
                }
            }
        }

        // Calls Disconnected on the billing connection created in StartSetup.
        protected override void OnDestroy()
        {
            base.OnDestroy();

            serviceConnection.Disconnected();
        }


        // Starts the chosen activity with the custom transition once the drawer has closed, then
        // clears the choice so a later close with no pick opens nothing.
        private void DrawerLayout_DrawerClosed(object sender, DrawerLayout.DrawerClosedEventArgs e)
        {
            if (toNavigators != null)
            {
                this.StartActivity(toNavigators);
                this.OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
            }
            toNavigators = null;


        }

        private void NavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            // Cleared first, so an item not listed below, such as this screen's own account item,
            // leaves it null and the drawer only closes.
            toNavigators = null;

            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.main:
                    toNavigators = new Intent(this, typeof(MainActivity));
                    OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
                    break;
                case Resource.Id.myCourse:
                    toNavigators = new Intent(this, typeof(StudyList));
                    OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
                    break;
                case Resource.Id.library:
                    toNavigators = new Intent(this, typeof(library));
                    OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
                    break;
                case Resource.Id.shop:
                    toNavigators = new Intent(this, typeof(shopHome));
                    OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
                    break;
                case Resource.Id.guide:
                    toNavigators = new Intent(this, typeof(Raahnamaa));
                    OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
                    break;
                case Resource.Id.callUs:
                    toNavigators = new Intent(this, typeof(ContactUs));
                    OverridePendingTransition(Resource.Animation.anim2, Resource.Animation.anim1);
                    break;

            }

            // Closing the drawers raises DrawerClosed, where the chosen activity is actually
            // started.
            drawerLayout.CloseDrawers();
        }




        // Creates the billing connection with the key from token().getkey(); OnConnected is
        // subscribed before Connect so the handler is in place when the connection reports
        // success.
        public void StartSetup()
        {
            serviceConnection = new InAppBillingServiceConnection(this, new token().getkey());
            serviceConnection.OnConnected += HandleOnConnected;
            serviceConnection.Connect();
        }
        // Stores the helper used by Ws_generatePayloadCompleted to launch a purchase and by
        // OnActivityResult to read and consume it.
        void HandleOnConnected(object sender, EventArgs e)
        {
            billingHelper = serviceConnection.BillingHelper;
        }



    }
}
