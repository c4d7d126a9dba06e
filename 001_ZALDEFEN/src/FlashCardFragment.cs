/*
 * Loads a course's flash cards into a ViewPager, using data already in the local database when it
 * exists. loadData checks the database for the selected course and, if rows exist, reads the image
 * and audio paths and the cards at once. Otherwise, when the network is up, it shows a progress
 * dialog that cannot be cancelled, downloads the course screens, and then reads the cards from the
 * database. Both paths end in FlashcardAdapterData, which attaches a CourseFlashAdapter to the
 * pager. The course id, image path and audio path are static fields on Util, shared with the rest
 * of the program.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using ZALDEFEN.Core;
using System.Threading.Tasks;
using ZALDEFEN.Models;
using Plugin.Connectivity;
using Plugin.CurrentActivity;
using Android.Support.V4.App;

namespace ZALDEFEN
{
    public class FlashCardFragment : BaseFragment
    {
        public ViewPager pager;
        public CourseFlashAdapter adapter;
        /// <summary>
        /// Supplies the context and the SupportFragmentManager for the pager's adapter.
        /// </summary>
        CourseDetailTabActivity cont;
        public FlashCardFragment(CourseDetailTabActivity cont)
        {
            this.cont = cont;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.Fragment_FlashCard, null);
            pager = v.FindViewById<ViewPager>(Resource.Id.flashCards_pager);
            // loadData is async void, so the view is returned before any download finishes, and
            // the pager stays empty until FlashcardAdapterData runs.
            loadData();
            return v;

        }
        public async void loadData()
        {
            // A non-empty result counts as the course being stored locally, so no network call is
            // made.
            if (SQLClient.getInstance().GetSplashDetail(Convert.ToInt32(Util.selectedCourseID)).Count > 0)
            {
                Programms programms = SQLClient.getInstance().GetCourse(Util.selectedCourseID);
                Util.imagePath = programms.ImagesPath;
                Util.audioPath = programms.AudiosPath;
                FlashCard flashCardData = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Util.selectedCourseID));
                FlashcardAdapterData(flashCardData);
            }
            else
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    var mDialog = new ProgressDialog(this.Activity);
                    mDialog.SetCancelable(false);
                    mDialog.SetMessage(this.Resources.GetString(Resource.String.Loading));
                    mDialog.Show();
                    // Captured here on the UI thread so that the continuation below can touch
                    // views and the dialog, even though the download is started from a worker
                    // thread.
                    var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
                    await Task.Run(() =>
                   {

                       Programms programms = SQLClient.getInstance().GetCourse(Util.selectedCourseID);
                       Util.imagePath = programms.ImagesPath;
                       Util.audioPath = programms.AudiosPath;
                       // The download uses the course's JsonPath. The cards are then read from the
                       // database, not from the result, back on the UI thread. A null result shows
                       // the error toast instead.
                       APIClient.getInstance().GetScreens(programms.JsonPath).ContinueWith((t) =>
                       {
                           try
                           {
                               if (t.Result != null)
                               {
                                   FlashCard flashCardData = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Util.selectedCourseID));
                                   FlashcardAdapterData(flashCardData);
                               }
                               else
                               {
                                   Toast.MakeText(this.Activity, Resource.String.msgError, ToastLength.Short).Show();
                               }
                               // The dialog is dismissed on success, on a null result and on an
                               // exception.
                               mDialog.Dismiss();
                           }
                           catch
                           {
                               mDialog.Dismiss();
                           }
                           mDialog.Dismiss();
                       }, uiScheduler);
                   });
                }
                else
                {
                    // With no stored data and no network, only a toast is shown and the pager gets
                    // no adapter.
                    Toast.MakeText(this.Activity, Resources.GetString(Resource.String.InternetConnection), ToastLength.Short).Show();
                }
            }
        }

        private void FlashcardAdapterData(FlashCard flashCardData)
        {
            // An empty card list leaves the pager without an adapter.
            if (flashCardData.Contents.Count > 0)
            {
                adapter = new CourseFlashAdapter(cont, cont.SupportFragmentManager, flashCardData);
                pager.Adapter = adapter;
                pager.SetOnPageChangeListener(adapter);
                // Starts at the first card, and the move is animated.
                pager.SetCurrentItem(0, true);
                // Keeps three pages on each side of the current one alive, so nearby pages are not
                // rebuilt while paging.
                pager.OffscreenPageLimit = 3;
                pager.PageMargin = 0;
            }
        }
    }
}
