/*
 * Shows one news item as a page. It inflates a layout, fills its header and title from the list
 * entry at Positionoflayout, and loads that entry's thumbnail asynchronously. Tapping the page
 * opens the detail activity for the article id. The view is disabled on tap and re-enabled in
 * OnPause, which blocks repeated taps until the page is left.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN;
using ZALDEFEN.Core;
using Plugin.CurrentActivity;

namespace ZALDEFEN
{
    public class HomeFragment : BaseFragment
    {
        /// <summary>
        /// Index into the news list that picks this page's item, so it must lie within the list's
        /// bounds.
        /// </summary>
        public int Positionoflayout;
        Activity context;
        View view;
        List<News> _newsHeaderLst;
        /// <summary>
        /// Only this constructor sets the activity and list that OnCreateView reads.
        /// </summary>
        public HomeFragment(int layoutposition, Activity context, List<News> NewsHeaderLst)
        {
            this.context = context;
            Positionoflayout = layoutposition;
            _newsHeaderLst = NewsHeaderLst;

        }
        public HomeFragment(int layoutposition)
        {
            this.Positionoflayout = layoutposition;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.Fragment_HomeQuote, null);
            var header = view.FindViewById<TextView>(Resource.Id.qtxtHeader);
            var title = view.FindViewById<TextView>(Resource.Id.qtxtTitle);
            var hmimgbackBtn = view.FindViewById<ImageView>(Resource.Id.qHmimgbackBtn);
            CommanAndroidClass.LanguagePref(context, view);
            // When checkLanguage returns false, the whole view is flipped 180 degrees around its
            // vertical axis.
            if (CommanAndroidClass.checkLanguage(null))
            {
                view.RotationY = 0f;
            }
            else
            {
                view.RotationY = 180f;
            }
            view.Click += delegate
            {
                // Disabling here stops further taps from starting another detail activity before
                // OnPause re-enables the view.
                view.Enabled = false;
                Intent newsIntent = new Intent(context, typeof(NewsEventDetailActivity));
                newsIntent.PutExtra("NewsID", _newsHeaderLst[Positionoflayout].NewsArticleId);
                context.StartActivity(newsIntent);
                CommanAndroidClass.OnPageBack(context);
            };
            // Description and Title are parsed as HTML, so their markup renders as styled text.
            header.SetText(Android.Text.Html.FromHtml(_newsHeaderLst[Positionoflayout].Description), TextView.BufferType.Normal);
            title.SetText(Android.Text.Html.FromHtml(_newsHeaderLst[Positionoflayout].Title), TextView.BufferType.Normal);

            // The continuation runs only if the download completed, and on the synchronization
            // context captured here, so the ImageView is updated from the thread that created it.
            Utility.GetCourseBitmapAsync("", this.Activity, _newsHeaderLst[Positionoflayout].ThumbnailUrl).ContinueWith((t) =>
            {
                hmimgbackBtn.SetImageBitmap(t.Result);
            }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

            return view;
        }
        public override void OnPause()
        {
            base.OnPause();
            // Re-enables taps once this page has been paused, for example when the detail activity
            // covers it.
            view.Enabled = true;
        }
    }
}
