/*
 * Fragment base that passes its host activity to Utility.GetStaticVariables on each resume and to
 * Utility.SetStaticVariables on each pause, in both cases before the base handler runs, matching
 * the base activities.
 */
using Android.App;
using Android.Support.V4.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Content.Res;
using Android.Speech.Tts;
using Java.Util;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class BaseFragment : Android.Support.V4.App.Fragment
    {
        public override void OnResume()
        {
            Utility.GetStaticVariables(this.Activity);
            base.OnResume();
        }
        public override void OnPause()
        {
            Utility.SetStaticVariables(this.Activity);
            base.OnPause();
        }
    }
}
