/*
 * Shows the table of contents for the selected course and is the entry point into its slides.
 * OnCreate loads the course's main content into Util.MainContentList, which other pages use for
 * their page counts, and lists the content index. Without an index, it may skip straight to the
 * first slide. SetUserLang then restarts this activity with the other language whenever the app's
 * language preference equals the course's. Handlers are attached in OnResume and removed in
 * OnPause, and each resume sends the collected visited-slide list to the server when it is not
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Android.Views.Animations;
using Android.Graphics;
using Android.Views;
using ZALDEFEN;

using Android.Support.V4.Widget;
using SlidingMenuSharp;
using UrlImageViewHelper;
using Android;
using Java.IO;
using Android.Telephony;
using Android.Locations;
using Plugin.Connectivity;
using Android.Net;
using Newtonsoft.Json.Linq;
using Android.Webkit;
using Android.Net.Wifi;
using Android.Provider;



namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class TblofContentActivity : BaseActivity
    {
        /// <summary>
        /// Content index rows in the order the list shows them, so a list position indexes this
        /// list directly.
        /// </summary>
        List<ContentIndex> tableContentData;
        LinearLayout LayoutLearningObjNextArrow;
        LinearLayout LayoutTblCrossBack;
        ListView ListTblOfContent;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.ContentIndex);
            ListTblOfContent = FindViewById<ListView>(Resource.Id.ListTblOfContent);
            LayoutTblCrossBack = FindViewById<LinearLayout>(Resource.Id.LayoutTblCrossBack);
            LayoutLearningObjNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjNextArrow);
            var imageViewRightSide = FindViewById<ImageView>(Resource.Id.ImageViewIndex);
            if (CommanAndroidClass.checkLanguage(this)) { imageViewRightSide.RotationY = 0; }
            else { imageViewRightSide.RotationY = 180; }
            // Util.MainContentList is replaced here for the selected course before any slide page
            // reads it.
            Util.MainContentList = SQLClient.getInstance().GetAllMainContentList(Convert.ToInt32(Util.selectedCourseID));
            tableContentData = SQLClient.getInstance().GetAllContentIndexList(Convert.ToInt32(Util.selectedCourseID));
            if (tableContentData != null && tableContentData.Count > 0)
            {
                TblofContentAdapter adapter = new TblofContentAdapter(this, tableContentData);
                ListTblOfContent.Adapter = adapter;
            }            
            else
            {
                // With no index rows and differing language preferences, the table is skipped:
                // slide 1 opens by its content type and this activity finishes. If the course has
                // no main content, a fixed message is shown and the screen closes.
                if (!SharedPreferences.Instance.LanguagePreference.Equals(SharedPreferences.Instance.CourseLanguagePreference))
                {
                    if (Util.MainContentList.Count > 0)
                    {
                        Util.selectedMainScreenCount = 1;
                        CommanAndroidClass.contentTablePush(this, Util.MainContentList[0].Type);
                        Finish();
                    }
                    else
                    {
                        Toast.MakeText(this, "المساق غير متوفر حالياً", ToastLength.Short).Show();
                        this.OnBackPressed();
                    }

                }
               
            }
            // Runs after either branch, including after Finish was called above.
            SetUserLang(savedInstanceState);
        }

        void LayoutTblCrossBack_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }
        void LayoutLearningObjNextArrow_Click(object sender, EventArgs e)
        {
            try
            {
                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {
                    // Starting from the table always records and reports slide 1 with score 0, on
                    // a separate thread. The catch only sees errors raised while starting the
                    // thread.
                    Util.lstVisitSlideNumber.Add(1);
                    APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID), 0, 1);
                })).Start();
            }
            catch { }
            
            // Opens the slide of the first index row, or slide 1 as a Video page when there is no
            // index.
            if (tableContentData != null && tableContentData.Count > 0)
            {
                ContentIndex table = tableContentData[0];
                Util.selectedMainScreenCount = table.currentSlideNumber;
                CommanAndroidClass.contentTablePush(this, table.Type);
            }
            else
            {
                Util.selectedMainScreenCount = 1;
                CommanAndroidClass.contentTablePush(this, "Video");
            }
        }
        void OnTblOfContentListclick(object sender, AdapterView.ItemClickEventArgs e)
        {

            // e.Position matches the order of tableContentData because the adapter was built from
            // this list.
            ContentIndex table = tableContentData[e.Position];
            Util.selectedMainScreenCount = table.currentSlideNumber;
            CommanAndroidClass.contentTablePush(this, table.Type);
        }

        protected override void OnResume()
        {
            base.OnResume();
            LayoutLearningObjNextArrow.Click += new EventHandler(LayoutLearningObjNextArrow_Click);
            LayoutTblCrossBack.Click += new EventHandler(LayoutTblCrossBack_Click);
            ListTblOfContent.ItemClick += OnTblOfContentListclick;
            try
            {
                // Sends on every resume while the list has entries, for example after returning
                // from the slides. The user id is read from the cache rather than
                // Util.loginUserID, and the last visited slide is sent along with the full list.
                if (Util.lstVisitSlideNumber.Count > 0)
                {
                    new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                    {
                        var userID = Util.GetCachedItemValue<int>("UserID");
                        APIClient.getInstance().UpdateScormNew(userID, Convert.ToInt32(Util.selectedCourseID), 0, Util.lstVisitSlideNumber.LastOrDefault(), Util.lstVisitSlideNumber);
                    })).Start();
                }
            }
            catch { }
        }
        /// <summary>
        /// Does not call the base method; it closes the activity and plays the reverse page
        /// transition.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }
        protected override void OnPause()
        {
            base.OnPause();
            // A failure while detaching is logged and does not stop the pause.
            try
            {
                LayoutLearningObjNextArrow.Click -= LayoutLearningObjNextArrow_Click;
                LayoutTblCrossBack.Click -= LayoutTblCrossBack_Click;
                ListTblOfContent.ItemClick -= OnTblOfContentListclick;
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine(ex.Message);
            }
        }

        private void SetUserLang(Bundle savedInstanceState)
        {
            try
            {
                // Runs only when both preferences hold the same value. For example, with both "1"
                // and selectedlanguage English, LanguagePreference becomes "2" and
                // selectedlanguage Arabic. With both "2" and selectedlanguage Arabic,
                // LanguagePreference becomes "1" and selectedlanguage English.
                if (SharedPreferences.Instance.LanguagePreference.Equals(SharedPreferences.Instance.CourseLanguagePreference))
                {
                    if (SharedPreferences.Instance.CourseLanguagePreference == "1")
                    {
                        //English
                        if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
                        {
                            SharedPreferences.Instance.LanguagePreference = "2";
                        }
                        CommanAndroidClass.selectedlanguage = CommanAndroidClass.CurrentLanguage.Arabic.ToString();
                    }
                    else
                    {
                        //Arabic
                        if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.Arabic.ToString())
                        {
                            SharedPreferences.Instance.LanguagePreference = "1";
                        }
                        CommanAndroidClass.selectedlanguage = CommanAndroidClass.CurrentLanguage.English.ToString();
                    }
                    // The current intent is reused with the new language in its defaultLanguage
                    // extra, and the language is applied. This activity is then restarted without
                    // animation before the current instance finishes.
                    Intent intent = this.Intent;
                    intent.PutExtra("defaultLanguage", CommanAndroidClass.selectedlanguage);
                    intent.AddFlags(ActivityFlags.NoAnimation);
                    CommanAndroidClass.SetLanguage(CommanAndroidClass.selectedlanguage);
                    this.StartActivity(intent, savedInstanceState);
                    Finish();
                    OverridePendingTransition(0, 0);
                }
            }
            catch (Exception ex)
            {
                System.Console.Error.WriteLine("SetUserLang------" + ex.Message);
            }
        }

    }
}
