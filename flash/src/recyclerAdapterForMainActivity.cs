/*
 * Binds a list of local packs to home-screen rows and reports row taps through ItemClick with the
 * tapped position.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using flash.Model.Table;
using flash.Model.viewHolders;

namespace flash
{
    /// <summary>
    /// Binds the home screen's pack rows: name, card count and the pack's picture when it has one.
    /// </summary>
    public class recyclerAdapterForMainActivity : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// The caller's list is kept, not copied, so ItemClick positions index that same list.
        /// </summary>
        private List<Pack> items;

        public recyclerAdapterForMainActivity(List<Pack> packs)
        {
            items = packs;
        }

        private void OnClick(int position)
        {
            // With no subscriber a tap is ignored.
            if (ItemClick != null)
                ItemClick(this, position);
        }

        public override int ItemCount
        {
            get { return items.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as MainActivityViewHolder;
            vh.title.Text = items[position].name;
            // A pack of 30 cards reads "30" and the card label.
            vh.totalCards.Text = items[position].cardsCount.ToString() + " کارت";
            // Rows without picture data do not set the image view.
            if (items[position].img != null && items[position].img.Length != 0)
                vh.image.SetImageBitmap(BitmapFactory.DecodeByteArray(items[position].img, 0, items[position].img.Length));
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.mainactivity_row, parent, false);
            // Each holder gets OnClick, so taps come back here as positions.
            return new MainActivityViewHolder(itemView, OnClick);
        }
    }
}
