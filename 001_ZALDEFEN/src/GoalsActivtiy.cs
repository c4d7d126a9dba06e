/*
 * Shows a portrait screen that joins four string resources, separated by blank lines, into one
 * text view, and closes through a back-arrow layout with a reverse page transition.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class GoalsActivtiy : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.GoalsScreen);
            LinearLayout backPreviousLayout = FindViewById<LinearLayout>(Resource.Id.LayoutGoalsBackLoc);
            ImageView goalback = FindViewById<ImageView>(Resource.Id.goalback);
            TextView txtGoals = FindViewById<TextView>(Resource.Id.txtGoals);
           
            // When checkLanguage is false the back arrow is flipped 180 degrees around its
            // vertical axis, so it points the other way for that reading direction.
            if (CommanAndroidClass.checkLanguage(this))
            {
                goalback.RotationY = 0;
            }
            else
            {
                goalback.RotationY = 180;
            }
            txtGoals.Text = Resources.GetString(Resource.String.str_goalscreen) + "\n\n" + Resources.GetString(Resource.String.str_r4e) + "\n\n" + Resources.GetString(Resource.String.str_r4et) + "\n\n" + Resources.GetString(Resource.String.str_r4ea);
            // Tapping the layout goes through the OnBackPressed override, so the same
            // finish-and-transition steps run as for the hardware back key.
            backPreviousLayout.Click += (c, e) => OnBackPressed();
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

    }
}
