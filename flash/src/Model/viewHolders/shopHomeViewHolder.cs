/*
 * Caches a shop row's title, price and image views and reports clicks to a listener as the row's
 * adapter position.
 */
using Android.Support.V7.Widget;
using Android.Views;
using System;
using Android.Widget;

namespace flash.Model.viewHolders
{
    public class shopHomeViewHolder : RecyclerView.ViewHolder
    {
        public TextView title { get; private set; }
        public TextView price { get; private set; }
        public ImageView image { get; private set; }

        public shopHomeViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            // Locate and cache view references:
            price = itemView.FindViewById<TextView>(Resource.Id.totalCards);
            title = itemView.FindViewById<TextView>(Resource.Id.title);

            image = itemView.FindViewById<ImageView>(Resource.Id.imageView1);

            // The position is read at click time and can be -1 (NO_POSITION) while an adapter
            // change is pending.
            itemView.Click += (sender, e) => listener(base.AdapterPosition);
        }
    }
}
