using Android.Content;
using Android.Util;
using Android.Widget;

namespace ZALDEFEN
{
	/// <summary>
	/// A list whose section rows stay pinned at the top while it scrolls; its adapter says which
	/// view types are sections.
	/// </summary>
	public class PinnedSectionListView : ListView
	{
		public PinnedSectionListView(Context context) : base(context)
		{
		}

		public PinnedSectionListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
		}

		public interface PinnedSectionListAdapter : IListAdapter
		{
			bool isItemViewTypePinned(int viewType);
		}
	}
}
