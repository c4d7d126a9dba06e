/*
 * Shows a booklet PDF in a portrait WebView with no title bar. It passes the URL from the "pdfUrl"
 * intent extra to the Google Docs viewer, which renders the PDF as an embedded page.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class BookletPdfActivity : BaseActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.booktlpdfview);

            WebView pdfview = FindViewById<WebView>(Resource.Id.webviewpdf);

            pdfview.Settings.JavaScriptEnabled = true;
            var url = Intent.GetStringExtra("pdfUrl");

            // The extra is appended after url= exactly as received, so the viewer gets whatever
            // string the caller stored.
            pdfview.LoadUrl("https://docs.google.com/gview?embedded=true&url=" + url);

        

        }
    }
}
