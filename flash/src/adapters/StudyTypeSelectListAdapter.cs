/*
 * List adapter that fills StudyTypeRow views from a list of study type view models. It reuses a
 * recycled row whenever the list hands one in.
 */
using System.Collections.Generic;

using flash.Model.ViewModel;

using Android.App;
using Android.Views;
using Android.Widget;

namespace flash.adapters
{
    /// <summary>
    /// Rows of selectStudyType: each study type with its title, description and icon.
    /// </summary>
    public class StudyTypeSelectListAdapter : BaseAdapter<StudyTypeViewModel>
    {
        List<StudyTypeViewModel> items;
        Activity context;
        public StudyTypeSelectListAdapter(Activity context, List<StudyTypeViewModel> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            // The position doubles as the id, since the items carry no other key here.
            return position;
        }
        public override StudyTypeViewModel this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            StudyTypeViewModel item = items[position];
            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.StudyTypeRow, null);
            // All three fields are set on every call, because a recycled view still shows the
            // previous row's values.
            view.FindViewById<TextView>(Resource.Id.StudyTypeRow_title).Text = item.title;
            view.FindViewById<TextView>(Resource.Id.StudyTypeRow_description).Text = item.description;
            view.FindViewById<ImageView>(Resource.Id.StudyTypeRow_icon).SetImageResource(item.iconResource);
            return view;
        }
    }
}
