/*
 * Builds a landscape home screen behind a sliding side menu from locally stored programmes,
 * sub-courses, news headers, user info and a quote. OnCreate reads these once from the SQL client
 * and shows the quote dialog when the cached "PopUp" flag is set. It fills the news list from the
 * database or, if that is empty, from the API, and sets up a paged programme view with a course
 * count. OnResume rebuilds the course thumbnails each time the screen returns, and each thumbnail
 * opens the course detail screen. Back asks whether to log out; confirming clears the stored login
 * and user record and returns to the login screen.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using Newtonsoft.Json;
using System.Xml.Serialization;
using UrlImageViewHelper;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using System.Collections.Generic;
using SlidingMenuSharp;

using Android.Support.V4.View;
using Android.Support.V4.App;


using Android.Graphics;
using Plugin.Connectivity;

namespace ZALDEFEN
{
    /// <summary>
    /// A class to display the programms signned for (or) programms a User haven't Registered till !
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Landscape)]
    public class HomeTabActivity : SideMenuClass
    {

        #region PRIVATE PROPERTIES
        private List<Programms> programmsData;
        /// <summary>
        /// Thumbnail views in OnResume use their index in this list as their view Id, and the click
        /// handler reads the course back by that Id.
        /// </summary>
        private List<Programms> coursesData;
        /// <summary>
        /// Replaced by the API result when the database holds no headers, and OnNewsHeaderListClick
        /// indexes it by list position, so it must be the list the adapter is showing.
        /// </summary>
        private List<News> newsList;
        private NewsEventsAdapter _adapter;
        private LinearLayout LayoutTabscrThumb;
        private ListView ListNewsEvents;
        #endregion

        #region METHODS

        /// <summary>
        /// To handle the UI
        /// </summary> 
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            View mainView = LayoutInflater.Inflate(Resource.Layout.layouttabhomescreen, null);
            CommanAndroidClass.LanguagePref(this, mainView);
            SetContentView(mainView);
            LayoutTabscrThumb = FindViewById<LinearLayout>(Resource.Id.Layouttabscr_thumb);
            TextView TxtTabhomecrssq = FindViewById<TextView>(Resource.Id.Tabhomecrssq);
            ImageView imgmenu = FindViewById<ImageView>(Resource.Id.menu);
            ListNewsEvents = FindViewById<ListView>(Resource.Id.listView1);
            programmsData = SQLClient.getInstance().GetProgramms();
            coursesData = SQLClient.getInstance().GetAllSubCourses();
            newsList = SQLClient.getInstance().GetAllNewsHeader();
            UserInfo _usrmodel = SQLClient.getInstance().GetAllUserInfo();
            // When a stored user exists, its id goes both into the cache under "UserID" and into
            // Util.loginUserID as a string.
            if (_usrmodel != null)
            {
                Util.PutCachedItemValue("UserID", _usrmodel.UserId);
                Util.loginUserID = _usrmodel.UserId.ToString();
            }
            Quotes _quotes = SQLClient.getInstance().GetQuote();
            // A null quote skips the dialog, and the quote text must be longer than one character
            // to be shown.
            if ((_quotes != null) && (_quotes.QuotesText.Length > 1))
            {
                string QuotesOfTheDay = "";
                // English uses the English text and author; any other selected language uses the
                // fields ending in Ar, giving for example the text, a newline, then "- " and the
                // author.
                if ((CommanAndroidClass.selectedlanguage) == (CommanAndroidClass.CurrentLanguage.English.ToString()))
                {

                    QuotesOfTheDay = _quotes.QuotesText + "\n- " + _quotes.QuotesAuthor;
                }
                else
                {

                    QuotesOfTheDay = _quotes.QuotesTextAr + "\n- " + _quotes.QuotesAuthorAr;
                }
                // The dialog appears only while the cached "PopUp" flag is true; the login screen
                // sets it to true after each successful login.
                if (Util.GetCachedItemValue<bool>("PopUp"))
                {
                    DialogHelper.ShowDialog(this, QuotesOfTheDay, "", "", null);
                }

            }
            // -------------- LANGUAGE SETTINGS  START --------------
            if((CommanAndroidClass.selectedlanguage) == (CommanAndroidClass.CurrentLanguage.English.ToString()))
            {
                imgmenu.RotationY = 0;
            }
            else
            {
                imgmenu.RotationY = 180;
            }
            // ---------------- LANGUAGE SETTINGS END --------------
            SlidingMenu.TouchModeAbove = TouchMode.None;
            // Swiping above the content is turned off just before, so the menu opens only through
            // this icon's Toggle.
            imgmenu.Click += (c, e) => { SlidingMenu.Toggle(); };
            // Stored headers are bound at once; otherwise NewsEventsGetData fetches them
            // asynchronously and binds the adapter when they arrive, so the list stays empty until
            // then.
            if (newsList.Count > 0)
            {
                NewsEventDataAdapter();
            }
            else
            {
                NewsEventsGetData();
            }



            // The pager and its indicator are set up only when at least one programme exists;
            // otherwise the course count text is left unset. Example: 3 sub-courses show "(3)".
            if (programmsData.Count > 0)
            {

                HomeAdapter2 = new homescreenFragmentAdapter2(this.SupportFragmentManager, this);
                homepager2 = FindViewById<ViewPager>(Resource.Id.pager1);
                homeIndicator2 = FindViewById<CirclePageIndicator>(Resource.Id.indicator1);
                homepager2.Adapter = HomeAdapter2;
                homeIndicator2.SetViewPager(homepager2);

                TxtTabhomecrssq.Text = "(" + coursesData.Count + ")";


            }


        }

        void OnNewsHeaderListClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            News dataNews = newsList[e.Position];
            // Items with a null description do nothing when tapped; otherwise the article id goes
            // to the detail screen as the "NewsID" extra.
            if (dataNews.Description != null)
            {
                Intent intent = new Intent(this, typeof(NewsEventDetailActivity));
                intent.PutExtra("NewsID", dataNews.NewsArticleId);
                StartActivity(intent);
                CommanAndroidClass.OnPageBack(this);
            }
        }


        protected override void OnResume()
        {
            base.OnResume();
            // Views from the previous resume are removed first, so returning to the screen
            // rebuilds the thumbnails instead of adding a second copy.
            LayoutTabscrThumb.RemoveAllViews();
            // Resets the side menu's selected position to the first entry.
            SideMenuClass._listposition = 0;
            int layoutsize = 250;
            // Every thumbnail is a fixed 250 by 250 square, and all of them share this one
            // LayoutParams instance with 20-unit top and bottom margins.
            LinearLayout.LayoutParams lp = new LinearLayout.LayoutParams(layoutsize, layoutsize);
            lp.MarginEnd = 5;
            lp.MarginStart = 5;
            lp.SetMargins(0 , 20, 0, 20);
            for (int i = 0; i < coursesData.Count; i++)
            {

                View _layout = LayoutInflater.Inflate(Resource.Layout.tabscr_thumb, null);
                _layout.LayoutParameters = lp;
                ImageView _img = _layout.FindViewById<ImageView>(Resource.Id.img);
                TextView courseName = _layout.FindViewById<TextView>(Resource.Id.tabscrheardersub);
                TextView programmName = _layout.FindViewById<TextView>(Resource.Id.tabscrheader);

                // The loop index becomes the view Id so that the shared click handler can find the
                // tapped course. For example, the third thumbnail has Id 2 and opens
                // coursesData[2].
                _layout.Id = i;
                _layout.Click += (sender, e) =>
                {
                    View s = (View)sender;
                    if ((coursesData != null) && (coursesData.Count > 0))
                    {
                        Programms course = coursesData[s.Id];                       
                        // The chosen course is handed over through static fields, not intent
                        // extras, so the detail screen has to read it from CourseProgramData and
                        // selectedCourseID.
                        CommanAndroidClass.CourseProgramData = course;
                        Util.selectedCourseID = course.courseid;
                        StartActivity(typeof(CourseDetailTabActivity));
                        CommanAndroidClass.OnPageBack(this);
                    }
                };

                // Thumbnails with a path load from their URL through the image helper, showing the
                // placeholder until then; a null path shows only the placeholder.
                if (coursesData[i].ThumbnailPath != null)
                {
                    _img.SetUrlDrawable(coursesData[i].ThumbnailPath, Resource.Drawable.placeholder, 5000);
                    _img.DrawingCacheEnabled = true;
                }
                else
                {
                    _img.SetImageResource(Resource.Drawable.placeholder);
                }
                // When checkLanguage is false, Ar_Title and ProgramName are shown; otherwise Title
                // and ProgramName_En are shown.
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    courseName.Text = coursesData[i].Ar_Title;
                    programmName.Text = coursesData[i].ProgramName;
                }
                else
                {
                    courseName.Text = coursesData[i].Title;
                    programmName.Text = coursesData[i].ProgramName_En;
                }

                this.LayoutTabscrThumb.AddView(_layout);
            }
            GC.Collect();


        }       
        
        public override void OnBackPressed()
        {
            // Back never leaves this screen directly; it opens a confirm dialog, and HandleClicked
            // acts on the answer.
            AlertDialogClass.ShowAlert(this, this.Resources.GetString(Resource.String.str_logout), this.Resources.GetString(Resource.String.str_ok), this.Resources.GetString(Resource.String.str_cancel), HandleClicked).Show();
        }

        public void HandleClicked(bool isClick)
        { 
            // Only a confirmation logs out: the cached "Login" flag is set to false and the stored
            // user row deleted before the login screen starts with ClearTop.
            if (isClick == true)
            {
                Util.PutCachedItemValue("Login", false);
                SQLClient.getInstance().DeleteUserInfo();
                Intent _intent = new Intent(this, typeof(TabLogInActivity));
                _intent.AddFlags(ActivityFlags.ClearTop);
                this.StartActivity(_intent);
                CommanAndroidClass.OnReversePage(this);
            }
        }

        /// <summary>
        /// Binds an adapter over the current newsList and the item-click handler; it is reached
        /// both from OnCreate and after the API fetch.
        /// </summary>
        private void NewsEventDataAdapter()
        {
            _adapter = new NewsEventsAdapter(this, newsList);
            ListNewsEvents.Adapter = _adapter;
            ListNewsEvents.ItemClick += OnNewsHeaderListClick;
        }

        /// <summary>
        /// async void: it asks the API for the latest 5 news items. Any exception is only written
        /// to the console, and the list then gets no adapter.
        /// </summary>
        private async void NewsEventsGetData()
        {
            try
            {
                newsList = await APIClient.getInstance().GetLatestNews(5);
                NewsEventDataAdapter();                
            }
            catch (Exception e)
            {
                Console.Write("error news:"+e.ToString());
            }
        }

        #endregion
    }

    /// <summary>
    /// Renders each news item's description in a CellNews row; item ids are simply the row
    /// positions.
    /// </summary>
    public class NewsEventsAdapter : BaseAdapter<News>
    {
        Activity context;
        List<News> newsList;

        public NewsEventsAdapter(Activity context, List<News> newsList)
        {
            this.context = context;
            this.newsList = newsList;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override News this[int index]
        {
            get { return newsList[index]; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }

        public override int Count
        {
            get { return newsList.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = newsList[position];
            // Recycled row views are reused, and CellNews is inflated only when none is passed in.
            if (convertView == null)
                convertView = context.LayoutInflater.Inflate(Resource.Layout.CellNews, null);
            var title = convertView.FindViewById<TextView>(Resource.Id.TxtCellnewsTitle);
            title.Text = newsList[position].Description;
            return convertView;
        }
    }

}
