/*
 * Fills shop pack rows from server pack objects and hands taps out as positions through ItemClick.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using flash.bll;
using flash.Model.viewHolders;
using flash.yadservice;

namespace flash
{
    /// <summary>
    /// Pack rows of a group or a search: title, company, price or free, rating and icon; the
    /// caller opens the pack on ItemClick.
    /// </summary>
    public class recyclerAdapterForShopItems : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;
        List<pack> items;

        public recyclerAdapterForShopItems(Activity context, List<pack> items)
        {
            this.items = items;
        }

        private void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        public override int ItemCount
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Text and rating are set at once; the icon is set only after the cache lookup finishes.
        /// </summary>
        public override async void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as showPacksHolder;
            vh.titleTextView.Text = items[position].Title;
            vh.corpTextView.Text = items[position].corpName;
            // Price 0 shows the free label; 12000 shows "12000" and the currency word.
            vh.priceTextView.Text = items[position].price == 0 ? "رایگان" : items[position].price + " تومان";
            // The server's rate is cast to float for the rating bar.
            vh.ratingBar.Rating = (float)items[position].rate;
            // The icon is looked up by the pack's shop id through the same cache the detail screen
            // uses.
            byte[] icon = await packIconCache.getAsync(items[position].id);
            // A null icon leaves the image view untouched.
            if (icon != null)
                vh.image.SetImageBitmap(BitmapFactory.DecodeByteArray(icon, 0, icon.Length));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.newlayout_main_pack_row, parent, false);
            return new showPacksHolder(itemView, OnClick);
        }
    }
}
