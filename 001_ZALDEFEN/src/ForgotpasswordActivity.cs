/*
 * Lets a user ask the server to mail a password reset to a typed address. Both the send button and
 * the keyboard's Done action lead to ResendPassword. It hides the keyboard, shows a non-cancelable
 * progress dialog, checks for input and network, then calls the API client off the UI thread and
 * shows the reply as a toast. When Orientationflag is false, OnCreate resizes the text block and
 * button in code. Back, the cancel text and the back button all go through OnBackPressed.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ForgotpasswordActivity : BaseActivity, TextView.IOnEditorActionListener
    {
        /// <summary>
        /// A field so that ResendPassword and the keyboard handler can both read the typed address.
        /// </summary>
        EditText TxtEditMail;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.ForgotpasswordLayout);
            TextView Tvdialogcancel = FindViewById<TextView>(Resource.Id.Tvdialogcancel);
            Button BtnResendPasswrd = FindViewById<Button>(Resource.Id.BtnResendPasswrd);
            TxtEditMail = FindViewById<EditText>(Resource.Id.TxtEditMail);
            ImageView imgBackBtn = FindViewById<ImageView>(Resource.Id.imgBackBtn);
            LinearLayout LinearLayout_innertext = FindViewById<LinearLayout>(Resource.Id.LinearLayout_innertext);
            LinearLayout LinearLayout_innernest = FindViewById<LinearLayout>(Resource.Id.LinearLayout_innernest);
            LinearLayout imgbackLayout = FindViewById<LinearLayout>(Resource.Id.backbtnlayout);
            TxtEditMail.SetSelection(0);

            imgbackLayout.Click += (sender, e) =>
            {
                OnBackPressed();
            };

            if (CommanAndroidClass.checkLanguage(null))
            {
                imgBackBtn.RotationY = 0;
            }
            else
            {
                imgBackBtn.RotationY = 180;
            }

            // When Orientationflag is false the layout is set in code, with margins taken as
            // fractions of the screen and passed through ConvertPixelsToDp. For example, a
            // 1200-pixel tall, 900-pixel wide screen passes 200 for the top margin and 300 for
            // each side margin.
            if (!CommanAndroidClass.Orientationflag())
            {

                DisplayMetrics displayMetrics = Resources.DisplayMetrics;
                var width = displayMetrics.WidthPixels;
                var height = displayMetrics.HeightPixels;

                LinearLayout.LayoutParams innerTextLayout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
                innerTextLayout.TopMargin = (int)CommanAndroidClass.ConvertPixelsToDp(height / 6);
                innerTextLayout.MarginStart = (int)CommanAndroidClass.ConvertPixelsToDp(width / 3);
                innerTextLayout.MarginEnd = (int)CommanAndroidClass.ConvertPixelsToDp(width / 3);
                LinearLayout_innertext.LayoutParameters = innerTextLayout;

                // The button gets a fixed size of 550 by 80, which LinearLayout.LayoutParams takes
                // as pixels.
                LinearLayout.LayoutParams _resendButtonLayout = new LinearLayout.LayoutParams(550, 80);
                BtnResendPasswrd.LayoutParameters = _resendButtonLayout;
            }

            Tvdialogcancel.Click += (c, e) =>
                {
                    OnBackPressed();

                };
            // Tapping the inner layout passes the resend button, not the mail field, to
            // ShowKeyboard.
            LinearLayout_innernest.Click += (c, e) =>
                {
                    CommanAndroidClass.ShowKeyboard(BtnResendPasswrd);
                };

            BtnResendPasswrd.Click += ResendPassword;
            TxtEditMail.SetOnEditorActionListener(this);
        }

        /// <summary>
        /// Closes the screen and plays the reverse transition; the cancel text and the back button
        /// layout both share this path.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        async void ResendPassword(object sender, EventArgs e)
        {
            CommanAndroidClass.HideKeyboard(TxtEditMail);
            ProgressDialog mDialog = new ProgressDialog(this);
            mDialog.SetMessage(this.Resources.GetString(Resource.String.progreesmessage));
            mDialog.SetCancelable(false);
            mDialog.Show();
            // The dialog is shown before the checks, so each early branch dismisses it itself.
            // Only an empty string is rejected; text made of spaces still goes to the server.
            if (TxtEditMail.Text == "")
            {
                Toast.MakeText(this, this.Resources.GetString(Resource.String.fillalldata), ToastLength.Short).Show();
                mDialog.Dismiss();
            }
            else
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {


                    try
                    {
                        // The awaited task ends once the reply has been passed to the UI thread, so
                        // the finally block dismisses the dialog after the server reply arrives.
                        await Task.Run(() =>
                        {
                            return ZALDEFEN.Core.APIClient.getInstance().RecoverPassword(TxtEditMail.Text, "2").ContinueWith(t =>
                            {
                                RunOnUiThread(() =>
                                {
                                    try
                                    {
                                        // Toasts touch views, so the reply is parsed and shown on the
                                        // UI thread; a failed request or a reply that can't be read
                                        // shows the retry message.
                                        JObject result = JObject.Parse(t.Result);

                                        // A Result other than success or failure shows no toast. A
                                        // missing Result key makes ToString throw, and the inner
                                        // catch turns that into the retry message.
                                        if (result["Result"].ToString() == "success")
                                        {
                                            Toast.MakeText(this, "Mail Sent" + result["successMsg"], ToastLength.Short).Show();
                                        }
                                        else if (result["Result"].ToString() == "failure")
                                        {

                                            Toast.MakeText(this, "Oops..." + result["errorMsg"], ToastLength.Short).Show();
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        Toast.MakeText(this, "Please try after some time", ToastLength.Short).Show();
                                    }
                                });
                            });
                        });
                    }
                    catch (Exception)
                    {
                        // Reached when the task itself faults, for example when RecoverPassword
                        // throws before it returns its task.
                        Toast.MakeText(this, "Please try after some time", ToastLength.Short).Show();
                    }
                    finally
                    {
                        mDialog.Dismiss();
                    }

                }
                else
                {
                    Toast.MakeText(this, this.Resources.GetString(Resource.String.str_NetConnection), ToastLength.Short).Show();
                    mDialog.Dismiss();
                }
            }
        }

        /// <summary>
        /// Done on the soft keyboard sends the request, passing null sender and args since
        /// ResendPassword reads neither. Returning true consumes the action; any other action
        /// returns false and gets default handling.
        /// </summary>
        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            if (actionId == ImeAction.Done)
            {
                ResendPassword(null, null);
                return true;
            }
            return false;
        }


    }
}
