/*
 * Handles a broadcast, either the boot-completed action from its intent filter or one carrying a
 * notifId extra, and decides whether to post a reminder notification. It first prepares today's
 * work for each stored study through StudyMaker and stops at the first study that has new or
 * review cards available today. When cards are available it picks a message by notifId, from 0 to
 * 5, and posts it. When none are, it posts a prompt only for ids 2, 4 and 5, and the prompt
 * depends on whether any studies or packs exist locally. Every notification it posts opens
 * MainActivity when tapped.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Views;
using Android.Preferences;
using flash.Model.Crud;
using flash.Model.Table;
using System.Linq;
using flash.bll;
using Com.OneSignal;

namespace flash
{
    [BroadcastReceiver]
    [IntentFilter(new[] { "android.intent.action.BOOT_COMPLETED" }, Priority = (int)IntentFilterPriority.LowPriority)]
    public class AlarmReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {

            // A broadcast without this extra, such as the boot action, yields -1. The study
            // preparation below still runs in that case, but nothing is posted.
            int notifId = intent.GetIntExtra("notifId", -1);

            ISharedPreferences prefs = PreferenceManager.GetDefaultSharedPreferences(context);
            string text = string.Empty;
            string title = "یادیز";
            // A default name is used when no username is stored. Only some of the messages include
            // the name.
            string username = prefs.GetString("com.telronia.welvivik.username", "کاربر");
            // Becomes true once any study reports cards to learn or review today.
            bool available = false;
            StudyCrud sc = new StudyCrud();
            StudyMaker sm = new StudyMaker();

            if (sc.Select() != null)
            {
                foreach (Study st in sc.Select())
                {
                    // The counts are checked only after this preparation call, and through a fresh
                    // lookup by id rather than on st. After the break, studies later in the list
                    // are not prepared on this run.
                    sm.ProvideSuperWelvivikModelsForToday(st);
                    if (sc.Find(st.Id).todayavailableNew > 0 || sc.Find(st.Id).todayavailableReview > 0)
                    {
                        available = true;
                        break;
                    }
                }
            }

            if (notifId != -1)
            {
                if (available)
                {
                    // Each id from 0 to 5 has its own message. Any other id leaves text empty, and
                    // the notification is still posted with only the title.
                    if (notifId == 0)
                    {
                        text = "سلام! صبحتون بخیر! یادتون نره امروز به یادیز سر بزنید!";
                    }
                    else if (notifId == 1)
                    {
                        text = "بازم سلام! عصرتون بخیر! " + username + " عزیز، هنوز کارت های امروز رو مطالعه نکردیا! تنبلی نکن!";
                    }
                    else if (notifId == 2)
                    {
                        text = username + " جان! دلمون برات تنگ شده! یه سَری به یادیز بزن!";
                    }
                    else if (notifId == 3)
                    {
                        text = "می دونم سرت شلوغ بوده و اصلاً وقت نکردی توی این یک هفته به گوشیت سر بزنی! ولی الان وقتشه یادیز رو باز کنی و مطالعه کنی!";
                    }
                    else if (notifId == 4)
                    {
                        text = "سلام " + username + " عزیز! یه تیم استخدام کردیم به جای شما مطالعه کنه! اصلاً غصه نخور!";
                    }
                    else if (notifId == 5)
                    {
                        text = username + " جان شما که مطالعه نمیکنی! حداقل برنامه رو باز کن تا ما روی ماهتو بعد این همه مدت ببینیم";
                    }
                    Intent notificationIntent = new Intent(context, typeof(MainActivity));
                    // notifId serves as the request code, so each id gets its own pending intent,
                    // and CancelCurrent replaces an earlier one with the same id.
                    PendingIntent operation = PendingIntent.GetActivity(context, notifId, notificationIntent, PendingIntentFlags.CancelCurrent);

                    //create the notificationManager
                    NotificationManagerCompat notificationManager = NotificationManagerCompat.From(context);
                    NotificationCompat.BigTextStyle bigTextStyle = new NotificationCompat.BigTextStyle();
                    bigTextStyle.BigText(text);
                    Android.App.Notification notification = new Android.Support.V4.App.NotificationCompat.Builder(context)
                        .SetContentIntent(operation)
                        .SetSmallIcon(Resource.Drawable.icon512)
                        .SetContentTitle(title)
                        .SetContentText(text)
                        .SetStyle(bigTextStyle)
                        .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis()).SetAutoCancel(true).SetDefaults((int)Android.App.NotificationDefaults.Sound).Build();

                    // The notification id is always 0, so a new reminder replaces one that is
                    // still showing instead of stacking beside it.
                    notificationManager.Notify(0, notification);
                }
                else
                {
                    PackCrud pc = new PackCrud();
                    // Reached when no study has cards for today. Only the two cases with no
                    // studies post anything. If studies exist but nothing is due, no notification
                    // appears.
                    if (!sc.Select().Any() && !pc.Select().Any())
                    {
                        // With no studies and no packs, only ids 2, 4 and 5 get the prompt to
                        // fetch a pack from the store. Ids 0, 1 and 3 post nothing.
                        if (notifId == 2 || notifId == 4 || notifId == 5)
                        {
                            text = "از همین امروز به فروشگاه یادیز بروید و بسته ی مورد نظر خود را دریافت و حافظه ی خود را هوشمند کنید .";

                            Intent notificationIntent = new Intent(context, typeof(MainActivity));
                            PendingIntent operation = PendingIntent.GetActivity(context, notifId, notificationIntent, PendingIntentFlags.CancelCurrent);

                            //create the notificationManager
                            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(context);
                            NotificationCompat.BigTextStyle bigTextStyle = new NotificationCompat.BigTextStyle();
                            bigTextStyle.BigText(text);
                            Android.App.Notification notification = new Android.Support.V4.App.NotificationCompat.Builder(context)
                                .SetContentIntent(operation)
                                .SetSmallIcon(Resource.Drawable.icon512)
                                .SetContentTitle(title)
                                .SetContentText(text)
                                .SetStyle(bigTextStyle)
                                .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis()).SetAutoCancel(true).SetDefaults((int)Android.App.NotificationDefaults.Sound).Build();

                            notificationManager.Notify(0, notification);

                        }
                    }
                    else if (!sc.Select().Any() && pc.Select().Any())
                    {
                        if (notifId == 2 || notifId == 4 || notifId == 5)
                        {
                            text = "از همین امروز برای بسته های خود مطالعه ای بسازید و شروع به یادگیری هوشمند آنها کنید .";

                            Intent notificationIntent = new Intent(context, typeof(MainActivity));
                            PendingIntent operation = PendingIntent.GetActivity(context, notifId, notificationIntent, PendingIntentFlags.CancelCurrent);

                            //create the notificationManager
                            NotificationManagerCompat notificationManager = NotificationManagerCompat.From(context);
                            NotificationCompat.BigTextStyle bigTextStyle = new NotificationCompat.BigTextStyle();
                            bigTextStyle.BigText(text);
                            Android.App.Notification notification = new Android.Support.V4.App.NotificationCompat.Builder(context)
                                .SetContentIntent(operation)
                                .SetSmallIcon(Resource.Drawable.icon512)
                                .SetContentTitle(title)
                                .SetContentText(text)
                                .SetStyle(bigTextStyle)
                                .SetWhen(Java.Lang.JavaSystem.CurrentTimeMillis()).SetAutoCancel(true).SetDefaults((int)Android.App.NotificationDefaults.Sound).Build();

                            notificationManager.Notify(0, notification);

                        }
                    }
                }
            }
        }
    }
}
