/*
 * Shows one course's detail screen. The course is read from the local database by
 * Util.selectedCourseID, its title and thumbnail fill a header, and the nested ContactPagerAdapter
 * builds a four-tab pager: about, lessons, results and booklet. OnCreate wires the layout and
 * language direction, picks the opening tab from the "Tab" intent extra, and adds click handlers
 * that open the video or notes screens or show a flashcard overlay filled by loadData and
 * FlashcardAdapterData. OnResume reloads the course and sends the slides visited during the last
 * video session to the server. For Arabic, the activity also listens to page changes so it can
 * turn and recolor the tab labels.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using UniversalImageLoader.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Android.Graphics;
using Android.Support.V4.View;
using System.Threading.Tasks;
using Android.Runtime;
using Android.Text;
using Android.Media;
using System.Threading;
using Android.Webkit;
using PagerSlidingTabStrip;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Xamarin.NineOldAndroids.Views;
using NineOldAndroids.Animation;
using NineOldAndroids.Animators;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    [Activity(Theme = "@style/AppTheme.Base", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class CourseDetailsActivity : BaseFragmentActivity, UrlImageViewHelper.IUrlImageViewCallback, ViewPager.IOnPageChangeListener
    {

        /// <summary>
        /// Views of the flashcard overlay and header. All are looked up in OnCreate and set to null
        /// in OnDestroy.
        /// </summary>
        LinearLayout llViewPager, llFlashCardCancle, LayoutBasicEvolBack,LayoutBasicFlashCardArrow;
        RelativeLayout LayoutVideoThmubnail, LayoutTopBasicEvol;
        ImageView imgbackbasicevolution, ImgBasicBackArrow, ImgBasicTop,ImgBasicFlashCardArrow;
        View mainview;
        /// <summary>
        /// Course shown here. It is loaded in OnCreate and reloaded by LoadCourceData on every
        /// resume.
        /// </summary>
        Programms courseData;
        /// <summary>
        /// Set by OnLoaded to whether the last image came from cache, and reset in OnDestroy.
        /// </summary>
        bool imgcache = false;
        /// <summary>
        /// Adapter and pager of the flashcard overlay, separate from the tab pager in _pager. The
        /// adapter is assigned only when FlashcardAdapterData receives at least one card.
        /// </summary>
        public FlashAdapter adapter;
        public ViewPager pager;
        /// <summary>
        /// Tab strip and pager for the four course tabs. OnPageScrolled and OnPageSelected walk the
        /// strip's child views to restyle the labels.
        /// </summary>
        PagerSlidingTabStrip.PagerSlidingTabStrip _tabs;
        ViewPager _pager;
        ContactPagerAdapter _adapter;
        /// <summary>
        /// Kept so that SetLoginLanguage can pass the original bundle to the language switch on
        /// every resume.
        /// </summary>
        Bundle _savedInstanceState;
        Action UpdateData;

        /// <summary>
        /// Supplies the four course tabs. Titles are read from the resources of
        /// CrossCurrentActivity's current activity when the adapter is built. The application class
        /// sets that activity from its lifecycle callbacks, and base.OnCreate runs before this
        /// adapter is constructed.
        /// </summary>
        public class ContactPagerAdapter : Android.Support.V4.App.FragmentPagerAdapter
        {
            Programms courseData;
            string[] _titles = {
        CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.AboutLang),
        CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.TabLesson),
        CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.Result),
        CrossCurrentActivity.Current.Activity.Resources.GetString(Resource.String.Booklet) };

            public ContactPagerAdapter(Android.Support.V4.App.FragmentManager fm,Programms courseData) : base(fm) { this.courseData = courseData; }

            /// <summary>
            /// The tab count follows the title array. A new tab therefore needs both a title here
            /// and a branch in GetItem.
            /// </summary>
            public override int Count
            {
                get
                {
                    return _titles.Length;
                }
            }
            public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
            {
               return new Java.Lang.String(_titles[position]);
            }

            /// <summary>
            /// Maps a tab index to a new fragment: 0 about, 1 lessons (videos), 2 results, 3
            /// booklet. Only the about and booklet fragments receive the course. Any other index
            /// falls back to the about fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                if (position == 0)
                {
                    return new AboutFragment(courseData);
                }
                else if (position == 1)
                {
                    return new VideosFragment();
                }
                else if (position ==2)
                {
                    return new ResultFragment();
                }
                else if(position == 3)
                {
                    return new BookletFragment(courseData);
                }
                else
                {
                    return new AboutFragment(courseData);
                }
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            _savedInstanceState = savedInstanceState;
            base.OnCreate(savedInstanceState);
            // A pending temporary language choice becomes the saved language before the layout is
            // inflated, so the resources and direction chosen below follow it.
            if (!string.IsNullOrEmpty(SharedPreferences.Instance.TempLanguagePreference))
            {
                SharedPreferences.Instance.LanguagePreference = SharedPreferences.Instance.TempLanguagePreference;
                CommanAndroidClass.SetLanguage("");
            }
            Utility.StopSound();
            RequestWindowFeature(WindowFeatures.NoTitle);
            mainview = LayoutInflater.Inflate(Resource.Layout.CourseDetailsActivity, null);
            // English lays the root out left to right. Every other language selection lays it out
            // right to left.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
                mainview.LayoutDirection = LayoutDirection.Ltr;
            else mainview.LayoutDirection = LayoutDirection.Rtl;
            CommanAndroidClass.OnOrientationCheck(this);
            CommanAndroidClass.LanguagePref(this, mainview);
            SetContentView(mainview);

            // Course row for the id stored in Util.selectedCourseID. The tab adapter and the
            // header below read from it.
            courseData = SQLClient.getInstance().GetCourse(Util.selectedCourseID);

            RelativeLayout _tabsbar = FindViewById<RelativeLayout>(Resource.Id.levelbars);
            _tabs = FindViewById<PagerSlidingTabStrip.PagerSlidingTabStrip>(Resource.Id.pager_stripc);
            _pager = FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.pager);
            _tabs.ShouldExpand = true;
            _tabs.SetPadding(15, 0, 0, 0);
            // With four tabs, an offscreen limit of four keeps every tab's fragment alive once it
            // is created, so switching tabs does not rebuild them.
            _pager.OffscreenPageLimit = 4;
            _adapter = new ContactPagerAdapter(SupportFragmentManager,courseData);
            _pager.Adapter = _adapter;
            _tabs.SetViewPager(_pager, null);
            // For languages other than English, the pager and strip are forced back to left to
            // right so page indices match tab positions. The visual mirroring is done later by
            // rotating the tab bar.
            if (!(CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString()))
            {
                _pager.LayoutDirection = LayoutDirection.Ltr;
                _tabs.LayoutDirection = LayoutDirection.Ltr;
            }
            _tabs.IndicatorColor = Color.ParseColor("#66837B");
            // Only Arabic registers this activity as the page listener. The label restyling in
            // OnPageScrolled and OnPageSelected therefore runs only for Arabic.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.Arabic.ToString())
            {
                _pager.AddOnPageChangeListener(this);
            }
            // The optional "Tab" extra picks the opening tab. "PDF" opens the booklet (3) and
            // "RESULT" opens the results (2). "NOTES" launches the notes screen over this one
            // without changing the tab. A missing or any other value, including null, reaches
            // default and opens the about tab (0).
            string Tab = this.Intent.GetStringExtra("Tab");
            switch (Tab)
            {

                case "PDF":
                    _tabs.SetCurrentItem(3, true);
                    break;
                case "RESULT":
                    _tabs.SetCurrentItem(2, true);
                    break;
                case "NOTES":
                    StartActivity(typeof(NotesDetailActivity));
                    break;
                default:
                    _tabs.SetCurrentItem(0, true);
                    break;
            }

            // Views of the flashcard overlay and the header, used by the click handlers below.
            llViewPager = FindViewById<LinearLayout>(Resource.Id.flashviewpagerll);
            llFlashCardCancle = FindViewById<LinearLayout>(Resource.Id.llFlashCultureNoteCancle);
            pager = FindViewById<ViewPager>(Resource.Id.viewpagerflashcard);
            LayoutBasicEvolBack = FindViewById<LinearLayout>(Resource.Id.LayoutBasicEvolbackimg);
            LayoutBasicFlashCardArrow = FindViewById<LinearLayout>(Resource.Id.LayoutBasicFlashCardArrow);
            LinearLayout LayoutBasicBookArrow = FindViewById<LinearLayout>(Resource.Id.LayoutBasicBookArrow);
            LayoutVideoThmubnail = FindViewById<RelativeLayout>(Resource.Id.LayoutVideoThmubnail);
            LayoutTopBasicEvol = FindViewById<RelativeLayout>(Resource.Id.LayoutTopBasicEvol);
            TextView txtbasicevol = FindViewById<TextView>(Resource.Id.txtbasicevol);
            TextView tvTopHeader = FindViewById<TextView>(Resource.Id.tvBasicEvolHeader);
            imgbackbasicevolution = FindViewById<ImageView>(Resource.Id.imgbackbasicevolution);
            ImgBasicBackArrow = FindViewById<ImageView>(Resource.Id.ImgBasicBackArrow);
            ImgBasicFlashCardArrow = FindViewById<ImageView>(Resource.Id.ImgBasicFlashCardArrow);
            ImgBasicTop = FindViewById<ImageView>(Resource.Id.ImgBasicTop);

            // The header title is limited to two lines and ends in an ellipsis when it is longer.
            tvTopHeader.SetTextColor(Color.White);
            tvTopHeader.SetMaxLines(2);
            tvTopHeader.Ellipsize = TextUtils.TruncateAt.End;
            // Refreshes the course and passes on its progress before the thumbnail and titles are
            // set from it.
            LoadCourceData();
            CommanAndroidClass.SetRemoteImage(ImgBasicTop, courseData.ThumbnailPath, Resource.Drawable.CourceDetailsBackground);
            // Starts a background glossary download when the local glossary is empty.
            GlossaryData();
            // English shows the tab bar and back arrow unturned and uses Title. Other languages
            // turn both by 180 degrees around the vertical axis to mirror them, and use Ar_Title.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                _tabsbar.LayoutDirection = LayoutDirection.Ltr;
                _tabsbar.RotationY = 0;
                ImgBasicBackArrow.RotationY = 0;
                txtbasicevol.Text = courseData.Title;
            }
            else
            {
                _tabsbar.RotationY = 180;
                _tabsbar.LayoutDirection = LayoutDirection.Rtl;
                ImgBasicBackArrow.RotationY = 180;
                txtbasicevol.Text = courseData.Ar_Title;
            }
            tvTopHeader.Text = txtbasicevol.Text;

            // Opening the lesson video needs a network connection. The visited-slides list is
            // cleared first, so that when OnResume runs after the video it holds only the slides
            // from this viewing.
            LayoutVideoThmubnail.Click += delegate
            {
                Util.lstVisitSlideNumber.Clear();
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    if (courseData != null)
                    {
                        // The cached "Tutorial" flag is copied into the intro and tab tutorial
                        // flags.
                        bool tutorial = Util.GetCachedItemValue<bool>("Tutorial");
                        TutorialPref(tutorial);
                        SharedPreferences.Instance.CourseLanguagePreference = courseData.CourseLang;
                        // Course language "2" takes the course name from Title. Any other value
                        // takes it from Ar_Title.
                        if (string.Equals(courseData.CourseLang, "2"))
                        {
                            Util.selectedCourseName = courseData.Title;
                        }
                        else
                        {
                            Util.selectedCourseName = courseData.Ar_Title;
                        }
                        StartActivity(typeof(VideoActivity));
                        CommanAndroidClass.OnPageBack(this);
                    }

                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.check_network), ToastLength.Short).Show();
                }

            };
            // The flashcard button starts hidden. Its handler below runs only if the button is
            // made visible.
            LayoutBasicFlashCardArrow.Visibility = ViewStates.Gone;
            LayoutBasicFlashCardArrow.Click += delegate
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    loadData();
                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.check_network), ToastLength.Short).Show();
                }
                
            };
            
            // Background alpha runs from 0 to 255, so 100 gives about 39 percent opacity over the
            // header image.
            LayoutTopBasicEvol.Background.SetAlpha(100);
            LayoutBasicEvolBack.Click += delegate
            {
                OnBackPressed();
            };

            LayoutBasicBookArrow.Click += delegate
            {
                StartActivity(typeof(NotesDetailActivity));
                CommanAndroidClass.OnPageBack(this);
            };

            // Closing the overlay only hides it. The flashcard adapter stays attached to its
            // pager.
            llFlashCardCancle.Click += (object sender, EventArgs e) => {
                llViewPager.Visibility = ViewStates.Gone;
            };

        }

        /// <summary>
        /// Writes one value into both tutorial keys, so both tutorials end up on or both end up
        /// off.
        /// </summary>
        private void TutorialPref(bool status)
        {
            Util.PutCachedItemValue("TutorialIntro", status);
            Util.PutCachedItemValue("TutorialTab", status);
        }

        /// <summary>
        /// After the default back handling, FinishAndRemoveTask also removes the task from the
        /// recent apps list, and then the reverse page transition is played.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            FinishAndRemoveTask();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        /// <summary>
        /// Rereads the course so that progress changed on other screens shows up, and passes that
        /// progress to AboutFragment through a static method. The course is stored in
        /// CommanAndroidClass.CourseProgramData on a thread pool task, so that field may be set
        /// slightly after this method returns.
        /// </summary>
        private void LoadCourceData()
        {
            courseData = SQLClient.getInstance().GetCourse(Util.selectedCourseID);
            AboutFragment.ProgressSet(courseData.Progress);
            System.Threading.Tasks.Task.Run(() => { CommanAndroidClass.CourseProgramData = courseData; });
        }

        /// <summary>
        /// Detaches the tab views and drops every view and data reference. Because the page
        /// callbacks check _tabs for null, a callback that arrives after this does nothing.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            _tabs.RemoveAllViews();
            
            _tabs = null;
       
            llViewPager = null;
            llFlashCardCancle = null;
            LayoutBasicEvolBack = null;
            LayoutBasicFlashCardArrow = null;
            LayoutVideoThmubnail = null;
            LayoutTopBasicEvol = null;
            imgbackbasicevolution = null;
            ImgBasicBackArrow = null;
            ImgBasicTop = null;
            ImgBasicFlashCardArrow = null;
            courseData = null;
            imgcache = false;
            adapter = null;
            pager = null;
            _pager = null;
            _adapter = null;
            _savedInstanceState = null;
            UpdateData = null;
           
        }
        /// <summary>
        /// Course data is reloaded on every resume. Visited slides are then sent on a new thread
        /// with the user id, course id, 0, the list's last entry and the whole list. For a list of
        /// 3, 5, 7, the call gets 7 and all three entries. Errors while starting the thread are
        /// swallowed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            LoadCourceData();
            try
            {
                if (Util.lstVisitSlideNumber.Count > 0)
                {
                    new Thread(new ThreadStart(delegate
                    {
                        APIClient.getInstance().UpdateScormNew(Util.GetCachedItemValue<int>("UserID"), Convert.ToInt32(Util.selectedCourseID), 0, Util.lstVisitSlideNumber.LastOrDefault(), Util.lstVisitSlideNumber);
                    })).Start();
                }
            }
            catch
            {
                //ignore
            }
            // Reapplies the login language each time the screen returns to the foreground.
            SetLoginLanguage();

        }

        /// <summary>
        /// LanguageTempPreference "1" selects English. Every other value, including null, selects
        /// Arabic. Errors from the switch are ignored so that resume always completes.
        /// </summary>
        private void SetLoginLanguage()
        {
            try
            {
                if (SharedPreferences.Instance.LanguageTempPreference == "1")
                {
                    CommanAndroidClass.SetEnglish(this, _savedInstanceState, false);
                }
                else
                {
                    CommanAndroidClass.SetArabic(this, _savedInstanceState, false);
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Image loader callback. It stops any animation on the view and records whether the image
        /// came from cache.
        /// </summary>
        public void OnLoaded(ImageView imageView, Drawable loadedDrawable, string url, bool loadedFromCache)
        {
            imageView.Animation = null;
            imgcache = loadedFromCache;
        }

        /// <summary>
        /// Builds the flashcard overlay. If splash details for the course are already in the local
        /// database, flashcards are read locally. Otherwise the course screens are fetched from
        /// JsonPath and flashcards are read from the database again afterwards. In both cases an
        /// empty result shows the empty-content toast instead of the overlay.
        /// </summary>
        private void loadData()
        {
            List<Splash> splashDetailData = SQLClient.getInstance().GetSplashDetail(Convert.ToInt32(Util.selectedCourseID));
           
            if (splashDetailData != null && splashDetailData.Count > 0)
            {
                // The image and audio base paths go into Util, where page fragments such as
                // LoExpertFragment read Util.imagePath to build their URLs.
                Util.imagePath = courseData.ImagesPath;
                Util.audioPath = courseData.AudiosPath;
                FlashCard flashCardData = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Util.selectedCourseID));
                if (flashCardData != null && flashCardData.Contents.Count > 0)
                {
                    FlashcardAdapterData(flashCardData);
                }
                else
                {
                    Toast.MakeText(this, Resource.String.cont_empty, ToastLength.Long).Show();
                }
            }
            else
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {

                    // The dialog cannot be cancelled and blocks the screen until the fetch ends.
                    // Each branch below dismisses it: success, failure and exception.
                    ProgressDialog mDialog = new ProgressDialog(this);
                    mDialog.SetCancelable(false);
                    mDialog.SetMessage(Resources.GetString(Resource.String.load_note));
                    mDialog.Show();

                    try
                    {
                        // The fetch runs off the UI thread. Its continuation moves back with
                        // RunOnUiThread because the dialog, the toasts and the pager must be
                        // touched on the UI thread.
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            Util.imagePath = courseData.ImagesPath;
                            Util.audioPath = courseData.AudiosPath;
                            APIClient.getInstance().GetScreens(courseData.JsonPath).ContinueWith(t =>
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // A faulted task or a null result counts as empty content.
                                        if (!t.IsFaulted && t.Result != null)
                                        {
                                            FlashCard flashCardData = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Util.selectedCourseID));
                                            if (flashCardData != null && flashCardData.Contents.Count > 0)
                                            {
                                                FlashcardAdapterData(flashCardData);
                                            }
                                            else
                                            {
                                                Toast.MakeText(this, Resource.String.cont_empty, ToastLength.Long).Show();
                                            }
                                            mDialog.Dismiss();
                                        }
                                        else
                                        {
                                            mDialog.Dismiss();
                                            Toast.MakeText(this, Resource.String.cont_empty, ToastLength.Short).Show();
                                        }                                       
                                    }
                                    catch (Exception e)
                                    {
                                        System.Console.Error.WriteLine("Message" + e.Message);
                                        mDialog.Dismiss();
                                    }
                                });
                            });
                        });
                    }catch
                    {
                        // Catches only errors raised while scheduling the task. Errors inside the
                        // continuation are handled by the inner catch.
                        mDialog.Dismiss();
                    }                  
                   
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, Resources.GetString(Resource.String.check_network), ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// Shows the overlay and binds a new adapter to it, starting on the first card. The
        /// negative page margin, -60 dp converted to pixels, makes neighbouring cards overlap the
        /// current one so their edges show. Keeping three pages on each side alive keeps those
        /// neighbours in memory.
        /// </summary>
        private void FlashcardAdapterData(FlashCard flashCardData)
        {
            if (flashCardData.Contents.Count > 0)
            {
                llViewPager.Visibility = ViewStates.Visible;
                adapter = new FlashAdapter(SupportFragmentManager, flashCardData);
                pager.Adapter = adapter;
                pager.SetCurrentItem(0, true);
                pager.OffscreenPageLimit = 3;
                pager.PageMargin = (int)CommanAndroidClass.ConvertDpToPixel(-60);
            }
        }
        /// <summary>
        /// Fetches the glossary only when the local list exists but is empty. A null list, or a
        /// list with entries, skips the request. The response must hold a "glossary" object with an
        /// "alphabet" array, and each element is inserted on its own, so
        /// {"glossary":{"alphabet":[a,b]}} gives two inserts. A parse error stops the loop and is
        /// ignored, and earlier inserts stay in place.
        /// </summary>
        private void GlossaryData()
        {
            try
            {
                List<Glossary> GlossaryResult = SQLClient.getInstance().GetAllGlossaryList(Convert.ToInt32(Util.selectedCourseID));
                if ((GlossaryResult != null && GlossaryResult.Count == 0))
                {
                    if (CommanAndroidClass.IsNetworkAvailable)
                    {
                        if (courseData != null)
                        {
                            System.Threading.Tasks.Task.Run(() =>
                            {
                                APIClient.getInstance().GetGlossary(courseData.Glossary).ContinueWith(t =>
                                {
                                    RunOnUiThread(() =>
                                    {
                                        try
                                        {
                                            if (!t.IsFaulted && !string.IsNullOrEmpty(t.Result))
                                            {
                                                JArray alphabetResponse = JArray.Parse(JObject.Parse(JObject.Parse(t.Result)["glossary"].ToString())["alphabet"].ToString());
                                                for (int i = 0; i < alphabetResponse.Count; i++)
                                                {
                                                    JObject item = JObject.Parse(alphabetResponse[i].ToString());
                                                    APIClient.getInstance().InsertGlossary(item);
                                                }
                                            }
                                        }
                                        catch
                                        {
                                            //ignore
                                        }
                                    });
                                });
                            });
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.check_network), ToastLength.Short).Show();
                    }
                }
            }
            catch
            {
                //ignore
            }
        }

        #region PageSliding methods
        /// <summary>
        /// Required by the listener interface. Scroll state changes need no handling.
        /// </summary>
        public void OnPageScrollStateChanged(int state)
        {
        }

        /// <summary>
        /// Runs on every scroll frame while Arabic is active. Each tab label is turned by 180
        /// degrees, the same turn given to the tab bar in OnCreate for languages other than
        /// English. All labels get the disabled color, and the label of the pager's current item
        /// gets black.
        /// </summary>
        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            if (_tabs != null)
            {
                // The casts expect the strip's first child to hold one view group per tab, with
                // the label as that group's first child. A different view type there throws
                // InvalidCastException.
                ViewGroup vg = (ViewGroup)_tabs.GetChildAt(0);
                if (vg != null)
                {
                    for (int tabCounter = 0; tabCounter < vg.ChildCount; tabCounter++)
                    {

                        ViewGroup childVg = (ViewGroup)vg.GetChildAt(tabCounter);
                        if (childVg != null)
                        {
                            TextView tabTextView = (TextView)childVg.GetChildAt(0);
                            if (tabTextView != null)
                            {
                                tabTextView.RotationY = 180;
                            }
                            TextView info = (TextView)(childVg.GetChildAt(0));
                            if (info != null)
                            {
                                info.SetTextColor(this.Resources.GetColor(Resource.Color.font_title_disable));
                                if (tabCounter == _pager.CurrentItem)
                                {
                                    info.SetTextColor(this.Resources.GetColor(Android.Resource.Color.Black));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recolors the labels when a page is selected: black for the given position and the
        /// disabled color for the rest. Unlike OnPageScrolled, it compares against the position
        /// argument instead of _pager.CurrentItem.
        /// </summary>
        public void OnPageSelected(int position)
        {
            if (_tabs != null)
            {
                ViewGroup vg = (ViewGroup)_tabs.GetChildAt(0);
                if (vg != null)
                {
                    for (int tabCounter = 0; tabCounter < vg.ChildCount; tabCounter++)
                    {
                        ViewGroup childVg = (ViewGroup)vg.GetChildAt(tabCounter);
                        if (childVg != null)
                        {
                            TextView tabTextView = (TextView)childVg.GetChildAt(0);
                            if (tabTextView != null)
                            {
                                tabTextView.SetTextColor(this.Resources.GetColor(Resource.Color.font_title_disable));
                                if (tabCounter == position)
                                {
                                    tabTextView.SetTextColor(this.Resources.GetColor(Android.Resource.Color.Black));
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}
