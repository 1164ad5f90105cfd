/*
 * Feeds a ViewPager one ImageView per bitmap, created with the dialog's context and added to the
 * container when its page is needed.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace flash
{
    /// <summary>
    /// Pages of the gallery dialog: one picture per page.
    /// </summary>
    public class pagerAdapter : PagerAdapter
    {
        private Dialog dialog;
        private List<Bitmap> items;

        public pagerAdapter(Dialog dialog, List<Bitmap> bitmaps)
        {
            this.dialog = dialog;
            items = bitmaps;
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object)
        {
            // InstantiateItem returns the ImageView itself as the page key, so a page matches only
            // its own view.
            return view == @object;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            ImageView image = new ImageView(dialog.Context);
            image.SetImageBitmap(items[position]);
            container.AddView(image);
            return image;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            // The key is the view, so it can be removed directly.
            container.RemoveView((View)@object);
        }
    }
}
