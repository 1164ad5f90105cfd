using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;

namespace flash.adapters
{
    // takes a list of Ts and turns it into an array adapter
    // with strings returned from each Ts's toString() method
    public class GenericArrayAdapter<T> : ArrayAdapter<T>
    {
        // the inflater is used to inflate the row layout
        LayoutInflater mInflater;
        /// <summary>
        /// The typeface is loaded from assets once per adapter, not once per row.
        /// </summary>
        Android.Graphics.Typeface face;
        // adapter takes a list of T objects to convert into an adapter
        public GenericArrayAdapter(Context context, List<T> objects)
            : base(context, 0, objects)
        {
            // The font file must exist under Assets with exactly this name, or creating the
            // adapter fails.
            face = Typeface.CreateFromAsset(context.Assets , "IRANSansMobile(FaNum).ttf");
            // store a copy of the inflater
            mInflater = LayoutInflater.From(context);
        }

        /// <summary>
        /// Rows are recycled, so text and typeface are set again on every call.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // this is called to get each row's view
            if (convertView == null)
            {
                // inflate the row layout into convertView
                convertView = mInflater.Inflate(Resource.Layout.xalan, parent, false);
            }

            // get the TextView 
            TextView textView = convertView.FindViewById<CheckedTextView>(Android.Resource.Id.Text1);
            // The row shows whatever ToString() of T returns, so types without an override show
            // their type name.
            textView.Text = GetItem(position).ToString();
            textView.Typeface = face;
            return convertView;
        }
    }
}
