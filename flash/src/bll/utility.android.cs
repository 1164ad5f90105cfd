/*
 * Android-side helpers of utility: a network check, the device id, and a rounded-corner copy of a
 * bitmap.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Provider;

namespace flash.bll
{
    public static partial class utility
    {
        public static bool isOnline(Context context)
        {
            var cm = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            NetworkInfo info = cm.ActiveNetworkInfo;
            // No active network, or one that is not connected, gives false.
            return info != null && info.IsConnected;
        }

        /// <summary>
        /// The device's id as the server knows it: Android's secure AndroidId.
        /// </summary>
        public static string getUniqueID()
        {
            return Settings.Secure.GetString(Application.Context.ContentResolver, Settings.Secure.AndroidId);
        }

        public static Bitmap getRoundedCornerBitmap(Bitmap bitmap, int pixels)
        {
            // The copy has the source's size and an alpha channel, so the cut-off corners are
            // transparent.
            Bitmap output = Bitmap.CreateBitmap(bitmap.Width, bitmap.Height, Bitmap.Config.Argb8888);
            Canvas canvas = new Canvas(output);
            Paint paint = new Paint { AntiAlias = true };
            Rect rect = new Rect(0, 0, bitmap.Width, bitmap.Height);
            // The rounded mask is drawn first; SrcIn then keeps only the bitmap pixels that fall
            // inside it. pixels is the corner radius on both axes.
            canvas.DrawRoundRect(new RectF(rect), pixels, pixels, paint);
            paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
            canvas.DrawBitmap(bitmap, rect, rect, paint);
            return output;
        }
    }
}
