/*
 * Shows each study as a row with its name and card counts, laid out by the study's learning type
 * and by screen orientation. The fields filled and their labels differ between the two learning
 * types handled, and a study of any other type shows only its name.
 */
using System.Collections.Generic;

using flash.Model.Table;

using Android.App;
using Android.Views;
using Android.Widget;

namespace flash.adapters
{
    public class studyListCustomAdapter : BaseAdapter<Study>
    {
        /// <summary>
        /// The indexer, Count and GetView all read this same list, so positions must be within
        /// 0..Count - 1.
        /// </summary>
        List<Study> items;
        Activity context;
        public studyListCustomAdapter(Activity context, List<Study> items)
            : base()
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override Study this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            Study item = items[position];
            View view = convertView;
            // A fresh row is inflated on every call, whatever convertView holds, so a field hidden
            // for one study never stays hidden in a row later bound to a study of the other type.
            view = context.LayoutInflater.Inflate(Resource.Layout.StudyRowLayout, null);
            view.FindViewById<TextView>(Resource.Id.StudyRowLayout_title).Text = item.name;
            if (item.learningType == learningModel.superWelvivik)
            {
                // In landscape a newline puts each number under its label, while in portrait label
                // and number share one line; with totalCards 40, portrait shows the label followed
                // directly by 40.
                if (context.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_count).Text = "کل کارت ها :\n" + item.totalCards.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_new).Text = "جدید امروز :\n" + item.todayavailableNew.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_rew).Text = "دوره امروز :\n" + item.todayavailableReview.ToString();
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_count).Text = "کل کارت ها :" + item.totalCards.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_new).Text = "جدید امروز :" + item.todayavailableNew.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_rew).Text = "دوره امروز :" + item.todayavailableReview.ToString();
                }
            }
            else if (item.learningType == learningModel.simpleStudy)
            {
                if (context.Resources.Configuration.Orientation == Android.Content.Res.Orientation.Landscape)
                {
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_count).Text = "کل کارت ها :\n" + item.totalCards.ToString();
                    // For this type the remaining-cards figure goes into the review field and is
                    // taken from todayavailableNew, while the new-cards field is set to Gone so it
                    // takes no space in the row.
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_rew).Text = "مانده :\n" + item.todayavailableNew.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_new).Visibility = ViewStates.Gone;
                }
                else
                {
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_count).Text = "کل کارت ها :" + item.totalCards.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_rew).Text = "مانده :" + item.todayavailableNew.ToString();
                    view.FindViewById<TextView>(Resource.Id.StudyRowLayout_new).Visibility = ViewStates.Gone;
                }
            }
            return view;
        }

    }
}
