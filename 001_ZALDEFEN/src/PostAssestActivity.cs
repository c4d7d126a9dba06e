/*
 * Shows the post-assessment intro page of a course, plays its audio, and offers a button that
 * starts the post-assessment questions. The page record is loaded once in OnCreate. SetData fills
 * the texts and starts the audio, and it runs from both OnCreate and OnResume, so it repeats
 * whenever the screen returns to the front. OnResume also resets the question counter, clears
 * stored result details and attaches the three click handlers, which OnPause removes along with
 * stopping sound. All three handlers share one debounce timestamp, so a tap on any of them blocks
 * the others for Util.IntervelTime.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using ImageLoaderLibrary;
using Android.Content.Res;
using Android.Locations;
using Android.Support.V4.View;
using System.Timers;
using SlidingMenuSharp;
using Android;
using ZALDEFEN;
using UrlImageViewHelper;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PostAssestActivity : BaseActivity
    {
        /// <summary>
        /// Post-assessment page record for the selected course. It is null when none was found, in
        /// which case SetData leaves the page.
        /// </summary>
        PostAssessment postAssessmentData;
        TextView TxtPostAssesmetCurrentpgno, TxtTitlePostAssest, TxtDetailPostAsssest;
        LinearLayout LayoutPostAssesmetNextArrow, LayoutpostCrossBack;
        Button BtnFinalEvaluation;
        /// <summary>
        /// Shared by all three click handlers, so the debounce spans them together.
        /// </summary>
        long _LastClickTime;
        /// <summary>
        /// Bottom tab bar, set up with this page's audio in SetData.
        /// </summary>
        QuickBottomTab ql = new QuickBottomTab();
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.PostAssessment);
                CommanAndroidClass.OnOrientationCheck(this);
                if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
                }
                ImageView ImagePostAssesmetBackArrow = FindViewById<ImageView>(Resource.Id.ImagePostAssesmetBackArrow);
                BtnFinalEvaluation = FindViewById<Button>(Resource.Id.BtnFinalEvaluation);
                LayoutpostCrossBack = FindViewById<LinearLayout>(Resource.Id.LayoutpostCrossBack);
                LayoutPostAssesmetNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutPostAssesmetNextArrow);
                TxtPostAssesmetCurrentpgno = FindViewById<TextView>(Resource.Id.TxtPostAssesmetCurrentpgno);
                TxtTitlePostAssest = FindViewById<TextView>(Resource.Id.TxtTitlePostAssest);
                TxtDetailPostAsssest = FindViewById<TextView>(Resource.Id.TxtDetailPostAsssest);
                ImageView ImagePostAssesmetNextArrow = FindViewById<ImageView>(Resource.Id.ImagePostAssesmetNextArrow);
                FindViewById<TextView>(Resource.Id.TitlePostAssest).Text = Util.selectedCourseName;
                postAssessmentData = SQLClient.getInstance().GetPostAssessmentDetail(Convert.ToInt32(Util.selectedCourseID));
                SetData();
                // When Orientationflag returns false, the button gets a fixed size of 550 by 80
                // pixels with an 80 pixel top margin.
                if (!CommanAndroidClass.Orientationflag())
                {
                    LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(550, 80);
                    lp.TopMargin = 80;
                    BtnFinalEvaluation.LayoutParameters = lp;
                }
                // When checkLanguage returns false, both arrows are mirrored horizontally.
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    ImagePostAssesmetBackArrow.RotationY = 180;
                    ImagePostAssesmetNextArrow.RotationY = 180;
                }
                else
                {
                    ImagePostAssesmetBackArrow.RotationY = 0;
                    ImagePostAssesmetNextArrow.RotationY = 0;
                }
                BtnFinalEvaluation.Text = this.Resources.GetString(Resource.String.final_evaluation);
                // Removing handlers that are not attached has no effect; OnResume attaches them
                // after OnCreate.
                LayoutPostAssesmetNextArrow.Click -= LayoutPostAssesmetNextArrow_Click;
                BtnFinalEvaluation.Click -= BtnFinalEvaluation_Click;
                LayoutpostCrossBack.Click -= LayoutpostCrossBack_Click;
            }
            catch (Exception ex)
            {
            }
        }
        void LayoutpostCrossBack_Click(object sender, EventArgs e)
        {
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
                return;
            _LastClickTime = SystemClock.ElapsedRealtime();
            OnBackPressed();
        }
        void BtnFinalEvaluation_Click(object sender, EventArgs e)
        {
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
                return;
            _LastClickTime = SystemClock.ElapsedRealtime();
            // Stores the question list in Util, where the assessment screen reads it. If the
            // course has no post-assessment items, the tap does nothing.
            Util.GetAllSubContentList = SQLClient.getInstance().GetAllSubContentList(Convert.ToInt32(Util.selectedCourseID), "Post Assessment");
            if (Util.GetAllSubContentList.Count > 0)
            {
                // Starts at the first question and marks the run as the post assessment.
                // FinalScoreActivity uses that mark to choose the answers, the score settings and
                // where back returns.
                Util.selectedScreenCount = 0;
                Util.fromPostAssessment = true;
                StartActivity(typeof(CommanAssesmentClass));
                CommanAndroidClass.OnPageBack(this);
            }
        }
        void LayoutPostAssesmetNextArrow_Click(object sender, EventArgs e)
        {
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
                return;
            _LastClickTime = SystemClock.ElapsedRealtime();
            if (postAssessmentData != null)
            {
                try
                {
                    // The visit is recorded and progress is reported with score 0 on a separate
                    // thread. The catch only sees errors raised while starting the thread.
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        Util.lstVisitSlideNumber.Add(postAssessmentData.currentIndex);
                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, postAssessmentData.currentIndex);
                    })).Start();
                }
                catch (Exception ex)
                {
                    System.Console.Error.WriteLine("Post Assest Activity Next Click" + ex.Message);
                }
                // For example, on slide 5 of 5 main items, 6 exceeds the count, so the course
                // detail page opens instead.
                if (postAssessmentData.currentSlideNumber + 1 <= Util.MainContentList.Count)
                {
                    Util.selectedMainScreenCount = postAssessmentData.currentSlideNumber + 1;
                    MainContent mainContentData = SQLClient.getInstance().nextMainContent(postAssessmentData.currentSlideNumber + 1, Convert.ToInt32(Util.selectedCourseID));
                    CommanAndroidClass.contentTablePush(this, mainContentData.Type);
                }
                else
                {
                    CommanAndroidClass.PageCourseDetail(this);
                }
            }
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Lowers the shared main slide number by one, e.g. 5 becomes 4, to match the page
            // returned to.
            Util.selectedMainScreenCount -= 1;
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
        protected override void OnPause()
        {
            base.OnPause();
            Utility.StopSound();
            LayoutPostAssesmetNextArrow.Click -= LayoutPostAssesmetNextArrow_Click;
            BtnFinalEvaluation.Click -= BtnFinalEvaluation_Click;
            LayoutpostCrossBack.Click -= LayoutpostCrossBack_Click;
        }
        protected override void OnResume()
        {
            base.OnResume();
            // Resets the question counter to -1 each time this page returns to the front; the
            // final evaluation button sets it to 0 before starting.
            Util.selectedScreenCount = -1;
            ql.SoundChange();
            // Stored result details are cleared each time this page is shown.
            SQLClient.getInstance().DeleteCourseResultDetail();
            LayoutPostAssesmetNextArrow.Click += new EventHandler(LayoutPostAssesmetNextArrow_Click);
            BtnFinalEvaluation.Click += new EventHandler(BtnFinalEvaluation_Click);
            LayoutpostCrossBack.Click += new EventHandler(LayoutpostCrossBack_Click);
            // Refills the page and replays its audio on every return to the front.
            SetData();
        }
        void SetData()
        {
            if (postAssessmentData != null)
            {
                // Shows, for example, "5 / 12" for slide 5 of 12 main items.
                TxtPostAssesmetCurrentpgno.Text = postAssessmentData.currentSlideNumber + " / " + Util.MainContentList.Count;
                TxtTitlePostAssest.Text = postAssessmentData.MainHeader;
                TxtDetailPostAsssest.Text = postAssessmentData.SubTitle;
                TutorialTab tt = new TutorialTab();
                // TutorialTab is set up first; the audio is played directly only when its
                // _tutorialTab flag is false.
                tt.SetTabTutorial(this, postAssessmentData.AudioFileName, "", null);
                ql.SetUp(this, postAssessmentData.AudioFileName, null, null);
                if (!tt._tutorialTab)
                {
                    Utility.PlaySound(postAssessmentData.AudioFileName, null);
                }
            }
            else
            {
                // A null record shows a message and leaves through OnBackPressed, which also
                // lowers the shared slide number.
                Toast.MakeText(this, (Resource.String.unable_to_process_request), ToastLength.Short).Show();
                System.Console.Error.WriteLine("Post Assest Data Is Null");
                OnBackPressed();
            }
        }
        void onPostAssestFinish()
        {
            // With the AutoPlaySilds flag on, this fires the next arrow as if tapped. The move
            // only happens when the handler is attached and the debounce interval has passed.
            if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
            {
                LayoutPostAssesmetNextArrow.CallOnClick();
            }
        }
    }
}
