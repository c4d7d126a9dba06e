/*
 * Pager adapter that builds one LoExpertFragment for each entry of the given content list, passing
 * it the position, the page number, the activity and the whole list. The page count is read once
 * in the constructor, so entries added to the list later do not add pages.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Util;
namespace ZALDEFEN
{
	public class LOExpertFragmentAdapter:FragmentStatePagerAdapter
	{

		int DataImgCount;
		private System.Collections.Generic.List<ZALDEFEN.Models.Contents> _contentSubData;
		private Android.App.Activity context;
		int pagenum;

		public LOExpertFragmentAdapter (FragmentManager fm,int pagenum, Android.App.Activity context,System.Collections.Generic.List<ZALDEFEN.Models.Contents> contentSubData) : base(fm)
		{
			_contentSubData = contentSubData;
			DataImgCount = _contentSubData.Count;
			this.context = context;
			this.pagenum = pagenum;
		}
		public override int Count {
			get {
				return DataImgCount;
			}
		}

		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			return new LoExpertFragment(position,pagenum,context,_contentSubData);
		}
	}
}
