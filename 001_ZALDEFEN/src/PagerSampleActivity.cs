/*
 * Base fragment activity that only declares public pager, indicator and adapter fields;
 * LoExpertActivity assigns and uses the LOExpert ones.
 */
using Android.Support.V4.App;
using Android.App;
using Android.Support.V4.View;
using Android.Content.PM;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class PagerSampleActivity : BaseFragmentActivity
    {
        public ViewPager MMCQPager;
        public ViewPager LOExpertPager;
        public ViewPager LoExpertDetailPager;
        public PagerIndicator LOExpertIndicator;
        public LOExpertFragmentAdapter LOExpertAdapter;
        public LoExpertDetailFragmentAdapter LOExpertDetailAdapter;

    }
}
