/*
 * FragmentActivity base that applies the selected language after base creation and, like
 * BaseActivity, passes itself to Utility.GetStaticVariables on resume and
 * Utility.SetStaticVariables on pause. Unlike BaseActivity, it sets no orientation and handles no
 * swipes or configuration changes.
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
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    [Activity(Label = "BaseFragmentActivity")]
    public class BaseFragmentActivity : FragmentActivity 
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
