/*
 * Shows a list of DriverData items in an Android list view, one row per item with its Name and
 * DriverInfoValue in two grey 14-size text views. Count and the indexer read straight from the
 * list passed to the constructor. GetView either inflates a new row and caches its two text views
 * in a holder kept in the row's Tag, or takes a recycled row and reads its holder back, then fills
 * the views for the given position.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    public class DriverInfoAdapter : BaseAdapter<DriverData>
    {
        List<DriverData> _lstdata = new List<DriverData>();
        /// <summary>
        /// The list is kept by reference, not copied, so later changes to the caller's list show up
        /// at the next Count or GetView call, and a null argument makes Count throw.
        /// </summary>
        public DriverInfoAdapter(List<DriverData> lstdata)
        {
            _lstdata = lstdata;
        }

		public override DriverData this[int position]
        {
			get
            {
				return _lstdata[position];
			}
		}

        public override int Count
        {
            get
            {
                return _lstdata.Count;
            }
        }

        /// <summary>
        /// The position doubles as the id, so an item's id changes when items before it are
        /// inserted or removed.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ListviewHolder listHolder=null;
            View view = convertView;
            if (view == null)
            {
                view = Android.Views.LayoutInflater.From(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.DriverDataRow, null, false);
                listHolder = new ListviewHolder();
                listHolder.Name = view.FindViewById<TextView>(Resource.Id.DriverDataTypeValue);
                listHolder.DriverDataValue = view.FindViewById<TextView>(Resource.Id.DriverDataValue);
                view.Tag = listHolder;
            }
            else
            {
                // A recycled row already carries the holder set when it was first inflated, so
                // FindViewById is not repeated.
                listHolder = view.Tag as ListviewHolder;
            }

            DriverData item = _lstdata[position];
            listHolder.Name.Text = item.Name;
            // Size and colour are set on every call, reused rows included, so each row gets the
            // same style.
            listHolder.Name.TextSize = 14;
            listHolder.Name.SetTextColor(Color.ParseColor("#757676"));
            listHolder.DriverDataValue.Text = item.DriverInfoValue;
            listHolder.DriverDataValue.TextSize = 14;
            listHolder.DriverDataValue.SetTextColor(Color.ParseColor("#757676"));

            return view;
        }

		private class ListviewHolder : Java.Lang.Object
		{
			public TextView Name { get; set; }
			public TextView DriverDataValue { get; set; }
		}
	}
}
