/*
 * A RecyclerView view holder that looks up a title text, a second text, an image and a root layout
 * in the row view once. Binding code can then set them directly without searching the view tree
 * again.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Support.V7.Widget;

namespace flash.Model.viewHolders
{
	public class showMyyaadPacksHolder : RecyclerView.ViewHolder
	{
		public TextView titleItem { get; set; }
		public TextView corpItem { get; set; }
		public ImageView ItemImage { get; set; }
		public LinearLayout wholeview { get; set; }



        public showMyyaadPacksHolder(View itemView, Action<int> listener) : base(itemView)
		{
			titleItem = itemView.FindViewById<TextView> (Resource.Id.textViewPackMarketItemTitle);
			corpItem = itemView.FindViewById<TextView> (Resource.Id.textViewPackMarketItemCorp);
			ItemImage = itemView.FindViewById<ImageView> (Resource.Id.imageViewPackMarketItem);
			wholeview = itemView.FindViewById<LinearLayout> (Resource.Id.whole_view);

		}

	}
}
