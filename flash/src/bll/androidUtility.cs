/*
 * Adds an Intent extension that copies a web-service pack's details into string-keyed extras for
 * another screen. The date of the pack's latest edition is converted to the Persian calendar
 * first.
 */
using Android.Content;
using flash.yadservice;
using System.Globalization;

namespace flash.bll
{
    public static class androidUtility
    {
        /// <summary>
        /// Extension method that returns the same intent it was given, so calls can be chained.
        /// Whatever reads these extras must use the exact key strings written here.
        /// </summary>
        public static Intent putPackDetailExtras(this Intent intent, pack pack)
        {
            PersianCalendar persianCalendar = new PersianCalendar();

            intent.PutExtra("packId", pack.id);
            intent.PutExtra("sampleCount", pack.sampleCount);
            intent.PutExtra("packtitle", pack.Title);
            intent.PutExtra("packcorp", pack.corpName);
            intent.PutExtra("packDes", pack.Description);
            intent.PutExtra("packprice", pack.price);
            // Stored as a plain int extra, so the reader must cast it back to the edition type.
            intent.PutExtra("edition", (int)pack.edition);
            // Written as year/month/day in Persian calendar numbers with no zero padding, so
            // single-digit months and days appear as one digit.
            intent.PutExtra("editionDate", persianCalendar.GetYear(pack.updateDate) + "/" + persianCalendar.GetMonth(pack.updateDate) + "/" + persianCalendar.GetDayOfMonth(pack.updateDate));
            intent.PutExtra("category", pack.groupTitle);
            intent.PutExtra("rate", pack.rate);
            intent.PutExtra("totalDownload", pack.totalDownload);
            intent.PutExtra("packHajm", pack.size);
            intent.PutExtra("totalCards", pack.totalCards);

            return intent;
        }
    }
}
