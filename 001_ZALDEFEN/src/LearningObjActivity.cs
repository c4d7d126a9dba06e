/*
 * Shows one learning-objective slide and plays its audio. OnCreate loads the LOList for the
 * current course and screen index, then builds one row per bullet point: a video icon that opens
 * GenericVideoActivity when the bullet has a video, or a plain bullet icon otherwise. OnResume
 * attaches the click handlers that OnPause removes, then calls SetData. SetData hands
 * startObjective to the bottom tab as its sound callback. startObjective then plays each bullet's
 * audio in turn. After the last bullet, if AutoPlaySilds is cached, the next arrow is clicked in
 * code; that records the visit, reports SCORM progress and opens the next content screen or the
 * course detail page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Java.Lang;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Orientation = Android.Widget.Orientation;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class LearningObjActivity : BaseActivity
    {

        private TextView TxtSlidingPageno, TxtLearningObjQue;
        private LOList loListdata;
        /// <summary>
        /// SystemClock.ElapsedRealtime of the last accepted next-arrow tap. A tap arriving within
        /// Util.IntervelTime of it is dropped.
        /// </summary>
        long _LastClickTime;
        QuickBottomTab ql = new QuickBottomTab();
        LinearLayout LayoutLearningObjBack, LayoutLearningObjNextArrow;
        ImageView PreviousArrow;

        List<BulletPoint> bulletPoints;
        /// <summary>
        /// Index of the next bullet whose audio startObjective will play. It is never reset, so
        /// once every bullet has played, a later resume goes straight to onLearingiobjFinish.
        /// </summary>
        int objectiveCount = 0;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.learningobjective);
                CommanAndroidClass.OnOrientationCheck(this);
                // The screen is kept awake only while auto-play is on, so auto-advancing slides
                // are not interrupted by the display sleeping.
                if (ZALDEFEN.Core.Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                }
                // Looked up by course ID and the shared screen index. The result may be null,
                // which OnCreate, SetData and the next-arrow handler each check.
                loListdata = SQLClient.getInstance().GetLOListDetail(Convert.ToInt32(Util.selectedCourseID), Util.selectedMainScreenCount);
                LayoutLearningObjBack = this.FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjBack);
                LayoutLearningObjNextArrow = this.FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjNextArrow);
                PreviousArrow = this.FindViewById<ImageView>(Resource.Id.PreviousArrow);
                ImageView imgslidingright = this.FindViewById<ImageView>(Resource.Id.imgslidingright);
                LinearLayout mainLinear = this.FindViewById<LinearLayout>(Resource.Id.ViewFlipperLearningObjMain);
                TxtSlidingPageno = this.FindViewById<TextView>(Resource.Id.TxtSlidingPageno);
                TextView txtslidebarheader = this.FindViewById<TextView>(Resource.Id.txtslidebarheader1); txtslidebarheader.Text = Util.selectedCourseName;
                // Handlers are detached here and attached in OnResume, so a handler is never
                // subscribed twice to the same view.
                LayoutLearningObjBack.Click -= LayoutLearningObjBack_Click; LayoutLearningObjNextArrow.Click -= LayoutLearningObjNextArrow_Click;
                PreviousArrow.Click -= PreviousArrow_Click;
                // When checkLanguage returns false, both arrows are mirrored with RotationY 180;
                // otherwise they are drawn unrotated.
                if (!CommanAndroidClass.checkLanguage(this)){
                    PreviousArrow.RotationY = 180;
                    imgslidingright.RotationY = 180;
                }
                else{
                    PreviousArrow.RotationY = 0;
                    imgslidingright.RotationY = 0;
                }

                LinearLayout.LayoutParams llp;
                // Bullet icon size is 100 by 100 pixels with 10-pixel side margins. llp1 sizes the
                // label, and llp2 is one params object shared by every row.
                llp = new LinearLayout.LayoutParams(100, 100);
                llp.SetMargins(10, 0, 10, 0);
                LinearLayout.LayoutParams llp1;
                llp1 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                LinearLayout.LayoutParams llp2;
                llp2 = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                View view = LayoutInflater.Inflate(Resource.Layout.learningobjectivetop, null);
                TxtLearningObjQue = view.FindViewById<TextView>(Resource.Id.TxtlearningObjHeading);
                var linearlayouut = view.FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjMain);

                
                if (loListdata != null)
                {
                    // Example: currentSlideNumber 3 with 10 entries in MainContentList gives "3 /
                    // 10".
                    TxtSlidingPageno.Text = loListdata.currentSlideNumber + " / " + ZALDEFEN.Core.Util.MainContentList.Count;
                    // Html.FromHtml followed by ToString keeps only the text, so markup in
                    // MainHeader is not shown.
                    TxtLearningObjQue.Text = Html.FromHtml(loListdata.MainHeader).ToString();
                    (llp2).SetMargins(0, 15, 0, 15);
                    llp1.Gravity = GravityFlags.CenterVertical;
                    // bulletPoints stays null when loListdata is null, so startObjective must only
                    // run on the non-null branch, which SetData ensures.
                    bulletPoints = SQLClient.getInstance().GetAllBulletPointList(loListdata.LOListId);
                    // An empty bullet list adds no rows, leaving only the heading.
                    for (int i = 0; i < bulletPoints.Count; i++)
                    {
                        LinearLayout linear = new LinearLayout(this);
                        linear.LayoutParameters = llp2; linear.Orientation = Orientation.Horizontal;
                        linear.TextAlignment = TextAlignment.Center; llp2.Gravity = GravityFlags.Top | GravityFlags.Right;
                        ImageView image = new ImageView(this);
                        BulletPointVideo bvideo = SQLClient.getInstance().GetBulletPointVideo(bulletPoints[i].BulletPointId);
                        if (bvideo != null)
                        {
                            image.SetImageResource(Resource.Drawable.VideoIcon);
                            // bvideo is declared inside the loop, so each icon's handler opens its
                            // own bullet's video URL.
                            image.Click += (sender, e) => {
                                Intent intentGenericVideo = new Intent(this, (typeof(GenericVideoActivity)));
                                intentGenericVideo.PutExtra(GenericVideoActivity.VideoURL, bvideo.VideoURL);
                                this.StartActivity(intentGenericVideo);
                            };
                        }
                        else
                        {
                            image.SetImageResource(Resource.Drawable.objective_Bullet);
                        }
                        image.LayoutParameters = llp;
                        image.SetScaleType(ImageView.ScaleType.FitXy);
                        TextView txtView = new TextView(this);
                        txtView.SetTextColor(base.Resources.GetColor(Resource.Color.middlegreytext));
                        txtView.LayoutParameters = llp1;
                        txtView.Text = bulletPoints.ElementAt(i).label;
                        linear.AddView(image);
                        linear.AddView(txtView);
                        linearlayouut.AddView(linear);
                    }
                    // The inflated header and rows are attached to the screen only when data was
                    // found.
                    mainLinear.AddView(view);
                }
            }
            catch (System.Exception e) { }
        }

        /// <summary>
        /// Routes through OnBackPressed, so the shared screen index is decremented as well.
        /// </summary>
        void PreviousArrow_Click(object sender, EventArgs e) { OnBackPressed(); }

        void LayoutLearningObjNextArrow_Click(object sender, EventArgs e)
        {
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
            {
                return;
            }
            _LastClickTime = SystemClock.ElapsedRealtime();
            if (loListdata != null)
            {
                try
                {
                    // The visit record and SCORM update run on a separate thread. Navigation below
                    // does not wait for them.
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        Util.lstVisitSlideNumber.Add(loListdata.currentIndex);

                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, loListdata.currentIndex);
                    })).Start();
                }

                catch (System.Exception e2) { }
                // Example: slide 4 of 5 sets the index to 5 and pushes the activity for that
                // content's Type. Slide 5 of 5 opens the course detail page instead.
                if ((loListdata.currentSlideNumber + 1) <= ZALDEFEN.Core.Util.MainContentList.Count)
                {
                    Util.selectedMainScreenCount = loListdata.currentSlideNumber + 1;
                    MainContent mc = SQLClient.getInstance().nextMainContent(Util.selectedMainScreenCount, Convert.ToInt32(Util.selectedCourseID));
                    CommanAndroidClass.contentTablePush(this, mc.Type);
                }
                else CommanAndroidClass.PageCourseDetail(this);
            }
            else Toast.MakeText(this, Resource.String.NoData, ToastLength.Short).Show();
        }

        void LayoutLearningObjBack_Click(object sender, EventArgs e)
        {
            // The shared index is stepped back before finishing, as OnBackPressed also does.
            // Unlike OnBackPressed, this path does not call base.OnBackPressed.
            Util.selectedMainScreenCount--;
            this.Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Stops any bullet or header audio and detaches the handlers, so clicks are handled
            // only while the activity is resumed.
            Utility.StopSound();; LayoutLearningObjBack.Click -= LayoutLearningObjBack_Click;
            LayoutLearningObjNextArrow.Click -= LayoutLearningObjNextArrow_Click;
            PreviousArrow.Click -= PreviousArrow_Click;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Util.selectedMainScreenCount--;
            this.Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        protected override void OnResume()
        {
            base.OnResume(); ql.SoundChange();

            LayoutLearningObjBack.Click += LayoutLearningObjBack_Click;
            LayoutLearningObjNextArrow.Click += LayoutLearningObjNextArrow_Click;
            PreviousArrow.Click += PreviousArrow_Click;
            // SetData runs on every resume, so the audio sequence is set up again each time the
            // screen returns.
            SetData();
        }

        void SetData()
        {
            if (loListdata != null)
            {
                TutorialTab _tutorialTab = new TutorialTab();
                _tutorialTab.SetTabTutorial(this, loListdata.AudioFileName, "", null);
                ql.SetUp(this, loListdata.AudioFileName, null, null);
                // Bullet audio chains after the header audio only when the tutorial tab is not
                // showing.
                if (!_tutorialTab._tutorialTab)
                {
                    ql.SetSoundFileName(loListdata.AudioFileName, () =>
                    {
                        startObjective();
                    });
                }
            }
            else
            {
                Toast.MakeText(this, Resource.String.NoData, ToastLength.Short).Show();
                // With no data, the screen shows a toast and leaves immediately through the same
                // back path as the arrow.
                OnBackPressed();
            }
        }

        /// <summary>
        /// Recursion runs through playback callbacks. Example: with 3 bullets it plays 0, 1 and 2,
        /// then objectiveCount reaches 3 and onLearingiobjFinish runs.
        /// </summary>
        void startObjective()
        {

            if (objectiveCount < bulletPoints.Count)
            {
                Utility.PlaySound(bulletPoints[objectiveCount].AudioFileName, () =>
                {
                    objectiveCount++;
                    startObjective();
                });
            }
            else
            {
                onLearingiobjFinish();
            }
        }

        void onLearingiobjFinish()
        {
            if (ZALDEFEN.Core.Util.GetCachedItemValue<bool>("AutoPlaySilds"))
            {
               // CallOnClick goes through the next-arrow handler, including its tap debounce.
               LayoutLearningObjNextArrow.CallOnClick();
            }
        }
    }

}
