/*
 * Caches the single image view of a sample row and passes the clicked row's adapter position to
 * the given listener.
 */
using Android.Support.V7.Widget;
using Android.Views;
using System;
using System.Web;
using Android.Widget;

namespace flash.Model.viewHolders
{
    public class showSampleViewHolder : RecyclerView.ViewHolder
    {
        public ImageView image { get; private set; }

        public showSampleViewHolder(View itemView, Action<int> listener) : base(itemView)
        {
            // Locate and cache view references:
            image = itemView.FindViewById<ImageView>(Resource.Id.imageView2);

            // The position is read when the click fires, so it follows later inserts and removals.
            itemView.Click += (sender, e) => listener(base.AdapterPosition);
        }
    }
}
