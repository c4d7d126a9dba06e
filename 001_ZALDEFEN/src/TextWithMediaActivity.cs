/*
 * Shows one text-and-image slide of a course, then moves on to the next slide or back to course
 * details. The slide is loaded once from SQLClient using the course and slide counters in Util,
 * and this activity advances or decrements those counters as the user moves. OnResume plays the
 * slide's audio. When the audio ends and the cached AutoPlaySilds flag is set, the next-arrow
 * handler runs on its own. Moving forward also records the visited slide and sends a progress
 * update from a background thread.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Android.Graphics.Drawables;
using UniversalImageLoader.Core;
using Android.Graphics;
using System.Threading;



namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class TextWithMediaActivity : BaseActivity
    {
        #region ini
        TextView TxtSlidingPageno,TxtTextMediaQue;
        /// <summary>
        /// Time in milliseconds of the last accepted arrow click, used to ignore repeated taps.
        /// </summary>
        long _LastClickTime = 0;
        LinearLayout LayoutTextMediaBack;
        LinearLayout LayoutTextMediaNextArrow;
        ImageView PreviousArrow;
		QuickBottomTab ql = new QuickBottomTab ();
        TextWithMedia _TextWithMedia;
        /// <summary>
        /// Loads the slide for Util.selectedCourseID and Util.selectedMainScreenCount on the first
        /// call and returns the same object afterwards. Later changes to those counters therefore
        /// do not affect this activity.
        /// </summary>
        TextWithMedia GetTextWithMedia()
        {
			if (_TextWithMedia == null) {
				_TextWithMedia = SQLClient.getInstance().GetTextWithMediaDetail(System.Convert.ToInt32(Util.selectedCourseID), Util.selectedMainScreenCount);
			}
			return _TextWithMedia;
        }

        #endregion
        #region OnCreateView
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.TextwithMedia);
                CommanAndroidClass.OnOrientationCheck(this);
                // With auto-play on, the screen is kept awake because slides may advance without
                // any touch.
                if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                {
                    Window.AddFlags(Android.Views.WindowManagerFlags.KeepScreenOn);
                }
                LayoutTextMediaBack = FindViewById<LinearLayout>(Resource.Id.LayoutTextMediaBack);
                LayoutTextMediaNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutTextMediaForword);
                PreviousArrow = FindViewById<ImageView>(Resource.Id.ImgTextMediaBack);
                ImageView NextArrow = FindViewById<ImageView>(Resource.Id.ImgTextMediaForword);
                TxtSlidingPageno = FindViewById<TextView>(Resource.Id.TxtTextMediaBackLesson);
                TextView LessonHeader = FindViewById<TextView>(Resource.Id.TxtTextMediaCourseName);
                LessonHeader.Text = Util.selectedCourseName;
                if (GetTextWithMedia() != null)
                {
                    // Shown as the current slide number over the total in Util.MainContentList,
                    // for example 3 / 12.
                    TxtSlidingPageno.Text = GetTextWithMedia().currentSlideNumber + " / " + Util.MainContentList.Count;
                }
                LayoutTextMediaNextArrow.Click += LayoutNextArrow_Click;
                LayoutTextMediaBack.Click += LayoutBack_Click;
                TextView TxtTextMediaCaption = FindViewById<TextView>(Resource.Id.TxtTextMediaCaption);
                TextView TxtTextMediaHeader = FindViewById<TextView>(Resource.Id.TxtTextMediaMsg);
                LinearLayout LayoutTextMediaMedia = FindViewById<LinearLayout>(Resource.Id.LayoutTextMediaMedia);
                ImageView ImgTextMedia = FindViewById<ImageView>(Resource.Id.ImgTextMedia);
                // When checkLanguage returns false, the arrows are mirrored and the caption is
                // laid out right-to-left and right-aligned; otherwise it is left-to-right and
                // left-aligned.
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    PreviousArrow.RotationY = 180;
                    NextArrow.RotationY = 180;
                    TxtTextMediaCaption.TextDirection = TextDirection.Rtl;
                    TxtTextMediaCaption.Gravity = GravityFlags.Right;
                }
                else
                {
                    PreviousArrow.RotationY = 0;
                    NextArrow.RotationY = 0;
                    TxtTextMediaCaption.TextDirection = TextDirection.Ltr;
                    TxtTextMediaCaption.Gravity = GravityFlags.Left;
                }
                LinearLayout.LayoutParams  LayoutParams = new LinearLayout.LayoutParams (ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                LayoutParams.SetMargins (0, 15, 0, 0);

                View control = LayoutInflater.Inflate(Resource.Layout.CircleMThumbImageControl, null);
                TxtTextMediaQue = control.FindViewById<TextView>(Resource.Id.TxtCircleText);
                control.FindViewById<LinearLayout>(Resource.Id.ImgCircleMThumbMoreInfo);
                ImgTextMedia.SetScaleType(ImageView.ScaleType.CenterCrop);
                TxtTextMediaHeader.Text = GetTextWithMedia().MainHeader;
                // The description is HTML; it is parsed and flattened to plain text, so markup
                // formatting is not kept.
                TxtTextMediaCaption.Text = Android.Text.Html.FromHtml(GetTextWithMedia().Description).ToString();
                ImgTextMedia.SetImageDrawable(Utility.GetCourseDrawable(GetTextWithMedia().ImageFileName, this, ""));
                ql.SetUp (this, "", null, null);
            }
			catch(Exception) {
			}
        }


        /// <summary>
        /// Callback for when the audio finishes; it advances only when auto-play is enabled.
        /// Passing null sender and args works because the handler does not use them.
        /// </summary>
        void onTextWithMediaFinish()
        { 
            if (Util.GetCachedItemValue<bool>("AutoPlaySilds"))
            {
                LayoutNextArrow_Click(null, null);
            }
        }
        protected override void OnPause()
        {
            base.OnPause();            
            // Stopping the sound here keeps audio from playing after the slide leaves the screen.
            Utility.StopSound();
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Going back steps the shared slide counter down by one, so the previous screen's
            // counter matches its slide.
            Util.selectedMainScreenCount--;
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
		protected override void OnResume ()
		{
			base.OnResume ();
			ql.SoundChange();
			TextWithMedia ob = GetTextWithMedia();
			// The audio is started again on every resume whenever the slide has an audio file
			// name.
			if (ob != null && !string.IsNullOrEmpty(ob.AudioFileName)) {
				Utility.PlaySound(ob.AudioFileName, () =>
					{
						onTextWithMediaFinish();
					});
			}
		}

		private void LayoutBack_Click(object sender, EventArgs e)
		{
			// Clicks within Util.IntervelTime milliseconds of the last accepted one are dropped.
			// With a value of 1000, for example, a click at 5000 ms is accepted and one at 5600 ms
			// is ignored.
			if ((SystemClock.ElapsedRealtime () - _LastClickTime) < Util.IntervelTime) 
				return;
			
			_LastClickTime = SystemClock.ElapsedRealtime ();
			OnBackPressed ();
		}
		private void LayoutNextArrow_Click(object sender, EventArgs e)
		{
           
			if ((SystemClock.ElapsedRealtime () - _LastClickTime) < Util.IntervelTime) 
				return;

			_LastClickTime = SystemClock.ElapsedRealtime ();
            if (GetTextWithMedia() != null) { 
			try
			{
                    // The visit record and progress update run on a new thread so the call does
                    // not block the UI. The try only covers starting that thread.
                    new System.Threading.Thread(delegate () {
                        // this is back ground thread
                        Util.lstVisitSlideNumber.Add(GetTextWithMedia().currentIndex);
                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, GetTextWithMedia().currentIndex);
                    }).Start();
			}
			catch(Exception ed)
			{
					Console.Error.WriteLine ("Activity Next Click"+ed.Message);
			}
            // If another slide exists, the counter advances and the next content's type decides
            // which screen opens. For example, slide 4 of 5 opens slide 5, while slide 5 of 5 goes
            // to course details.
            if (GetTextWithMedia().currentSlideNumber + 1 <= Util.MainContentList.Count)
            {
                Util.selectedMainScreenCount++;
                MainContent cSlides = SQLClient.getInstance().nextMainContent(GetTextWithMedia().currentSlideNumber + 1, Convert.ToInt32(Util.selectedCourseID));
                CommanAndroidClass.contentTablePush(this, cSlides.Type);
            }
            else
            {
                CommanAndroidClass.PageCourseDetail(this);               
            }
            }
        }
        #endregion
    }
}
