/*
 * A RecyclerView view holder for a pack row. It finds the row's layouts, image, text views and
 * rating bar once when the holder is created, and it turns a tap on the row into a call to the
 * given listener with the row's position.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;

namespace flash.Model.viewHolders
{
	public class showPacksHolder : RecyclerView.ViewHolder
	{
		public LinearLayout wholeview { get; private set; }
		public ImageView image { get; private set; }
		public TextView titleTextView { get; private set; }
		public TextView corpTextView { get; private set; }
		public TextView downloadTextView { get; private set; }
		public TextView priceTextView { get; private set; }
		public RelativeLayout priceAndCorp { get; private set; }
		public LinearLayout daynamic { get; private set; }
		public RatingBar ratingBar { get; private set; }

		public showPacksHolder(View itemView, Action<int> listener) : base (itemView)
		{
			
			wholeview = itemView.FindViewById<LinearLayout> (Resource.Id.linearWholeView);
			image = itemView.FindViewById<ImageView> (Resource.Id.imageViewPackItem);
			titleTextView = itemView.FindViewById<TextView> (Resource.Id.textViewPackItemTitle);
			corpTextView = itemView.FindViewById<TextView> (Resource.Id.textViewPackItemCorp);

			priceTextView = itemView.FindViewById<TextView> (Resource.Id.textViewPackItemPrice);
			priceAndCorp = itemView.FindViewById<RelativeLayout> (Resource.Id.packItemDynamicView);
			daynamic = itemView.FindViewById < LinearLayout> (Resource.Id.daynamic);
			ratingBar = itemView.FindViewById<RatingBar>(Resource.Id.ratingBar);

			// The position is read when the tap happens, not when the holder is created. A holder
			// reused for another row therefore reports its current position, which can be
			// RecyclerView.NO_POSITION (-1) during a layout change.
			itemView.Click += (sender, e) => listener(base.AdapterPosition);
		}

	}
}
