/*
 * Shows all quotes from the local database in a list and opens a dialog with the full quote and
 * its author when a row is tapped. quotesLst backs both the adapter and the click handler, so a
 * tap's position maps straight to its record. The language test picks either the English or the
 * Arabic text and author fields.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using ZALDEFEN;
using ZALDEFEN.Models;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class QuotationActivity : BaseActivity
    {

        List<Quotes> quotesLst;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            this.RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(ZALDEFEN.Resource.Layout.activity_quotation);

            ListView listview = FindViewById<ListView>(Resource.Id.quotelist_view);
            LinearLayout LayoutBack = FindViewById<LinearLayout>(Resource.Id.linearLayoutBack);
            ImageView ImgBack = FindViewById<ImageView>(Resource.Id.imageViewBack);

            quotesLst = SQLClient.getInstance().GetAllQuotes();

            QuotationAdapter adapter = new QuotationAdapter(this, quotesLst);
            listview.Adapter = adapter;

            listview.ItemClick += OnQuotesListClick;

            if (CommanAndroidClass.checkLanguage(this))
            {
                ImgBack.RotationY = 0;
            }
            else
            {
               
                ImgBack.RotationY = 180;
            }

            // The back layout finishes the activity directly, without going through OnBackPressed.
            LayoutBack.Click += (object sender, EventArgs e) =>
            {
                this.Finish();
                CommanAndroidClass.OnReversePage(this);
            };

        }

        private void OnQuotesListClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var quote = quotesLst[e.Position];

            // Only quotes whose QuotesText has at least two characters open a dialog. The test
            // uses QuotesText even when the Arabic fields are the ones shown.
            if (quotesLst != null && quote.QuotesText.Length > 1)
            {
                string quoteWithAuthor;
                // The author goes on its own line after a dash; for example, text "Keep going"
                // with author "Anon" becomes "Keep going\n- Anon".
                if (CommanAndroidClass.checkLanguage(this))
                {
                    quoteWithAuthor = quote.QuotesText + "\n- " + quote.QuotesAuthor;
                }
                else
                {
                     quoteWithAuthor = quote.QuotesTextAr + "\n- " + quote.QuotesAuthorAr;                   
                }
                // No header or dismiss text is passed, so the dialog shows the thankyou title and
                // the OK button.
                DialogHelper.ShowDialog(this, quoteWithAuthor);
            }
        }
    }

}
