/*
 * Static screen with a back button that finishes the activity; the back-arrow image is mirrored
 * for any language other than English.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class QualityAssuranceActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Activity_QualityAssurance);
            var lnr_Back = FindViewById<LinearLayout>(Resource.Id.lnr_ActivityQualityAssuranceBackTab);
            var imglogo = FindViewById<ImageView>(Resource.Id.imgActivityQualityAssuranceBackTab);
            // RotationY of 180 flips the image horizontally, so the arrow points the other way for
            // non-English languages.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                imglogo.RotationY = 0;
            }
            else
            {
                imglogo.RotationY = 180;
            }
            lnr_Back.Click += delegate
            {
                Finish();
            };
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            // System back, unlike the on-screen button, also calls
            // CommanAndroidClass.OnReversePage after finishing.
            CommanAndroidClass.OnReversePage(this);
        }
    }
}
