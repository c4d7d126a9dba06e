/*
 * Shows the course note in a notes tab and opens NotesDetailActivity when the tab image is tapped.
 * On each resume, when the network is available, it fetches the note for the selected course and
 * the cached user id. It then saves the note to the local database with UpdateProgram, shows it,
 * and copies it to Util.courseNoteMsg. A progress dialog that cannot be cancelled covers the
 * fetch.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using Plugin.CurrentActivity;
using Plugin.Connectivity;
using Newtonsoft.Json.Linq;
using Android.Util;
using System.Threading;

namespace ZALDEFEN
{
    public class NotesFragment : BaseFragment
    {
        TextView TxtTabNotes;
        public override View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            View v = LayoutInflater.From(CrossCurrentActivity.Current.Activity).Inflate(Resource.Layout.Fragment_Notes, null);
            var imgTabNotesDetail = v.FindViewById<ImageView>(Resource.Id.imgTabNotes);
            TxtTabNotes = v.FindViewById<TextView>(Resource.Id.txtTabNotes);
            imgTabNotesDetail.Click += delegate
            {
                Activity.StartActivity(typeof(NotesDetailActivity));
            };
            return v;
        }

        private void GetNotesData()
        {            
            // Without a network nothing happens, and the text view keeps its earlier value.
            if (CommanAndroidClass.IsNetworkAvailable)
            {
                // Kept for the answer, which may come after the fragment has left its activity.
                var activity = this.Activity;
                var mDialog = new ProgressDialog(this.Activity);
                mDialog.SetCancelable(false);
                mDialog.SetMessage(this.Resources.GetString(Resource.String.Loading));
                mDialog.Show();
                new Thread(() =>
                {
                    // The request is started from the UI thread, and its continuation returns to
                    // the UI thread before touching views, because ContinueWith may run on another
                    // thread.
                    activity.RunOnUiThread(async () =>
                    {
                        await APIClient.getInstance().GetNotes(Util.selectedCourseID, Util.GetCachedItemValue<int>("UserID").ToString()).ContinueWith((r) =>
                        {
                            activity.RunOnUiThread(() =>
                            {
                                try
                                {
                                    var json = JObject.Parse(r.Result);
                                    string notesMsg = string.Empty;
                                    // A missing "Note" key and a note of a single space both
                                    // become an empty string, so the database and the tab store
                                    // empty text; for example, {"Note":" "} stores "".
                                    if (json["Note"] != null)
                                    {
                                        notesMsg = json["Note"].ToString();
                                    }
                                    if (notesMsg.Equals(" "))
                                    {
                                        notesMsg = string.Empty;
                                    }
                                    SQLClient.getInstance().UpdateProgram(Util.selectedCourseID, notesMsg);
                                    TxtTabNotes.Text = notesMsg;
                                    Util.courseNoteMsg = TxtTabNotes.Text;
                                    mDialog.Dismiss();
                                }
                                catch (Exception ex)
                                {
                                    mDialog.Dismiss();
                                }
                            });
                        });
                    });
                }).Start();
            }
        }

        public override void OnResume()
        {
            base.OnResume();
            GetNotesData();
        }
    }
}
