/*
 * RecyclerView adapter for one basket's shop packs. Each row shows the title, a price text (the
 * free label when the price is 0, otherwise the price with toman) and an icon fetched through
 * packIconCache. Row taps reach OnClick through the view holder, which opens packdetail with the
 * pack's extras.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using flash.bll;
using flash.Model.viewHolders;
using flash.yadservice;

namespace flash.adapters
{
    /// <summary>
    /// One basket's packs in a row on the shop home; a tap opens the pack's detail.
    /// </summary>
    public class recycleShopHomeAdapter : RecyclerView.Adapter
    {
        Activity context;
        List<pack> items;

        public recycleShopHomeAdapter(Activity context, List<pack> items)
        {
            this.context = context;
            this.items = items;
        }

        public override int ItemCount
        {
            get { return items.Count; }
        }

        private void OnClick(int position)
        {
            context.StartActivity(new Intent(context, typeof(packdetail)).putPackDetailExtras(items[position]));
        }

        /// <summary>
        /// Title and price are set at once. The icon is set after the awaited fetch, with its
        /// corners rounded by 35 pixels, and is left untouched when no icon comes back.
        /// </summary>
        public override async void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as shopHomeViewHolder;
            vh.title.Text = items[position].Title;
            vh.price.Text = items[position].price == 0 ? "رایگان" : items[position].price + " تومان";
            byte[] icon = await packIconCache.getAsync(items[position].id);
            if (icon != null)
                vh.image.SetImageBitmap(utility.getRoundedCornerBitmap(BitmapFactory.DecodeByteArray(icon, 0, icon.Length), 35));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.shopHomeRow, parent, false);
            return new shopHomeViewHolder(itemView, OnClick);
        }
    }
}
