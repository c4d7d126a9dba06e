/*
 * Pager adapter with one page for each entry in the card contents; each page is a new
 * FlashFragment built from its position and the shared FlashCard data.
 */
using Android.Support.V4.App;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    public class FlashAdapter : FragmentPagerAdapter
    {
        FlashCard flashCardData;
        public FlashAdapter(FragmentManager fmm, FlashCard flashCardData) : base(fmm)
        {
            this.flashCardData = flashCardData;
        }
        public override int Count
        {
            get { return flashCardData.Contents.Count; }
        }
        public override Fragment GetItem(int position)
        {
            return new FlashFragment(position, flashCardData);
        }
    }
}
