/*
 * Shows one news or event article. It reads the id from the "NewsID" extra, fetches the item
 * through APIClient and renders its Article HTML in a WebView. The fetch runs asynchronously, and
 * the view is filled on the UI thread only when the task did not fault, so a faulted fetch leaves
 * the page blank. Back, from the header layout or the system button, finishes the activity with a
 * reverse page transition.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;
using System.Linq;
using ZALDEFEN.Core;
using static Android.Views.View;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class NewsEventDetailActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);

            SetContentView(Resource.Layout.newseventdetailview);

           
            // Defaults to -1 when the extra is missing, and that value is still passed to
            // GetNewsById.
            int newsId = Intent.GetIntExtra("NewsID", -1);
            LinearLayout BackLayout = FindViewById<LinearLayout>(Resource.Id.backLayout);

            // When checkLanguage answers false the back layout is mirrored on its Y axis, so the
            // arrow points the other way.
            if (!CommanAndroidClass.checkLanguage(this))
            {
                BackLayout.RotationY = 180;
            }
            else
            {
                BackLayout.RotationY= 0;
            }
            
            BackLayout.Click += delegate {

                OnBackPressed();
                
            };

            APIClient.getInstance().GetNewsById(newsId).ContinueWith((t) =>
            {
                if (!t.IsFaulted)
                {
                    News newsItem = t.Result;
                    // Article text with no <body> tag, checked case-insensitively, is wrapped in a
                    // minimal html/body document before loading.
                    var Article = newsItem.Article.ToLower().Contains("<body>") ? newsItem.Article : "<html><body>" + newsItem.Article + "</body></html>";
                    this.RunOnUiThread(() =>
                    {
                        WebView web = FindViewById<WebView>(Resource.Id.webView2);
                        web.Settings.JavaScriptEnabled = true;
                        web.Settings.AllowFileAccessFromFileURLs = false;
                        web.Settings.AllowUniversalAccessFromFileURLs = false;
                        web.LoadDataWithBaseURL(null, Article, "text/html", "UTF-8", null);
                    });
                }
            });
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

    }
}
