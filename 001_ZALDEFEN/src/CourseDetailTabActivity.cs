/*
 * Shows a course detail screen with a thumbnail, a localized title, a progress bar, a tab strip
 * over a pager of course sections, and a list of video rows loaded from the API. OnCreate loads
 * the course record for Util.selectedCourseID and then starts two async loads. GlossaryData fills
 * the local glossary store from the API, but only when the store holds an empty list for this
 * course. CourseData fetches the videos and builds one tappable row per video. Static state is
 * shared with other screens: CommanAndroidClass.CourseProgramData supplies the header values, and
 * Util.selectedCourseName or Util.selectedVideoUrl is set before the next activity starts.
 * CourseFlashAdapter turns a FlashCard's contents into FlashFragment pages, with the first page
 * large and the others small and blurred.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Java.Lang;
using ZALDEFEN.Core;
using System.Threading.Tasks;
using PagerSlidingTabStrip;
using ZALDEFEN.Models;
using Newtonsoft.Json.Linq;
using Java.Interop;
using UrlImageViewHelper;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{ [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Sensor)]
    public class CourseDetailTabActivity : BaseFragmentActivity
    {
        LinearLayout LayoutBackArrow;
        /// <summary>
        /// Course record from SQLClient for the selected course; both the course-select handler and
        /// GlossaryData check it for null before using it.
        /// </summary>
        Programms courseData;
        public CourseFlashAdapter adapter;
        public ViewPager pager;
        LinearLayout LayoutCourseScroll;
        TextView TxtCourseDetailCount;

        /// <summary>
        /// The tab strip, pager and adapter below drive the tabbed section area, separate from the
        /// pager field bound to Resource.Id.pager.
        /// </summary>
        private PagerSlidingTabStrip.PagerSlidingTabStrip _tabs;
        public ViewPager _pager;
        private CourseDetailAdapter _adapter;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
            // The layout is inflated by hand so that CommanAndroidClass.LanguagePref can adjust
            // the view tree before SetContentView attaches it.
            View view = LayoutInflater.Inflate(Resource.Layout.CourseDetailTabLayout, null);
            CommanAndroidClass.LanguagePref(this, view);
            SetContentView(view);

            LayoutBackArrow = FindViewById<LinearLayout>(Resource.Id.LayoutBackArrow);
            pager = FindViewById<ViewPager>(Resource.Id.pager);
            ImageView LayoutBackArrowImg = FindViewById<ImageView>(Resource.Id.LayoutBackArrowImg);
            ImageView courseImage = FindViewById<ImageView>(Resource.Id.imgCourseDetail);
            LinearLayout LayoutSaveShare = FindViewById<LinearLayout>(Resource.Id.LayoutSaveShare);
            LinearLayout LayoutSave = FindViewById<LinearLayout>(Resource.Id.LayoutSave);
            LinearLayout LayoutShare = FindViewById<LinearLayout>(Resource.Id.LayoutShare);
            LayoutCourseScroll = FindViewById<LinearLayout>(Resource.Id.LayoutCourseScroll);

            RelativeLayout LayoutCourseSelect = FindViewById<RelativeLayout>(Resource.Id.LayoutCourseSelect);
            TextView txtCouseDetail = FindViewById<TextView>(Resource.Id.txtCouseDetail);
            TextView txtCourseProgress = FindViewById<TextView>(Resource.Id.txtCourseProgress);
            TxtCourseDetailCount = FindViewById<TextView>(Resource.Id.TxtCourseDetailCount);
            ProgressBar progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
			RelativeLayout backLayout = FindViewById<RelativeLayout>(Resource.Id.backLayout);
            // Get our UI controls from the loaded layout
            _tabs = FindViewById<PagerSlidingTabStrip.PagerSlidingTabStrip>(Resource.Id.tabs);
            _pager = FindViewById<ViewPager>(Resource.Id.pager1);

            // ShouldExpand stretches the tabs to share the strip's full width instead of sizing
            // each tab to its title.
            _tabs.ShouldExpand = true;
            _tabs.SetPadding(15,0,0,0);
            // Keeps up to four pages on each side of the current one alive, so switching tabs does
            // not recreate their fragments.
            _pager.OffscreenPageLimit = 4;
            _adapter = new CourseDetailAdapter(SupportFragmentManager,this);
            _pager.Adapter = _adapter;

            // The pager's adapter must already be set here, because the strip builds its tabs from
            // that adapter.
            _tabs.SetViewPager(_pager);
            _pager.LayoutDirection = LayoutDirection.Locale;
            courseImage.SetUrlDrawable(CommanAndroidClass.CourseProgramData.ThumbnailPath, Resource.Drawable.NoImageLarge);
            courseImage.DrawingCacheEnabled = true;
            // Alpha runs from 0 to 255, so 72 leaves these backgrounds at roughly 28% opacity over
            // the thumbnail.
            LayoutSaveShare.Background.SetAlpha(72);
            LayoutSave.Background.SetAlpha(72);
            LayoutShare.Background.SetAlpha(72);
            // courseData must be loaded before GlossaryData runs, because GlossaryData reads
            // courseData.Glossary and skips the fetch when courseData is null.
            courseData = SQLClient.getInstance().GetCourse(Util.selectedCourseID); 

            GlossaryData();

            LayoutBackArrow.Click += delegate
            {
                this.OnBackPressed();
            };



            // When checkLanguage returns true, the header is left-to-right with the English title.
            // Otherwise it is right-to-left, and the 180-degree Y rotation mirrors the back arrow
            // so it points the other way, next to the Arabic title.
            if (CommanAndroidClass.checkLanguage(null))
            {
                backLayout.LayoutDirection = LayoutDirection.Ltr;
                backLayout.RotationY = 0;
                LayoutBackArrowImg.RotationY = 0;
                txtCouseDetail.Text = CommanAndroidClass.CourseProgramData.Title;
            }
            else
            {
                backLayout.LayoutDirection = LayoutDirection.Rtl; 
                backLayout.RotationY = 180; 
                LayoutBackArrowImg.RotationY = 180;
                txtCouseDetail.Text = CommanAndroidClass.CourseProgramData.Ar_Title;
            }

            // Progress arrives as a string, and an empty string is shown as 0%. For example, "45"
            // becomes the label "45%" and a bar value of 45. Any other value must be an integer
            // string, or Convert.ToInt32 throws.
            string progress = CommanAndroidClass.CourseProgramData.Progress;
            if (progress != "")
            {
                txtCourseProgress.Text = progress + "%";
                progressBar.Progress = System.Convert.ToInt32(progress);
            }
            else
            {
                txtCourseProgress.Text = "0%";
                progressBar.Progress = 0;
            }


            // Opening the course needs both a network connection and a loaded course record. With
            // no record the tap does nothing, and with no network a toast is shown. A CourseLang
            // of "2" selects the Title field as the course name, and any other value selects
            // Ar_Title.
            LayoutCourseSelect.Click += delegate
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    if (courseData != null)
                    {
                        if (courseData.CourseLang == "2")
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
                    Toast.MakeText(this, Resources.GetString(Resource.String.NoNetworkAvailable), ToastLength.Short).Show();
                }


            };


            CourseData();
        }

        /// <summary>
        /// Builds a vertical container off-screen, requests the course's videos, and fills the
        /// container with one row per video, or with a "no videos" message. The container is then
        /// attached to LayoutCourseScroll.
        /// </summary>
        private async void CourseData()
        {
                View NotesVideoview;
                // A single 300x300 pixel LayoutParams instance is shared by every row, and its top
                // margin is set again on each pass of the loop.
                LinearLayout.LayoutParams layoutparams = new LinearLayout.LayoutParams(300, 300);
                LinearLayout layoutbottomview = new LinearLayout(this);
                layoutbottomview.Orientation = Android.Widget.Orientation.Vertical;
                layoutbottomview.SetGravity(GravityFlags.Center);
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    ProgressDialog mDialog = new ProgressDialog(this);
                    mDialog.SetCancelable(false);
                    mDialog.SetMessage(this.Resources.GetString(Resource.String.loading));
                    mDialog.Show();

                    try
                    {
                        // The continuation runs off the UI thread, so all view creation and
                        // changes are posted through RunOnUiThread.
                        await APIClient.getInstance().GetVideos(Util.selectedCourseID).ContinueWith((t) =>
                        {

                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // A faulted request or an empty body adds nothing, so the
                                    // scroll area stays unchanged.
                                    if (!t.IsFaulted && !string.IsNullOrEmpty(t.Result))
                                    {
                                        JArray response = JArray.Parse(t.Result);
                                        // The count is the raw array length, so a response of one
                                        // failure entry such as [{"Result":"failure"}] shows "(1)"
                                        // together with the no-videos message.
                                        TxtCourseDetailCount.Text = "(" + response.Count + ")";
                                        if (response.Count > 0)
                                        {
                                            // Only the first element's "Result" field decides
                                            // between video rows and the message. If that field is
                                            // absent, the indexer yields null, ToString throws,
                                            // and the catch below just dismisses the dialog.
                                            if (response[0]["Result"].ToString() != "failure")
                                            {
                                                for (int i = 0; i < response.Count; i++)
                                                {
                                                    NotesVideoview = LayoutInflater.Inflate(Resource.Layout.CourseDetailRowLayout, null);
                                                    NotesVideoview.FindViewById<LinearLayout>(Resource.Id.NotesNoVideo).Visibility = ViewStates.Gone;

                                                    ImageView imgView = NotesVideoview.FindViewById<ImageView>(Resource.Id.imgTKThumnailImagePath);
                                                    imgView.SetUrlDrawable(response[i]["thumbpath"].ToString(), Resource.Drawable.NoImageLarge);
                                                    imgView.DrawingCacheEnabled = true;

                                                    // Twenty units are passed through ConvertPixelsToDp
                                                    // to get the gap between rows.
                                                    int margin = (int)CommanAndroidClass.ConvertPixelsToDp(20);

                                                    layoutparams.SetMargins(0, margin, 0, 0);

                                                    NotesVideoview.LayoutParameters = layoutparams;
                                                    NotesVideoview.Id = i;
                                                    // The loop variable is copied so that each row's
                                                    // click handler keeps its own index instead of
                                                    // sharing the final value of i.
                                                    int videoIndex = i;
                                                    NotesVideoview.Click += delegate
                                                    {
                                                        // The playback URL is the course's VideoPath, read
                                                        // again from SQLClient at tap time, plus the entry's
                                                        // vidname and ".mp4". For example, a VideoPath of
                                                        // "path/" and a vidname of "intro" give
                                                        // "path/intro.mp4".
                                                        Util.selectedVideoUrl = SQLClient.getInstance().GetCourse(Util.selectedCourseID).VideoPath + response[videoIndex]["vidname"] + ".mp4";
                                                        this.StartActivity(typeof(CourseDetailVideoActivity));
                                                        CommanAndroidClass.OnPageBack(this);
                                                    };
                                                    layoutbottomview.AddView(NotesVideoview);
                                                }
                                            }
                                            else
                                            {
                                                LinearLayout.LayoutParams noVideosParams = new LinearLayout.LayoutParams(Android.Views.ViewGroup.LayoutParams.MatchParent, Android.Views.ViewGroup.LayoutParams.MatchParent);
                                                // The message view is created with the activity
                                                // reported by CrossCurrentActivity rather than with
                                                // this activity.
                                                TextView myTextView = new TextView(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
                                                myTextView.SetTextColor(Resources.GetColor(Resource.Color.evgreen));
                                                myTextView.LayoutParameters = noVideosParams;
                                                myTextView.Gravity = GravityFlags.Center;
                                                myTextView.Text = Resources.GetString(Resource.String.NoVideos);
                                                layoutbottomview.AddView(myTextView);
                                            }

                                        }
                                        // The container is attached once, after it has been
                                        // filled, so all rows appear together.
                                        LayoutCourseScroll.AddView(layoutbottomview);
                                        mDialog.Dismiss();
                                    }
                                }
                                catch
                                {
                                    mDialog.Dismiss();
                                }

                            });
                        });
                    }
                    catch
                    {
                    }
                    finally
                    {
                        mDialog.Dismiss();
                    }
                }
                else
                {
                    Toast.MakeText(this, Resources.GetString(Resource.String.NoNetworkAvailable), ToastLength.Short).Show();
                }

            
        }

        /// <summary>
        /// Reads the locally stored glossary for the course and calls the API only when that list
        /// exists and is empty. A null list skips the fetch entirely. Each entry of the response's
        /// glossary.alphabet array is stored through InsertGlossary.
        /// </summary>
        private async void GlossaryData()
        {
            ProgressDialog mDialog = new ProgressDialog(this);
            mDialog.SetCancelable(false);
            mDialog.SetMessage(this.Resources.GetString(Resource.String.loading));
            mDialog.Show();
            try
            {

                List<Glossary> glossaryData = SQLClient.getInstance().GetAllGlossaryList(Convert.ToInt32(Util.selectedCourseID));
                if (glossaryData != null && glossaryData.Count == 0)
                {
                    if (CommanAndroidClass.IsNetworkAvailable)
                    {                       
                        if (courseData != null)
                        {
                            // The API call and its continuation are started inside Task.Run, and
                            // all parsing and view work is then posted back through RunOnUiThread.
                            await Task.Run(() =>
                            {
                                APIClient.getInstance().GetGlossary(courseData.Glossary).ContinueWith((t) =>
                            {

                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        if (!t.IsFaulted && !string.IsNullOrEmpty(t.Result))
                                        {
                                            // The "glossary" value is turned into a string and
                                            // parsed again to get a JObject, and its "alphabet"
                                            // value is parsed the same way into a JArray.
                                            JObject glossary = JObject.Parse(JObject.Parse(t.Result)["glossary"].ToString());
                                            JArray alphabetResponse = JArray.Parse(glossary["alphabet"].ToString());
                                            for (int i = 0; i < alphabetResponse.Count; i++)
                                            {
                                                // Each array element is re-parsed into its own
                                                // JObject before it is handed to InsertGlossary.
                                                JObject alphabetObject = JObject.Parse(alphabetResponse[i].ToString());

                                                APIClient.getInstance().InsertGlossary(alphabetObject);
                                            }

                                        }
                                        mDialog.Dismiss();
                                    }
                                    catch
                                    {
                                        mDialog.Dismiss();
                                    }
                                    mDialog.Dismiss();
                                });

                            });
                            });
                        }
                    }
                    else
                    {
                        Toast.MakeText(this, Resources.GetString(Resource.String.NoNetworkAvailable), ToastLength.Short).Show();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                mDialog.Dismiss();
            }
        }

        /// <summary>
        /// Also reached from the back-arrow tap. It closes the screen and then runs
        /// CommanAndroidClass.OnReversePage, after base.OnBackPressed.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
    }


    /// <summary>
    /// Supplies one FlashFragment per item in flashCardData.Contents and implements the page-change
    /// listener interface with empty handlers.
    /// </summary>
    public class CourseFlashAdapter : FragmentPagerAdapter, ViewPager.IOnPageChangeListener
    {

        CourseDetailTabActivity context;
        private float scale;
        bool IsBlured;
        FlashCard flashCardData;

        public CourseFlashAdapter(CourseDetailTabActivity context, Android.Support.V4.App.FragmentManager fm, FlashCard flashCardData)
            : base(fm)
        {
            this.context = context;
            this.flashCardData = flashCardData;
        }


        /// <summary>
        /// Picks the page's scale from its position: Utility.FIRST_PAGE gets BIG_SCALE, and any
        /// other position gets SMALL_SCALE with the blur flag set. Every page receives the same
        /// FlashCard and a fixed source label.
        /// </summary>
        public override Android.Support.V4.App.Fragment GetItem(int position)
        {
            if (position == Utility.FIRST_PAGE)
            {
                scale = Utility.BIG_SCALE;
            }
            else
            {
                scale = Utility.SMALL_SCALE;
                IsBlured = true;
            }
            return FlashFragment.newInstance(context, position, scale, IsBlured, flashCardData,"CourseDetailTabActivty");
        }

        /// <summary>
        /// The page count follows flashCardData.Contents, so an empty Contents list gives a pager
        /// with no pages.
        /// </summary>
        public override int Count
        {
            get { return flashCardData.Contents.Count; }
        }

        /// <summary>
        /// These three listener methods have empty bodies because the interface requires them, so
        /// scrolling or selecting a page triggers nothing in this adapter.
        /// </summary>
        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }
        public void OnPageSelected(int position)
        {
        }




    }
}
