/*
 * Same lifecycle handling as BaseFragmentActivity, built on SlidingMenuSharp's
 * SlidingFragmentActivity: the selected language is set after base creation, and the activity goes
 * to Utility.GetStaticVariables on resume and Utility.SetStaticVariables on pause, each before the
 * base handler.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Content.Res;
using Android.Speech.Tts;
using Java.Util;
using SlidingMenuSharp.App;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    [Activity(Label = "BaseSlidingFragmentActivity")]
    public class BaseSlidingFragmentActivity : SlidingFragmentActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            CommanAndroidClass.SetLanguage(CommanAndroidClass.selectedlanguage);
        }
        protected override void OnResume()
        {
            Utility.GetStaticVariables(this);
            base.OnResume();
        }
        protected override void OnPause()
        {
            Utility.SetStaticVariables(this);
            base.OnPause();
        }
    }
}
