/*
 * Fills RecyclerView rows from a list of packs received from the server, using showPacksHolder
 * rows inflated from newlayout_main_pack_row. Each bind sets the title and the second text. It
 * labels the price view as received or not, depending on whether a local pack has a globalId equal
 * to the pack's id. For packs with a picture, it shows the icon from the local cache table when a
 * fresh entry exists. Otherwise it posts the pack id to the server and stores the returned bytes
 * in the cache. Row taps are raised through ItemClick with the row position.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Net;
using System.Linq;
using System.Collections.Specialized;
using flash.Model.Table;
using flash.Model.Crud;
using flash.Model.viewHolders;

namespace flash
{
	public class recyclerAdapterForMyYaadPacks : RecyclerView.Adapter {
		public event EventHandler<int> ItemClick;
		private List<yadservice.pack> items;
        /// <summary>
        /// One cache store is shared by every bind, both for lookups and for saving downloaded
        /// icons.
        /// </summary>
        cacheCrud cc = new cacheCrud(false, false);

		public recyclerAdapterForMyYaadPacks (List<yadservice.pack> packs) {
			// The list is kept by reference, so changes the caller makes to it later are seen by
			// ItemCount and binding.
			items = packs;
		}
        /// <summary>
        /// Local packs, consulted on every bind to decide whether a row is shown as already
        /// received.
        /// </summary>
        PackCrud pc = new PackCrud();
		/// <summary>
		/// Each holder is given this method. With no subscriber attached to ItemClick, a tap does
		/// nothing.
		/// </summary>
		private void OnClick (int position) {
			if (ItemClick != null)
				ItemClick (this, position);
		}

        public override int ItemCount
        {
            get
            {
                return items.Count;
            }
        }
       
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Every holder comes from OnCreateViewHolder below, so the cast yields a
            // showPacksHolder.
            var vh = holder as showPacksHolder;

            vh.titleTextView.Text = items[position].Title;
            vh.corpTextView.Text = items[position].corpName;
            var packId = items [position].id;

            // No matching local pack means the pack has not been received, and each state gets its
            // own label and background color.
            if (pc.Where( p => p.globalId == packId).FirstOrDefault() != null)
            {
                vh.priceTextView.Text = "دریافت شده";
                vh.priceTextView.SetBackgroundColor(new Color(128, 203, 196));
            }
            else
            {
                vh.priceTextView.Text = "دریافت";
                vh.priceTextView.SetBackgroundColor(new Color(0, 191, 165));

            }


            if (items[position].hasPicture)
            {
                vh.image.Visibility = ViewStates.Visible;

                cache mycache;

                
                // Any error while reading or deleting a cache entry is treated as a miss, and the
                // icon is downloaded instead.
                try
                {

                    int id = items[position].id;
                    mycache = cc.Where(p => p.type_id == id)
                        .Where(p => p.CacheType == cacheType.packIcon)
                        .FirstOrDefault();
                    if (mycache != null)
                    {
                        // Only calendar dates are compared, not times. An icon cached late on the
                        // 1st is still used on the 4th, a three-day difference, and is deleted and
                        // downloaded again from the 5th.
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

                    // BitmapFactory returns null for bytes it cannot decode, which leaves the
                    // image view empty.
                    vh.image.SetImageBitmap(BitmapFactory.DecodeByteArray(mycache.photo, 0, mycache.photo.Length));

                }
                else
                {
                    // Every bind without a cache hit starts its own request, so rebinding a row
                    // before the reply arrives sends another one.
                    WebClient wC = new WebClient();
                    NameValueCollection form = new NameValueCollection();
                    form["requesttoken"] = "REQUEST_TOKEN_PLACEHOLDER";
                    form["pkgid"] = items[position].id.ToString();

                    wC.UploadValuesAsync(new Uri(yadservice.WebService.BaseUrl + "/service/getpackpic/"), form);
                    wC.UploadValuesCompleted += (sender3, e3) =>
                    {
                        // Only a successful, non-empty reply is drawn and stored. Otherwise the
                        // image view keeps what it had, and the next bind tries the server again.
                        // A holder rebound to another pack meanwhile keeps that pack's icon.
                        if (e3.Error == null && !e3.Cancelled && e3.Result != null && e3.Result.Length != 0)
                        {

                            if (vh.AdapterPosition == position)
                                vh.image.SetImageBitmap(BitmapFactory.DecodeByteArray(e3.Result, 0, e3.Result.Length));
                            mycache = new cache();
                            mycache.photo = e3.Result;
                            mycache.dateOfCache = DateTime.Now;
                            // The pack id is read from the list again when the reply arrives,
                            // using the position that was captured at bind time.
                            mycache.type_id = items[position].id;
                            mycache.CacheType = cacheType.packIcon;
                            cc.Add(mycache, true);
                        }

                    };


                }

            }
            else
            {
                // Invisible keeps the image's space in the row, so rows with and without a picture
                // keep the same layout.
                vh.image.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// The parent is passed only so its layout parameters apply. RecyclerView attaches the
        /// returned view itself, so attachToRoot is false.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType) {
			View itemView = LayoutInflater.From (parent.Context).
				Inflate (Resource.Layout.newlayout_main_pack_row, parent, false);

			showPacksHolder vh = new showPacksHolder (itemView, OnClick);
			return vh;
		}

	}
}
