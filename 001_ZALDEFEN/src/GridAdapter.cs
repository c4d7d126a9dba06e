/*
 * Grid adapter that reports eight cells, each an inflated homescreen_adapter layout with no data
 * bound per position; a convertView handed back by the grid is reused as is.
 */
using System;

using Android.Content;
using Android.Views;
using Android.Widget;

namespace ZALDEFEN
{
	public class GridAdapter : BaseAdapter
	{
		readonly Context context;
		public GridAdapter(Context c)
		{
			context = c;
		}
		public override int Count
		{
			get { return 8; }
		}

		public override long GetItemId(int position)
		{
			//Return Item Id
			return 0;
		}

		public override Java.Lang.Object GetItem(int position)
		{
			//Return Object at the position
			return null;
		}


		/// <summary>
		/// Position is not read, so every cell is identical, and a recycled view comes back
		/// unchanged without being inflated again.
		/// </summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
			if (convertView == null)
			{
				convertView = inflater.Inflate(Resource.Layout.homescreen_adapter, null);
			}
			return convertView;
		}
	}
}
