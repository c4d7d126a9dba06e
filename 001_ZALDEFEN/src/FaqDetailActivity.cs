/*
 * Shows the question and answer of one FAQ entry, which arrive as the intent extras "FaqQue" and
 * "FaqAns". It mirrors the header bar image for the language setting, and its back button leaves
 * the screen with the reverse page transition.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Java.Lang;
using ZALDEFEN.Models;
using Xamarin.Media;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class FaqDetailActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.FaqDetail);

            var FaqQueText = FindViewById<TextView>(Resource.Id.txtFaqQus);
            var FaqAnsText = FindViewById<TextView>(Resource.Id.txtFaqAns);
            var SubChildBar = FindViewById<ImageView>(Resource.Id.imgSubchild);
            var btnback = FindViewById<LinearLayout>(Resource.Id.MenuButton);
            // The bar image is turned 180° in the branch where checkLanguage is false; in
            // FaqListAdapter that is the branch that does not load FAQEnglish.txt.
            if (!CommanAndroidClass.checkLanguage(this))
            {
                SubChildBar.Rotation = 180;
            }
            else
            {
                SubChildBar.Rotation = 0;
            }
            FaqQueText.Text = Intent.GetStringExtra("FaqQue");
            FaqAnsText.Text = Intent.GetStringExtra("FaqAns");
            btnback.Click += delegate
            {
                OnBackPressed();

            };
        }
        public override void OnBackPressed()
        {
            // Base handling goes first, then Finish ends the activity, and
            // CommanAndroidClass.OnReversePage is called last with this activity, after it has
            // finished.
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

    }
}
