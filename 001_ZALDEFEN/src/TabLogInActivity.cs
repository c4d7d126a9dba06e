/*
 * Serves as the landscape login screen, with a sliding FAQ panel, links to password recovery and
 * registration, and an exit path. A login runs only when both fields are filled and the network is
 * up. The API call starts on a new thread, and its continuation returns to the UI thread to
 * dismiss the progress dialog and either open HomeTabActivity or show a toast. After a successful
 * login with no stored quotes, Util.ServicesData runs, and the "Login" and "PopUp" flags are
 * cached as true. Exiting relaunches this activity with an "Exit" extra and ClearTop, and OnCreate
 * then finishes at once.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Widget;
using UrlImageViewHelper;
using System.Xml.Serialization;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using System.Collections.Generic;
using SlidingMenuSharp;

using Android.Support.V4.View;
using Android.Support.V4.App;

using Android.Graphics;
using Plugin.Connectivity;
using System.Threading;
using Android.Icu.Text;

namespace ZALDEFEN
{
    /// <summary>
    /// A homescreen class to show the registered user or to prompts login or signup screen for a new user.
    /// </summary>
	[Activity(ScreenOrientation=ScreenOrientation.Landscape, WindowSoftInputMode =SoftInput.StateAlwaysHidden)]
    public class TabLogInActivity : BaseActivity, TextView.IOnEditorActionListener
    {
		#region PRIVATE PROPERTIES

        /// <summary>
        /// True while the FAQ panel is shown, so the open tap and the close tap each act only in
        /// the matching state.
        /// </summary>
        private bool faqflag;
		private EditText EditTxtUsername;
		private EditText EditTxtpasswrd;
		private RelativeLayout LayoutMainFaq;

		#endregion

		#region METHODS
		
		   /// <summary>
        /// To handle the UI
        /// </summary> 
		protected override void OnCreate (Bundle bundle) 
		{
            base.OnCreate(bundle);
            // An exit request from HandleClicked finishes the activity before any layout is set;
            // ClearTop has already removed the activities above it.
            if (Intent.GetBooleanExtra("Exit", false))
            {
                Finish();
                return;
            }
            else
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.loginscreenLayout);
                LayoutMainFaq = FindViewById<RelativeLayout>(Resource.Id.LayoutLoginFaq);
                View signUpLayout = FindViewById<LinearLayout>(Resource.Id.LayoutLoginSignUp);
                LinearLayout loginFaqLayout = FindViewById<LinearLayout>(Resource.Id.LayoutLoginFaqClick);
                Button BtnLoginTab = FindViewById<Button>(Resource.Id.BtnLoginTab);
                EditTxtUsername = FindViewById<EditText>(Resource.Id.EditTxtLoginUsername);
                EditTxtpasswrd = FindViewById<EditText>(Resource.Id.EditTxtLoginPasswrd);
                TextView txtforgotpass = FindViewById<TextView>(Resource.Id.txtForgotpasswrd);
                // An alpha of 70 out of 255 makes both backgrounds mostly transparent.
                signUpLayout.Background.Alpha = 70;
                LayoutMainFaq.Background.Alpha = 70;

                // Starts with the FAQ panel hidden, which OnBackPressed reads as closed.
                ViewGoneAnim(LayoutMainFaq);
                CommanAndroidClass.HideKeyboard(EditTxtUsername);
                CommanAndroidClass.HideKeyboard(EditTxtpasswrd);
                EditTxtUsername.SetSelection(0);
                EditTxtpasswrd.SetSelection(0);
                // Masks the password, and the editor listener lets the keyboard's Done key start
                // the login.
                EditTxtpasswrd.TransformationMethod = PasswordTransformationMethod.Instance;
                EditTxtpasswrd.SetOnEditorActionListener(this);
                BtnLoginTab.Click += Onloginclick;
                txtforgotpass.Click += (c, e) =>
                {
                    StartActivity(typeof(ForgotpasswordActivity));
                    CommanAndroidClass.OnPageBack(this);
                };
                signUpLayout.Click += (c, e) =>
                {
                    StartActivity(typeof(RegisterationActivity));
                    CommanAndroidClass.OnPageBack(this);
                };
                loginFaqLayout.Click += (c, e) =>
                {
                    if (!faqflag)
                    {
                        // FAQ content is loaded through a new LoginFaqClass each time the panel
                        // opens.
                        LoginFaqClass faq = new LoginFaqClass();
                        faq.FaqData(this);
                        ViewVisibleAnim(LayoutMainFaq);
                        faqflag = true;
                    }
                };
                LayoutMainFaq.Click += (c, e) =>
                {
                    if (faqflag)
                    {
                        ViewGoneAnim(LayoutMainFaq);
                        faqflag = false;
                    }
                };
            }

		}

        public override void OnBackPressed()
        {
            // With the panel hidden, back asks whether to exit; with it open, back only closes the
            // panel.
            if (LayoutMainFaq.Visibility == ViewStates.Gone)
            {
                AlertDialogClass.ShowAlert(this, "Are you sure to exit the application?", "Ok", "Cancel",HandleClicked);
            }
            else
            {
                ViewGoneAnim(LayoutMainFaq);
                faqflag = false;
            }
		}

        public bool OnEditorAction(TextView v, ImeAction actionId, KeyEvent e)
        {
            if (actionId == ImeAction.Done)
            {
                // Passes a null sender and null args, which Onloginclick never reads.
                Onloginclick(null, null);

                return true;
            }
            // Any action other than Done falls back to default handling; returning true above
            // marks Done as consumed.
            return false;
        }
		
		
		/// <summary>
        /// To handle the UI
        /// </summary> 
        void Onloginclick(object sender, EventArgs e) 
		{
            // Resets the side menu's selected position so the home screen opens on the first
            // entry.
            SideMenuClass._listposition = 0;
            CommanAndroidClass.HideKeyboard(EditTxtpasswrd);
            // An empty field shows the validation toast and a missing network shows another toast;
            // in both cases no request is made.
            if ((EditTxtUsername.Text!="")&&(EditTxtpasswrd.Text!=""))
            {
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    ProgressDialog mDialog = new ProgressDialog(this);
                    mDialog.SetMessage(Resources.GetString(Resource.String.str_progress_authentication));
                    // The dialog cannot be cancelled, so it stays until the continuation dismisses
                    // it on success, failure or exception.
                    mDialog.SetCancelable(false);
                    mDialog.Show();
                    new System.Threading.Thread(new System.Threading.ThreadStart(delegate
                    {
                        APIClient.getInstance().Login(EditTxtUsername.Text,EditTxtpasswrd.Text, "2").ContinueWith(t =>
                        {
                            // The dialog, the toasts and StartActivity are touched inside
                            // RunOnUiThread, since the continuation itself may run on a background
                            // thread.
                            RunOnUiThread(() =>
                            {
                                try
                                {
                                    // Only a non-faulted task whose result is exactly "success"
                                    // counts. IsFaulted is checked first, so Result is never read
                                    // on a faulted task.
                                    if ((!t.IsFaulted) && (t.Result == "success"))
                                    {
                                        List<Quotes> qotesData = SQLClient.getInstance().GetAllQuotes();
                                        // Quotes are loaded only when the stored list is empty; a
                                        // null list skips this step.
                                        if((qotesData!=null)&& (qotesData.Count == 0)) {
                                            Util.ServicesData();
                                        }
                                        Util.PutCachedItemValue("Login", true);
                                        Util.PutCachedItemValue("PopUp",true);
                                        mDialog.Dismiss();
                                        this.StartActivity(typeof(HomeTabActivity));
                                    }
                                    else
                                    {
                                        mDialog.Dismiss();
                                        Toast.MakeText(this.ApplicationContext, "Authentication Fail",ToastLength.Short).Show();
                                    }
                                }
                                catch
                                {
                                    // Any exception while handling the result dismisses the
                                    // dialog, so the spinner never stays stuck, and asks the user
                                    // to try again.
                                    mDialog.Dismiss();
                                    Toast.MakeText(this.ApplicationContext, this.Resources.GetString(Resource.String.tryagain), ToastLength.Short).Show();
                                }
                            });
                        });
                    })).Start();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, this.Resources.GetString(Resource.String.str_no_net), ToastLength.Short).Show(); 
                }
            }
            else
            {
                Toast.MakeText(this, this.Resources.GetString(Resource.String.str_valid_username_password),ToastLength.Long).Show();
            }
		}
        private void ViewVisibleAnim(View bottomview)
        {
            // Slides the panel from an offset below it equal to its width into place over 1000 ms.
            // Visibility is set right after the start so the panel shows during the slide.
            TranslateAnimation bottomAnim = new TranslateAnimation(0, 0, bottomview.Width, 0);
            bottomAnim.Duration = 1000;
            bottomview.StartAnimation(bottomAnim);
            bottomview.Visibility = ViewStates.Visible;
        }
        private void ViewGoneAnim(View bottomview)
        {
            // Reverse slide: from its place down by its width over 1000 ms, with visibility set to
            // Gone straight away.
            TranslateAnimation bottomAnim = new TranslateAnimation(0, 0, 0, bottomview.Width);
            bottomAnim.Duration = 1000;
            bottomview.StartAnimation(bottomAnim);
            bottomview.Visibility = ViewStates.Gone;
        }
        public void HandleClicked(bool isClick)
        {
            // Only a confirmation relaunches this screen with the "Exit" extra, which OnCreate
            // turns into an immediate Finish.
            if (isClick == true) {
                Intent intent = new Intent(this.ApplicationContext, typeof(TabLogInActivity));
                intent.PutExtra("Exit", true);
                intent.SetFlags(ActivityFlags.ClearTop);
                this.StartActivity(intent);
            }
        }
        #endregion
    }

}
