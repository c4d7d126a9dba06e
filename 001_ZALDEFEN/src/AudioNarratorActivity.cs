/*
 * Shows one audio-narrated slide of the selected course. OnCreate loads the slide record for
 * Util.selectedCourseID and Util.selectedMainScreenCount and prepares the views. OnResume attaches
 * the arrow handlers and calls SetData to fill the page counter and header and start the
 * narration; OnPause stops the sound and detaches the handlers, so they are live only while the
 * screen is in front. The next arrow records the visit on a background thread, then either
 * advances the shared slide counter and pushes the screen for the next content type, or opens
 * course detail after the last slide. When the cached "AutoPlaySilds" flag is set, the narration's
 * finish callback presses the next arrow, so slides advance on their own.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ZALDEFEN;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Java.Lang;
using  Android.Text;
using System.Linq;
using System.Threading;
using Android.Media;

namespace ZALDEFEN
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AudioNarratorActivity : BaseActivity
    {
        /// <summary>
        /// Loaded once in OnCreate; null when the lookup fails, and both SetData and the next arrow
        /// check for that.
        /// </summary>
        private AudioNarator audioNaratorData;
        private TextView TxtLoListCurrentPgno, TxtAudioNarratorQue;
        private LinearLayout LayoutLoListNextArrow, LayoutLoListBackArrow;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Any setup exception is swallowed, so a failed lookup leaves audioNaratorData null
            // and SetData later shows the error and goes back.
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.AudioNarrator);
                CommanAndroidClass.OnOrientationCheck(this);

                // Auto-play advances slides without touches, so the screen is kept awake for the
                // whole activity.
                if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                }

                LayoutLoListBackArrow = FindViewById<LinearLayout>(Resource.Id.LayoutLoListBackArrow);
                LayoutLoListNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutLoListNextArrow);
                TxtAudioNarratorQue = FindViewById<TextView>(Resource.Id.TxtAudioNarratorQue);
                TxtLoListCurrentPgno = FindViewById<TextView>(Resource.Id.TxtLoListCurrentPgno);
                TextView txtCourseName = FindViewById<TextView>(Resource.Id.txtCourseName);
                ImageView backtutorial = FindViewById<ImageView>(Resource.Id.backtutorial);
                ImageView nexttutorial=FindViewById<ImageView>(Resource.Id.nexttutorial);

                txtCourseName.Text = Util.selectedCourseName;

                audioNaratorData = SQLClient.getInstance().GetAudioNaratorDetail(Convert.ToInt32(Util.selectedCourseID),Util.selectedMainScreenCount);
                                          
                // Removing an unattached handler does nothing; handlers are added in OnResume and
                // removed in OnPause, so each click fires once per tap.
                LayoutLoListNextArrow.Click -= LayoutLoListNextArrow_Click;
                LayoutLoListBackArrow.Click -= LayoutLoListBackArrow_Click;

                // When checkLanguage returns false the arrow images are mirrored; otherwise they
                // are reset to face normally.
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    backtutorial.RotationY = 180;
                    nexttutorial.RotationY = 180;
                }
                else
                {
                    backtutorial.RotationY = 0;
                    nexttutorial.RotationY = 0;
                }

                
            }
            catch (System.Exception) { }
          
        }

        private void LayoutLoListBackArrow_Click (object sender, System.EventArgs e)
		{
            OnBackPressed();
		}

        private void LayoutLoListNextArrow_Click (object sender, System.EventArgs e)
		{
            if (audioNaratorData != null)
            {
                try
                {
                    // The visit list update and SCORM call run on a new thread so the network call
                    // does not block the UI; the surrounding try only covers starting that thread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(delegate
                    {
                        Util.lstVisitSlideNumber.Add(audioNaratorData.currentIndex);
                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID),Convert.ToInt32(Util.selectedCourseID),
                                                        0, audioNaratorData.currentIndex);
                    })).Start();
                }catch{}

                // Example: with 10 entries in MainContentList, currentSlideNumber 9 opens slide
                // 10, while at 10 the check fails and course detail opens.
                if (audioNaratorData.currentSlideNumber + 1 <= Util.MainContentList.Count)
                {
                    // The shared counter is set before the push so the next screen's lookup reads
                    // the new slide.
                    Util.selectedMainScreenCount = audioNaratorData.currentSlideNumber + 1;

                    var mainCon = SQLClient.getInstance().nextMainContent(audioNaratorData.currentSlideNumber + 1,
                                                                          Convert.ToInt32(Util.selectedCourseID));
                    CommanAndroidClass.contentTablePush(this, mainCon.Type);
                }
                else
                {
                    CommanAndroidClass.PageCourseDetail(this);
                }
            }
            else
            {
                Toast.MakeText(this, Resource.String.DataError, ToastLength.Short).Show();
            }
		}

        /// <summary>
        /// One bottom-tab helper reused across resumes; SetData gives it the current audio file
        /// each time.
        /// </summary>
        QuickBottomTab ql = new QuickBottomTab();

        protected override void OnPause()
		{
            base.OnPause();
            Utility.StopSound();
            LayoutLoListNextArrow.Click -= LayoutLoListNextArrow_Click;
            LayoutLoListBackArrow.Click -= LayoutLoListBackArrow_Click;
		}

        public override void OnBackPressed()
		{
			base.OnBackPressed ();
          
                // Moves the shared slide counter back one so the earlier screen reads its own
                // slide again; SetData also reaches this path when the slide data is missing.
                Util.selectedMainScreenCount--;
                Finish();
                CommanAndroidClass.OnReversePage(this);
        }

		protected override void OnResume ()
		{
			base.OnResume ();
            ql.SoundChange();
            LayoutLoListNextArrow.Click += LayoutLoListNextArrow_Click;
            LayoutLoListBackArrow.Click += LayoutLoListBackArrow_Click;
            SetData ();
		}

        void SetData()
        {
            if (audioNaratorData != null)
            {
                // Shows the position as, for example, "3 / 10".
                TxtLoListCurrentPgno.Text = audioNaratorData.currentSlideNumber + " / " + Util.MainContentList.Count;
                // MainHeader is stored as HTML and shown here as plain text.
                TxtAudioNarratorQue.Text = Html.FromHtml(audioNaratorData.MainHeader).ToString();

                TutorialTab tutorialTab = new TutorialTab();
                // The tutorial overlay gets the same finish callback, so auto-play still works
                // when the overlay plays the audio.
                tutorialTab.SetTabTutorial(this, audioNaratorData.AudioFileName, "", onAudioNarrtorFinish);

                ql.SetUp(this, audioNaratorData.AudioFileName, null );

                // Narration is started here only when the tutorial overlay is not showing.
                if (!tutorialTab._tutorialTab)
                {
                    Utility.PlaySound(audioNaratorData.AudioFileName, onAudioNarrtorFinish);
                }
            }
            else
            {
                System.Console.Error.WriteLine("Audionarrator Class Data");
                Toast.MakeText(this, Resource.String.DataError, ToastLength.Short).Show();
                OnBackPressed();
            }
        }

        /// <summary>
        /// Called when the narration ends; with auto-play on it simulates a tap on the next arrow,
        /// which also records the visit.
        /// </summary>
        void onAudioNarrtorFinish()
        {
            if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
            {
                LayoutLoListNextArrow.CallOnClick();
            }
        }
}
}
