/*
 * Login screen that takes a user name and password, prefilled with the cached user name, and signs
 * in through APIClient on a background task while a non-cancelable progress dialog shows. The
 * result is handled on the UI thread: on success the user name, language, Login and PopUp flags
 * are cached, service data is loaded when no quotes are stored, and HomePageActivity starts; any
 * other outcome shows a wrong-credentials message. The password field's Done key runs the same
 * login as the button. Other links open forgot-password and registration or switch the language,
 * and back asks for confirmation before closing.
 */
using System;
using System.Threading.Tasks;
using Java.Lang;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using ZALDEFEN;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using ZALDEFEN.Notification;
using System.Collections.Generic;
using System.Timers;
using Android.Support.V4.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.Views.InputMethods;
using Newtonsoft.Json;
using Android.Graphics.Drawables.Shapes;
using Android.Graphics.Drawables;
using Android.Text.Method;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait,WindowSoftInputMode=SoftInput.StateVisible | SoftInput.AdjustResize)]
    public class LogInActivity :  BaseActivity, TextView.IOnEditorActionListener
    {
        EditText EditTxtusername, EditTxtpasswrd;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // An "Exit" extra closes the screen; Finish only schedules the close, so the rest of
            // OnCreate still runs.
            if (Intent.GetBooleanExtra ("Exit", false)) {
                Finish ();
            }
            var CachedUseNames = Util.GetCachedItemValue<string>("UserName");
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Login);
            Button Btnlogin = FindViewById<Button>(Resource.Id.loginbtn);
            TextView TxtForgotpwd = FindViewById<TextView>(Resource.Id.forgotpassword);
            EditTxtusername = FindViewById<EditText>(Resource.Id.edittxtusername);
            EditTxtpasswrd = FindViewById<EditText>(Resource.Id.edittxtpassword);
            LinearLayout PanellayoutReg = FindViewById<LinearLayout>(Resource.Id.panellayoutregister);
            TextView TxtArabic = FindViewById<TextView>(Resource.Id.txtArabic);
            TextView TxtEnglish = FindViewById<TextView>(Resource.Id.txtEnglish);
            // Masks the password as it is typed.
            EditTxtpasswrd.TransformationMethod = PasswordTransformationMethod.Instance;
            // This activity is the editor listener, so the keyboard's Done action reaches
            // OnEditorAction.
            EditTxtpasswrd.SetOnEditorActionListener (this);

            Btnlogin.Click += Onloginclick;
            if (!string.IsNullOrEmpty(CachedUseNames))
            {
                EditTxtusername.Text = CachedUseNames;
            }
            TxtForgotpwd.Click += (c, e) =>
            {
                StartActivity(typeof(ForgotpasswordActivity)); CommanAndroidClass.OnPageBack(this);
            };
            PanellayoutReg.Click += (c, e) =>
            {
                StartActivity(typeof(RegisterationActivity)); CommanAndroidClass.OnPageBack(this);
            };
            // The language switch receives the saved state; any exception it throws is ignored.
            TxtArabic.Click += (c, e) =>
            {
                try
                {
                    CommanAndroidClass.SetArabic(this, savedInstanceState,true);
                }
                catch (System.Exception) { }
            };

            TxtEnglish.Click += (c, e) =>
            {
                try
                {
                    CommanAndroidClass.SetEnglish(this, savedInstanceState,true);
                }
                catch (System.Exception) { }
            };

        }
        /// <summary>
        /// Callback from the exit dialog; true closes this screen and passes back handling to
        /// CommanAndroidClass.
        /// </summary>
        public void HandleClicked(bool isClick)
        {
            if (isClick)
            {
                Finish ();
                CommanAndroidClass.OnBackPressed (this);
            }
        }

        public override void OnBackPressed()
        {
            // Both branches make the same call, with Cancel given before OK.
            if(CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.Arabic.ToString())
            {   
                AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.exit), Resources.GetString(Resource.String.CancelBtn), Resources.GetString(Resource.String.OkBtn), HandleClicked);
            }
            else
            {
                AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.exit), Resources.GetString(Resource.String.CancelBtn), Resources.GetString(Resource.String.OkBtn), HandleClicked);
            }
        }

        /// <summary>
        /// Done on the password field starts login and consumes the event; other actions return
        /// false so default handling continues.
        /// </summary>
        public bool OnEditorAction (TextView v, ImeAction actionId, KeyEvent e)
		{

			if (actionId == ImeAction.Done) {
				Onloginclick (null, null);
				return true;
			}
			return false;
		}

        void Onloginclick(object sender, EventArgs e)
        {
			CommanAndroidClass.HideKeyboard (EditTxtpasswrd);
            SideMenuClass._listposition = 0;
            // Both fields must be non-empty; otherwise a toast asks for them and nothing is sent.
            if (EditTxtusername.Text != "" && EditTxtpasswrd.Text != "")
            {
              
                // Network is checked before the dialog appears, so offline taps only show a toast.
                if (CommanAndroidClass.IsNetworkAvailable)
                {
                    var mDialog= new ProgressDialog(this);
                    mDialog.SetMessage(Resources.GetString(Resource.String.Loader_messsage));
                    // The dialog cannot be dismissed by the user, so each result path below
                    // dismisses it.
                    mDialog.SetCancelable(false);
                    mDialog.Show();
                    try { 
                    // When a different user signs in, the previous user's stored data is
                    // deleted before Login stores the new user's.
                    if (!string.IsNullOrEmpty(Util.GetCachedItemValue<string>("UserName")) &&
                        !Util.GetCachedItemValue<string>("UserName").Equals(EditTxtusername.Text))
                    {
                        SQLClient.getInstance().DeleteUserInfo();
                    }
                    // Login runs on the thread pool and its continuation posts back to the UI
                    // thread; the outer try only covers starting the task.
                    Task.Run(() => APIClient.getInstance().Login(EditTxtusername.Text, EditTxtpasswrd.Text, "2").ContinueWith(t =>
                    this.RunOnUiThread(() =>
                    {
                        try
                        {
                        // Success needs a task that did not fault and a result equal to "success";
                        // a faulted task goes to the else branch without reading Result.
                        if (!t.IsFaulted && t.Result == "success")
                        {

                            Util.PutCachedItemValue("UserName", EditTxtusername.Text);

                            List<Quotes> Quoteslist = SQLClient.getInstance().GetAllQuotes();
                                // Service data is loaded only when the quotes list exists and is
                                // empty.
                                if (Quoteslist != null && Quoteslist.Count == 0)
                                {
                                    Util.ServicesData();
                                }
                            // The language chosen by SetLanguage("") is then cached under the
                            // "Langauge" key.
                            CommanAndroidClass.SetLanguage("");
                            Util.PutCachedItemValue("Langauge", CommanAndroidClass.selectedlanguage);
                            Util.PutCachedItemValue("Login", true);
                                // PopUp true makes HomeActivity show the quote dialog after this
                                // login.
                                Util.PutCachedItemValue("PopUp", true);

                                mDialog.Dismiss();

                            StartActivity(typeof(HomePageActivity));
                        }
                        else
                        {
                                mDialog.Dismiss();

                                Toast.MakeText(this, Resources.GetString(Resource.String.wrong_user_pwd), ToastLength.Short).Show();
                        }
                        }
                        catch {
                            mDialog.Dismiss();
                        }
                    })));

                    }
                    catch {
                        mDialog.Dismiss();
                    }
                }
                else
                {
							Toast.MakeText(this.ApplicationContext, this.Resources.GetString(Resource.String.Network_message), ToastLength.Short).Show();
                }
            }
            else
            {
					Toast.MakeText(this, this.Resources.GetString(Resource.String.enter_username_pwd), ToastLength.Long).Show();
            }
        }

		/// <summary>
		/// Opens the generic video screen, passing Util.RegistrationVideoURL under the VideoURL
		/// extra key.
		/// </summary>
		void RegVideoPlay()
		{
			Intent videoIntent = new Intent(this, typeof(GenericVideoActivity));
			videoIntent.PutExtra(GenericVideoActivity.VideoURL, Util.RegistrationVideoURL);
			this.StartActivity(videoIntent);
		}
    }
}
