/*
 * Feeds quote texts into a ListView, one TextView per row. Each row gets English or Arabic text
 * according to checkLanguage and a text size according to the orientation flag. The rows show only
 * the quote text; authors appear in the dialog opened by QuotationActivity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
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
    public class QuotationAdapter : BaseAdapter<Quotes>
    {

        List<Quotes> ListQuotesItems;

        Activity contenxt;

        public QuotationAdapter(Activity context, List<Quotes> ListQuotesItems)
            : base()
        {
            this.contenxt = context;
            this.ListQuotesItems = ListQuotesItems;
        }

        /// <summary>
        /// Row ids are just list positions.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Indexes straight into the list the activity passed in, so positions match the activity's
        /// quotesLst.
        /// </summary>
        public override Quotes this[int position]
        {
            get { return ListQuotesItems[position]; }
        }

        public override Java.Lang.Object GetItem(int position)
        {
            return base.GetItem(position);
        }

        public override int Count
        {
            get { return ListQuotesItems.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = ListQuotesItems[position];


            var view = convertView;
            // A recycled row keeps its old text and size, so both are set again below on every
            // call.
            if (view == null) // no view to re-use, create new
                view = contenxt.LayoutInflater.Inflate(ZALDEFEN.Resource.Layout.quoteadapter_view, null);

            TextView txtquotes = view.FindViewById<TextView>(ZALDEFEN.Resource.Id.lblquotes);

            // A true result shows QuotesText and false shows QuotesTextAr, the same split
            // QuotationActivity uses for its dialog.
            if (CommanAndroidClass.checkLanguage(null))
            {
                txtquotes.Text = item.QuotesText;
            }
            else
            {
                txtquotes.Text = item.QuotesTextAr;
            }

            // A true Orientationflag selects sp_16 and false selects sp_14. Both dimensions are
            // read through the plugin's current activity, not through the adapter's own context.
            if (CommanAndroidClass.Orientationflag())
            {
                // GetDimension returns pixels, so the size is set in pixels.
                txtquotes.SetTextSize(Android.Util.ComplexUnitType.Px, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.GetDimension(ZALDEFEN.Resource.Dimension.sp_16));
            }

            else
            {
                txtquotes.SetTextSize(Android.Util.ComplexUnitType.Px, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Resources.GetDimension(ZALDEFEN.Resource.Dimension.sp_14));
            }

           
            return view;
        }

    }

}
