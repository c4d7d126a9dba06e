/*
 * Pager adapter over news headers that shows at most the first five items; each page is a new
 * HomeFragment given its position and the whole list.
 */
using Android.App;
using Android.Net;
using Android.Support.V4.App;
using System.Collections.Generic;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using UniversalImageLoader.Core;

namespace ZALDEFEN
{
	public class homescreenFragmentAdapter : FragmentPagerAdapter
	{
		int dataCount;
		Activity context;
		List<News> NewsHeaderLst;
		public homescreenFragmentAdapter(Android.Support.V4.App.FragmentManager fm,Activity context,List<News> NewsHeaderLst) : base(fm) {
			// The count is capped at five. Eight news items give 5 pages and three give 3; a null
			// list throws here.
			dataCount = NewsHeaderLst.Count;
			if (dataCount > 5)
				dataCount = 5;
			this.context = context;
			this.NewsHeaderLst = NewsHeaderLst;
		 }

		public override int Count{ get{ return dataCount;} }
		public override Android.Support.V4.App.Fragment GetItem (int position)
		{
			return new HomeFragment (position, context, NewsHeaderLst);
		}
	
	}
}
