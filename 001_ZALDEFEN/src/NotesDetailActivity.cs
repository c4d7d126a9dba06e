/*
 * Shows one course's note on a portrait screen, loads it from the server when online, and lets the
 * user edit, save or cancel it. OnCreate wires four header layouts so that the edit icon switches
 * to edit mode and keeps a copy of the text, cancel puts that copy back, and done hands off to
 * OnDoneClick. OnDoneClick writes the text to the local database first and then posts it to the
 * server. At startup, when a network is available, the note is fetched behind a modal progress
 * dialog, stored locally, shown and copied into Util.courseNoteMsg. Both network paths move view
 * and dialog work back to the UI thread.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Media;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class NotesDetailActivity : BaseActivity
    {
        /// <summary>
        /// Holds the text captured when edit mode starts, so that cancel can discard whatever was
        /// typed since.
        /// </summary>
        string noteBeforeEdit = string.Empty;
        EditText EditTxtNotesDetail;
        /// <summary>
        /// Called when the activity is first created.
        /// </summary>
        /// <param name="bundle">Bundle.</param>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before SetContentView, so this call
            // has to come first.
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.NotesDetailPage);

            LinearLayout LayoutNotesdetailBack = FindViewById<LinearLayout>(Resource.Id.LayoutNotesdetailBack);
            LinearLayout LayoutNotesdetailcancel = FindViewById<LinearLayout>(Resource.Id.LayoutNotesdetailcancel);
            LinearLayout LayoutNotesdetailEditicon = FindViewById<LinearLayout>(Resource.Id.LayoutNotesdetailEditicon);
            LinearLayout LayoutNotesdetailDone = FindViewById<LinearLayout>(Resource.Id.LayoutNotesdetailDone);

            EditTxtNotesDetail = FindViewById<EditText>(Resource.Id.EditTxtNotesDetail);

            ImageView imgEditdoneicon = FindViewById<ImageView>(Resource.Id.imgEditdoneicon);
            ImageView imgEditcancel = FindViewById<ImageView>(Resource.Id.imgEditcancel);
            ImageView ImgNotesdetailBack = FindViewById<ImageView>(Resource.Id.ImgNotesdetailBack);

            // Enters edit mode by enabling the field, swapping edit and back for done and cancel,
            // and saving the current text for cancel.
            LayoutNotesdetailEditicon.Click += delegate
            {
                EditTxtNotesDetail.Enabled = true;
                LayoutNotesdetailEditicon.Visibility = ViewStates.Gone;
                LayoutNotesdetailDone.Visibility = ViewStates.Visible;
                LayoutNotesdetailBack.Visibility = ViewStates.Gone;
                LayoutNotesdetailcancel.Visibility = ViewStates.Visible;
                EditTxtNotesDetail.Enabled = true;

                noteBeforeEdit = EditTxtNotesDetail.Text;
            };

            // Done always returns to view mode. When offline it skips OnDoneClick, so the typed
            // text stays in the field but is neither stored locally nor sent.
            LayoutNotesdetailDone.Click += delegate
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    OnDoneClick();
                }
                else
                {
                    Toast.MakeText(this, this.Resources.GetString(Resource.String.no_internet), ToastLength.Short).Show();
                }

                LayoutNotesdetailEditicon.Visibility = ViewStates.Visible;
                LayoutNotesdetailBack.Visibility = ViewStates.Visible;
                LayoutNotesdetailDone.Visibility = ViewStates.Gone;
                LayoutNotesdetailcancel.Visibility = ViewStates.Gone;
                EditTxtNotesDetail.Enabled = false;
            };

            // Leaves edit mode and restores the text captured when editing began.
            LayoutNotesdetailcancel.Click += delegate
            {
                LayoutNotesdetailEditicon.Visibility = ViewStates.Visible;
                LayoutNotesdetailBack.Visibility = ViewStates.Visible;
                LayoutNotesdetailDone.Visibility = ViewStates.Gone;
                LayoutNotesdetailcancel.Visibility = ViewStates.Gone;
                EditTxtNotesDetail.Enabled = false;
                EditTxtNotesDetail.Text = noteBeforeEdit;
            };

            LayoutNotesdetailBack.Click += delegate
            {
                 OnBackPressed();
            };
            // When checkLanguage is true the icons are shown as drawn. Otherwise a 180 degree Y
            // rotation mirrors them horizontally.
            if (CommanAndroidClass.checkLanguage(this))
            {
                ImgNotesdetailBack.RotationY = 0;
                imgEditdoneicon.RotationY = 0;
                imgEditcancel.RotationY = 0;
            }
            else
            {
                ImgNotesdetailBack.RotationY = 180;
                imgEditdoneicon.RotationY = 180;
                imgEditcancel.RotationY = 180;
            }

            // The fetch runs only when online. Offline, the field keeps whatever the layout gives
            // it.
            if (CommanAndroidClass.IsNetworkAvailable)
            {
                var mDialog = new ProgressDialog(this);
                mDialog.SetCancelable(false);
                mDialog.SetMessage(this.Resources.GetString(Resource.String.loading));
                mDialog.Show();
                // The new thread at once posts back to the UI thread, where the async lambda
                // starts GetNotes. The await lets the UI thread keep running while the request is
                // in flight.
                Thread t1 = new Thread(() =>
                {
                    RunOnUiThread(async () =>
                    {
                        try
                        {
                            await APIClient.getInstance().GetNotes(Util.selectedCourseID, Util.GetCachedItemValue<int>("UserID").ToString()).ContinueWith(r =>
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // A faulted or empty response leaves the field as it was
                                        // but still dismisses the dialog. A parse failure lands in
                                        // the catch, which also dismisses it.
                                        if (!r.IsFaulted && !string.IsNullOrEmpty(r.Result))
                                        {
                                            JObject jResult = JObject.Parse(r.Result);
                                            string noteInfo = string.Empty;
                                            if (jResult["Note"] != null)
                                            {
                                                noteInfo = jResult["Note"].ToString();
                                            }
                                            // A note of a single space counts as no note. For
                                            // example, "Note": " " becomes "" in both the local
                                            // store and the field.
                                            if (noteInfo.Equals(" "))
                                            {
                                                noteInfo = string.Empty;
                                            }
                                            // The local copy is updated before the field, so the
                                            // database and Util.courseNoteMsg end up holding the
                                            // same text.
                                            SQLClient.getInstance().UpdateProgram(Util.selectedCourseID, noteInfo);
                                            EditTxtNotesDetail.Text = noteInfo;
                                            Util.courseNoteMsg = EditTxtNotesDetail.Text;
                                        }
                                        mDialog.Dismiss();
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
                    });
                });
                t1.Start();
            }
        }

        /// <summary>
        /// Both the system back button and the header back layout end here and finish the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        /// <summary>
        /// Being async void, this cannot be awaited by the click handler, which changes the header
        /// back to view mode straight away. The local save happens before any network check, so it
        /// is kept whatever the server answers.
        /// </summary>
        private async void OnDoneClick()
        {
            SQLClient.getInstance().UpdateProgram(Util.selectedCourseID, EditTxtNotesDetail.Text);
            if (CommanAndroidClass.IsNetworkAvailable)
            {
                var mDialog = new ProgressDialog(this);
                mDialog.SetCancelable(false);
                mDialog.SetMessage(this.Resources.GetString(Resource.String.loading));
                mDialog.Show();

                try
                {
                    // Task.Run moves the SetNotes request off the UI thread. The awaited task
                    // completes once the continuation has posted its UI callback, not when that
                    // callback has run.
                    await Task.Run(async () =>
                    {
                        await APIClient.getInstance().SetNotes(Util.selectedCourseID, Util.GetCachedItemValue<int>("UserID").ToString(), EditTxtNotesDetail.Text, "2").ContinueWith(r =>
                        {
                            // As on the note's fetch, view and dialog work goes back to the UI thread.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    if (!r.IsFaulted && !string.IsNullOrEmpty(r.Result))
                                    {
                                        JObject Result = JObject.Parse(r.Result);
                                        // Only a "Result" of exactly "success" disables the field.
                                        // A response without that key throws inside the try, and
                                        // the catch dismisses the dialog.
                                        if (Result["Result"].ToString() == "success")
                                        {
                                            EditTxtNotesDetail.Enabled = false;
                                        }
                                    }
                                    mDialog.Dismiss();
                                }
                                catch (Exception msg)
                                {
                                    System.Console.Write("msg update:::" + msg.Message);
                                    mDialog.Dismiss();
                                }
                            });
                        });
                    });
                }

                catch
                {
                }
                finally
                {
                    // This can run before the posted UI callback does, so Dismiss may be called on
                    // the same dialog more than once.
                    mDialog.Dismiss();
                }
            }
            else
            {
                // The offline message uses the application context rather than the activity.
                Toast.MakeText(this.ApplicationContext, this.Resources.GetString(Resource.String.no_internet), ToastLength.Short).Show();
            }
        }
    }
}
