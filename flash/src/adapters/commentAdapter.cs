/*
 * Shows a list of comment records as rows of the customcomment layout, filling each row's name and
 * comment text and its rating bar. The list passed to the constructor is kept as the same
 * reference, so Count and the indexer read it directly on every call.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;

namespace flash.adapters
{
    public class commentAdapter : BaseAdapter<flash.yadservice.comment>
    {
        List<flash.yadservice.comment> items;
        Activity context;
        public commentAdapter(Activity context, List<flash.yadservice.comment> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        /// <summary>
        /// The row id is the position itself, so an id names a slot in the list, not a particular
        /// comment.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
        public override flash.yadservice.comment this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            flash.yadservice.comment item = items[position];
            
            View view = convertView;
            // A recycled row is reused as it is; a layout is inflated only when convertView is
            // null, and it is not attached to a parent.
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.customcomment, null,false);

            view.FindViewById<TextView>(Resource.Id.name).Text = item.name;
            view.FindViewById<TextView>(Resource.Id.com).Text = item.com;
            // rate is cast because RatingBar.Rating takes a float.
            view.FindViewById<RatingBar>(Resource.Id.rateBar).Rating = (float)item.rate; 
            return view;
        }
    }
}
