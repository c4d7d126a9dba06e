/*
 * Extension methods that build and show custom AlertDialogs on an activity: a general message
 * dialog and a quiz feedback dialog. Both inflate a layout and fill its title, body and dismiss
 * text before the dialog exists. They then create, wire and show the dialog inside RunOnUiThread.
 * Tapping the dismiss text closes the dialog, sets the cached "PopUp" value to false and then runs
 * the optional callback.
 */
using System;
using System.Linq;
using System.Text;
using Android.App;
using Android.Widget;
using Newtonsoft.Json.Linq;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN
{
    public static class DialogHelper
    {
        /// <summary>
        /// A blank or whitespace-only header falls back to the thankyou string resource, and a
        /// blank dismiss text falls back to OK. The returned dialog is assigned inside the
        /// RunOnUiThread action. That action runs at once only when the caller is already on the UI
        /// thread; from another thread it is queued, and null is returned.
        /// </summary>
        public static AlertDialog ShowDialog(this Activity activity, string body, string HeaderText = "", string DissmissText = "",Action onDismiss = null)
        {
            AlertDialog alertdialog = null;
            var dialogView = Android.Views.LayoutInflater.From(activity).Inflate(ZALDEFEN.Resource.Layout.dialog_general_view, null);

            var dialogTitle = dialogView.FindViewById<TextView>(Resource.Id.dialogTitle);
            var dialogBody = dialogView.FindViewById<TextView>(Resource.Id.dialogBody);
            var txtDissmiss = dialogView.FindViewById<TextView>(Resource.Id.txtDissmiss);

            if (string.IsNullOrWhiteSpace(HeaderText))
            {
                dialogTitle.Text = activity.Resources.GetString(ZALDEFEN.Resource.String.thankyou);
            }
            else
            {
                dialogTitle.Text = HeaderText;
            }

            if (string.IsNullOrWhiteSpace(DissmissText))
            {
                txtDissmiss.Text = activity.Resources.GetString(ZALDEFEN.Resource.String.OK);
            }
            else
            {
                txtDissmiss.Text = DissmissText;
            }

            dialogBody.Text = body;
          
            activity.RunOnUiThread(() =>
            {
                alertdialog = new AlertDialog.Builder(activity).Create();
                alertdialog.SetView(dialogView);
                // A new view is inflated on every call, so each dialog gets exactly one dismiss
                // handler on its own text view.
                txtDissmiss.Click += (sender, e) =>
                    {
                        Util.PutCachedItemValue("PopUp", false);
                        alertdialog.Hide();
                        alertdialog.Cancel();
                        if (onDismiss != null)
                        {
                            onDismiss();
                        }
                    };
                alertdialog.Show();
            });
            return alertdialog;
        }


        /// <summary>
        /// Shows a right or wrong result for a quiz answer. Correct feedback gets a green title and
        /// the submitbuttonC background; any other type gets a red title and submitbutton. The
        /// answer argument is not displayed; it is passed back unchanged to onDismiss when the user
        /// closes the dialog.
        /// </summary>
        public static AlertDialog ShowFeedBackDialog(this Activity activity, Feedback feedback, Action<string> onDismiss = null, string answer = null)
        {
            AlertDialog alertdialog = null;
            var dialogView = Android.Views.LayoutInflater.From(activity).Inflate(Resource.Layout.dialog_feedback_view, null);

            var dialogTitle = dialogView.FindViewById<TextView>(Resource.Id.dialogTitle);
            var dialogBody = dialogView.FindViewById<TextView>(Resource.Id.dialogBody);
            var txtDissmiss = dialogView.FindViewById<TextView>(Resource.Id.txtDissmiss);

            if (feedback.Type == FeedBackType.correct)
            {
                dialogTitle.SetTextColor(activity.Resources.GetColor(Resource.Color.green));
                txtDissmiss.SetBackgroundDrawable(activity.Resources.GetDrawable(Resource.Drawable.submitbuttonC));
            }
            else
            {
                dialogTitle.SetTextColor(Android.Graphics.Color.Red);
                txtDissmiss.SetBackgroundDrawable(activity.Resources.GetDrawable(Resource.Drawable.submitbutton));
            }

            string strIncorrectAns = "اجابتك خاطئة";
            string strCorrectAns = "اجابتك صحيحة";
            string strClose = "إغلاق";

            // The Arabic texts are the defaults, and a CourseLanguagePreference of "2" replaces
            // all three with their English versions.
            if (SharedPreferences.Instance.CourseLanguagePreference == "2")
            {
                strIncorrectAns = "Sorry,that's incorrect";
                strCorrectAns = "Congratulations, that's correct";
                strClose = "Close";
            }

            dialogTitle.Text = feedback.Type == FeedBackType.correct ? strCorrectAns : strIncorrectAns;
            dialogBody.Text = feedback.Text;

            txtDissmiss.Text = strClose;
            // Text containing "#cdata-section" is read as a JSON object, and only that key's value
            // is shown; for example, {"#cdata-section":"Good"} displays Good. JObject.Parse throws
            // on text that is not a JSON object, and this method does not catch it.
            if (!string.IsNullOrEmpty(feedback.Text))
            {
                if (feedback.Text.Contains("#cdata-section"))
                {
                    var jsonData = feedback.Text != null ? JObject.Parse(feedback.Text) : new JObject();
                    dialogBody.Text = jsonData["#cdata-section"].ToString();
                }
                else
                {
                    dialogBody.Text = feedback.Text;
                }
            }
            activity.RunOnUiThread(() =>
            {
                alertdialog = new AlertDialog.Builder(activity).Create();
                alertdialog.SetView(dialogView);
                txtDissmiss.Click += (sender, e) =>
                    {
                        Util.PutCachedItemValue("PopUp", false);
                        alertdialog.Hide();
                        alertdialog.Cancel();
                        if (onDismiss != null)
                        {
                            onDismiss(answer);
                        }
                    };
                alertdialog.Show();

                // The feedback audio starts right after the dialog is shown, still on the UI
                // thread.
                Utility.PlaySound(feedback.Audiofile);
            });
            return alertdialog;

        }
    }
}
