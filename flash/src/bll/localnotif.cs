using System;
using Android.App;
using Android.Content;

namespace flash.bll
{
    /// <summary>
    /// Schedules the six reminders whose texts AlarmReceiver holds: slot 0 each morning, slot 1
    /// each evening, slots 2 to 5 once each after 3, 7, 14 and 30 days away. Called at every start,
    /// so each slot's alarm replaces the one set before and the absences count from this start.
    /// </summary>
    public static class localnotif
    {
        static readonly int[] absenceDays = { 3, 7, 14, 30 };

        public static void MakeNotifications(Context context)
        {
            AlarmManager am = (AlarmManager)context.GetSystemService(Context.AlarmService);
            am.SetRepeating(AlarmType.RtcWakeup, nextTimeOfDay(8), AlarmManager.IntervalDay, alarmIntent(context, 0));
            am.SetRepeating(AlarmType.RtcWakeup, nextTimeOfDay(18), AlarmManager.IntervalDay, alarmIntent(context, 1));
            long now = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            for (int i = 0; i < absenceDays.Length; i++)
                am.Set(AlarmType.RtcWakeup, now + absenceDays[i] * AlarmManager.IntervalDay, alarmIntent(context, i + 2));
        }

        /// <summary>
        /// The slot is both the extra AlarmReceiver reads and the request code, so each slot
        /// keeps its own PendingIntent.
        /// </summary>
        static PendingIntent alarmIntent(Context context, int notifId)
        {
            Intent intent = new Intent(context, typeof(AlarmReceiver));
            intent.PutExtra("notifId", notifId);
            return PendingIntent.GetBroadcast(context, notifId, intent, PendingIntentFlags.UpdateCurrent);
        }

        /// <summary>
        /// Today at the given hour, or tomorrow if that hour has passed, in epoch milliseconds.
        /// </summary>
        static long nextTimeOfDay(int hour)
        {
            DateTime at = DateTime.Today.AddHours(hour);
            if (at <= DateTime.Now)
                at = at.AddDays(1);
            return new DateTimeOffset(at).ToUnixTimeMilliseconds();
        }
    }
}
