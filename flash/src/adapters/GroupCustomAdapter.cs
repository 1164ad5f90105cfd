/*
 * Shows a list of service groups as rows, each with the group's title and, when the group carries
 * one, a thumbnail decoded from its raw image bytes.
 */
using System.Collections.Generic;

using flash.Model.Table;
using flash.yadservice;

using Android.App;
using Android.Views;
using Android.Widget;
using Android.Graphics;

namespace flash.adapters
{
    public class GroupCustomAdapter : BaseAdapter<flash.yadservice.group>
    {
        /// <summary>
        /// Kept by reference, not copied; the indexer, Count and GetView all read this same list,
        /// so positions run from 0 to Count - 1.
        /// </summary>
        List<flash.yadservice.group> items;
        Activity context;
        public GroupCustomAdapter(Activity context, List<flash.yadservice.group> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        /// <summary>
        /// The ID is just the position, so it names a slot in the list, not a particular group.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override flash.yadservice.group this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            flash.yadservice.group item = items[position];
            View view = convertView;
            // Recycled rows are reused, so a group without a thumbnail clears the previous group's
            // image.
            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.setRowLayout, null);
            view.FindViewById<TextView>(Resource.Id.setRowlayout_title).Text = item.title;
            if (item.thumb != null)
            {
                // The bytes are decoded again on every bind, giving a new bitmap each time the row
                // is shown.
                view.FindViewById<ImageView>(Resource.Id.setrowLayout_thumb).SetImageBitmap(BitmapFactory.DecodeByteArray(item.thumb, 0, item.thumb.Length));
            }
            else
                view.FindViewById<ImageView>(Resource.Id.setrowLayout_thumb).SetImageBitmap(null);
            return view;
        }

    }
}
