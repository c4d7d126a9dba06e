/*
 * Shows the signed-in user's profile from the local SQL store and lets the user switch into an
 * edit mode to change names, contact details, birth date, gender, quotation flag, country, job
 * title and photo. Country and job title are chosen in other activities and handed back through
 * static fields on ZALDEFEN.Core.Util, which OnResume copies into the view. Toggling the language
 * restarts this same activity with an "isEdit" extra, so the new instance opens straight in edit
 * mode. On Done, the input is checked, an optional photo is uploaded, and the update is sent to
 * the server. Only after the server answers with success is the local record rewritten, reloaded
 * and announced through ProfileRefresh. OnCreate must load userInfo before OnTextDisable,
 * quoteCheck and TextChanged run, because they all read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using UrlImageViewHelper;
using SlidingMenuSharp;
using Xamarin.Media;
using Environment = Android.OS.Environment;
using Path = System.IO.Path;
using Stream = System.IO.Stream;
using Task = System.Threading.Tasks.Task;

namespace ZALDEFEN
{
	/// <summary>
	/// Locked to portrait, so layout changes only come from the language restart, not from
	/// rotation.
	/// </summary>
	[Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/AppTheme.Base")]
	public class EditProfileActivity : SideMenuClass
	{
		/// <summary>
		/// Edit-mode header, view-mode header and the "more info" row; OnTextEnable and
		/// OnTextDisable switch their visibility as a set.
		/// </summary>
		LinearLayout LayoutProfileMenu, Layoutprofileediticon,Layoutrofiledonemark,Layoutprofilecancelmark,lnrViewMoreInfo;
		ImageView imgprofilemenu;
		ImageView ImgLanguageToggle, ImgGenderToggle, ImgToggleQuotation, ImgvwJobProfile;
		RelativeLayout LayoutEditProfileTop, LayoutNormalProfileTop;
		EditText TxtEditFirstName, TxtEditMiddleName, TxtEditLastName, TxtEditEmail, TxtEditPassword, TxtEditConfirmPassword, TxtEditMobileNumber, TxtEditAddress;
		TextView TxtEditDOB, TxtEditNationality, TxtEditJobProfile;
		LinearLayout Layoutprofilejobprofile, Layoutprofiledob, Layoutprofilecountry, Layoutprofilefirstname, Layoutprofilemiddlename, Layoutprofilelastname, Layoutprofileemail,
					Layoutprofilepasswrd, Layoutprofileconfpasswrd, Layoutprofilemobilenumber, LayoutprofileAddress;
		/// <summary>
		/// Date shown by the birth-date picker; OnCreate sets it to today, and HandleDateSet
		/// replaces it with the picked date.
		/// </summary>
		DateTime date;
		/// <summary>
		/// Either "M" or "F"; TextChanged derives it from the stored record and the gender toggle
		/// flips it.
		/// </summary>
		string genderstr;
		/// <summary>
		/// Language preference code read from SharedPreferences ("1" or "2"); on save it decides
		/// which name set the edited text goes into.
		/// </summary>
		string languagepref;
		/// <summary>
		/// Edit-mode flag carried between instances in the "isEdit" intent extra.
		/// </summary>
		bool checkFlag;
		/// <summary>
		/// Quotation setting sent with the local update; quoteCheck seeds it from the stored
		/// record.
		/// </summary>
		bool quotationflag;
		UserInfo userInfo;

		/// <summary>
		/// Raised on the UI thread after a successful save so subscribers can reload the profile
		/// they display.
		/// </summary>
		public static event Action ProfileRefresh;

		/// <summary>
		/// Both URLs end in the same tick-based file name, so the file posted to the upload URL can
		/// later be fetched from the show URL.
		/// </summary>
		string photoUploadURL;
		string photoShowURL;

		/// <summary>
		/// Language to fall back to when an edit is cancelled or fails; LangaugeChange restores it,
		/// and a successful save sets it to the current language.
		/// </summary>
		string strlang;
		/// <summary>
		/// Local path of the last photo picked or taken; it is what gets uploaded on Done.
		/// </summary>
		string profileImgPath;
		/// <summary>
		/// Set as soon as the profile image is tapped and cleared by Cancel; Done uploads a photo
		/// only while it is true.
		/// </summary>
		bool photoChange;
		/// <summary>
		/// Kept so LangaugeChange can pass it to StartActivity when it restarts the screen.
		/// </summary>
		Bundle Savedstate;

		/// <summary>
		/// Held so a new "unsupported" toast can cancel the previous one instead of stacking.
		/// </summary>
		Toast unsupportedToast;

		Bitmap bitmap;
		/// <summary>
		/// Setup order matters: views are bound first, userInfo is loaded, editing is disabled, the
		/// language and menu are configured, and handlers are attached. TextChanged then fills the
		/// fields from the record, and finally the "isEdit" extra may switch straight into edit
		/// mode.
		/// </summary>
		protected override void OnCreate (Bundle savedInstanceState)
		{
			// Any exception during setup is only written to the console, so the screen may stay
			// partly wired.
			try
			{
				base.OnCreate (savedInstanceState);
				Savedstate = savedInstanceState;
				SetContentView (Resource.Layout.EditProfile);
				// Language active before a language-toggle restart; it may be replaced below by
				// the user's stored preference.
				strlang = Intent.GetStringExtra("defaultLanguage");
				lnrViewMoreInfo = FindViewById<LinearLayout> (Resource.Id.lnrViewMoreInfo);
				LayoutProfileMenu = FindViewById<LinearLayout> (Resource.Id.LayoutProfileMenu);
				Layoutprofileediticon = FindViewById<LinearLayout> (Resource.Id.Layoutprofileediticon);
				Layoutprofilecancelmark = FindViewById<LinearLayout> (Resource.Id.Layoutprofilecancelmark);
				Layoutrofiledonemark = FindViewById<LinearLayout> (Resource.Id.Layoutrofiledonemark);
				LayoutEditProfileTop = FindViewById<RelativeLayout> (Resource.Id.LayoutEditProfileTop);
				LayoutNormalProfileTop = FindViewById<RelativeLayout> (Resource.Id.LayoutNormalProfileTop);

				imgprofilemenu = FindViewById<ImageView> (Resource.Id.imgprofilemenu);
				ImgLanguageToggle = FindViewById<ImageView> (Resource.Id.ImgLanguageToggle);
				ImgGenderToggle = FindViewById<ImageView> (Resource.Id.ImgGenderToggle);
				ImgToggleQuotation = FindViewById<ImageView> (Resource.Id.ImgToggleQuotation);
				ImgvwJobProfile = FindViewById<ImageView> (Resource.Id.ImgvwJobProfile);
				TxtEditJobProfile = FindViewById<TextView>(Resource.Id.TxtEditJobProfile);

				TxtEditFirstName = FindViewById<EditText> (Resource.Id.TxtEditFirstName);
				TxtEditMiddleName = FindViewById<EditText> (Resource.Id.TxtEditMiddleName);
				TxtEditLastName = FindViewById<EditText> (Resource.Id.TxtEditLastName);
				TxtEditDOB = FindViewById<TextView> (Resource.Id.TxtEditDOB);
				TxtEditEmail = FindViewById<EditText> (Resource.Id.TxtEditEmail);
				TxtEditPassword = FindViewById<EditText> (Resource.Id.TxtEditPassword);
				TxtEditConfirmPassword = FindViewById<EditText> (Resource.Id.TxtEditConfirmPassword);
				TxtEditNationality = FindViewById<TextView> (Resource.Id.TxtEditNationality);
				TxtEditMobileNumber = FindViewById<EditText> (Resource.Id.TxtEditMobileNumber);
				TxtEditAddress = FindViewById<EditText> (Resource.Id.TxtEditAddress);
				var TxtProfileName = FindViewById<TextView> (Resource.Id.TxtProfileName);
				var ImgSidePictureVw = FindViewById<ImageView> (Resource.Id.ImgSidePictureVw);

				Layoutprofilejobprofile = FindViewById<LinearLayout> (Resource.Id.Layoutprofilejobprofile);
				Layoutprofiledob = FindViewById<LinearLayout> (Resource.Id.Layoutprofiledob);
				Layoutprofilecountry = FindViewById<LinearLayout> (Resource.Id.Layoutprofilecountry);

				Layoutprofilefirstname = FindViewById<LinearLayout> (Resource.Id.Layoutprofilefirstname);
				Layoutprofilemiddlename = FindViewById<LinearLayout> (Resource.Id.Layoutprofilemiddlename);
				Layoutprofilelastname = FindViewById<LinearLayout> (Resource.Id.Layoutprofilelastname);
				Layoutprofileemail = FindViewById<LinearLayout> (Resource.Id.Layoutprofileemail);
				Layoutprofilepasswrd = FindViewById<LinearLayout> (Resource.Id.Layoutprofilepasswrd);
				Layoutprofileconfpasswrd = FindViewById<LinearLayout> (Resource.Id.Layoutprofileconfpasswrd);
				Layoutprofilemobilenumber = FindViewById<LinearLayout> (Resource.Id.Layoutprofilemobilenumber);
				LayoutprofileAddress = FindViewById<LinearLayout> (Resource.Id.LayoutprofileAddress);

				Layoutprofilecountry.SetBackgroundDrawable (Resources.GetDrawable (Resource.Drawable.Input_Full_Three));
				// With no job title chosen yet, a default title and id are written to the shared
				// Util fields. TextChanged later overwrites the id and the text from the stored
				// record, because selectedJobTitle is still null when it runs.
				if (ZALDEFEN.Core.Util.selectedJobTitle != null)
				{
					TxtEditJobProfile.Text = ZALDEFEN.Core.Util.selectedJobTitle;
				}
				else
				{
					TxtEditJobProfile.Text = "Engineer";
					ZALDEFEN.Core.Util.selectedJobTitleId = "23";
				}
				ImgGenderToggle.Enabled = false;
				ImgToggleQuotation.Enabled = false;
				// May be null at this point; the country defaults are set further down, and
				// TextChanged updates this text only when the record has a country.
				TxtEditNationality.Text = ZALDEFEN.Core.Util.selectedCountry;

				// Keeps the keyboard closed when the screen opens, even though edit fields exist.
				Window.SetSoftInputMode (SoftInput.StateAlwaysHidden);

				userInfo = ZALDEFEN.Core.SQLClient.getInstance ().GetUserDetail (Core.Util.GetCachedItemValue<int> ("UserID"));

				OnTextDisable ();

				// An empty preference or "0" keeps the language from the intent extra. "2" selects
				// Arabic and any other value selects English, so cancelling reverts to the user's
				// stored language.
				if (userInfo != null && !string.IsNullOrEmpty (userInfo.PreferedLang) && !userInfo.PreferedLang.Equals ("0")) {
					if (userInfo.PreferedLang.Equals ("2")) {
						strlang = CommanAndroidClass.CurrentLanguage.Arabic.ToString ();
					} else {
						strlang = CommanAndroidClass.CurrentLanguage.English.ToString ();
					}
				}
				SlidingMenu.ShadowWidthRes = Resource.Dimension.shadow_width;
				SlidingMenu.BehindOffsetRes = Resource.Dimension.slidingmenu_offset;
				SlidingMenu.FadeDegree = 0.25f;

				// For any language other than English, the menu icon and side picture are rotated
				// 180 degrees about Y to mirror them, and the sliding menu opens from the right.
				if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString ()) {

					imgprofilemenu.RotationY = 0;
					ImgSidePictureVw.RotationY = 0;
					SlidingMenu.Mode = MenuMode.Left;
					SlidingMenu.ShadowDrawableRes = Resource.Drawable.shadowright;
					ImgLanguageToggle.SetImageResource (Resource.Drawable.Toggle_Toggleon);
				} else {
					imgprofilemenu.RotationY = 180;
					ImgSidePictureVw.RotationY = 180;
					SlidingMenu.Mode = MenuMode.Right;
					SlidingMenu.ShadowDrawableRes = Resource.Drawable.shadowleft;
					ImgLanguageToggle.SetImageResource (Resource.Drawable.Toggle_Toggleoff);
				}
				if (userInfo != null) {
					// A thumbnail of one character or less is treated as missing and the default
					// drawable is shown.
					if (!string.IsNullOrEmpty (userInfo.Thumbnail) && userInfo.Thumbnail.Length > 1)
					{
						CommanAndroidClass.SetRemoteImage (ImgvwJobProfile, userInfo.Thumbnail, Resource.Drawable.Doctor);
					}
					else
					{
						ImgvwJobProfile.SetImageResource(Resource.Drawable.Doctor);
					}
				}
				// Opens a three-button chooser for the photo; both picking paths start the
				// activity with request code 2, which OnActivityResult checks.
				ImgvwJobProfile.Click += (sender, e) => {
					photoChange = true;
					var dialogAction = new Dialog (this);
					dialogAction.RequestWindowFeature ((int)WindowFeatures.NoTitle);
					dialogAction.SetContentView (Resource.Layout.DialogAlert);
					dialogAction.SetCancelable (true);
					//set buttons and a handler for each one

					Button btnOne = dialogAction.FindViewById<Button> (Resource.Id.btnDialogOne);
					btnOne.Text = "Take Photo";
					btnOne.Click += delegate {
						dialogAction.Dismiss ();

						var picker = new MediaPicker (this);

						// Taking a photo needs both a camera and photo support; otherwise only a
						// toast is shown.
						if (!picker.IsCameraAvailable || !picker.PhotosSupported)
						{
							ShowUnsupported ();
							return;
						}
						// The captured image is stored under a fixed name and folder, so each
						// capture reuses that name.
						var intent = picker.GetTakePhotoUI (new StoreCameraMediaOptions {
							Name = "test.jpg",
							Directory = "ELMETRA"
						});
						StartActivityForResult (intent, 2);
					};
					Button btnTwo = dialogAction.FindViewById<Button> (Resource.Id.btnDialogTwo);
					btnTwo.Text = "Choose Existing Photo";
					btnTwo.Click += delegate {
						dialogAction.Dismiss ();

						var picker = new MediaPicker (this);
						if (!picker.PhotosSupported)
						{
							ShowUnsupported ();
							return;
						}
						Intent intent = picker.GetPickPhotoUI ();
						//open gallery and call onactivity result
						StartActivityForResult (intent, 2);

					};
					// The third button only closes the dialog; photoChange stays true because it
					// was set when the image was tapped.
					Button btnThree = dialogAction.FindViewById<Button> (Resource.Id.btnDialogThree);
					btnThree.Click += delegate {
						dialogAction.Dismiss ();
					};
					// Overrides the SetCancelable(true) above, so back and outside taps do not
					// dismiss the chooser.
					dialogAction.SetCancelable (false);
					dialogAction.Show ();
				};

				// Tapping a row opens the keyboard for its field; only the three name rows also
				// move focus there first.
				Layoutprofilefirstname.Click += delegate {
					TxtEditFirstName.RequestFocus ();
					CommanAndroidClass.ShowKeyboard (TxtEditFirstName);
				};
				Layoutprofilemiddlename.Click += delegate {
					TxtEditMiddleName.RequestFocus ();
					CommanAndroidClass.ShowKeyboard (TxtEditMiddleName);
				};
				Layoutprofilelastname.Click += delegate {
					TxtEditLastName.RequestFocus ();
					CommanAndroidClass.ShowKeyboard (TxtEditLastName);
				};
				Layoutprofileemail.Click += delegate {
					CommanAndroidClass.ShowKeyboard (TxtEditEmail);
				};
				Layoutprofilepasswrd.Click += delegate {
					CommanAndroidClass.ShowKeyboard (TxtEditPassword);
				};
				Layoutprofileconfpasswrd.Click += delegate {
					CommanAndroidClass.ShowKeyboard(TxtEditConfirmPassword);
				};
				Layoutprofilemobilenumber.Click += delegate {
					CommanAndroidClass.ShowKeyboard (TxtEditMobileNumber);
				};
				LayoutprofileAddress.Click += delegate {
					CommanAndroidClass.ShowKeyboard (TxtEditAddress);
				};
				// Restarts this activity with its own intent. "defaultLanguage" records the
				// language before the switch, and "isEdit" reopens in edit mode. The global
				// language and stored preference flip between Arabic ("2") and English ("1"), and
				// NoAnimation hides the restart. Any exception is swallowed.
				ImgLanguageToggle.Click += (sender, e) => {
					try
					{
						Intent intent = Intent;
						intent.PutExtra("defaultLanguage", CommanAndroidClass.selectedlanguage);
						checkFlag = true;
						if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.Arabic.ToString ())
						{
							CommanAndroidClass.selectedlanguage = CommanAndroidClass.CurrentLanguage.English.ToString ();
							SharedPreferences.Instance.LanguagePreference = "1";
						}
						else
						{
							CommanAndroidClass.selectedlanguage = CommanAndroidClass.CurrentLanguage.Arabic.ToString ();
							SharedPreferences.Instance.LanguagePreference = "2";
						}
						intent.PutExtra ("isEdit", checkFlag);

						intent.AddFlags (ActivityFlags.NoAnimation);
						CommanAndroidClass.SetLanguage (CommanAndroidClass.selectedlanguage);
						StartActivity (intent, savedInstanceState);
					}
					catch (Exception)
					{
					}
				};
				// When checkLanguage returns true the plain name fields are shown, otherwise the
				// AR fields.
				if (CommanAndroidClass.checkLanguage (this))
				{
					TxtProfileName.Text = userInfo.FirstName + " " + userInfo.LastName;
				}
				else
				{
					TxtProfileName.Text = userInfo.FirstNameAR + " " + userInfo.LastNameAR;
				}
				Layoutprofilejobprofile.SetBackgroundDrawable (Resources.GetDrawable (Resource.Drawable.Input_Full_Three));
				// After the job title screen returns, OnResume copies whatever is left in
				// Util.selectedJobTitle into the field.
				Layoutprofilejobprofile.Click += delegate {
					StartActivity (typeof (JobTitleActivity));
					CommanAndroidClass.OnPageBack (this);
				};
				lnrViewMoreInfo.Click += delegate {
					try {
						if (userInfo != null)
						{
							StartActivity (typeof(DriverInfoActivity));
							CommanAndroidClass.OnPageBack (this);
						}
					} catch (Exception) {
						Console.WriteLine (Class.SimpleName + "-->lnrViewMoreInfo.Click ");
					}
				};
				Layoutprofiledob.SetBackgroundDrawable (Resources.GetDrawable (Resource.Drawable.Input_Full_Three));
				// Dialog id 0 is created by OnCreateDialog, which ignores the id and always builds
				// the date picker.
				Layoutprofiledob.Click += delegate {
					ShowDialog(0);
				};
				// Fallback country pair used when no selection exists, so the save always sends a
				// country id.
				if (ZALDEFEN.Core.Util.selectedCountry == null) {
					ZALDEFEN.Core.Util.selectedCountry = "UAE";
					ZALDEFEN.Core.Util.selectedCountryId = "198";
				}
				Layoutprofilecountry.Click += delegate {
					StartActivity (typeof(GetCountryListActivity));
					CommanAndroidClass.OnPageBack (this);
				};
				// Starts as "M" until TextChanged reads the stored gender.
				genderstr = "M";
				ImgGenderToggle.SetImageResource (Resource.Drawable.Toggle_ToggleM);
				ImgGenderToggle.Click += (object sender, EventArgs e) => {
					if (genderstr == "M") {
						ImgGenderToggle.SetImageResource (Resource.Drawable.Toggle_ToggleF);
						genderstr = "F";
					} else {
						ImgGenderToggle.SetImageResource (Resource.Drawable.Toggle_ToggleM);
						genderstr = "M";
					}
				};
				quoteCheck ();
				ImgToggleQuotation.Click += (object sender, EventArgs e) => {
					if (!quotationflag) {
						ImgToggleQuotation.SetImageResource (Resource.Drawable.Toggle_Toggleon);
						quotationflag = true;
					} else {
						ImgToggleQuotation.SetImageResource (Resource.Drawable.Toggle_Toggleoff);
						quotationflag = false;
					}
				};

				// The picker starts from today; TextChanged later replaces the text with the
				// stored birth date, but the picker's starting date is not parsed from it.
				date = DateTime.Today;
				TxtEditDOB.Text = date.ToString("d");

				LayoutProfileMenu.Click += delegate {
					SlidingMenu.Toggle (false);
				};

				//this is to enable edit mode view
				Layoutprofileediticon.Click += delegate {
					OnTextEnable ();
				};
				// Fills the fields from userInfo after all handlers are attached.
				TextChanged();
				// Save flow: show progress, require network, then require email, password, confirm
				// password and mobile to be non-empty with matching passwords. Editing is then
				// locked, the photo handled, and the server update runs on a separate thread. Each
				// exit path dismisses the progress dialog.
				Layoutrofiledonemark.Click += async  (object sender, EventArgs e) => {
					ProgressDialog mDialog;
					mDialog = new ProgressDialog(this);
					mDialog.SetMessage(Resources.GetString(Resource.String.loading));
					mDialog.Show();

					try
					{
						if (CommanAndroidClass.IsNetworkAvailable)
						{
							if (TxtEditEmail.Text != "" && TxtEditPassword.Text != "" && TxtEditConfirmPassword.Text != "" &&
							    TxtEditMobileNumber.Text != "")
							{
								if (TxtEditPassword.Text.Equals(TxtEditConfirmPassword.Text))
								{
									OnTextDisable();

									try
									{
										// The file name is the current DateTime.Ticks, for example
										// 638000000000000000.jpg, and both URLs share it. The
										// upload runs on the thread pool, so the UI stays
										// responsive during the await.
										if (photoChange)
										{
											DateTime _timestamp = DateTime.Now;
											long ticks = _timestamp.Ticks;
											photoUploadURL = "http://upload.training-portal.example/smart-training/mobileappservice/UploadFile/" + ticks + ".jpg";
											photoShowURL = "http://www.training-portal.example/smart-training/mobileappservice/data/usersImages/" + ticks + ".jpg";

											await Task.Run(() =>
											               {
												               APIClient.getInstance().uploadPhoto(profileImgPath, photoUploadURL);
												               ZALDEFEN.Core.Util.profileImgPath = photoShowURL;
											               });
										}
										else
										{
											// Without a new photo, the existing thumbnail (or an
											// empty string) is sent as the image path.
											if (!string.IsNullOrEmpty(userInfo.Thumbnail))
											{
												ZALDEFEN.Core.Util.profileImgPath = userInfo.Thumbnail;
											}
											else
											{
												ZALDEFEN.Core.Util.profileImgPath = "";
											}
										}
									}
									catch
									{
										// If the upload throws, the save continues with the old
										// thumbnail instead of aborting.
										if (!string.IsNullOrEmpty(userInfo.Thumbnail))
										{
											ZALDEFEN.Core.Util.profileImgPath = userInfo.Thumbnail;
										}
										else
										{
											ZALDEFEN.Core.Util.profileImgPath = "";
										}
									}

									//update profile details
									new System.Threading.Thread(new System.Threading.ThreadStart(async () =>
									{
										try
										{
											string fname = "";
											string lname = "";
											string mname = "";
											string fnameAr;
											string lnameAr;
											string mnameAr;
											// Only one name set is edited at a time: with
											// preference "1" the typed names replace the plain
											// names and the AR names are kept from the record;
											// with any other value the typed text goes into the AR
											// names.
											if (languagepref.Equals("1"))
											{
												fname = TxtEditFirstName.Text;
												lname = TxtEditLastName.Text;
												mname = TxtEditMiddleName.Text;
												fnameAr = userInfo.FirstNameAR;
												lnameAr = userInfo.LastNameAR;
												mnameAr = userInfo.MiddleNameAR;
											}
											else
											{
												fname = userInfo.FirstName;
												lname = userInfo.LastName;
												mname = userInfo.MiddleName;
												fnameAr = TxtEditFirstName.Text;
												lnameAr = TxtEditLastName.Text;
												mnameAr = TxtEditMiddleName.Text;
											}

											// The user id comes from the cache, and the job title
											// and country ids come from the shared Util fields.
											await APIClient.getInstance().UserUpdateInfo(
												Core.Util.GetCachedItemValue<int>("UserID").ToString(),
												mname,
												TxtEditAddress.Text,
												TxtEditDOB.Text,
												ZALDEFEN.Core.Util.selectedJobTitleId,
												fname,
												lname,
												TxtEditEmail.Text,
												TxtEditPassword.Text,
												TxtEditConfirmPassword.Text,
												genderstr,
												languagepref,
												ZALDEFEN.Core.Util.selectedCountryId,
												TxtEditMobileNumber.Text,
												ZALDEFEN.Core.Util.profileImgPath,
												fnameAr,
												lnameAr,
												mnameAr,
												userInfo.LoginName
											)
											.ContinueWith(t =>
											{
												// The continuation runs off the UI thread, so all
												// view updates, toasts and the local write are
												// marshalled through RunOnUiThread.
												RunOnUiThread(() =>
												{
													try
													{
														// A faulted task or an empty body counts as service
														// unavailable; a parse error or missing key falls
														// into the catch below with the same message.
														if (!t.IsFaulted && !string.IsNullOrEmpty(t.Result))
														{
															JObject resultObject = Newtonsoft.Json.Linq.JObject.Parse(t.Result);

															// Only a "Result" value of exactly "success"
															// commits; any other value shows the server's
															// "errorMsg" and reverts the language.
															if (resultObject != null && resultObject["Result"].ToString() == "success")
															{
																// An empty path falls back to the stored thumbnail;
																// otherwise the side picture shows the local file
																// and the shared path becomes the public show URL.
																if (string.IsNullOrEmpty(ZALDEFEN.Core.Util.profileImgPath))
																{
																	ZALDEFEN.Core.Util.profileImgPath = userInfo.Thumbnail;
																}
																else
																{
																	if (!string.IsNullOrEmpty(photoShowURL))
																	{
																		this.ImgSidePictureVw.SetImageURI(Android.Net.Uri.Parse(profileImgPath));
																		ZALDEFEN.Core.Util.profileImgPath = photoShowURL;
																	}
																}
																// Writes the saved values to the local store, mixing
																// edited fields with untouched fields from userInfo.
																// The mobile number fills three argument positions
																// and the selected country id fills two.
																ZALDEFEN.Core.SQLClient.getInstance().UpdateUserData(Core.Util.GetCachedItemValue<int>("UserID"),
																		userInfo.LoginName,
																		TxtEditPassword.Text,
																		fname,
																		lname,
																		TxtEditEmail.Text,
																		userInfo.ValidFrom,
																		userInfo.ValidTo,
																		mname,
																		userInfo.LastAccess,
																		fnameAr,
																		lnameAr,
																		mnameAr,
																		languagepref,
																		userInfo.LastLogin,
																		userInfo.Title,
																		TxtEditDOB.Text,
																		TxtEditAddress.Text,
																		userInfo.City,
																		ZALDEFEN.Core.Util.selectedCountryId,
																		userInfo.POBox,
																		TxtEditMobileNumber.Text,
																		TxtEditMobileNumber.Text,
																		TxtEditMobileNumber.Text,
																		userInfo.Fax,
																		ZALDEFEN.Core.Util.selectedCountryId,
																		genderstr,
																		userInfo.LanguageRef,
																		ZALDEFEN.Core.Util.profileImgPath,
																		userInfo.DepartmentId,
																		ZALDEFEN.Core.Util.selectedJobTitleId,
																		userInfo.CompanyName,
																		userInfo.StateName,
																		quotationflag
																	);

																// Reloads the record so later cancels and
																// TextChanged restore the saved values rather than
																// the old ones.
																userInfo = ZALDEFEN.Core.SQLClient.getInstance().GetUserDetail(Core.Util.GetCachedItemValue<int>("UserID"));
																if (CommanAndroidClass.checkLanguage(this))
																{
																	TxtProfileName.Text = userInfo.FirstName + " " + userInfo.LastName;
																}
																else
																{
																	TxtProfileName.Text = userInfo.FirstNameAR + " " + userInfo.LastNameAR;
																}
																if (ProfileRefresh != null)
																	ProfileRefresh();

																mDialog.Dismiss();
																Toast.MakeText(this, resultObject["successMsg"].ToString(), ToastLength.Short).Show();
																// Records the current language as the new fallback,
																// so a later cancel no longer reverts it.
																strlang = CommanAndroidClass.selectedlanguage;
															}
															else
															{
																LangaugeChange ();
																Toast.MakeText(this, resultObject["errorMsg"].ToString(), ToastLength.Short).Show();
																mDialog.Dismiss();
															}
														}
														else
														{
															LangaugeChange ();
															Toast.MakeText(this, Resources.GetString(Resource.String.serviceNotAvailable), ToastLength.Short).Show();
															mDialog.Dismiss();
														}
													}
													catch
													{
														LangaugeChange ();
														Toast.MakeText(this, Resources.GetString(Resource.String.serviceNotAvailable), ToastLength.Short).Show();
														mDialog.Dismiss();
													}
												});
											});
										}
										catch
										{
											// Errors thrown before the continuation is attached
											// only close the progress dialog, with no message.
											mDialog.Dismiss();
										}
									})).Start();
								}
								else
								{
									// The mismatch message is appended to the generic unavailable
									// message on a second line.
									Toast.MakeText (this, Resources.GetString (Resource.String.serviceNotAvailable) + "\n" + Resources.GetString (Resource.String.passwordnotmatch), ToastLength.Short).Show ();
									mDialog.Dismiss ();
								}
							}
							else
							{
								// Reports only the first empty field, in the order email,
								// password, confirm password, mobile.
								if (string.IsNullOrEmpty (TxtEditEmail.Text)) {
									Toast.MakeText (this, Resources.GetString (Resource.String.serviceNotAvailable) + "\n" + Resources.GetString (Resource.String.Emailcannotempty), ToastLength.Short).Show ();
									mDialog.Dismiss ();
								} else if (string.IsNullOrEmpty (TxtEditPassword.Text)) {
									Toast.MakeText (this, Resources.GetString (Resource.String.serviceNotAvailable) + "\n" + Resources.GetString (Resource.String.Passwordcannotempty), ToastLength.Short).Show ();
									mDialog.Dismiss ();
								} else if (string.IsNullOrEmpty (TxtEditConfirmPassword.Text)) {
									Toast.MakeText (this, Resources.GetString (Resource.String.serviceNotAvailable) + "\n" + Resources.GetString (Resource.String.confirmpasswordcantempty), ToastLength.Short).Show ();
									mDialog.Dismiss ();
								} else if (string.IsNullOrEmpty (TxtEditMobileNumber.Text)) {
									Toast.MakeText (this, Resources.GetString (Resource.String.serviceNotAvailable) + "\n" + Resources.GetString (Resource.String.mobilenumbercannotempty), ToastLength.Short).Show ();
									mDialog.Dismiss ();
								}
							}
						}
						else
						{
							// Offline: the language is reverted and editing is locked before the
							// no-connection toast.
							LangaugeChange ();
							Toast.MakeText(ApplicationContext, Resources.GetString(Resource.String.nointernetconnection), ToastLength.Short).Show();
							mDialog.Dismiss();
						}
					}
					catch
					{
						mDialog.Dismiss ();
					}
				};


				// Cancel discards edits: the image goes back to the stored thumbnail, the language
				// reverts if it changed, and TextChanged reloads every field from userInfo. A null
				// thumbnail throws and falls back to the default drawable.
				Layoutprofilecancelmark.Click += (sender, e) => {
					photoChange = false;
					try
					{
						if (userInfo.Thumbnail.Length > 1)
						{
							ImgvwJobProfile.SetUrlDrawable(userInfo.Thumbnail, Resource.Drawable.Doctor);
						}
						else
						{
							ImgvwJobProfile.SetImageResource(Resource.Drawable.Doctor);
						}
					}
					catch (Exception x)
					{
						Console.Write(x.ToString());
						ImgvwJobProfile.SetImageResource(Resource.Drawable.Doctor);
					}
					LangaugeChange();
					TextChanged();
				};

				// Set by the language toggle, so the restarted instance opens in edit mode with
				// the "more info" row hidden.
				checkFlag = Intent.GetBooleanExtra("isEdit",false);
				if (checkFlag)
				{
					LayoutEditProfileTop.Visibility = ViewStates.Visible;
					LayoutNormalProfileTop.Visibility = ViewStates.Gone;
					lnrViewMoreInfo.Visibility = ViewStates.Gone;
					OnTextEnable ();
				}
			}
			catch(Exception e)
			{
				Console.Write(e.ToString());
			}

		}
		/// <summary>
		/// Handles the result of both photo intents; a cancelled picker leaves the current image
		/// and photoChange as they are.
		/// </summary>
		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			if (resultCode == Result.Canceled)
				return;
			// GetMediaFileExtraAsync resolves the chosen or captured file. The continuation is
			// scheduled on the UI context because ShowImage touches views.
			data.GetMediaFileExtraAsync(this).ContinueWith(t => {
				if (requestCode == 2) {
					ShowImage (t.Result.Path);
				}
			}, TaskScheduler.FromCurrentSynchronizationContext ());
		}
		/// <summary>
		/// Stores the path for the next save, releases any held bitmap, then shows a copy
		/// downscaled towards 400 by 400 and cropped to fill the view.
		/// </summary>
		void ShowImage (string path)
		{
			profileImgPath = path;
			Cleanup ();
			DecodeBitmapAsync (path, 400, 400).ContinueWith (t => {
				ImgvwJobProfile.SetImageBitmap (t.Result);
				ImgvwJobProfile.SetScaleType (ImageView.ScaleType.CenterCrop);
			}, TaskScheduler.FromCurrentSynchronizationContext ());
		}

		/// <summary>
		/// Cancelling and disposing the previous toast keeps repeated taps from queueing several
		/// messages.
		/// </summary>
		void ShowUnsupported () {
			if (unsupportedToast != null) {
				unsupportedToast.Cancel ();
				unsupportedToast.Dispose ();
			}

			unsupportedToast = Toast.MakeText (this, "Your device does not support this feature", ToastLength.Long);
			unsupportedToast.Show ();
		}
		/// <summary>
		/// Two passes over the file: the first reads only the dimensions, the second decodes with a
		/// sample size so a large photo is never loaded at full size. Both run on a background
		/// task.
		/// </summary>
		System.Threading.Tasks.Task<Bitmap> DecodeBitmapAsync (string path, int desiredWidth, int desiredHeight)
		{
			return System.Threading.Tasks.Task.Factory.StartNew (() => {
				// First decode with inJustDecodeBounds = true to check dimensions
				var options = new BitmapFactory.Options {
					InJustDecodeBounds = true
				};
				BitmapFactory.DecodeFile (path, options);
				int photoH = options.OutHeight;
				int photoW = options.OutWidth;

				// Calculate inSampleSize
				int inSampleSize = 1;
				// Each ratio is rounded, and the smaller one is used so neither side falls below
				// the target. For example, 3000x4000 against 400x400 gives round(10)=10 and
				// round(7.5)=8, so the sample size is 8 and the result is about 375x500.
				if (photoH > desiredHeight || photoW > desiredWidth) {

					int heightRatio = (int)Math.Round (photoH / (float)desiredHeight);
					int widthRatio = (int)Math.Round (photoW / (float)desiredWidth);
					// A photo larger on only one side can yield 0 here, for example 420x100 gives
					// min(0,1)=0; the decoder treats any value of 1 or less as no subsampling.
					inSampleSize = Math.Min (heightRatio, widthRatio);
				}

				// Decode bitmap with inSampleSize set
				options = new BitmapFactory.Options {
					InScaled = true,
					InSampleSize = inSampleSize
				};

				return BitmapFactory.DecodeFile (path, options);
			});
		}


		/// <summary>
		/// Detaches the bitmap from the view before disposing it, so the view never draws a
		/// released bitmap; with nothing held it returns at once.
		/// </summary>
		void Cleanup ()
		{
			if (bitmap == null)
				return;
			ImgvwJobProfile.SetImageBitmap (null);
			bitmap.Dispose ();
			bitmap = null;
		}
		/// <summary>
		/// Posts the whole file as the raw request body under a tick-based name and returns the
		/// response text. It reads the file and blocks on the network on the calling thread.
		/// </summary>
		public string uploadPhoto (string path, string fileName)
		{
			var request = (HttpWebRequest)WebRequest.Create ("http://www.training-portal.example/smart-training/MobileAppService/UploadFile/" + DateTime.Now.Ticks + ".jpg");
			request.Method = "POST";
			byte [] bytearray = System.IO.File.ReadAllBytes (path);

			request.ContentType = "application/x-www-form-urlencoded";
			request.ContentLength = bytearray.Length;
			var rs = request.GetRequestStream ();
			rs.Write (bytearray, 0, bytearray.Length);
			rs.Close ();
			WebResponse webResponse = request.GetResponse ();
			Stream stream = webResponse.GetResponseStream ();
			StreamReader sr = new StreamReader (stream);
			string data = sr.ReadToEnd ();
			sr.Close ();
			stream.Close ();
			webResponse.Close ();
			return data;
		}

		/// <summary>
		/// DatePickerDialog takes a zero-based month, so 15 March is passed as year, 2, 15.
		/// </summary>
		protected override Dialog OnCreateDialog(int id)
		{
			return new DatePickerDialog(this, HandleDateSet, date.Year, date.Month-1, date.Day);
		}

		/// <summary>
		/// Stores the picked date and shows it in the current culture's short date format.
		/// </summary>
		private void HandleDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
		{
			date = e.Date;

			TxtEditDOB.Text = date.ToString("d");
		}

		/// <summary>
		/// Reloads userInfo from the local store, replacing the field, and sets the quotation
		/// toggle image from the stored flag.
		/// </summary>
		public void quoteCheck()
		{
			userInfo = ZALDEFEN.Core.SQLClient.getInstance().GetUserDetail(Core.Util.GetCachedItemValue<int>("UserID"));
			quotationflag = userInfo.quoteEnabled;
			ImgToggleQuotation.SetImageResource (quotationflag ? Resource.Drawable.Toggle_Toggleon : Resource.Drawable.Toggle_Toggleoff);
		}


		/// <summary>
		/// Enters edit mode: shows the edit header, hides the normal header and the "more info"
		/// row, and enables every field, row and toggle.
		/// </summary>
		void OnTextEnable ()
		{
			lnrViewMoreInfo.Visibility = ViewStates.Gone;
			LayoutEditProfileTop.Visibility = ViewStates.Visible;
			LayoutNormalProfileTop.Visibility = ViewStates.Gone;

			TxtEditJobProfile.Enabled = true;
			Layoutprofilejobprofile.Enabled = true;
			TxtEditFirstName.Enabled = true;
			TxtEditMiddleName.Enabled = true;
			TxtEditLastName.Enabled = true;
			TxtEditDOB.Enabled = true;
			Layoutprofiledob.Enabled = true;
			TxtEditEmail.Enabled = true;
			TxtEditPassword.Enabled = true;
			TxtEditConfirmPassword.Enabled = true;
			TxtEditNationality.Enabled = true;
			Layoutprofilecountry.Enabled = true;
			TxtEditMobileNumber.Enabled = true;
			TxtEditAddress.Enabled = true;
			ImgLanguageToggle.Enabled = true;
			ImgGenderToggle.Enabled = true;
			ImgToggleQuotation.Enabled = true;
			ImgvwJobProfile.Enabled = true;
			Layoutprofilefirstname.Enabled = true;
			Layoutprofilemiddlename.Enabled = true;
			Layoutprofilelastname.Enabled = true;
			Layoutprofileemail.Enabled = true;
			Layoutprofilepasswrd.Enabled = true;
			Layoutprofileconfpasswrd.Enabled = true;
			Layoutprofilemobilenumber.Enabled = true;
			LayoutprofileAddress.Enabled = true;
		}

		/// <summary>
		/// Leaves lnrViewMoreInfo as it is, so once OnTextEnable hides it, it stays hidden in this
		/// instance.
		/// </summary>
		void OnTextDisable ()
		{
			LayoutEditProfileTop.Visibility = ViewStates.Gone;
			LayoutNormalProfileTop.Visibility = ViewStates.Visible;

			TxtEditJobProfile.Enabled = false;
			Layoutprofilejobprofile.Enabled = false;
			TxtEditFirstName.Enabled = false;
			TxtEditMiddleName.Enabled = false;
			TxtEditLastName.Enabled = false;
			TxtEditDOB.Enabled = false;
			Layoutprofiledob.Enabled = false;
			TxtEditEmail.Enabled = false;
			TxtEditPassword.Enabled = false;
			TxtEditConfirmPassword.Enabled = false;
			TxtEditNationality.Enabled = false;
			Layoutprofilecountry.Enabled = false;
			TxtEditMobileNumber.Enabled = false;
			TxtEditAddress.Enabled = false;
			ImgLanguageToggle.Enabled = false;
			ImgGenderToggle.Enabled = false;
			ImgToggleQuotation.Enabled = false;
			ImgvwJobProfile.Enabled = false;
			Layoutprofilefirstname.Enabled = false;
			Layoutprofilemiddlename.Enabled = false;
			Layoutprofilelastname.Enabled = false;
			Layoutprofileemail.Enabled = false;
			Layoutprofilepasswrd.Enabled = false;
			Layoutprofileconfpasswrd.Enabled = false;
			Layoutprofilemobilenumber.Enabled = false;
			LayoutprofileAddress.Enabled = false;
		}

		/// <summary>
		/// Copies userInfo into the form and syncs the shared job title and country fields. It must
		/// run after userInfo is loaded, and Cancel runs it again to discard edits.
		/// </summary>
		private void TextChanged() {
			// Without a pending job title selection, the id comes from the record and the title is
			// looked up with language code "2" or "1", depending on checkLanguage.
			if (string.IsNullOrEmpty(ZALDEFEN.Core.Util.selectedJobTitle))
			{
				ZALDEFEN.Core.Util.selectedJobTitleId = userInfo.JobTitleId;
                if (!CommanAndroidClass.checkLanguage(this))
                {
                    TxtEditJobProfile.Text = ZALDEFEN.Core.SQLClient.getInstance().GetJobProfile(userInfo.JobTitleId, "2");
                }
                else
                {
                    TxtEditJobProfile.Text = ZALDEFEN.Core.SQLClient.getInstance().GetJobProfile(userInfo.JobTitleId, "1");
                }
			}
			else
			{
				TxtEditJobProfile.Text = ZALDEFEN.Core.Util.selectedJobTitle;
			}
			if (!CommanAndroidClass.checkLanguage(this))
			{
				TxtEditFirstName.Text = userInfo.FirstNameAR;
				TxtEditMiddleName.Text = userInfo.MiddleNameAR;
				TxtEditLastName.Text = userInfo.LastNameAR;
			}
			else
			{
				TxtEditFirstName.Text = userInfo.FirstName;
				TxtEditMiddleName.Text = userInfo.MiddleName;
				TxtEditLastName.Text = userInfo.LastName;
			}
			TxtEditDOB.Text = userInfo.BirthDate;
			TxtEditEmail.Text = userInfo.Email;
			TxtEditPassword.Text = userInfo.Password;
			TxtEditConfirmPassword.Text = userInfo.Password;
			TxtEditMobileNumber.Text = userInfo.Mobile;
			TxtEditAddress.Text = userInfo.StreetAddress;
			// An empty country reference falls back to the default pair, without updating the
			// nationality text. Otherwise the name is looked up in the stored language, with "UAE"
			// used when the lookup returns null.
			if (userInfo.CountryRef == string.Empty)
			{
				ZALDEFEN.Core.Util.selectedCountryId = "198";
				ZALDEFEN.Core.Util.selectedCountry = "UAE";
			}
			else
			{
				ZALDEFEN.Core.Util.selectedCountryId = userInfo.CountryRef;
				ZALDEFEN.Core.Util.selectedCountry = ZALDEFEN.Core.SQLClient.getInstance().GetCountry(userInfo.CountryRef, SharedPreferences.Instance.LanguagePreference) ?? "UAE";
				TxtEditNationality.Text = ZALDEFEN.Core.Util.selectedCountry;
			}

			languagepref = SharedPreferences.Instance.LanguagePreference;
			// Any stored gender other than "F", including null, becomes "M".
			genderstr = userInfo.Gender == "F" ? "F" : "M";
			ImgGenderToggle.SetImageResource (genderstr == "F" ? Resource.Drawable.Toggle_ToggleF : Resource.Drawable.Toggle_ToggleM);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			// Closes the sliding menu if it was left open when another screen was started from it.
			if (SlidingMenu != null) {
				if (SlidingMenu.IsMenuShowing) {
					SlidingMenu.Toggle (false);
				}
			}
			// Picks up selections left in the shared Util fields by the country and job title
			// screens.
			if (ZALDEFEN.Core.Util.selectedCountry != null)
			{
				TxtEditNationality.Text = ZALDEFEN.Core.Util.selectedCountry;
			}
			if (ZALDEFEN.Core.Util.selectedJobTitle != null)
			{
				TxtEditJobProfile.Text = ZALDEFEN.Core.Util.selectedJobTitle;
			}
		}
		/// <summary>
		/// Left empty, so the hardware back button does nothing on this screen.
		/// </summary>
		public override void OnBackPressed ()
		{
		}

		/// <summary>
		/// Reverts a language switched in edit mode: if the current language differs from strlang,
		/// it restores strlang and restarts this activity without the "isEdit" and
		/// "defaultLanguage" extras, so it reopens in view mode. In every case editing is locked.
		/// </summary>
		void LangaugeChange() {
			if (!CommanAndroidClass.selectedlanguage.Equals(strlang))
			{
				CommanAndroidClass.selectedlanguage = strlang;
				CommanAndroidClass.SetLanguage(CommanAndroidClass.selectedlanguage);
				Intent intent = Intent;
				intent.AddFlags(ActivityFlags.NoAnimation);
				intent.RemoveExtra("isEdit");
                intent.RemoveExtra("defaultLanguage");
				this.StartActivity(intent, Savedstate);
				OnTextDisable();
			}
			else
			{
				OnTextDisable();
			}
		}
	}
}
