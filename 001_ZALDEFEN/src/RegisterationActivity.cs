/*
 * Collects sign-up details and sends them to the server through UserRegistration. OnCreate lays
 * out the form, sets the language and gender toggles, defaults the country and wires the submit
 * handler. The submit handler checks that every field is filled and the network is up, then posts
 * off the UI thread and shows the reply in an alert. A separate screen picks the country and
 * leaves it in Util.selectedCountry and Util.selectedCountryId; OnResume copies those into the
 * label and countryID, which the submit reads. With network available, OnCreate also loads service
 * data when no quotes are stored.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using ZALDEFEN.Core;
using System.Threading.Tasks;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.LayoutDirection)]
    public class RegisterationActivity : BaseActivity
    {
        /// <summary>
        /// Sent with the registration; the gender toggle switches it between M and F.
        /// </summary>
        string Gender = "M";
        /// <summary>
        /// The language name sent with the registration. OnCreate replaces this start value with
        /// English or Arabic from the current UI language, and the language toggle flips it.
        /// </summary>
        string strlang = CommanAndroidClass.CurrentLanguage.Arabic.ToString();
        /// <summary>
        /// An instance field, so it is false on each new activity and the window feature request
        /// runs on every OnCreate. That request has to come before SetContentView.
        /// </summary>
        private bool flag;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            if (!flag)
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                flag = true;
            }
            CommanAndroidClass.OnOrientationCheck(this);

            SetContentView(Resource.Layout.RegisterationLayout);
            LinearLayout BackBtnLayout = FindViewById<LinearLayout>(Resource.Id.backbtnlayout);
            LinearLayout regbtnlayout = FindViewById<LinearLayout>(Resource.Id.regbtnlayout);
            var ImgToggleLan = FindViewById<ImageView>(Resource.Id.ImgToggleLan);
            var ImgGender = FindViewById<ImageView>(Resource.Id.ImgGender);
            var EditTxtFirstname = FindViewById<EditText>(Resource.Id.EditTxtFirstname);
            var EditTxtLastname = FindViewById<EditText>(Resource.Id.EditTxtLastname);
            var EditTxtemail = FindViewById<EditText>(Resource.Id.EditTxtemail);
            var EditTxtpassword = FindViewById<EditText>(Resource.Id.EditTxtpassword);
            var EditTxtConfirmpassword = FindViewById<EditText>(Resource.Id.EditTxtConfirmpassword);
             // Kept in a field because OnResume rewrites it after the country screen returns.
             Txtcountry = FindViewById<TextView>(Resource.Id.Txtcountry);
            var EditTxtmobilenumber = FindViewById<EditText>(Resource.Id.EditTxtmobilenumber);
            LinearLayout LL_FirstNameLayout = FindViewById<LinearLayout>(Resource.Id.LL_FirstNameLayout);
            LinearLayout LL_LastNameLayout = FindViewById<LinearLayout>(Resource.Id.LL_LastNameLayout);
            LinearLayout LL_EmailLayout = FindViewById<LinearLayout>(Resource.Id.LL_EmailLayout);
            LinearLayout LL_PasswordLayout = FindViewById<LinearLayout>(Resource.Id.LL_PasswordLayout);
            LinearLayout LL_ConfirmPasswordLayout = FindViewById<LinearLayout>(Resource.Id.LL_ConfirmPasswordLayout);
            LinearLayout LL_MobileLayout = FindViewById<LinearLayout>(Resource.Id.LL_MobileLayout);
            View Verticalbackground = FindViewById<LinearLayout>(Resource.Id.Verticalbackground);
            LinearLayout LL_CountryLayout = FindViewById<LinearLayout>(Resource.Id.LL_CountryLayout);
            Verticalbackground.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.registrationfirstchildbkgnd));


            EditTxtFirstname.SetSelection(0);
            EditTxtLastname.SetSelection(0);
            EditTxtemail.SetSelection(0);
            EditTxtpassword.SetSelection(0);
            EditTxtConfirmpassword.SetSelection(0);
            EditTxtmobilenumber.SetSelection(0);
            EditTxtpassword.TransformationMethod = PasswordTransformationMethod.Instance;
            EditTxtConfirmpassword.TransformationMethod = PasswordTransformationMethod.Instance;

            // When Orientationflag is false, the first-name row gets side margins of a fifth of
            // the screen width each. For example, a 1000-pixel wide screen gets 200 pixels per
            // side, leaving 600 for the row.
            if (!CommanAndroidClass.Orientationflag())
            {
             var screenWidth = Resources.DisplayMetrics.WidthPixels;
                LinearLayout.LayoutParams firstNameLayoutParams = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent);
                firstNameLayoutParams.MarginStart = screenWidth / 5;
                firstNameLayoutParams.MarginEnd = screenWidth / 5;
                LL_FirstNameLayout.LayoutParameters = firstNameLayoutParams;
            }

            // The toggle image shows the language it would switch to, while strlang and langflag
            // hold the current one; English means langflag is true.
            if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
            {
                ImgToggleLan.SetImageResource(Resource.Drawable.Arabic);
                langflag = true;
                strlang = "English";
                ImgGender.SetImageResource(Resource.Drawable.maleeng);
            }
            else
            {
                ImgToggleLan.SetImageResource(Resource.Drawable.English);
                langflag = false;
                strlang = "Arabic";
                ImgGender.SetImageResource(Resource.Drawable.male);
            }

            // With no country chosen, the shared Util values get a default. countryID is not set
            // here but in OnResume, which runs after OnCreate and copies the id.
            if (string.IsNullOrEmpty(ZALDEFEN.Core.Util.selectedCountry))
            {
                ZALDEFEN.Core.Util.selectedCountryId = "198";
                ZALDEFEN.Core.Util.selectedCountry = "UAE";
            }
            Txtcountry.Text = ZALDEFEN.Core.Util.selectedCountry;

            // Each row layout hands ShowKeyboard the field listed just before it. The last-name
            // row opens first name, the email row opens last name, and so on down to the country
            // row, which opens the mobile number.
            LL_LastNameLayout.Click += (c, e) =>
            {
                CommanAndroidClass.ShowKeyboard(EditTxtFirstname);
            };

            LL_EmailLayout.Click += (c, e) =>
            {
                CommanAndroidClass.ShowKeyboard(EditTxtLastname);
            };

            LL_PasswordLayout.Click += (c, e) =>
            {
                CommanAndroidClass.ShowKeyboard(EditTxtemail);
            };

            LL_ConfirmPasswordLayout.Click += (c, e) =>
            {
                CommanAndroidClass.ShowKeyboard(EditTxtpassword);
            };
            LL_MobileLayout.Click += (c, e) =>
            {
                CommanAndroidClass.ShowKeyboard(EditTxtConfirmpassword);
            };

            // The country picker is reached from this background view; its choice comes back
            // through Util and OnResume.
            Verticalbackground.Click += (c, e) =>
            {
                StartActivity(typeof(GetCountryListActivity));
                CommanAndroidClass.OnPageBack(this);
            };

            LL_CountryLayout.Click += (c, e) =>
            {
                CommanAndroidClass.ShowKeyboard(EditTxtmobilenumber);
            };

            BackBtnLayout.Click += (sender, e) =>
            {
                {
                    OnBackPressed();
                }
            };

            regbtnlayout.Click += ((c, e) =>

            {
                try
                {
                    // Only empty text is rejected here. The two password fields are sent as typed,
                    // without being compared.
                    if (EditTxtFirstname.Text != "" && EditTxtLastname.Text != "" && EditTxtemail.Text != "" && EditTxtpassword.Text != "" && EditTxtConfirmpassword.Text != "" && EditTxtmobilenumber.Text != ""&& Txtcountry.Text!="")

                    {
                        if (CommanAndroidClass.IsNetworkAvailable)
                        {

                            ProgressDialog mDialog = new ProgressDialog(this);
                            mDialog.SetCancelable(false);
                            mDialog.SetMessage(Resources.GetString(Resource.String.progreesmessage));
                            mDialog.Show();
                            // The task is not awaited, so the click handler returns at once. The
                            // non-cancelable dialog blocks the form until the continuation
                            // dismisses it in its finally block.
                            Task.Run(async () =>
                           {


                               await ZALDEFEN.Core.APIClient.getInstance().UserRegistration(EditTxtFirstname.Text, EditTxtLastname.Text, EditTxtemail.Text, EditTxtpassword.Text,
                                   EditTxtConfirmpassword.Text,Gender, strlang, countryID, EditTxtmobilenumber.Text, false).ContinueWith(t =>
               {
                   try
                   {
                       // A failed request or a reply that fails to parse falls into the catch,
                       // which asks the user to try again.
                       JObject result = JObject.Parse(t.Result);
                      
                       // Success ends in Clicked, which finishes the screen once the alert is
                       // acknowledged. An error reply or a failed parse uses HandleClicked
                       // instead, which leaves the form open for changes.
                       if (result["Result"].ToString() == "success")
                       {
                           AlertDialogClass.ShowAlert(this, result["successMsg"].ToString(), "OK", null, Clicked);
                           
                       }
                       else
                       {
                           AlertDialogClass.ShowAlert(this, result["errorMsg"].ToString(), "OK", null, HandleClicked);
                      
                       }
                   }
                   catch
                   {
                       AlertDialogClass.ShowAlert(this, Resources.GetString(Resource.String.tryagain), "OK", null, HandleClicked);
                   }
                   finally
                   {
                       mDialog.Dismiss();
                   }

               });
                           });



                        }
                        else
                        {
                            Toast.MakeText(this, Resources.GetString(Resource.String.str_NetConnection), ToastLength.Short).Show();

                        }
                    }
                    else
                        Toast.MakeText(this, Resources.GetString(Resource.String.fillalldata), ToastLength.Long).Show();
                }
                catch
                {

                }
            });


            // Switches the registration language between English and Arabic. selectedlanguage is
            // left unchanged, and the gender images keep following it.
            ImgToggleLan.Click += (sender, e) =>
                {
                    bool check = true;
                    if (!langflag)
                    {

                        ImgToggleLan.SetImageResource(Resource.Drawable.Arabic);
                        strlang = "English";
                        langflag = true;
                    }
                    else if (langflag == check)
                    {
                        ImgToggleLan.SetImageResource(Resource.Drawable.English);
                        strlang = "Arabic";
                        langflag = false;
                    }
                    else
                    {
                        strlang = "English";
                    }
                };
            // Flips Gender between F and M; the image follows the selected UI language, not
            // strlang.
            ImgGender.Click += (c, e) =>
            {
                bool check = true;
                if (!genderflag)
                {
                    if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
                    {
                        ImgGender.SetImageResource(Resource.Drawable.femaleeng);
                    }
                    else
                    {
                        ImgGender.SetImageResource(Resource.Drawable.female_arb);
                    }

                        Gender = "F";
                        genderflag = true;
                }
                else if (genderflag == check)
                {
                    if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
                    {
                        ImgGender.SetImageResource(Resource.Drawable.maleeng);
                    }
                    else
                    {
                        ImgGender.SetImageResource(Resource.Drawable.male);
                    }
                    Gender = "M";
                    genderflag = false;
                }
                else
                {
                    Gender = "M";
                }
            };

            // The new thread only posts the work back to the UI thread, so GetAllQuotes and
            // ServicesData run there. Errors are written to the console and are otherwise ignored.
            if (CommanAndroidClass.IsNetworkAvailable)
            {

                new System.Threading.Thread(new System.Threading.ThreadStart(() =>
                {

                    RunOnUiThread(() =>
                    {
                        try
                        {
                            if (SQLClient.getInstance().GetAllQuotes().Count == 0)
                                Util.ServicesData();
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Error : " + e.Message);
                        }
                    });
                })).Start();
            }
        }

        /// <summary>
        /// Closes the form and plays the reverse transition; the back button layout goes through
        /// here too.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            Finish();
            CommanAndroidClass.OnReversePage(this);
        }

        /// <summary>
        /// Callback for error alerts. It does nothing, so the form stays as filled in.
        /// </summary>
        public void HandleClicked(bool isClick)
        {


        }


        /// <summary>
        /// Callback for the success alert: it closes the registration screen.
        /// </summary>
        public void Clicked(bool isClick)
        {

            Finish();

        }

        /// <summary>
        /// The current state of the two toggles: langflag true means English, and genderflag true
        /// means female.
        /// </summary>
        bool langflag = false;
        bool genderflag = false;
        private string countryID;
        TextView Txtcountry;
        /// <summary>
        /// Runs after OnCreate and again on return from the country picker. With no country set in
        /// Util, the label and countryID keep their values.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            if (!String.IsNullOrEmpty(ZALDEFEN.Core.Util.selectedCountry))
            {
                Txtcountry.Text = ZALDEFEN.Core.Util.selectedCountry;
                countryID = ZALDEFEN.Core.Util.selectedCountryId;
            }
        }
    }


}
