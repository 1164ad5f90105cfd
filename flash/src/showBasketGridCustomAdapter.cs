/*
 * Backs a grid of packs from a list supplied by an Activity. Each cell shows the title and a price
 * label, which is a free label when the price is 0 and otherwise the number followed by a currency
 * word. Each cell also shows an icon passed through utility.getRoundedCornerBitmap. The icon comes
 * from the local cache table when an entry younger than the age limit exists. Otherwise it is
 * downloaded by posting the pack id to the server, drawn if the cell still shows that pack, and
 * then cached.
 */
using System;
using System.Collections.Generic;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Graphics;
using System.Net;
using System.Collections.Specialized;
using System.Linq;
using flash.Model.Crud;
using flash.Model.Table;
using flash.bll;

namespace flash
{
	public class showBasketGridCustomAdapter : BaseAdapter<yadservice.pack>
    {
       
        /// <summary>
        /// One cache store serves every cell, both for lookups and for saving downloaded icons.
        /// </summary>
        cacheCrud cc;

		List<yadservice.pack> items;
		Activity context;
		public showBasketGridCustomAdapter (Activity Context, List<yadservice.pack> Items) : base()
        {
			context = Context;
			items = Items;
            cc = new cacheCrud(false, false);

		}
		/// <summary>
		/// The position stands in for the id, so ids are only stable while the list order does not
		/// change.
		/// </summary>
		public override long GetItemId (int position)
		{
			return position;
		}

		public override yadservice.pack this [int position] {
			get {
				return items [position];
			}
		}
		public override int Count {
			get {
				return items.Count;
			}
		}
		public override Android.Views.View GetView (int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {
			var item = items [position];
			var view = convertView;
			// A recycled cell is reused as is, and every field below is overwritten. A new cell is
			// inflated without a parent.
			if (view == null) {

					view = context.LayoutInflater.Inflate (Resource.Layout.grid_basket_layout, null);

			}

			view.FindViewById<TextView> (Resource.Id.gridSubject).Text = item.Title;
			// The pack the cell shows now, so a late icon download for an earlier pack is not drawn.
			view.Tag = item.id;
            if(item.price == 0)
            {
                view.FindViewById<TextView>(Resource.Id.gridPrice).Text = "رایگان";

            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.gridPrice).Text = item.price + " تومان";

            }

            // A failed lookup or delete falls through to the catch and counts as a miss.
            cache mycache;
            try
            {
                
                int thisPackId = item.id;
                mycache = cc.Where(p => p.type_id == thisPackId)
                    .Where(p => p.CacheType == cacheType.packIcon)
                    .FirstOrDefault();
                if (mycache != null)
                {
                    // Only the dates are compared. An icon stored on the 10th is kept through the
                    // 13th, when the difference equals three days, and is replaced from the 14th
                    // onwards.
                    if (DateTime.Now.Date - mycache.dateOfCache.Date > new TimeSpan(3, 0, 0, 0))
                    {
                        cc.Delete(mycache);
                        mycache = null;
                    }
                }
            }
            catch
            {
                mycache = null;
            }
            if (mycache != null)
            {

                view.FindViewById<ImageView>(Resource.Id.gridItemImage).SetImageBitmap(utility.getRoundedCornerBitmap(BitmapFactory.DecodeByteArray(mycache.photo, 0, mycache.photo.Length), 35));

            }
            else
            {
                // Each miss starts its own request, so a cell shown again before the reply arrives
                // sends another one.
                WebClient wC = new WebClient();
                NameValueCollection form = new NameValueCollection();
                form["requesttoken"] = "REQUEST_TOKEN_PLACEHOLDER";
                form["pkgid"] = item.id.ToString();

                wC.UploadValuesAsync( new Uri(yadservice.WebService.BaseUrl + "/service/getpackpic/"), form);
                wC.UploadValuesCompleted += (sender3, e3) =>
                {
                    // Only a successful, non-empty reply is drawn, while the cell still shows this
                    // pack, and cached.
                    if (e3.Error == null && !e3.Cancelled && e3.Result != null && e3.Result.Length != 0)
                    {

                        if ((int)view.Tag == item.id)
                            view.FindViewById<ImageView>(Resource.Id.gridItemImage).SetImageBitmap(utility.getRoundedCornerBitmap(BitmapFactory.DecodeByteArray(e3.Result, 0, e3.Result.Length),35));
                        // The cache entry is saved even when the cell has since moved on to
                        // another pack, so the next view of this pack finds the icon.
                        mycache = new cache();
                        mycache.photo = e3.Result;
                        mycache.dateOfCache = DateTime.Now;
                        mycache.type_id = item.id;
                        mycache.CacheType = cacheType.packIcon;
                        cc.Add(mycache, true);
                    }

                };


            }
            return view;
		}
	}

}
