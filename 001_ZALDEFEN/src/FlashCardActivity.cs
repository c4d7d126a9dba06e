/*
 * Shows a course's flash cards in a swipeable pager. When the "flash" intent extra is absent it
 * loads one slide's cards; when the extra is present it loads all of the course's flash cards and
 * hides the next arrow and page number. The back and next handlers are attached in OnResume and
 * detached in OnPause, and one last-click timestamp debounces both. Next records the visited slide
 * and reports progress on a background thread, then opens the following main-content slide, or the
 * course detail after the last one. Position passes between screens through static state in
 * Core.Util: the selected course, the slide counter and the content list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Android.Runtime;
using System.Threading;
using Android.Content.Res;
using Android.Views;

namespace ZALDEFEN
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class FlashCardActivity : BaseFragmentActivity
	{
		/// <summary>
		/// Stays empty (or null) on the course-list path. OnBackPressed reads it to decide whether
		/// to step the slide counter back.
		/// </summary>
		string strflash = string.Empty;
		public ViewPager pager;
		ZALDEFEN.Models.FlashCard flashCardData;
		TextView TxtFlashCardCurrentpgno;

		/// <summary>
		/// Shared by both arrow handlers, so a click on either one blocks the other for the
		/// debounce interval.
		/// </summary>
		long _LastClickTime;

		//LinearLayout - back
		LinearLayout LayoutFlashCardBack;
		//LinearLayout - Next arrow
		LinearLayout LayoutFlashCardNextArrow;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			try{
				Utility.StopSound();
			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.FlashCardOuterScreen);
			CommanAndroidClass.OnOrientationCheck (this);

			// Keeps the screen awake while autoplay is on.
			if (Core.Util.GetCachedItemValue<bool>("AutoPlaySilds")) {
				Window.AddFlags (WindowManagerFlags.KeepScreenOn);
			}
			LayoutFlashCardBack = FindViewById<LinearLayout>(Resource.Id.LayoutFlashCardBack);
			LayoutFlashCardNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutFlashCardNextArrow);
				TxtFlashCardCurrentpgno = FindViewById<TextView>(Resource.Id.TxtFlashCardCurrentpgno);
			var btnFlashCardNextArrow = FindViewById<ImageView>(Resource.Id.btnFlashCardNextArrow);
			var btnFlashCardBack = FindViewById<ImageView>(Resource.Id.btnFlashCardBack);


			pager = FindViewById<ViewPager>(Resource.Id.pager);
			var TxtCourseTitle = FindViewById<TextView> (Resource.Id.TxtCourseTitle);
			//Code for Flash Card Outer Screen
			if (CommanAndroidClass.checkLanguage(this) == false)
			{
				btnFlashCardBack.Rotation = 180;
				btnFlashCardNextArrow.Rotation = 180;
			}
			else
			{
				btnFlashCardBack.Rotation = 0;
				btnFlashCardNextArrow.Rotation = 0;

			}

			// GetStringExtra gives null when the extra is missing, and IsNullOrEmpty treats null
			// and "" alike.
			strflash = this.Intent.GetStringExtra ("flash");
			if (string.IsNullOrEmpty (strflash)) {
				//From Course List - Flash Button 
				this.flashCardData = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Core.Util.selectedCourseID), Core.Util.selectedMainScreenCount);
				TxtCourseTitle.Text = ZALDEFEN.Core.Util.selectedCourseName;
				//Show needed
				btnFlashCardNextArrow.Visibility = Android.Views.ViewStates.Visible;
				TxtFlashCardCurrentpgno.Visibility = Android.Views.ViewStates.Visible;
			} else {
				
				//From Course Detail Tab 
				this.flashCardData = SQLClient.getInstance().GetAllFlashCard(Convert.ToInt32(Core.Util.selectedCourseID));
				//Hide needed
				btnFlashCardNextArrow.Visibility = Android.Views.ViewStates.Gone;
				TxtFlashCardCurrentpgno.Visibility = Android.Views.ViewStates.Gone;
				TxtCourseTitle.Text = this.Resources.GetString (Resource.String.cb_flascards);
			}

			SetData();
				SQLClient.getInstance().GetCourse(Core.Util.selectedCourseID);




				// Detaching handlers that were never attached does nothing. OnResume attaches
				// them.
				LayoutFlashCardBack.Click -= LayoutFlashCardBack_Click;
			LayoutFlashCardNextArrow.Click -= LayoutFlashCardNextArrow_Click;

			}
			catch (Exception)
			{
			}


		}
		private void LayoutFlashCardBack_Click(object sender, EventArgs e)
		{
			// Debounce. If IntervelTime were 1000 ms and the last accepted click was at 10,000 ms,
			// a click at 10,500 ms is ignored.
			if ((SystemClock.ElapsedRealtime()) - _LastClickTime < Core.Util.IntervelTime)
			{
				return;
			}

			_LastClickTime = SystemClock.ElapsedRealtime();
			OnBackPressed();
		}
		private void LayoutFlashCardNextArrow_Click(object sender, EventArgs e)
		{
			if ((SystemClock.ElapsedRealtime()) - _LastClickTime < Core.Util.IntervelTime)
			{
				return;
			}

			_LastClickTime = SystemClock.ElapsedRealtime();


			if (this.flashCardData != null)
			{
				try {
					// The catch below covers only creating and starting the thread. Exceptions
					// thrown inside the thread body are not caught here.
					new Thread(() => {
						Util.lstVisitSlideNumber.Add(this.flashCardData.currentIndex);
						APIClient.getInstance().UpdateScorm(Convert.ToInt32(Core.Util.loginUserID), Convert.ToInt32(Core.Util.selectedCourseID), 0, this.flashCardData.currentIndex);
					}).Start();
				} catch(System.Exception ex) {
					System.Console.Error.WriteLine("Flashcard Activty Next Clicks" + ex.Message);
				}
				// Slide numbers are compared against the content count. With 5 items, slide 4
				// opens slide 5, and slide 5 gives 6 > 5, which goes to course detail.
				if (this.flashCardData.currentSlideNumber + 1 <= Core.Util.MainContentList.Count)
				{
					// Set before the push so the next screen reads its own slide number.
					Core.Util.selectedMainScreenCount = this.flashCardData.currentSlideNumber + 1;
					MainContent data = Core.SQLClient.getInstance().nextMainContent(this.flashCardData.currentSlideNumber + 1,Convert.ToInt32(Core.Util.selectedCourseID));
					CommanAndroidClass.contentTablePush(this,data.Type);
				}
				else{
					CommanAndroidClass.PageCourseDetail(this);
				}
		}
		}


		public override void OnBackPressed()
		{
			// Only the course-list path moves the counter, undoing the +1 set by the next arrow.
			if (string.IsNullOrEmpty (strflash)) {
			//From Course List - Flash Button 	
				Core.Util.selectedMainScreenCount = Core.Util.selectedMainScreenCount - 1;
			}
			this.Finish();
			CommanAndroidClass.OnReversePage(this);
		}

		protected override void OnResume()
		{
			base.OnResume();	
			Utility.StopSound();

			// Attached on each resume and detached in OnPause, so handlers never stack.
			LayoutFlashCardBack.Click += LayoutFlashCardBack_Click;
			LayoutFlashCardNextArrow.Click += LayoutFlashCardNextArrow_Click;
		}

		protected override void OnPause()
		{
			base.OnPause();



			LayoutFlashCardBack.Click -= LayoutFlashCardBack_Click;
			LayoutFlashCardNextArrow.Click -= LayoutFlashCardNextArrow_Click;
		}

		void SetData()
		{
			if (this.flashCardData != null)
			{
				// For example "3 / 12": the current slide number over the number of main-content
				// items.
				this.TxtFlashCardCurrentpgno.Text = this.flashCardData.currentSlideNumber + " / " + Core.Util.MainContentList.Count;
				FlashAdapter adapter = new FlashAdapter(SupportFragmentManager,this.flashCardData);
				pager.Adapter = adapter;
				pager.SetCurrentItem(0, true);
				// Keeps up to three pages built on each side. The negative margin makes
				// neighbouring cards overlap.
				pager.OffscreenPageLimit = 3;
				pager.PageMargin =(int) CommanAndroidClass.ConvertDpToPixel(-60);
			}
			else
			{
				// With no data, shows a toast and leaves through OnBackPressed, which on the
				// course-list path also decrements the counter.
				Toast.MakeText(this, Resource.String.ErrorMessageAddTimeLog, ToastLength.Short).Show();
				System.Console.Error.WriteLine("Flashcard data Is Null");
				OnBackPressed();
			}
		}
	}
}
