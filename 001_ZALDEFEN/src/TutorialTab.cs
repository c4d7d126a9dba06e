/*
 * Controls the tab tutorial overlay on a host activity. SetTabTutorial must be called after the
 * activity's layout is set, because it looks up the overlay and its images by id. It hides both
 * overlay layouts, swaps in the Arabic images when the course language preference is "2", and
 * shows the overlays only when the cached flags Tutorial and TutorialTab are both true. Tapping
 * either overlay hides both, plays the given audio with the completion action, and sets
 * TutorialTab to false in the cache, so later calls keep the overlay hidden.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN;
using ZALDEFEN.Core;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class TutorialTab
    {
        LinearLayout lnr_tutorialtab;
        LinearLayout lnr_tutorialToptab;
        Activity activity;
        string ScreenName;
        string _audiopath;
        /// <summary>
        /// _tutorial and _tutorialTab are copies of the cached flags taken in SetTabTutorial; they
        /// are not refreshed after a tap clears TutorialTab.
        /// </summary>
        public bool _isTutorialOff, _tutorial, _tutorialTab;
        Action _completionAction;
        public TutorialTab()
        {

        }
        public void SetTabTutorial(Activity activity, string audiopath, String ScreenName = "", Action CompletionAction = null)
        {
            this.activity = activity;
            this.ScreenName = ScreenName;
            _audiopath = audiopath;
            _completionAction = CompletionAction;
            _tutorial = Util.GetCachedItemValue<bool>("Tutorial");
            _tutorialTab = Util.GetCachedItemValue<bool>("TutorialTab");
            lnr_tutorialToptab = activity.FindViewById<LinearLayout>(Resource.Id.lnr_tutorialToptab);
            lnr_tutorialtab = activity.FindViewById<LinearLayout>(Resource.Id.lnr_tutorialtab);
            // Each call adds another handler to both layouts, so after a second call on the same
            // activity, one tap runs Img_TutorialTab_Click twice.
            lnr_tutorialtab.Click += Img_TutorialTab_Click;
            lnr_tutorialtab.Visibility = ViewStates.Gone;
            lnr_tutorialToptab.Click += Img_TutorialTab_Click;
            lnr_tutorialToptab.Visibility = ViewStates.Gone;

            var img_activitylst = activity.FindViewById<ImageView>(Resource.Id.img_activitylst);
            var img_activitymap = activity.FindViewById<ImageView>(Resource.Id.img_activitymap);
            var img_notes = activity.FindViewById<ImageView>(Resource.Id.img_notes);
            var img_certificate = activity.FindViewById<ImageView>(Resource.Id.img_certificate);
            var img_homequote = activity.FindViewById<ImageView>(Resource.Id.img_homequote);
            var img_profile = activity.FindViewById<ImageView>(Resource.Id.img_profile);
            var img_leaderboard = activity.FindViewById<ImageView>(Resource.Id.img_leaderboard);
            if (SharedPreferences.Instance.CourseLanguagePreference == "2")
            {
                img_activitylst.SetImageResource(Resource.Drawable.activity_listing_arabic);
                img_activitymap.SetImageResource(Resource.Drawable.activity_map_arabic);
                img_notes.SetImageResource(Resource.Drawable.notes_tab_tutorial_arabic);
                img_certificate.SetImageResource(Resource.Drawable.certificate_txt_arabic);
                img_homequote.SetImageResource(Resource.Drawable.news_tutorials_arabic);
                img_profile.SetImageResource(Resource.Drawable.profilechange_txt_arabic);
                img_leaderboard.SetImageResource(Resource.Drawable.badges_lb_arabic);
            }
            if (_tutorial && _tutorialTab)
            {
                Utility.StopSound();
                lnr_tutorialtab.Visibility = ViewStates.Visible;
                lnr_tutorialToptab.Visibility = ViewStates.Visible;
            }
            // Looks up the same id as img_activitymap, so on the PreAssessment screen, matched
            // case-insensitively, the activity map image is hidden.
            var img_flashActivity = activity.FindViewById<ImageView>(Resource.Id.img_activitymap);
            if (ScreenName.Equals("PreAssessment", StringComparison.OrdinalIgnoreCase))
            {
                img_flashActivity.Visibility = ViewStates.Gone;
            }
            else
            {
                img_flashActivity.Visibility = ViewStates.Visible;
            }
        }

        void Img_TutorialTab_Click(object sender, EventArgs e)
        {
            lnr_tutorialtab.Visibility = ViewStates.Gone;
            lnr_tutorialToptab.Visibility = ViewStates.Gone;
            TutorialIntroPref();
        }

        private void TutorialIntroPref()
        {
            // The audio starts only after the overlay is dismissed, and _completionAction is
            // passed to PlaySound as given, null included.
            Utility.PlaySound(_audiopath, _completionAction);
            Util.PutCachedItemValue("TutorialTab", false);
        }
    }
}
