using Android.Support.V7.Widget;
using Android.Views;
using System;
using System.Web;
using Android.Widget;

namespace flash.Model.viewHolders
{
    public class showPacksHolder : RecyclerView.ViewHolder
    {
        public ImageView image { get; private set; }
        public TextView titleTextView { get; private set; }
        public TextView corpTextView { get; private set; }
        public TextView priceTextView { get; private set; }
        public RatingBar ratingBar { get; private set; }

        public showPacksHolder(View itemView, Action<int> listener) : base(itemView)
        {
            // Locate and cache view references:
            image = itemView.FindViewById<ImageView>(Resource.Id.imageView1);
            titleTextView = itemView.FindViewById<TextView>(Resource.Id.title);
            corpTextView = itemView.FindViewById<TextView>(Resource.Id.corpName);
            priceTextView = itemView.FindViewById<TextView>(Resource.Id.price);
            ratingBar = itemView.FindViewById<RatingBar>(Resource.Id.ratingBar);

            itemView.Click += (sender, e) => listener(base.AdapterPosition);
        }
    }
}
