/*
 * Drives the dashboard: a swipeable pager of programs at the top and a two-column grid of the
 * selected program's sub-courses below. OnCreate inflates the layout, caches the signed-in user's
 * ID, may show a quote dialog, mirrors the menu and arrows for non-English, and hooks page changes
 * to SetCourseData. OnResume reloads programs from SQLClient, rebuilds the pager adapter, restores
 * the last selected page and redraws the grid, so data is refreshed each time the screen returns.
 * Pressing back asks for confirmation, and confirming logs the user out through HandleClicked.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using System;
using ZALDEFEN.Models;
using System.Net.Http.Headers;
using System.Linq;
using Android.Content;
using V4Support = Android.Support.V4;
using SMS;
using ZALDEFEN.Core;
using System.Threading.Tasks;
using System.Net.Http;
using UrlImageViewHelper;
using Android.Graphics.Drawables;
using Android.Content.PM;
using SlidingMenuSharp;
using SlidingMenuSharp.App;
using Android.Gms.Common;
using Android.Support.V4.View;
using UniversalImageLoader.Core;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,Theme="@style/AppTheme.Base")]
	public class HomePageActivity : SideMenuClass,IUrlImageViewCallback
	{
        #region ini 
        LinearLayout LayoutBottom;
        LinearLayout LayoutDashboardMenu;
		ImageView imgDashboardmenu;
        List<Programms> programmsData;
        List<Programms> coursesData;
        TextView TxtCoursesCount;
        bool imgcache = false;
        /// <summary>
        /// Index of the program page last shown. It is kept across OnResume so that returning to
        /// the screen reopens the same program.
        /// </summary>
        int SelectedPosition;

        #endregion
        #region OnCreateView
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            View view = LayoutInflater.Inflate(Resource.Layout.Dashboard, null);
            CommanAndroidClass.LanguagePref(this, view);
            SetContentView(view);
            // Each time the dashboard is created, the current language preference is copied into
            // TempLanguagePreference.
            ZALDEFEN.SharedPreferences.Instance.TempLanguagePreference = ZALDEFEN.SharedPreferences.Instance.LanguagePreference;
            LayoutBottom = view.FindViewById<LinearLayout> (Resource.Id.LayoutDashboardDrivervCourse);
            LayoutDashboardMenu = view.FindViewById<LinearLayout> (Resource.Id.LayoutDashboardmenu);
            imgDashboardmenu = view.FindViewById<ImageView> (Resource.Id.imgDashboardmenu);
            TxtCoursesCount = FindViewById<TextView>(Resource.Id.TxtDashboardCourseCount);
            RelativeLayout imgProPrevious = FindViewById<RelativeLayout>(Resource.Id.LayoutDasboardProgrammPrevious);
            RelativeLayout imgProNext = FindViewById<RelativeLayout>(Resource.Id.LayoutDasboardProgrammNext);
            homepager2 = FindViewById<ViewPager>(Resource.Id.pagerDashboard1);
            homeIndicator2 = FindViewById<CirclePageIndicator>(Resource.Id.indicatorpagerDashboard1);
            UserInfo user = SQLClient.getInstance().GetAllUserInfo();
            coursesData = SQLClient.getInstance().GetAllSubCourses();
            // This first count covers every sub-course without filtering; SetCourseData later
            // replaces it with the selected program's count. With no sub-courses at all, the user
            // is told and logged out via HandleClicked(true).
            if (coursesData.Count > 0)
            {
                TxtCoursesCount.Text = "(" + coursesData.Count + ")";
            }
            else
            {
                Toast.MakeText(this, "No Data Available- Please Try Again", ToastLength.Long).Show();
                HandleClicked(true);
            }
            if (user != null)
            {
                // The user ID is cached here for other screens; DriverInfoActivity, for example,
                // reads it back from the UserID key.
                Util.PutCachedItemValue("UserID", user.UserId);
                Util.loginUserID = user.UserId.ToString();
            }
            Quotes quote = SQLClient.getInstance().GetQuote();
            // The length check uses the English quote text even when the Arabic text is shown. The
            // dialog appears only when the cached PopUp flag is true.
            if (quote != null && quote.QuotesText.Length> 1)
            {
                string QuotesText = "";
                if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
                {
                    QuotesText = quote.QuotesText + "\n- " + quote.QuotesAuthor;
                }
                else
                {
                    QuotesText = quote.QuotesTextAr +"\n- "+ quote.QuotesAuthorAr;
                }
                if (Util.GetCachedItemValue<bool>("PopUp"))
                {
                    DialogHelper.ShowDialog(this, QuotesText, "", "", null);
                }
            }
            // For English, the sliding menu opens from the left and the arrows are not rotated.
            // For any other language, it opens from the right and the menu icon and pager arrows
            // are mirrored by a 180 degree Y rotation.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                SlidingMenu.Mode = MenuMode.Left;
                imgDashboardmenu.RotationY = 0;
                imgProPrevious.RotationY = 0;
                imgProNext.RotationY = 0;
            }
            else
            {
                SlidingMenu.Mode = MenuMode.Right;
                imgDashboardmenu.RotationY = 180;
                imgProPrevious.RotationY = 180;
                imgProNext.RotationY = 180;
            }
			SlidingMenu.TouchModeAbove = TouchMode.Fullscreen;
            LayoutDashboardMenu.Click += (object sender, EventArgs e) => 
            { 
                SlidingMenu.Toggle(true); 
            };
            // Swiping records the page so OnResume can restore it. The course grid is rebuilt only
            // when that index exists in programmsData.
            homepager2.PageSelected += (object sender, ViewPager.PageSelectedEventArgs e) =>
            {
                SelectedPosition = e.Position;
                if (programmsData != null && programmsData.Count > e.Position)
                {
                    SetCourseData(e.Position);
                }
            };
            // The Play Services check runs off the UI thread, and the registration service starts
            // only when the check returns Success.
            Task.Run(() =>
            {
               if (IsPlayServicesAvailable())
                {
                    var intent = new Intent(this, typeof(Notification.RegistrationIntentService));
                    StartService(intent);
                }
            }
            );
        }
        public bool IsPlayServicesAvailable()
        {
            return GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this) == ConnectionResult.Success;
        }

        protected override void OnResume()
        {
            base.OnResume();
            _listposition = 0;
            // An open side menu is closed without animation, so the dashboard is visible when the
            // user comes back to it.
            if (SlidingMenu != null && SlidingMenu.IsMenuShowing)
            {
                SlidingMenu.Toggle(false);
            }
            programmsData = SQLClient.getInstance().GetProgramms();
            if (programmsData != null && programmsData.Count > 0)
            {
                // A new adapter is built on every resume so the pager shows the freshly loaded
                // programs. The indicator is then bound to the pager and the saved page is
                // restored.
                HomeAdapter2 = new homescreenFragmentAdapter2(SupportFragmentManager, this);
                homepager2.Adapter = HomeAdapter2;
                homeIndicator2.SetViewPager(homepager2);
                homepager2.SetCurrentItem(SelectedPosition, true);
                SetCourseData(SelectedPosition);
            }
         
        }
		/// <summary>
		/// Builds one course tile. On a 1080 px wide screen, for example, the image is 540 px wide
		/// and 390 px high (540 minus 150).
		/// </summary>
		private View GetCourseItemView (Programms course,float dwidth)
        {
			View view = LayoutInflater.Inflate (Resource.Layout.CoursesSummary,null);
			ImageView ImgCourseSummaryImage = view.FindViewById<ImageView>(Resource.Id.ImgCoursesSummaryImage);
            ImageView imgLeft = view.FindViewById<ImageView>(Resource.Id.ImgCoursesSummaryleft);
			TextView TxtCoursesSummaryHeader = view.FindViewById<TextView> (Resource.Id.TxtCoursesSummaryHeader);
            TextView TxtCoursesSummaryQue = view.FindViewById<TextView>(Resource.Id.TxtCoursesSummaryQue);
            LinearLayout LayoutCourse = view.FindViewById<LinearLayout>(Resource.Id.LayoutCoursesSummaryLayout);
            ProgressBar progressBar = view.FindViewById<ProgressBar>(Resource.Id.progressCourseDashboard);
            ImgCourseSummaryImage.LayoutParameters.Width = (int)Math.Round(dwidth) / 2;
            ImgCourseSummaryImage.LayoutParameters.Height = ImgCourseSummaryImage.LayoutParameters.Width - 150;
            // The Arabic title and ProgramName are the defaults. In English, each is replaced only
            // when its English field is non-empty.
            TxtCoursesSummaryHeader.Text = course.Ar_Title;
            TxtCoursesSummaryQue.Text = course.ProgramName;
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                if (!string.IsNullOrEmpty(course.Title))
                {
                    TxtCoursesSummaryHeader.Text = course.Title;
                }
                if (!string.IsNullOrEmpty(course.ProgramName_En))
                {
                    TxtCoursesSummaryQue.Text = course.ProgramName_En;
                }
            }
            CommanAndroidClass.SetRemoteImage(ImgCourseSummaryImage, course.ThumbnailPath,Resource.Drawable.Course_default);
			// Tapping stores the chosen course in the shared Util.selectedCourseID before starting
			// CourseDetailsActivity.
			LayoutCourse.Click += delegate {
				Util.selectedCourseID = course.courseid;
				StartActivity (typeof(CourseDetailsActivity));
				CommanAndroidClass.OnPageBack (this);
			};
            int iprogress = 0;
            // A missing or non-numeric Progress leaves iprogress at 0, so the bar shows empty
            // instead of throwing.
            int.TryParse(course.Progress, out iprogress);
            progressBar.Progress = iprogress;
			return view;
		}
        /// <summary>
        /// Logout routine, also used as the callback for the back-press dialog. On true, it clears
        /// the cached Login flag and stored user, opens the login screen with ClearTop and finishes
        /// this activity; on false, it does nothing.
        /// </summary>
        public void HandleClicked(bool isClick)
        {
            if (isClick)
            {
                Util.PutCachedItemValue("Login", false);                
                SQLClient.getInstance().DeleteUserInfo();
                Intent LoginIntent = new Intent(this, typeof(LogInActivity));
                LoginIntent.AddFlags(Android.Content.ActivityFlags.ClearTop);
                StartActivity(LoginIntent);
                Finish();
            }
        }

        public override void OnBackPressed()
        {
            // Back never calls the base handler. It only shows a confirmation whose result goes to
            // HandleClicked, and it shows nothing while the activity is already finishing.
            if (!IsFinishing)
            {
                AlertDialog dialog = AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.ExitApplication), Resources.GetString(Resource.String.MSG_EXIT), Resources.GetString(Resource.String.MSG_CANCEL), HandleClicked);
                dialog.Show();
            }
        }
        
        /// <summary>
        /// Image-loader callback that clears any running animation on the view and records whether
        /// the image came from cache.
        /// </summary>
        public void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache)
        {
            imageView.Animation = null;
            imgcache = loadedFromCache;
        }
        /// <summary>
        /// Rebuilds the course grid for the program at position from scratch. An index outside
        /// programmsData throws inside the try and is only logged.
        /// </summary>
        private void SetCourseData(int position =0)
        {
            try
            {
                float width = Resources.DisplayMetrics.WidthPixels;
                LayoutBottom.RemoveAllViews();
                LinearLayout rowItem = null;
                // All tiles share one layout parameters object that gives each tile half the
                // screen width, so two tiles fill a row.
                LinearLayout.LayoutParams LayoutParams = new LinearLayout.LayoutParams((int)Math.Round(width) / 2, LinearLayout.LayoutParams.WrapContent);
                // Keeps only the courses whose ProgramRef matches the selected program's.
                coursesData = SQLClient.getInstance().GetAllSubCourses().Where(x=>x.ProgramRef == programmsData[position].ProgramRef).ToList();
                if (coursesData.Count > 0)
                {
                    TxtCoursesCount.Text = "(" + coursesData.Count + ")";
                }
                else
                {
                    Toast.MakeText(this, "No Data Available- Please Try Again", ToastLength.Long).Show();
                }
                for (int i = 0; i < coursesData.Count; i++)
			    {
                    // A new horizontal row starts at each even index. Five courses, for example,
                    // give rows holding indices 0-1, 2-3 and 4, with one tile in the last row.
                    if (i % 2 == 0 || i == 0)
                    {
                        rowItem = new LinearLayout(this);
                        rowItem.Orientation = Orientation.Horizontal;
                        LayoutBottom.AddView(rowItem);
                    }
                    View view = GetCourseItemView(coursesData[i], width);
                    view.LayoutParameters = LayoutParams;
                    rowItem.AddView(view);
			    }
            }
            catch (Exception ex)
            { Console.Error.WriteLine(Class.SimpleName + "-->SetCourseData--> \n" + ex);}
        }
        #endregion
    }
}
