/*
 * Builds the course "about" tab. It inflates the layout, shows the course progress as a percentage
 * and a bar, and picks the English or Arabic description. The two progress views are held in
 * static fields, so ProgressSet can be called from outside the fragment and updates the views of
 * the most recently created instance. Until OnCreateView has run, ProgressSet does nothing.
 */
using System;
using Android.OS;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Views;
using ZALDEFEN.Core;
using Android.Media;
using Android.Content.Res;
using Android.Support.V4.App;
using Plugin.CurrentActivity;
using Android.Widget;

namespace ZALDEFEN
{
    public class AboutFragment : BaseFragment
    {
        /// <summary>
        /// Static, so it refers to the view of the last inflated instance; ProgressSet checks it
        /// for null before touching either progress view.
        /// </summary>
        public static TextView TxtProfileProgress;
        public static ProgressBar ProgressbarBasicEvol;
        ZALDEFEN.Models.Programms courseData;

        public AboutFragment()
        {
        }

        public AboutFragment(ZALDEFEN.Models.Programms courseData)
        {
            // With the empty constructor courseData stays null; OnCreateView then shows 0% and
            // leaves the description as the layout has it.
            this.courseData = courseData;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var parent = LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.frg_abt, null);
            TxtProfileProgress = parent.FindViewById<TextView>(Resource.Id.txt_profileProgress);
            TextView Description = parent.FindViewById<TextView>(Resource.Id.txt_description);
            LinearLayout LayoutMusicPlayer = parent.FindViewById<LinearLayout>(Resource.Id.layoutmusicplayer);
            ProgressbarBasicEvol = parent.FindViewById<ProgressBar>(Resource.Id.progressbar_basicevol);
            // A null course passes null here, which ProgressSet shows as 0%.
            ProgressSet(courseData?.Progress);
            if (courseData != null)
            {
                // checkLanguage returning true selects Description; false selects Ar_Description.
                if (CommanAndroidClass.checkLanguage(Activity))
                {
                    Description.Text = courseData.Description;
                }
                else
                {
                    Description.Text = courseData.Ar_Description;
                }
            }

            // When Orientationflag is false the music player row is removed from layout, not just
            // made invisible.
            if (!CommanAndroidClass.Orientationflag())
            {
                LayoutMusicPlayer.Visibility = ViewStates.Gone;
            }
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                parent.LayoutDirection = Android.Views.LayoutDirection.Ltr;
                parent.RotationY = 0;
            }
            else
            {
                // Right-to-left languages get both a 180-degree Y rotation of the whole view and
                // RTL layout direction.
                parent.RotationY = 180;

                parent.LayoutDirection = Android.Views.LayoutDirection.Rtl;
            }
            return parent;

        }

        /// <summary>
        /// Expects a whole-number string or nothing. For example, "45" gives the text "45%" and bar
        /// progress 45, while null or "" gives "0%" and 0. Text such as "45.5" makes
        /// Convert.ToInt32 throw.
        /// </summary>
        public static void ProgressSet(string CourseProgess)
        {
            if (TxtProfileProgress != null)
            {
                if (!string.IsNullOrEmpty(CourseProgess))
                {
                    TxtProfileProgress.Text = CourseProgess + "%";
                    ProgressbarBasicEvol.Progress = Convert.ToInt32(CourseProgess);
                }
                else
                {
                    TxtProfileProgress.Text = "0%";
                    ProgressbarBasicEvol.Progress = 0;
                }
            }
        }

    }
}
