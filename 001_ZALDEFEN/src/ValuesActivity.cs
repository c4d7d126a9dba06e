/*
 * Shows a portrait screen whose text view is built from an introduction resource followed by seven
 * value strings, one per line, and closes through a back-arrow layout with a reverse page
 * transition.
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
    public class ValuesActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.ValuesScreen);
            LinearLayout backPreviousLayout = FindViewById<LinearLayout>(Resource.Id.LayoutValuesBackLoc);
            TextView txtValues = FindViewById<TextView>(Resource.Id.txtValues);
            ImageView valuesback = FindViewById<ImageView>(Resource.Id.valuesback);
            // checkLanguage decides the arrow direction: true leaves it unrotated, and false flips
            // it 180 degrees around its vertical axis.
            if (CommanAndroidClass.checkLanguage(this))
            {
                valuesback.RotationY = 0;
            }
            else
            {
                valuesback.RotationY = 180;
            }
            // A blank line follows the introduction, while the seven value strings are joined by
            // single newlines, so they read as a compact list.
            txtValues.Text = Resources.GetString(Resource.String.str_valuesscreen) + "\n\n" + Resources.GetString(Resource.String.str_povcountryfisaid) + "\n" + Resources.GetString(Resource.String.str_securitycountry) + "\n" + Resources.GetString(Resource.String.str_securityhuman) + "\n" + Resources.GetString(Resource.String.str_children) + "\n" + Resources.GetString(Resource.String.str_gender) + "\n" + Resources.GetString(Resource.String.str_blind) + "\n" + Resources.GetString(Resource.String.str_valuetopeople);
            backPreviousLayout.Click += (c, e) => OnBackPressed();
        }
        public override void OnBackPressed()
        {
            // Finish follows base.OnBackPressed and the page transition runs last, the same for a
            // tap on the back layout and for the hardware key.
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
    }
}
