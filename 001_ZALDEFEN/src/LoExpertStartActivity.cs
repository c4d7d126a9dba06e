/*
 * Shows the portrait introduction slide of a learning unit: its title, transcript and a "current /
 * total" counter, loaded from the database by the selected course id and main screen count. Arrow
 * handlers are attached in OnResume and removed in OnPause, so taps act only while the screen is
 * in front. OnResume also fills the views and, unless the tutorial is shown, plays the intro
 * audio. When the audio ends with auto-play on, the next arrow is clicked in code to open
 * LoExpertActivity. Back steps the shared main screen count down by one.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;


namespace ZALDEFEN
{
    /// <summary>
    /// A class to show the structure of a lo expert
    /// </summary>.
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoExpertStartActivity : BaseActivity
    {

        #region PRIVATE PROPERTIES
        private LOExpert loExpertData;

        private TextView TxtLoExpertStartCurrentpgno;
        private TextView TxtLoExpertStartDescription;
        private TextView TxtLoExpertStartTitle;


        private LinearLayout LayoutLoExpertstartNextArrow;
        private LinearLayout LayoutLoExpertstartBackArrow;

        /// <summary>
        /// Time of the last accepted arrow tap in SystemClock.ElapsedRealtime milliseconds, used to
        /// ignore taps that come within Util.IntervelTime of it.
        /// </summary>
        private long _LastClickTime = 0;

        #endregion


        #region METHODS

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {

                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.LoExpertStart);
                CommanAndroidClass.OnOrientationCheck(this);
                // With auto-play on, the screen is kept awake so the slides can move on without
                // any touch.
                if (Util.GetCachedItemValue<Boolean>("AutoPlaySilds"))
                {
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);

                }
                TextView txtLoExpertCourseTitle = FindViewById<TextView>(Resource.Id.txtloexpertcoursetitle);
                TxtLoExpertStartCurrentpgno = FindViewById<TextView>(Resource.Id.txtcurrentpgno);
                TxtLoExpertStartDescription = FindViewById<TextView>(Resource.Id.txtdescription);
                TxtLoExpertStartTitle = FindViewById<TextView>(Resource.Id.txttitle);
                LayoutLoExpertstartNextArrow = FindViewById<LinearLayout>(Resource.Id.Layoutloexpertnextarrow);
                LayoutLoExpertstartBackArrow = FindViewById<LinearLayout>(Resource.Id.Layoutloexpertbackarrow);


                // The intro is looked up by the course id converted to int and by the current main
                // screen count; a null result is handled in SetData.
                loExpertData = SQLClient.getInstance().GetLOExpertDetail(Convert.ToInt32(Util.selectedCourseID),
                    Util.selectedMainScreenCount);

                txtLoExpertCourseTitle.Text = Util.selectedCourseName;
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    LayoutLoExpertstartBackArrow.RotationY = 180;
                    LayoutLoExpertstartNextArrow.RotationY = 180;
                }
                else
                {
                    LayoutLoExpertstartBackArrow.RotationY = 0;
                    LayoutLoExpertstartNextArrow.RotationY = 0;
                }

                // Handlers are attached only in OnResume, which pairs with their removal in
                // OnPause.
                LayoutLoExpertstartNextArrow.Click -= LayoutLoExpertstartNextArrow_Click;
                LayoutLoExpertstartBackArrow.Click -= LayoutLoExpertstartBackArrow_Click;

            }
            catch (Exception)
            {

                //do nothing
            }
        }

        /// <summary>
        /// To handle on buttom click
        /// </summary>
        void LayoutLoExpertstartBackArrow_Click(object sender, EventArgs e)
        {
            // Example: after an accepted tap at 1000 ms, any tap before 1000 plus IntervelTime
            // returns at once. The stored time moves only when a tap is accepted.
            if (SystemClock.ElapsedRealtime() - _LastClickTime < Util.IntervelTime) { return; }
            _LastClickTime = SystemClock.ElapsedRealtime();
            this.OnBackPressed();
        }
        /// <summary>
        /// To handle on buttom click
        /// </summary>
        private void LayoutLoExpertstartNextArrow_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - _LastClickTime < Util.IntervelTime) { return; }
            _LastClickTime = SystemClock.ElapsedRealtime();
            StartActivity(typeof(LoExpertActivity));
            CommanAndroidClass.OnPageBack(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops the narration so that audio does not keep playing once the screen is no longer
            // in front.
            Utility.StopSound();
            LayoutLoExpertstartNextArrow.Click -= LayoutLoExpertstartNextArrow_Click;
            LayoutLoExpertstartBackArrow.Click -= LayoutLoExpertstartBackArrow_Click;
        }


        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Lowers the same counter used for the database lookup, including when SetData backs
            // out because no data was found.
            Util.selectedMainScreenCount -= 1;
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
        /// <summary>
        /// Created once with the activity and reused on each resume to update and set up the audio
        /// controls.
        /// </summary>
        QuickBottomTab ql = new QuickBottomTab();
        protected override void OnResume()
        {
            base.OnResume();
            ql.SoundChange();
            LayoutLoExpertstartNextArrow.Click += LayoutLoExpertstartNextArrow_Click;
            LayoutLoExpertstartBackArrow.Click += LayoutLoExpertstartBackArrow_Click;
            SetData();

        }
        private void SetData()
        {
            if (loExpertData != null)
            {
                // Example: slide 3 with 10 entries in Util.MainContentList shows "3 / 10".
                TxtLoExpertStartCurrentpgno.Text = loExpertData.currentSlideNumber.ToString() + " / " + Util.MainContentList.Count.ToString();
                TxtLoExpertStartDescription.Text = loExpertData.PointsIntroTranscript;
                TxtLoExpertStartTitle.Text = loExpertData.PointsIntroTitle;
                TutorialTab tabToturial = new TutorialTab();
                tabToturial.SetTabTutorial(this, loExpertData.PointsIntroAudioPath);
                ql.SetUp(this, loExpertData.PointsIntroAudioPath);
                // When no tutorial is shown, the intro audio plays at once with
                // onLoExpertStartFinish as its completion callback.
                if (!tabToturial._tutorialTab)
                {
                    Utility.PlaySound(loExpertData.PointsIntroAudioPath, delegate { onLoExpertStartFinish(); });
                }
            }
            else
            {
                // With no data, the user gets a short toast and an error line is logged, then the
                // screen leaves through the normal back path.
                Toast.MakeText(this, Resource.String.str_no_data, ToastLength.Short).Show();
                System.Console.Error.WriteLine("LO_Expert Start Data Is Null");
                OnBackPressed();
            }
        }


        private void onLoExpertStartFinish()
        {
            if (Util.GetCachedItemValue<Boolean>("AutoPlaySilds"))
            {
                // CallOnClick runs the next-arrow handler, so the double-tap guard also applies to
                // the automatic advance.
                LayoutLoExpertstartNextArrow.CallOnClick();
            }
        }

        #endregion
    }
}
