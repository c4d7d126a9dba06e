/*
 * Shows an expert slide made of several chapters, each a ViewPager of content pages. OnResume
 * reloads the LOExpert record for the current course and screen index, attaches handlers, and
 * calls SetData. SetData draws one numbered button per chapter and calls OnFragment to bind the
 * selected chapter's contents to the pager. Pager scroll events reach OnPagerChangePosition, which
 * updates the description and audio path and plays the page's audio. With AutoPlaySilds on, that
 * audio's callback moves to the next page, then the next chapter button, then the next arrow. A
 * tutorial overlay suppresses playback until it is tapped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.Base")]
    public class LoExpertActivity : PagerSampleActivity, ViewPager.IOnPageChangeListener
    {

        TextView TxtLoExpertDescription, txtLoExpertPager;
        QuickBottomTab ql = new QuickBottomTab();

        LOExpert loExpertData;
        List<Contents> contentSubData;

        Button viewbtn;
        ImageView imgLoexpertTutorial_NextChapter;
        TextView TxtLoExpertCurrentpgno;
        LinearLayout LayoutBottom, LayoutLoExpertNextArrow, LayoutLoExportBack;
        /// <summary>
        /// Mirrors the cached TutorialIntro flag. While it is true, OnPagerChangePosition ignores
        /// every page change.
        /// </summary>
        bool tutorialIntro;
        RelativeLayout rltTransperant;
        long _LastClickTime;
        /// <summary>
        /// mainClickCount is the index of the selected chapter, starting at 0. pagerPosition is the
        /// last page handled; -1 means none, so the next scroll event is processed.
        /// </summary>
        int mainClickCount, pagerPosition = -1;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            this.SetContentView(Resource.Layout.loexpert);
            LayoutLoExportBack = this.FindViewById<LinearLayout>(Resource.Id.LayoutLoExportBack);
            LayoutLoExpertNextArrow = this.FindViewById<LinearLayout>(Resource.Id.LayoutLoExpertNextArrow);
            LayoutBottom = this.FindViewById<LinearLayout>(Resource.Id.LayoutLoExpertBottom);
            ImageView imgLoexpertNext = this.FindViewById<ImageView>(Resource.Id.imgLoexpertNext);
            ImageView imgLoexportBack = this.FindViewById<ImageView>(Resource.Id.imgLoexportBack);
            TxtLoExpertDescription = this.FindViewById<TextView>(Resource.Id.TxtLoExpertDescription);
            txtLoExpertPager = this.FindViewById<TextView>(Resource.Id.txtslidebarheader);
            TextView txtslidebarheader = this.FindViewById<TextView>(Resource.Id.txtslidebarheader11);
            TxtLoExpertCurrentpgno = this.FindViewById<TextView>(Resource.Id.TxtLoExpertCurrentpgno);
            RelativeLayout layoutImageNextArrow = this.FindViewById<RelativeLayout>(Resource.Id.layoutImageNextArrowLoexpert);
            rltTransperant = this.FindViewById<RelativeLayout>(Resource.Id.loexpertOverlay);
            ImageView imgOverlayTexts = FindViewById<ImageView>(Resource.Id.txtOverlayTutorial);
            ImageView imgLoexpertTutorial_preChapter = this.FindViewById<ImageView>(Resource.Id.imgLoexpertTutorial_PreChapter);
            imgLoexpertTutorial_NextChapter = this.FindViewById<ImageView>(Resource.Id.imgLoexpertTutorial_NextChapter);
            LOExpertPager = FindViewById<ViewPager>(Resource.Id.loExpertPager);
            LOExpertIndicator = FindViewById<CirclePageIndicator>(Resource.Id.loExpertIndicator);
           
            // Hidden by default; SetData shows it only when there is more than one chapter.
            imgLoexpertTutorial_NextChapter.Visibility = ViewStates.Gone;
            if (!CommanAndroidClass.checkLanguage(this)){
                imgLoexpertNext.RotationY = 180;
                imgLoexportBack.RotationY = 180;
                layoutImageNextArrow.RotationY = 180;
            }
            else{
                imgLoexpertNext.RotationY = 0;
                imgLoexportBack.RotationY = 0;
                layoutImageNextArrow.RotationY = 0;
                imgOverlayTexts.RotationY = 0;
                imgLoexpertTutorial_preChapter.RotationY = 0;
            }
            txtslidebarheader.Text = Util.selectedCourseName;

            // 50 dp converted to pixels, so the padding scales with screen density.
            int padding = (int)CommanAndroidClass.ConvertDpToPixel(50);
            imgLoexpertTutorial_NextChapter.SetPadding(padding, padding, padding, padding);

            rltTransperant.Visibility = ViewStates.Gone;

            bool _tutorial = Util.GetCachedItemValue<bool>("Tutorial");
            tutorialIntro = Util.GetCachedItemValue<bool>("TutorialIntro");
            // The overlay appears only when both the Tutorial and TutorialIntro cached flags are
            // true, and any playing audio is stopped first.
            if (_tutorial && tutorialIntro)
            {
                Utility.StopSound();
                rltTransperant.Visibility = ViewStates.Visible;
            }

            loExpertData = SQLClient.getInstance().GetLOExpertDetail(Convert.ToInt32(Util.selectedCourseID), Util.selectedMainScreenCount);


            // Detached here and attached in OnResume, so each handler is subscribed at most once.
            rltTransperant.Click -= RltTransperant_Click; LayoutLoExpertNextArrow.Click -= LayoutLoExpertNextArrow_Click;
            LayoutLoExportBack.Click -= LayoutLoExportBack_Click;
        }

        void LayoutLoExportBack_Click(object sender, EventArgs e)
        {
            // This shares _LastClickTime with the next arrow, so a back tap right after a next tap
            // is also dropped.
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
            {
                return;
            }
            _LastClickTime = SystemClock.ElapsedRealtime();
            OnBackPressed();
        }

        void LayoutLoExpertNextArrow_Click(object sender, EventArgs e)
        {
            if ((SystemClock.ElapsedRealtime() - _LastClickTime) < Util.IntervelTime)
            {
                return;
            }
            _LastClickTime = SystemClock.ElapsedRealtime();
            if (loExpertData != null)
            {
                try
                {

                    // The visit and SCORM update run off the UI thread, and navigation below
                    // proceeds without waiting.
                    new Thread(new ThreadStart(() =>
                    {
                        Util.lstVisitSlideNumber.Add(loExpertData.currentIndex);
                        APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, loExpertData.currentIndex);

                    })).Start();
                }
                catch (System.Exception e2) { Console.Error.WriteLine("Loexpert Activity Next Click" + e2.Message); }
                // Example: slide 4 of 5 increments the shared index to 5 and pushes the activity
                // for that content's Type. Slide 5 of 5 opens the course detail page.
                if ((loExpertData.currentSlideNumber + 1) <= ZALDEFEN.Core.Util.MainContentList.Count)
                {

                    Util.selectedMainScreenCount++;
                    Console.WriteLine("loexpertslidnumNext" + Util.selectedMainScreenCount);
                    MainContent mc = SQLClient.getInstance().nextMainContent(Util.selectedMainScreenCount, Convert.ToInt32(Util.selectedCourseID));
                    CommanAndroidClass.contentTablePush(this, mc.Type);
                }
                else
                    CommanAndroidClass.PageCourseDetail(this);

            }
        }

        void RltTransperant_Click(object sender, EventArgs e)
        {
            // Clearing the flag both here and in the cache keeps the overlay from reappearing and
            // lets page changes play audio from now on.
            TutorialIntroPref(false);
            rltTransperant.Visibility = ViewStates.Gone;
            if (loExpertData != null)
            {
                // Assigning the same adapter again makes the ViewPager rebuild its pages. It then
                // scrolls to the first page, whose scroll events now pass the tutorial check.
                this.LOExpertPager.Adapter = this.LOExpertPager.Adapter;
                LOExpertPager.SetCurrentItem(0, true);
            }
        }

        void TutorialIntroPref(bool status)
        {
            tutorialIntro = status;
            Util.PutCachedItemValue("TutorialIntro", status);
        }

        protected override void OnPause()
        {
            base.OnPause();
            Utility.StopSound();
            rltTransperant.Click -= RltTransperant_Click; LayoutLoExpertNextArrow.Click -= LayoutLoExpertNextArrow_Click;
            LayoutLoExportBack.Click -= LayoutLoExportBack_Click;
        }

        public override void OnBackPressed()
        {
            // Only finishes and plays the reverse transition. The shared screen index is left
            // unchanged here.
            base.OnBackPressed();
            this.Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Reloaded on every resume, so the record matches whatever screen index is current
            // now.
            loExpertData = SQLClient.getInstance().GetLOExpertDetail(Convert.ToInt32(Util.selectedCourseID),
            Util.selectedMainScreenCount);
            ql.SoundChange();
            rltTransperant.Click += RltTransperant_Click; LayoutLoExpertNextArrow.Click += LayoutLoExpertNextArrow_Click;
            LayoutLoExportBack.Click += LayoutLoExportBack_Click;

            SetData();

        }

        /// <summary>
        /// Builds a fresh adapter over the contents of chapter pagenum and binds the pager and
        /// indicator to it. An index outside Slides, or an empty Contents list, throws inside the
        /// try and the method stops where it failed.
        /// </summary>
        void OnFragment(int pagenum)
        {
            try
            {
                contentSubData = loExpertData.Slides[pagenum].Contents;
                txtLoExpertPager.Text = loExpertData.Slides[pagenum].Header;
                LOExpertAdapter = null;
                LOExpertAdapter = new LOExpertFragmentAdapter(SupportFragmentManager, pagenum, this, contentSubData);
                this.LOExpertPager.Adapter = LOExpertAdapter;
                // Keeps up to two pages on each side of the visible one alive.
                this.LOExpertPager.OffscreenPageLimit = 2;
                this.LOExpertIndicator.SetViewPager(LOExpertPager);
                this.LOExpertIndicator.SetActivity(this);
                ql._audiopath = contentSubData[0].AudioFileName;
            }
            catch { }
        }

        void SetData()
        {
            if (loExpertData != null)
            {
                if (loExpertData.Slides.Count > 1)
                {
                    imgLoexpertTutorial_NextChapter.Visibility = ViewStates.Visible;
                }

                else
                {
                    imgLoexpertTutorial_NextChapter.Visibility = ViewStates.Gone;
                }

                TxtLoExpertCurrentpgno.Text = loExpertData.currentSlideNumber + " / " + ZALDEFEN.Core.Util.MainContentList.Count;

                // The pager's page is saved before the adapter is replaced and restored
                // afterwards, so a resume stays on the same page.
                int loexpertdataCurrentPosition = LOExpertPager.CurrentItem;
                OnFragment(mainClickCount);
                this.LOExpertPager.CurrentItem = loexpertdataCurrentPosition;
                // This activity is the listener, so OnPageScrolled drives OnPagerChangePosition.
                this.LOExpertIndicator.SetOnPageChangeListener(this);

                // Chapter buttons are 50 dp square with a 20-pixel start margin.
                LinearLayout.LayoutParams llp = new LinearLayout.LayoutParams((int)CommanAndroidClass.ConvertDpToPixel(50), (int)CommanAndroidClass.ConvertDpToPixel(50));
                llp.MarginStart = 20;
                llp.Gravity = GravityFlags.CenterVertical;
                // Each click handler captures this array, so one tap can reset every button's
                // background.
                Button[] Btn = new Button[loExpertData.Slides.Count];
                // SetData runs on every resume. Clearing the bar first stops the buttons from
                // being added again each time.
                LayoutBottom.RemoveAllViews();
                for (int i = 0; i < loExpertData.Slides.Count; i++)
                {
                    Btn[i] = new Button(this); Btn[i].LayoutParameters = llp;
                    Btn[i].Gravity = GravityFlags.Center; Btn[i].SetTextColor(Resources.GetColor(Resource.Color.dotsubtractLight));
                    Btn[i].Text = (i + 1).ToString(); LayoutBottom.AddView(Btn[i]);
                    // The button Id equals its chapter index, which lets the auto-play callback
                    // find the next chapter with FindViewById(mainClickCount + 1).
                    Btn[i].Id = i;
                    if (i == mainClickCount)
                    {
                        viewbtn = Btn[i];
                    }
                    Btn[i].SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.LlppointsNo));
                    // The selected chapter's button gets the light background; all others keep the
                    // plain one.
                    if (i == mainClickCount) { Btn[i].SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.LlppointsNolight)); }
                    // Chapter buttons respond to taps only when there is more than one chapter.
                    if (loExpertData.Slides.Count > 1)
                    {
                        Btn[i].Click += (sender, e) =>
                        {
                            // Resetting this lets the first page of the newly chosen chapter be
                            // handled, even when its position equals the last handled one.
                            pagerPosition = -1;
                            Button btn = (Button)sender;
                            if (loExpertData != null)
                            {
                                for (int j = 0; j < loExpertData.Slides.Count; j++) Btn[j].SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.LlppointsNo));
                                Btn[btn.Id].SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.LlppointsNolight));
                                mainClickCount = btn.Id;
                                OnFragment(btn.Id);
                                TxtLoExpertDescription.Text = contentSubData[0].Description;
                            }

                        };
                    }
                }
                // The audio path comes from the selected chapter at the saved page. On first entry
                // the pager is at item 0.
                ql.SetUp(this, loExpertData.Slides[mainClickCount].Contents[loexpertdataCurrentPosition].AudioFileName, null, null);
                if (!tutorialIntro)
                {
                    LOExpertPager.SetCurrentItem(loexpertdataCurrentPosition, true);
                }
            }
            else
            {
                Toast.MakeText(this, Resource.String.NoData, ToastLength.Short).Show();
                Console.Error.WriteLine("Loexpert Slider Data Is Null");
                OnBackPressed();

            }
        }

        /// <summary>
        /// OnPageScrolled fires repeatedly during a swipe, and the pagerPosition guard makes each
        /// page run only once. Example: events for positions 2, 2, 2 play page 2's audio once.
        /// </summary>
        public void OnPagerChangePosition(int pos)
        {
            if (tutorialIntro || pagerPosition == pos) return;
            pagerPosition = pos;
            Util.selectedLoExpertVideoTitle = txtLoExpertPager.Text;
            contentSubData = loExpertData.Slides[mainClickCount].Contents;
            ql._audiopath = contentSubData[pos].AudioFileName;
            TxtLoExpertDescription.Text = contentSubData[pos].Description;
            if (!tutorialIntro)
            {
                if (ZALDEFEN.Core.Util.GetCachedItemValue<bool>("AutoPlaySilds"))
                    Utility.PlaySound(contentSubData[pos].AudioFileName, () =>
                    {
                        // Example: on page 2 of a 3-page chapter, with chapter 0 of 2 selected, it
                        // clicks the button with Id 1. On the last page of the last chapter, it
                        // clicks the next arrow.
                        if (pos + 1 < contentSubData.Count)
                            LOExpertPager.SetCurrentItem(pos + 1, true);
                        else if (mainClickCount + 1 < loExpertData.Slides.Count)
                            FindViewById<Button>(mainClickCount + 1).CallOnClick();
                        else
                            LayoutLoExpertNextArrow.CallOnClick();
                    });
                else Utility.PlaySound(contentSubData[pos].AudioFileName, null);
            }
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            OnPagerChangePosition(position);
        }

        public void OnPageSelected(int position)
        {
        }
    }
}
