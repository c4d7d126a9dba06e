/*
 * Plays the video for the current course slide and moves the learner to the next or previous
 * slide. OnCreate finds the slide's animation record from the shared course and slide counters in
 * Util, fills the header and calls OnVideoPlay, which builds the file URI and starts playback. The
 * back and next arrows are wired only between OnResume and OnPause and share one debounce
 * timestamp. When the video ends with auto-play cached as true, the next arrow is clicked from
 * code. That click records the visit, reports progress and opens the next content screen or the
 * course detail page.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Net;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
    [Activity(ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize)]
    public class FullAnimationActivitiy : BaseActivity
    {
        VideoView videovwFullAnimation;

        FullAnimation animationData;

        RelativeLayout LayoutMainHeader;

        LinearLayout LayoutNextArrow;

        LinearLayout LayoutBack;

        /// <summary>
        /// Time of the last accepted arrow tap, in SystemClock.ElapsedRealtime milliseconds. Both
        /// arrows share it, so a second tap on either arrow within Util.IntervelTime is dropped.
        /// </summary>
        long _LastClickTime;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);

                SetContentView(Resource.Layout.activity_full_animation);

                Utility.StopSound();

                // With auto-play on, the screen is kept awake so playback can run from slide to
                // slide without the device going to sleep.
                if (Util.GetCachedItemValue<bool>("AutoPlaySilds") == true)
                {
                    this.Window.AddFlags(WindowManagerFlags.KeepScreenOn);
                }

                // The course-level record is only a fallback. It is replaced by the first record
                // for the current slide number whenever that lookup returns any rows.
                animationData = SQLClient.getInstance().GetFullAnimationDetail(Convert.ToInt32(Util.selectedCourseID));

                var allAnimation = SQLClient.getInstance().GetFullAnimationDetail(Convert.ToInt32(Util.selectedCourseID), Util.selectedMainScreenCount);

                if (allAnimation != null && allAnimation.Count > 0)
                {
                    animationData = allAnimation[0];
                }

                TextView tvTitle = FindViewById<TextView>(Resource.Id.tvFullAnimationCourse);

                TextView tvSlideCount = FindViewById<TextView>(Resource.Id.tvFullAnimationSlideCount);

                LayoutBack = FindViewById<LinearLayout>(Resource.Id.linearLayoutFullAnimationBack);
                LayoutNextArrow = FindViewById<LinearLayout>(Resource.Id.linearLayoutFullAnimationnext);

                videovwFullAnimation = FindViewById<VideoView>(Resource.Id.videovwFullAnimation);

                ImageView ImgBack = FindViewById<ImageView>(Resource.Id.imgFullAnimationBack);
                ImageView ImgNext = FindViewById<ImageView>(Resource.Id.imgFullAnimationnext);

                LayoutMainHeader = FindViewById<RelativeLayout>(Resource.Id.layoutMainHeader);

                // Must run after LayoutMainHeader is assigned, because it toggles that view.
                Checkorientation();

                if (!CommanAndroidClass.checkLanguage(this))
                {
                    ImgBack.RotationY = 180;
                    ImgNext.RotationY = 180;
                }
                else
                {
                    ImgBack.RotationY = 0;
                    ImgNext.RotationY = 0;
                }

                tvTitle.Text = Util.selectedCourseName;

                if (animationData != null)
                {
                    // Shows the position as current over total; for example, slide 3 of 10 main
                    // contents reads "3 / 10".
                    tvSlideCount.Text = Util.selectedMainScreenCount + " / " + Util.MainContentList.Count;
                }

                OnVideoPlay();

                // Handlers are attached in OnResume and detached in OnPause, so the arrows respond
                // only while the activity is in the foreground. Removing them here clears any
                // earlier subscription before OnResume adds them.
                LayoutNextArrow.Click -= LayoutNextArrow_Click;
                LayoutBack.Click -= LayoutBack_Click;
            }
            catch (Exception)
            {
            }
        }

        void LayoutBack_Click(object sender, EventArgs e)
        {
            // Debounce example: with IntervelTime 1000 and an accepted tap at 5000, a tap at 5600
            // is ignored because 600 < 1000.
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
            {
                return;
            }

            _LastClickTime = SystemClock.ElapsedRealtime();

            OnBackPressed();
        }

        void LayoutNextArrow_Click(object sender, EventArgs e)
        {

            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
            {
                return;
            }

            _LastClickTime = SystemClock.ElapsedRealtime();


            if (animationData != null)
            {
                try
                {
                    // The visited slide is recorded and progress is sent on a background thread,
                    // so the UI does not wait for the server. The surrounding catch covers only
                    // creating and starting the thread, not failures inside it.
                    var _Thread = new Thread(() =>
                    {
                        Util.lstVisitSlideNumber.Add(animationData.currentIndex);
                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, animationData.currentIndex);

                    });
                    _Thread.Start();
                }
                catch
                {
                }

                // Advances while slides remain. With currentSlideNumber 9 and 10 main contents, 10
                // <= 10, so the counter moves on and the next content opens by its Type. At slide
                // 10 the check fails (11 > 10) and the course detail page opens instead.
                if (animationData.currentSlideNumber + 1 <= Util.MainContentList.Count)
                {
                    Util.selectedMainScreenCount = Util.selectedMainScreenCount + 1;

                    var mainContent = SQLClient.getInstance().nextMainContent(Util.selectedMainScreenCount, Convert.ToInt32(Util.selectedCourseID));

                    CommanAndroidClass.contentTablePush(this, mainContent.Type);
                }
                else
                {
                    CommanAndroidClass.PageCourseDetail(this);
                }
            }
        }

        private void Checkorientation()
        {
            var currentOrientation = this.Resources.Configuration.Orientation;

            switch (currentOrientation)
            {
                case Android.Content.Res.Orientation.Portrait:
                    {
                        LayoutMainHeader.Visibility = ViewStates.Visible;
                        this.Window.ClearFlags(Android.Views.WindowManagerFlags.Fullscreen);
                    }
                    break;
                case Android.Content.Res.Orientation.Landscape:
                    {
                        LayoutMainHeader.Visibility = ViewStates.Gone;
                        this.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
                    }
                    break;
            }
        }

        /// <summary>
        /// Besides starting playback, this stores the course's image and audio folders in
        /// Util.imagePath and Util.audioPath.
        /// </summary>
        public void OnVideoPlay()
        {
            if (animationData != null)
            {
                var course = SQLClient.getInstance().GetCourse(Util.selectedCourseID);
                Util.imagePath = course.ImagesPath;
                Util.audioPath = course.AudiosPath;

                var BaseFolderpath = course.VideoPath;
                // The path is the course video folder plus the file name, with ".mp4" appended
                // when absent and spaces encoded. For example, folder "/v/" and name "part one"
                // give "/v/part%20one.mp4".
                var filePath = BaseFolderpath + animationData.FileName;

                if (!filePath.Contains(".mp4"))
                {
                    filePath = BaseFolderpath + animationData.FileName + ".mp4";
                }

                var uri = Android.Net.Uri.Parse(filePath.Replace(" " , "%20"));


                MediaController mController = new MediaController(this);
                videovwFullAnimation.SetVideoURI(uri);
                videovwFullAnimation.RequestFocus();
                videovwFullAnimation.Start();

                // When playback ends, control passes to onFullAnimationVideoFinish, which advances
                // only when auto-play is enabled.
                videovwFullAnimation.Completion += (sender, e) =>
                    {
                        onFullAnimationVideoFinish();
                    };
            }
            else
            {
                // With no animation record the screen closes at once, and going through
                // OnBackPressed also lowers the shared slide counter.
                Toast.MakeText(this, Resource.String.Toast_VideoNotFound, ToastLength.Short).Show();
                OnBackPressed();
            }

        }

        /// <summary>
        /// Lowers Util.selectedMainScreenCount by one, undoing the increment the next arrow makes
        /// before it opens the following screen.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Util.selectedMainScreenCount = Util.selectedMainScreenCount - 1;
            this.Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        public override void OnConfigurationChanged(Android.Content.Res.Configuration newConfig)
        {
            if (newConfig.Orientation == Android.Content.Res.Orientation.Landscape)
            {
                LayoutMainHeader.Visibility = ViewStates.Gone;
                this.Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);
            }
            else
            {
                LayoutMainHeader.Visibility = ViewStates.Visible;
                this.Window.ClearFlags(Android.Views.WindowManagerFlags.Fullscreen);
            }

            base.OnConfigurationChanged(newConfig);
        }

        protected override void OnPause()
        {
            base.OnPause();
            LayoutNextArrow.Click -= LayoutNextArrow_Click;
            LayoutBack.Click -= LayoutBack_Click;
        }

        protected override void OnResume()
        {
            base.OnResume();
            Utility.StopSound();
            LayoutNextArrow.Click += LayoutNextArrow_Click;
            LayoutBack.Click += LayoutBack_Click;
        }

        /// <summary>
        /// CallOnClick goes through LayoutNextArrow_Click, so the same debounce and end-of-course
        /// check apply. While the activity is paused that handler is detached.
        /// </summary>
        void onFullAnimationVideoFinish()
        {
            if (Util.GetCachedItemValue<bool>("AutoPlaySilds") == true)
            {
                LayoutNextArrow.CallOnClick();
            }
        }
    }
}
