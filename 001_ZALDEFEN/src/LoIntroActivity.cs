/*
 * Shows one course slide of expert-intro content: a list of image, title and description items
 * plus an intro audio track. It uses the same static course position as the other slide screens.
 * OnCreate loads the data and views once. OnResume attaches the arrow handlers, refreshes the
 * sound bar and runs SetData, which rebuilds the list and starts the audio. OnPause stops sound
 * and detaches the handlers. When autoplay is on and the tutorial flag is false, the end of the
 * audio presses the next arrow. That records the visit, reports progress on a background thread
 * and opens the next slide or the course detail.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using Android.Content;
using Android.Media;
using System.Threading;
using ZALDEFEN.Core;
using Android.InputMethodServices;
using Android.Util;

namespace ZALDEFEN
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
		public class LoIntroActivity : BaseActivity
	{
		/// <summary>
		/// Created with the activity. SetData configures it, and OnResume calls SoundChange on it.
		/// </summary>
		QuickBottomTab ql = new QuickBottomTab();
		ExpertsIntro expertsIntroData;
		ListView ListLoIntro;
		TextView TxtLoIntroCurrentpgno;

		//LinearLayout - back
		LinearLayout LayoutLoIntroBack;
		//LinearLayout - Next arrow
		LinearLayout LayoutLoIntroNextArrow;
		/// <summary>
		/// Shared by both arrow handlers, so a click on either one blocks the other for the
		/// debounce interval.
		/// </summary>
		long _LastClickTime;

		protected override void OnCreate(Bundle savedInstanceState)
		{
						base.OnCreate(savedInstanceState);
			try{
				RequestWindowFeature(WindowFeatures.NoTitle);
				SetContentView(Resource.Layout.LoironScreen);
				CommanAndroidClass.OnOrientationCheck (this);
				if (Core.Util.GetCachedItemValue<bool>("AutoPlaySilds")) {
					Window.AddFlags (WindowManagerFlags.KeepScreenOn);
				}
				// Loaded once here. SetData reuses this object on every resume.
				this.expertsIntroData = SQLClient.getInstance().GetAllExpertsIntroDetail(Convert.ToInt32(Core.Util.selectedCourseID), Core.Util.selectedMainScreenCount);

				LayoutLoIntroBack = FindViewById<LinearLayout>(Resource.Id.LayoutLoIntroBack);
				LayoutLoIntroNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutLoIntroNextArrow);
				var btnLoIntroNextArrow = FindViewById<ImageView>(Resource.Id.btnLoIntroNextArrow);
				var btnLoIntroBack = FindViewById<ImageView>(Resource.Id.btnLoIntroBack);
				ListLoIntro = FindViewById<ListView>(Resource.Id.ListLoIntro);

				TxtLoIntroCurrentpgno = FindViewById<TextView>(Resource.Id.TxtLoIntroCurrentpgno);
				var TxtLoIntroTitle = FindViewById<TextView>(Resource.Id.TxtLoIntroTitle);

				TxtLoIntroTitle.Text = ZALDEFEN.Core.Util.selectedCourseName;
				//Code for LOiron Outer Screen

				if (CommanAndroidClass.checkLanguage(this) == false)
				{
					// Mirrors the arrows by flipping them around the vertical axis when
					// checkLanguage returns false.
					btnLoIntroBack.RotationY = 180;
					btnLoIntroNextArrow.RotationY = 180;
				}
				else
				{
					btnLoIntroBack.RotationY = 0;
					btnLoIntroNextArrow.RotationY = 0;
				}

				//Events for LOiron Outer Screen

				if (LayoutLoIntroNextArrow != null)
					LayoutLoIntroNextArrow.Click -= LayoutLoIntroNextArrow_Click;

				// Detaching handlers that were never attached does nothing. OnResume attaches
				// them.
				if (LayoutLoIntroBack != null)
					LayoutLoIntroBack.Click -= LayoutLoIntroBack_Click;
			}catch(Exception e){
			
			}

		}


		private void LayoutLoIntroBack_Click(object sender, EventArgs e)
		{
			// Debounce. A click arriving within IntervelTime of the last accepted click is
			// dropped.
			if ((SystemClock.ElapsedRealtime()) - _LastClickTime < Core.Util.IntervelTime)
			{
				return;
			}

			_LastClickTime = SystemClock.ElapsedRealtime();
			OnBackPressed();
		}
		private void LayoutLoIntroNextArrow_Click(object sender, EventArgs e)
		{
			if ((SystemClock.ElapsedRealtime()) - _LastClickTime < Core.Util.IntervelTime)
			{
				return;
			}

			_LastClickTime = SystemClock.ElapsedRealtime();
			if (this.expertsIntroData != null)
			{




				// Only the thread start is guarded. Errors inside the thread body are not caught
				// here.
				try {
					new Thread(() => {
						Util.lstVisitSlideNumber.Add(this.expertsIntroData.currentIndex);
						APIClient.getInstance().UpdateScorm(Convert.ToInt32(Core.Util.loginUserID), Convert.ToInt32(Core.Util.selectedCourseID), 0, this.expertsIntroData.currentIndex);
					}).Start();
				} catch {
				}
				// With 8 content items, slide 7 opens slide 8, and slide 8 gives 9 > 8, which goes
				// to course detail.
				if (this.expertsIntroData.currentSlideNumber + 1 <= Core.Util.MainContentList.Count)
				{
					Core.Util.selectedMainScreenCount = this.expertsIntroData.currentSlideNumber + 1;
					MainContent data = Core.SQLClient.getInstance().nextMainContent(this.expertsIntroData.currentSlideNumber + 1, Convert.ToInt32(Core.Util.selectedCourseID));
					CommanAndroidClass.contentTablePush(this, data.Type);
				}
				else
				{
									CommanAndroidClass.PageCourseDetail(this);

				}
			}



		}

		protected override void OnPause()
		{
			base.OnPause();
			Utility.StopSound();
			if (LayoutLoIntroNextArrow != null)
				LayoutLoIntroNextArrow.Click -= LayoutLoIntroNextArrow_Click;

			if (LayoutLoIntroBack != null)
				LayoutLoIntroBack.Click -= LayoutLoIntroBack_Click;
		}
		/// <summary>
		/// 	back key
		/// </summary>
		public override void OnBackPressed()
		{
			base.OnBackPressed();
			// Steps the slide counter back, as the next-arrow handler advances it.
			Core.Util.selectedMainScreenCount = Core.Util.selectedMainScreenCount - 1;

			this.Finish();
			CommanAndroidClass.OnReversePage(this);
		}
		/// <summary>
		/// Restart
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume();
				ql.SoundChange ();
			if (LayoutLoIntroNextArrow != null)
				LayoutLoIntroNextArrow.Click += LayoutLoIntroNextArrow_Click;

			if (LayoutLoIntroBack != null)
				LayoutLoIntroBack.Click += LayoutLoIntroBack_Click;

			// Runs on every resume, so the adapter is rebuilt and the audio can start again each
			// time the screen returns to the foreground.
			SetData();
							}

		void SetData()
		{
			if (this.expertsIntroData != null)
			{
				// Current slide number over the total number of main-content items.
				TxtLoIntroCurrentpgno.Text = this.expertsIntroData.currentSlideNumber + " / " + Core.Util.MainContentList.Count;
				
				var tut = new TutorialTab ();
				tut.SetTabTutorial (this,expertsIntroData.AudioFilePath,"");
				ql.SetUp (this, expertsIntroData.AudioFilePath,null);

				var _listItems = new List<DemocoursesListItemclass>();

				for (int i = 0; i < this.expertsIntroData.Slides.Count; i++)
				{
					// Each slide's image path is the shared prefix, then the slide's ImagePath,
					// then the shared extension.
					var imagePath = Core.Util.imagePath + this.expertsIntroData.Slides[i].ImagePath + Core.Util.imageExtension;

					_listItems.Add(new DemocoursesListItemclass
					{
						Title = this.expertsIntroData.Slides[i].Title,
						SubTitle = this.expertsIntroData.Slides[i].Description,
						imgurlstr = imagePath

					});
				}

				LoIntroAdapter adapter = new LoIntroAdapter(this, _listItems);
				ListLoIntro.Adapter = adapter;
				// Audio plays only when the tutorial object reports _tutorialTab as false after
				// SetTabTutorial.
				if (!tut._tutorialTab) {
					Utility.PlaySound (this.expertsIntroData.AudioFilePath, new Action (onLointroFinish));
				}


			}
			else
			{
				System.Console.Error.WriteLine("LoIntroActivity Data is Null");
				Toast.MakeText(this, Resource.String.ErrorMessageAddTimeLog, ToastLength.Short).Show();
				// Called from OnResume, so missing data ends the screen during resume and also
				// decrements the slide counter.
				OnBackPressed();
			}
		}

		/// <summary>
		/// Audio-completion callback. CallOnClick goes through the same debounce, so it is dropped
		/// if it fires within IntervelTime of the last click.
		/// </summary>
		void onLointroFinish()
		{
			if (Core.Util.GetCachedItemValue<bool>("AutoPlaySilds")) {
				LayoutLoIntroNextArrow.CallOnClick ();
			}
		}

	}
}
