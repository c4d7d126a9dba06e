/*
 * Supplies the flash-card pages of a ViewPager and, as a page-change listener, fades and turns
 * those pages while the user swipes. Each page is a FlashFragment built from one entry of the
 * flash card's Contents, so the page count follows that list. During a scroll the adapter finds
 * the live fragments by the tag FragmentPagerAdapter gives them, takes their root LinearLayout,
 * and sets its alpha and Y rotation. The fields cur, next, prev and nextnext are shared between
 * GetItem and OnPageScrolled and are refreshed on every call.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using ZALDEFEN;

namespace ZALDEFEN
{
    [Activity(Label = "FlashPagerAdapter")]
    public class BasicEvolFlashPagerAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Alpha bounds and the largest Y rotation, in degrees, used by the swipe effect; the
        /// static getters below expose them to other classes.
        /// </summary>
        static float minAlpha = 0.6f, maxAlpha = 1f, minDegree = 60;
        LinearLayout cur, next, prev, nextnext;
        CourseDetailsActivity context;
        Android.Support.V4.App.FragmentManager fm;
        float scale;
        bool IsBlured;
        Models.FlashCard flashCardData;
        int lastPage = 9;

        public BasicEvolFlashPagerAdapter(CourseDetailsActivity context, Android.Support.V4.App.FragmentManager fm, Models.FlashCard flashCardData) : base(fm)
        {
            this.fm = fm;
            this.context = context;
            this.flashCardData = flashCardData;
            // Starts at the last page index, so a card with 10 contents gives 9; OnPageSelected
            // then replaces it with the selected position.
            lastPage = flashCardData.Contents.Count - 1;
        }

        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            // Only the page at Utility.FIRST_PAGE starts large and unblurred; every other page is
            // built small and blurred, and scrolling changes its look later.
            if (position == Utility.FIRST_PAGE)
            {
                scale = Utility.BIG_SCALE;
                IsBlured = false;
            }
            else
            {
                scale = Utility.SMALL_SCALE;
                IsBlured = true;
            }

            Android.Support.V4.App.Fragment f = FlashFragment.newInstance(context, position, scale, IsBlured, flashCardData, "");
            // The fragment just created is not added yet, so this lookup may give null; the values
            // are set again when the page scrolls.
            cur = getRootView(position);
            next = getRootView(position + 1);
            prev = getRootView(position - 1);
            return f;
        }

        public override int Count
        {
            get
            {
                return flashCardData.Contents.Count;
            }
        }


        #region Implementation of ViewPager.IOnPageChangeListener

        void ViewPager.IOnPageChangeListener.OnPageScrollStateChanged(int state)
        {
        }

        void ViewPager.IOnPageChangeListener.OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            // The offset is squared, so the effect starts slowly and speeds up. At offset 0.5 the
            // eased value is 0.25: the current page gets alpha 1 − 0.125 = 0.875 and turns 60 ×
            // 0.25 = 15°, while the next and previous pages get alpha 0.6 + 0.125 = 0.725.
            if (positionOffset >= 0f && positionOffset <= 1f)
            {
                positionOffset = positionOffset * positionOffset;
                cur = getRootView(position);
                next = getRootView(position + 1);
                prev = getRootView(position - 1);
                nextnext = getRootView(position + 2);
                // Every view is checked for null because a neighbour may not exist at the list
                // ends, or its fragment view may not be created yet.
                if (cur != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(cur, maxAlpha - 0.5f * positionOffset);
                if (next != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(next, minAlpha + 0.5f * positionOffset);
                if (prev != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(prev, minAlpha + 0.5f * positionOffset);
                if (nextnext != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(nextnext, minAlpha);

                if (cur != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetRotationY(cur, minDegree * positionOffset);
                // The neighbours are kept flat, so only the page being left shows rotation.
                if (next != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetRotationY(next, 0);
                if (prev != null)
                    Xamarin.NineOldAndroids.Views.ViewHelper.SetRotationY(prev, 0);
            }
            if (positionOffset >= 1f)
            {
                Xamarin.NineOldAndroids.Views.ViewHelper.SetAlpha(cur, maxAlpha);
            }
        }

        void ViewPager.IOnPageChangeListener.OnPageSelected(int position)
        {
            lastPage = position;
        }

        private LinearLayout getRootView(int position)
        {

            Android.Support.V4.App.Fragment fragment;
            LinearLayout root;

            try
            {
                // The tag has to match what FragmentPagerAdapter gave the fragment. A missing
                // fragment, a view not yet created, or a root that is not a LinearLayout all throw
                // here, and the catch turns that into null.
                fragment = fm.FindFragmentByTag(getFragmentTag(position));
                root = (LinearLayout)fragment.View.FindViewById(Resource.Id.root);
            }
            catch
            {
                return null;
            }

            if (root == null)
                return null;
            return root;

        }
        private string getFragmentTag(int position)
        {
            // Builds "android:switcher:<pager id>:<position>", the tag form FragmentPagerAdapter
            // uses when the item id is the position, which is its default.
            return "android:switcher:" + context.pager.Id + ":" + position;
        }

        #endregion
        public static float getMinDegree()
        {
            return BasicEvolFlashPagerAdapter.minDegree;
        }

        public static float getMinAlpha()
        {
            return BasicEvolFlashPagerAdapter.minAlpha;
        }

        public static float getMaxAlpha()
        {
            return BasicEvolFlashPagerAdapter.maxAlpha;
        }
    }
}
