/*
 * Home screen after login: a pager of programmes with a two-column grid of the selected
 * programme's courses below it. OnCreate inflates the layout, stores the logged-in user's ID,
 * shows the quote dialog when the cached "PopUp" flag is set, mirrors the header and side menu for
 * non-English languages, and on a background task starts push registration when Google Play
 * services are available. OnResume reloads the programmes, attaches a fresh pager adapter and
 * builds the grid for the first programme; the pager's PageSelected event rebuilds the grid for
 * the chosen page. Tapping a course opens its details, and back asks whether to log out, which
 * clears the stored user and returns to login.
 */
using System;
using System.Linq;
using Java.Lang;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ZALDEFEN;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using ZALDEFEN.Notification;
using Android.Support.V4.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.View;
using System.Collections.Generic;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,Theme="@style/AppTheme.Base")]
    public class HomeActivity : SideMenuClass, UrlImageViewHelper.IUrlImageViewCallback
    {
        private ImageView imgDashboardmenu;
        private LinearLayout LayoutBottom;
        private LinearLayout LayoutDashboardMenu;
        /// <summary>
        /// programmsData is reloaded in OnResume; coursesData holds all courses after OnCreate and
        /// only the selected programme's courses after each SetCourseData call.
        /// </summary>
        private List<Programms> programmsData,coursesData;
        TextView TxtCoursesCount;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            View mainView = LayoutInflater.Inflate(Resource.Layout.Home, null, false);
            // Language settings are applied to the inflated view before it becomes the content
            // view.
            CommanAndroidClass.LanguagePref(this, mainView);
            SetContentView(mainView);

            LayoutBottom = mainView.FindViewById<LinearLayout>(Resource.Id.LayoutBottom);
            LayoutDashboardMenu = mainView.FindViewById<LinearLayout>(Resource.Id.LayoutDashboardMenu);
            imgDashboardmenu = mainView.FindViewById<ImageView>(Resource.Id.imgDashboardmenu);
            TxtCoursesCount = FindViewById<TextView>(Resource.Id.TxtCoursesCount);
            RelativeLayout topView = FindViewById<RelativeLayout>(Resource.Id.RelLayoutHeader);

            homepager2 =
                FindViewById<ViewPager>(Resource.Id.homePager2);
            homeIndicator2 =
                FindViewById<CirclePageIndicator>(Resource.Id.homeIndicator2);

            var userInfo = SQLClient.getInstance().GetAllUserInfo();

            // The count shown here covers every course; SetCourseData later replaces it with the
            // per-programme count. With no courses the user is logged out at once through
            // HandleClicked(true).
            coursesData = SQLClient.getInstance().GetAllSubCourses();
            if (coursesData.Count > 0)
            {
                TxtCoursesCount.Text = "(" + coursesData.Count + ")";
            }
            else
            {
                Toast.MakeText(this, "No Data Available- Please Try Again", ToastLength.Long).Show();
                HandleClicked(true);
            }
            if (userInfo != null)
            {
                // The user ID is kept both in the cache and in Util.loginUserID, which screens
                // convert to an int for SCORM updates.
                Util.PutCachedItemValue("UserID", userInfo.UserId);
                Util.loginUserID = userInfo.UserId.ToString();
            }
         
            var quote = SQLClient.getInstance().GetQuote();
            // The quote is used only when its English text is longer than one character, even when
            // the Arabic text is shown.
            if (quote != null && quote.QuotesText.Length > 1)
            {
  						string QuotesText;

                      if(CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
  						{
  							QuotesText = quote.QuotesText + "\n- " + quote.QuotesAuthor;
  						}
  						else
  						{
  							QuotesText = quote.QuotesTextAr + "\n- " + quote.QuotesAuthorAr;
  						}
  						// LogInActivity sets "PopUp" to true on each successful login; this screen
  						// only reads it.
  						if (Util.GetCachedItemValue<bool>("PopUp"))
  						{
  							DialogHelper.ShowDialog(this, QuotesText);
  						}
            }

            // English opens the side menu from the left; any other language opens it from the
            // right and mirrors the header and menu icon.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Left;
                imgDashboardmenu.RotationY = 0;
                topView.RotationY = 0;
            }
            else
            {
                SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Right;
                imgDashboardmenu.RotationY = 180;
                topView.RotationY = 180;
            }
            // With touch mode None, swiping does not open the menu; only the menu button toggles
            // it.
            SlidingMenu.TouchModeAbove = SlidingMenuSharp.TouchMode.None;
            LayoutDashboardMenu.Click += (object sender, EventArgs e) =>
            {
                SlidingMenu.Toggle(true);
            };
            homepager2.PageSelected += (object sender,ViewPager.PageSelectedEventArgs e) => {
                // Rebuilds the grid only when the page index falls inside the loaded programme
                // list.
                if (programmsData != null && programmsData.Count > e.Position) {
                    SetCourseData(e.Position);
                }
                };

            // The Play services check and service start run off the UI thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                if (this.IsPlayServicesAvailable())
                {
                    var intent = new Intent(this,
                                                typeof(RegistrationIntentService));
                    this.StartService(intent);
                }
            });
        }

        public  bool IsPlayServicesAvailable()
        {
            return Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this) == Android.Gms.Common.ConnectionResult.Success;
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Resets the side menu selection to its first item each time home is shown.
            SideMenuClass._listposition = 0;
            if (SlidingMenu != null && SlidingMenu.IsMenuShowing)
            {
                SlidingMenu.Toggle(false);
            }
            var _pixel = this.Resources.DisplayMetrics.WidthPixels;

            programmsData = SQLClient.getInstance().GetProgramms();
            // With no programmes the pager and grid keep whatever they showed before.
            if (programmsData != null && programmsData.Count > 0)
            {
                HomeAdapter2 = new homescreenFragmentAdapter2(this.SupportFragmentManager, this);
                homepager2.Adapter = HomeAdapter2;
                homeIndicator2.SetViewPager(homepager2);
                SetCourseData();
            }
        }

        View GetCourseItemView(Programms course, float dwidth)
        {
            View courseView = LayoutInflater.Inflate(Resource.Layout.yourcorseitem, null);
            ImageView TemplateImage = courseView.FindViewById<ImageView>(Resource.Id.TemplateImage);
            ImageView TemplateImageClick = courseView.FindViewById<ImageView>(Resource.Id.TemplateImageClick);
            TextView Title = courseView.FindViewById<TextView>(Resource.Id.Title);
            TextView subname = courseView.FindViewById<TextView>(Resource.Id.subname);
            LinearLayout linearlayoutCardeview = courseView.FindViewById<LinearLayout>(Resource.Id.linearlayoutCardeview);
            ProgressBar progressbar = courseView.FindViewById<ProgressBar>(Resource.Id.progressbar);

            // Thumbnail width is half the screen and height is 150 pixels less; on a 1080-pixel
            // screen that gives 540 by 390.
            TemplateImage.LayoutParameters.Width = (int)(dwidth / 2);
            TemplateImage.LayoutParameters.Height = TemplateImage.LayoutParameters.Width - 150;
            // Arabic title and program name are the defaults; in English each is replaced only
            // when its English value is non-empty.
            Title.Text = course.Ar_Title;
            subname.Text = course.ProgramName;

            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                if (!string.IsNullOrEmpty(course.Title))
                {
                    Title.Text = course.Title;                    
                }

                if (!string.IsNullOrEmpty(course.ProgramName_En))
                {
                    subname.Text = course.ProgramName_En;
                }
            }
            // Downloads the thumbnail with a placeholder, caches it for 100000 ms, and calls
            // OnLoaded when done.
            UrlImageViewHelper.ExtensionMethods.SetUrlDrawable(
                TemplateImage, course.ThumbnailPath, Resource.Drawable.signup_man,
                                       cacheDurationInMillis: 100000L,
                                       callback: this);
            TemplateImageClick.Click += (object sender, EventArgs e) =>
            {
                // The course ID is passed through Util, which CourseDetailsActivity reads.
                Util.selectedCourseID = course.courseid;
                this.StartActivity(typeof(CourseDetailsActivity));
                CommanAndroidClass.OnPageBack(this);
            };

            // Progress is stored as text; a value that does not parse leaves the bar at 0.
            int cproggress=0;
            int.TryParse(course.Progress, out cproggress);
            progressbar.Progress = cproggress;

            return courseView;
        }

        /// <summary>
        /// Callback from the logout dialog and from OnCreate when no courses exist; true clears the
        /// Login flag and stored user, opens login with ClearTop and closes this screen.
        /// </summary>
        public void HandleClicked(bool isClick)
        {
			if(isClick) {
				Util.PutCachedItemValue("Login", false);
				SQLClient.getInstance().DeleteUserInfo();
				Intent LoginIntent = new Intent(this, typeof(LogInActivity));
				LoginIntent.AddFlags(ActivityFlags.ClearTop);
				StartActivity(LoginIntent);
				Finish();
			}
        }

		public override void OnBackPressed()
		{
			// Back never leaves directly; it asks for logout confirmation, skipped while the
			// activity is already finishing.
			if (!IsFinishing) {
				var handleClick = AlertDialogClass.ShowAlert (this, Resources.GetString (Resource.String.logout), 
                                                              Resources.GetString(Resource.String.OkBtn), 
                                                              Resources.GetString(Resource.String.CancelBtn), 
                                                              HandleClicked);
				handleClick.Show ();
			}
		}

        /// <summary>
        /// Clears any loading animation on the image and records whether the drawable came from the
        /// cache.
        /// </summary>
        public void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache)
        {
            imageView.Animation = null;
            imgcache = loadedFromCache;
        }

        bool imgcache;

        /// <summary>
        /// Rebuilds the course grid for programmsData[position], defaulting to the first programme;
        /// errors are logged and the grid may be left partly built.
        /// </summary>
        void SetCourseData(int position=0)
        {
            try
            {
                var dwidth = this.Resources.DisplayMetrics.WidthPixels;
                LayoutBottom.RemoveAllViews();

                LinearLayout rowItem = null;
                // One layout params object, half the screen wide, is shared by every course cell.
                LinearLayout.LayoutParams LayoutParam = new LinearLayout.LayoutParams(dwidth / 2, LinearLayout.LayoutParams.WrapContent);
                // Queries the database again and keeps only courses whose ProgramRef matches the
                // selected programme.
                coursesData = SQLClient.getInstance().GetAllSubCourses()
                              .Where(x=>x.ProgramRef==programmsData[position].ProgramRef).ToList();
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
                        // A new row starts at every even index, so 5 courses give rows [0,1],
                        // [2,3] and [4].
                        if (i % 2 == 0 || i == 0)
                        {
                            rowItem = new LinearLayout(this);
                            rowItem.Orientation = Orientation.Horizontal;
                            LayoutBottom.AddView(rowItem);
                        }
                        View inlfaterView = GetCourseItemView(coursesData[i], dwidth);
                        inlfaterView.LayoutParameters = LayoutParam;
                        rowItem.AddView(inlfaterView);
                    }
            }
            catch (System.Exception ex)
            { Console.Error.WriteLine(Class.SimpleName + "-->SetCourseData--> \n" + ex);}
        }
    }
}
