/*
 * Shows the signed-in user's profile, read from the local SQL store, and lets the user edit and
 * save it. OnCreate wires every view and handler, TextChanged fills the fields from userInfo, and
 * OnTextEnable and OnTextDisable switch between view and edit mode. Saving may upload a new photo
 * first. It then sends the fields to the server through APIClient and, on success, writes them
 * back to the local store and raises ProfileTabRefresh. Job title and country are chosen in other
 * activities and passed back through static Util fields, which OnResume reads. Changing language
 * re-runs OnCreate on the same instance, so the fields below outlive that rebuild.
 */
using System;
using System.Net;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Provider;
using Xamarin.Media;
using Android.Content.PM;
using UrlImageViewHelper;
using Android.Graphics.Drawables;
using ZALDEFEN.Core;
using ExToast = Android.Widget.Toast;
using Newtonsoft.Json.Linq;

namespace ZALDEFEN
{
    /// <summary>
    /// Locked to landscape. The side menu comes from SideMenuClass, whose SlidingMenu this activity
    /// configures for the current language direction.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Landscape)]
    public class ProfileTabActivity : SideMenuClass
    {
		private LinearLayout LayoutProfileMenu, Layoutprofileediticon, Layoutrofiledonemark, Layoutprofilecancelmark, LayoutTabprofilefirstname,LayoutTabprofilecountry;
		private ImageView imgprofilemenu, ImgLanguageToggle, ImgGenderToggle,ImgvwJobProfile;
		private RelativeLayout LayoutEditProfileTop, LayoutNormalProfileTop,LayoutProfileViewquatation,Layoutprofilequatation;
		private EditText TxtEditFirstName, TxtEditMiddleName, TxtEditLastName, TxtEditEmail, TxtEditPassword, TxtEditConfirmPassword, TxtEditMobileNumber, TxtEditAddress;
		private TextView TxtEditDOB,TxtEditNationality,TxtEditJobProfile;
		private CheckBox  ChkboxToggleQuotation;

		/// <summary>
		/// Seeds the date picker. It changes only when the user picks a date in HandleDateSet.
		/// </summary>
		DateTime date;
		/// <summary>
		/// Gender code sent on save. It is either "M" or "F".
		/// </summary>
		string genderstr;

			/// <summary>
			/// Raised only after a save succeeds on the server and the local record has been
			/// rewritten.
			/// </summary>
			public static event Action ProfileTabRefresh;

		/// <summary>
		/// Set by the language toggle so that, when OnCreate re-runs, the rebuilt screen opens
		/// straight in edit mode.
		/// </summary>
		bool checkFlag;
		ZALDEFEN.Models.UserInfo userInfo;
		/// <summary>
		/// Both names are built from the same tick value on save, so the display address points at
		/// the uploaded file.
		/// </summary>
		private string photoUploadURL,photoShowURL;
		/// <summary>
		/// Language in effect when editing began. LanguageChange compares against it to undo an
		/// unsaved language switch.
		/// </summary>
		string	strlang;
		/// <summary>
		/// Read once, when the instance is created. On save, "1" means the edit fields hold the
		/// English names, and any other value means they hold the Arabic names.
		/// </summary>
		string languagepref = SharedPreferences.Instance.LanguagePreference;
		/// <summary>
		/// Kept so that LanguageChange can re-run OnCreate with the same bundle.
		/// </summary>
		Android.OS.Bundle Savedstate;

		/// <summary>
		/// Set as soon as the photo is tapped, even if the dialog is then cancelled. The cancel
		/// mark and a successful save clear it.
		/// </summary>
		private bool photoChange = false;

			/// <summary>
			/// Kept so that a repeated message cancels the previous toast instead of stacking up.
			/// </summary>
			private Toast unsupportedToast;
			private Bitmap bitmap;

			protected override void OnCreate(Bundle savedInstanceState)
			{
				base.OnCreate(savedInstanceState);
				// Stored before anything else, so later rebuilds reuse the bundle from the first
				// creation.
				Savedstate = savedInstanceState;

				// Filled only on the first run. A re-run of OnCreate keeps the earlier value,
				// because the instance stays the same.
				if (string.IsNullOrEmpty(strlang))
				{
					strlang = CommanAndroidClass.selectedlanguage;
				}
				// The layout is inflated by hand so that LanguagePref can adjust it before it
				// becomes the content view.
				View view = LayoutInflater.Inflate(Resource.Layout.TabAccountPage, null);
				CommanAndroidClass.LanguagePref(this, view);
				SetContentView(view);

				Layoutprofilecancelmark = FindViewById<LinearLayout>(Resource.Id.profilecancelmark);
				Layoutrofiledonemark = FindViewById<LinearLayout>(Resource.Id.profiledonemark);
				LayoutProfileMenu = FindViewById<LinearLayout>(Resource.Id.profilemenu);
				Layoutprofileediticon = FindViewById<LinearLayout>(Resource.Id.profileediticon);
				LayoutEditProfileTop = FindViewById<RelativeLayout>(Resource.Id.profileEditTopLayout);
				LayoutNormalProfileTop = FindViewById<RelativeLayout>(Resource.Id.profileTopLayout);
				imgprofilemenu = FindViewById<ImageView>(Resource.Id.imgprofilemenu);
				ImgLanguageToggle = FindViewById<ImageView>(Resource.Id.imgtoggleButton);
				ImgGenderToggle = FindViewById<ImageView>(Resource.Id.gender);
                ImgvwJobProfile = FindViewById<ImageView>(Resource.Id.bankaccountadd);


				ChkboxToggleQuotation = FindViewById<CheckBox>(Resource.Id.quotation);
				LayoutProfileViewquatation = FindViewById<RelativeLayout>(Resource.Id.LayoutProfileViewquatation);
				Layoutprofilequatation = FindViewById<RelativeLayout>(Resource.Id.profilequatation);
				TxtEditJobProfile = FindViewById<TextView>(Resource.Id.txteditjobprofile);

				TxtEditFirstName = FindViewById<EditText>(Resource.Id.txtfirstNameedit);
				TxtEditMiddleName = FindViewById<EditText>(Resource.Id.txtmiddlenameedit);
				TxtEditLastName = FindViewById<EditText>(Resource.Id.txtlastNameedit);
				TxtEditDOB = FindViewById<TextView>(Resource.Id.txtDOBedit);
				TxtEditEmail = FindViewById<EditText>(Resource.Id.txtLoginemailedit);
				TxtEditPassword = FindViewById<EditText>(Resource.Id.txtpasswordedit);
				TxtEditConfirmPassword = FindViewById<EditText>(Resource.Id.txtconfirmpasswordedit);
				TxtEditNationality = FindViewById<TextView>(Resource.Id.txtnationalityedit);
				TxtEditMobileNumber = FindViewById<EditText>(Resource.Id.txtmobilenumberedit);
				TxtEditAddress = FindViewById<EditText>(Resource.Id.txtaddressedit);
				TextView TxtProfileName = FindViewById<TextView>(Resource.Id.txtName);
				ImageView imgQuotationArrow = FindViewById<ImageView>(Resource.Id.imgquotationarrow);

				LayoutTabprofilefirstname = FindViewById<LinearLayout>(Resource.Id.profilefirstname);
				LayoutTabprofilecountry = FindViewById<LinearLayout>(Resource.Id.profilecountry);

				// If no job title has been picked yet, shows a default title with its matching id.
				// TextChanged later replaces both from the stored profile when the title is empty.
				if (Util.selectedJobTitle != null)
				{
					TxtEditJobProfile.Text = Util.selectedJobTitle;
				}
				else
				{
					TxtEditJobProfile.Text = "Engineer";
					Util.selectedJobTitleId = "23";
				}

				// The toggles start locked. Only OnTextEnable unlocks them.
				ImgLanguageToggle.Enabled = false;
				ImgGenderToggle.Enabled = false;
				ChkboxToggleQuotation.Enabled = false;
				TxtEditNationality.Text = Util.selectedCountry;

				Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);

				// The profile row comes from the local database, keyed by the cached user id.
				// Everything shown below depends on it.
				userInfo = SQLClient.getInstance().GetUserDetail(Util.GetCachedItemValue<int>("UserID"));


				OnTextDisable();
				ImgLanguageToggle.SetImageResource(Resource.Drawable.switch2);


				SlidingMenu.ShadowWidthRes = Resource.Dimension.shadow_width;
				SlidingMenu.BehindOffsetRes = Resource.Dimension.tab_list_offset;
				SlidingMenu.FadeDegree = 0.25f;

				LayoutTabprofilefirstname.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.edittext_imp_login));
				LayoutTabprofilecountry.SetBackgroundDrawable(Resources.GetDrawable(Resource.Drawable.edittext_imp_login));


				// Selecting a job title or country opens a separate list activity. The choice
				// comes back through Util and is shown in OnResume.
				LayoutTabprofilefirstname.Click += (c, e) =>
				{
					this.StartActivity(typeof(JobTitleActivity));
                    CommanAndroidClass.OnPageBack(this);
                };

                LayoutTabprofilecountry.Click += (c, e) =>
				{
					this.StartActivity(typeof(GetCountryListActivity));
                    CommanAndroidClass.OnPageBack(this);

                };
                // English lays out left to right, with the menu on the left. Any other language
                // mirrors the arrows by rotating them 180 degrees and opens the menu from the
                // right.
                if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
				{
                    imgprofilemenu.RotationY = 0;
                    imgQuotationArrow.RotationY = 0;
                    SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Left;
					SlidingMenu.ShadowDrawableRes = Resource.Drawable.shadowright;
					ImgLanguageToggle.SetImageResource(Resource.Drawable.switch2);
				}
				else
				{
                    imgprofilemenu.RotationY = 180;
                    imgQuotationArrow.RotationY = 180;
                    SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Right;
					SlidingMenu.ShadowDrawableRes = Resource.Drawable.shadowleft;
					ImgLanguageToggle.SetImageResource(Resource.Drawable.switch1);
				}



				// A thumbnail of one character or less counts as absent, so the company logo is
				// shown instead.
				if (userInfo.Thumbnail.Length > 1)
					ImgvwJobProfile.SetUrlDrawable(userInfo.Thumbnail,Resource.Drawable.companylogo);
				else
					ImgvwJobProfile.SetImageResource (Resource.Drawable.companylogo);
				
				// Tapping the picture opens a dialog for the camera, the gallery or cancel. Both
				// picture choices start an activity with request code 2, which OnActivityResult
				// handles.
				ImgvwJobProfile.Click+= (object sender, EventArgs e) => {

					photoChange = true;

					var dialogAction = new Dialog(this);
					dialogAction.RequestWindowFeature((int)WindowFeatures.NoTitle);
					dialogAction.SetContentView(Resource.Layout.alertviewimage);
					dialogAction.SetCancelable(true);

					Button btntakephoto = dialogAction.FindViewById<Button> (Resource.Id.btntakephoto);
					btntakephoto.Text = "Take Photo";
					btntakephoto.Click += (object s, EventArgs a) => {



						dialogAction.Dismiss();

						var picker = new Xamarin.Media.MediaPicker(this);
						// Taking a photo needs both a camera and photo support. Picking one needs
						// only photo support.
						if (!picker.IsCameraAvailable ||!picker.PhotosSupported)
						{
							ShowUnsupported();
							return;
						}
						var intent = picker.GetTakePhotoUI(new StoreCameraMediaOptions { Name = "test.jpg", Directory = "ELMETRA" });
						StartActivityForResult(intent, 2);


					};
					Button btnchoosephoto = dialogAction.FindViewById<Button> (Resource.Id.btnchoosephoto);
					btnchoosephoto.Text = "Choose Existing Photo";
					btnchoosephoto.Click += (object s, EventArgs a) => {



						dialogAction.Dismiss();

						var picker = new Xamarin.Media.MediaPicker(this);
						if (!picker.PhotosSupported)
						{
							ShowUnsupported();
							return;
						}

						var intent = picker.GetPickPhotoUI();
						StartActivityForResult(intent, 2);

					};
					dialogAction.FindViewById<Button> (Resource.Id.btncancel).Click += (object s, EventArgs a) => {

						dialogAction.Dismiss();
					};
					// This later call overrides the earlier SetCancelable(true), so only the
					// Cancel button closes the dialog.
					dialogAction.SetCancelable(false);
					dialogAction.Show();
				};

				// The header name uses the English name fields when checkLanguage is true, and the
				// Arabic ones otherwise.
				if (CommanAndroidClass.checkLanguage(this))
				{
					TxtProfileName.Text = userInfo.FirstName + " " + userInfo.LastName;
				}
				else
				{
					TxtProfileName.Text = userInfo.FirstNameAR + " " + userInfo.LastNameAR;
				}


				//DOB textfield

				TxtEditDOB.Click += (c, e) =>
				{

					ShowDialog(0);
				};
				// Falls back to a default country name with its paired id when none has been
				// chosen.
				if (Util.selectedCountry == null)
				{
					Util.selectedCountry = "UAE";
					Util.selectedCountryId = "198";
				}
				// Starts as male. TextChanged below resets it from the stored profile, and each
				// tap flips between "M" and "F" along with the icon.
				genderstr = "M";
				ImgGenderToggle.SetImageResource(Resource.Drawable.gendermale);
				ImgGenderToggle.Click += (c, e) =>
				{
					if (genderstr == "M")
					{
						ImgGenderToggle.SetImageResource(Resource.Drawable.genderfemale);
						genderstr = "F";
					}
					else
					{
						ImgGenderToggle.SetImageResource(Resource.Drawable.gendermale);
						genderstr = "M";
					}
				};
				quoteCheck();
				ImgLanguageToggle.Click += (object sender, EventArgs e) =>
				{
					try
					{
							   
						// Flips the stored preference, setting the field and the shared setting
						// together: "2" when checkLanguage reports true, otherwise "1". The whole
						// screen is then rebuilt by re-running OnCreate on this instance.
						languagepref = SharedPreferences.Instance.LanguagePreference = CommanAndroidClass.checkLanguage(null) ? "2" : "1";
						CommanAndroidClass.SetLanguage();
						checkFlag = true;
						OnCreate(savedInstanceState);
					}
					catch { }

				};

				// TextChanged below overwrites this text with the stored birth date. The date
				// field, which seeds the picker, stays at today until a date is picked.
				date = DateTime.Today;
				TxtEditDOB.Text = date.ToString("d");


				LayoutProfileMenu.Click += (c, e) =>
				{
					SlidingMenu.Toggle();
				};


				// Enters edit mode and records the current language in strlang. A failed or
				// abandoned save can then restore that language through LanguageChange.
				Layoutprofileediticon.Click += (c, e) =>
				{
					OnTextEnable();
					if (CommanAndroidClass.checkLanguage(null))
					{
						strlang = CommanAndroidClass.CurrentLanguage.English.ToString();

					}
					else
					{
						strlang = CommanAndroidClass.CurrentLanguage.Arabic.ToString();

					}

				};

				// Fills the edit fields from userInfo. It must run after the views are found and
				// userInfo is loaded.
				TextChanged();
				// Save handler. A progress dialog is shown first, and every path (validation
				// failure, no network, server error, exception) dismisses it.
				Layoutrofiledonemark.Click += async (c, e) =>
				{
					var mDialog = new ProgressDialog(this);
					mDialog.SetMessage(Resources.GetString(Resource.String.pleasewait));
					mDialog.Show();
					try
					{
					if (CommanAndroidClass.IsNetworkAvailable)
					{
						// First name, last name, email, password, confirmation and mobile are
						// required. Middle name and address may be empty. The password must equal
						// its confirmation. A single toast reports both kinds of failure together.
						if (TxtEditFirstName.Text != "" && TxtEditLastName.Text != "" && TxtEditEmail.Text != "" && TxtEditPassword.Text != "" && TxtEditConfirmPassword.Text != "" && TxtEditMobileNumber.Text != "" && TxtEditPassword.Text == TxtEditConfirmPassword.Text)
						{
							OnTextDisable();
							try
							{
								// Names the new photo by the current tick count and uploads it off
								// the UI thread. Util.profileImgPath switches from the local file
								// path to the display address only when the upload returns. If the
								// upload throws, the path falls back to the stored thumbnail.
								if (photoChange)
								{
									DateTime now = DateTime.Now;
									long time = now.Ticks;

									photoUploadURL = "http://smart-training.portal.example/smart-training/mobileappservice/UploadFile/" + time + ".jpg";
									photoShowURL = "http://www.portal.example/smart-training/mobileappservice/data/usersImages/" + time + ".jpg";

									await Task.Run(() =>
									{
										APIClient.getInstance().uploadPhoto(Util.profileImgPath, photoUploadURL);

										Util.profileImgPath = photoShowURL;

									});
								}
							}
							catch
							{
								Util.profileImgPath = userInfo.Thumbnail;


							}

							// The server update runs on a separate thread. Its continuation
							// switches back with RunOnUiThread before touching any view or toast.
							new Thread(async () =>
								{
									try
									{
									var fname = "";
									var lname = "";
									var mname = "";
									var fnameAr = "";
									var lnameAr = "";
									var mnameAr = "";

									// Only one language's names come from the edit fields. The
									// other language's names are carried over unchanged from
									// userInfo, so both sets are always sent.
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

									await APIClient.getInstance().UserUpdateInfo(Util.GetCachedItemValue<int>("UserID").ToString(), mname, TxtEditAddress.Text, TxtEditDOB.Text, Util.selectedJobTitleId, fname, lname, TxtEditEmail.Text, TxtEditPassword.Text, TxtEditConfirmPassword.Text, genderstr, languagepref, Util.selectedCountryId, TxtEditMobileNumber.Text, Util.profileImgPath, fnameAr, lnameAr, mnameAr, userInfo.LoginName).ContinueWith(t =>
									   {

										   RunOnUiThread(() =>
											  {

												  try
												  {
													  // The continuation runs even when the call faulted.
													  // A faulted or empty reply takes the retry-toast
													  // branch, and malformed JSON falls into the catch
													  // below.
													  if (!t.IsFaulted && !string.IsNullOrEmpty(t.Result))
													  {
														  var json = JObject.Parse(t.Result);
														  // Only a "Result" value of "success" counts as
														  // saved. Any other value shows the server's
														  // "errorMsg" text.
														  if (json != null && json["Result"].ToString() == "success")
														  {
															  if (!photoChange)
															  {
																  Util.profileImgPath = userInfo.Thumbnail;
															  }
															  else
															  {
																  Util.profileImgPath = photoShowURL;
																  photoChange = false;
															  }
															  // Rewrites the local row with the values just sent,
															  // plus fields the screen never edits, taken from
															  // userInfo. The profile is then reloaded so the
															  // header shows the saved names.
															  SQLClient.getInstance().UpdateUserData(Util.GetCachedItemValue<int>("UserID"), userInfo.LoginName, TxtEditPassword.Text, fname, lname, TxtEditEmail.Text, userInfo.ValidFrom, userInfo.ValidTo, mname, userInfo.LastAccess, fnameAr, lnameAr, mnameAr, languagepref, userInfo.LastLogin, userInfo.Title, TxtEditDOB.Text, TxtEditAddress.Text, userInfo.City, Util.selectedCountryId, userInfo.POBox, TxtEditMobileNumber.Text, TxtEditMobileNumber.Text, TxtEditMobileNumber.Text,
																					userInfo.Fax, Util.selectedCountryId, genderstr, userInfo.LanguageRef, Util.profileImgPath, userInfo.DepartmentId, Util.selectedJobTitleId, userInfo.CompanyName, userInfo.StateName,ChkboxToggleQuotation.Checked);
															  userInfo = SQLClient.getInstance().GetUserDetail(Util.GetCachedItemValue<int>("UserID"));
															  if (CommanAndroidClass.checkLanguage(this))
															  {
																  TxtProfileName.Text = userInfo.FirstName + " " + userInfo.LastName;
															  }
															  else
															  {
																  TxtProfileName.Text = userInfo.FirstNameAR + " " + userInfo.LastNameAR;
															  }



															  if (ProfileTabRefresh != null)
															  {
																	ProfileTabRefresh();
															  }
														

															  mDialog.Dismiss();
															  ExToast.MakeText(this, "Success" + json["successMsg"], ExToast.LengthShort).Show();

															  // Accepts the current language as the new baseline,
															  // so a later LanguageChange does not roll it back.
															  strlang = CommanAndroidClass.selectedlanguage;
														  }
														  else
														  {
															  // On failure, LanguageChange leaves edit mode and,
															  // if the language was switched during editing,
															  // restores the old one and rebuilds the screen.
															  LanguageChange();
															  ExToast.MakeText(this, json["errorMsg"].ToString(), ExToast.LengthShort).Show();
															  mDialog.Dismiss();
														  }

													  }
													  else
													  {
														  LanguageChange();
														  ExToast.MakeText(this, Resources.GetString(Resource.String.tryagain), ExToast.LengthShort).Show();
														  mDialog.Dismiss();
													  }

												  }
												  catch
												  {
													  LanguageChange();
													  ExToast.MakeText(this, Resources.GetString(Resource.String.tryagain), ExToast.LengthShort).Show();
													  mDialog.Dismiss();
												  }



											  });
									   });
									}
									catch
									{
										mDialog.Dismiss();
									}
								}).Start();

						}
						else
						{
							ExToast.MakeText(this, Resources.GetString(Resource.String.fillmandatoryfield) + "\n" + Resources.GetString(Resource.String.passwordmismatch), ExToast.LengthShort).Show();

							mDialog.Dismiss();
						}
					}
					else
					{
						LanguageChange();
						ExToast.MakeText(this.ApplicationContext, Resources.GetString(Resource.String.internetconnection), ExToast.LengthShort).Show();
						mDialog.Dismiss();
					}

					}
					catch
					{
							mDialog.Dismiss();
					}

				};

				// Cancel discards the edits: it restores the stored picture, locks the fields and
				// refills them from userInfo. Nothing is sent or saved.
				Layoutprofilecancelmark.Click += (c, e) =>
				  {
					  photoChange = false;

					  try
					  {
						  if (userInfo.Thumbnail.Length > 1)
							  ImgvwJobProfile.SetUrlDrawable(userInfo.Thumbnail, Resource.Drawable.companylogo);
						  else
							  ImgvwJobProfile.SetImageResource(Resource.Drawable.companylogo);
					  }
					  catch
					  {
						  ImgvwJobProfile.SetImageResource(Resource.Drawable.companylogo);
					  }
					  OnTextDisable();
					  TextChanged();

				  };

				LayoutProfileViewquatation.Click += (c, e) =>
				{
					// Opens the quotation list only if the local store holds at least one quote.
					if (SQLClient.getInstance().GetAllQuotes().Count != 0)
					{
						StartActivity(typeof(QuotationActivity));
						CommanAndroidClass.OnPageBack(this);
					}
					else
						ExToast.MakeText(this, "Quotation Not Available", ExToast.LengthShort).Show();
				};

				// True only after the language toggle, so the rebuilt screen stays in edit mode in
				// the new language.
				if (checkFlag)
				{
					LayoutEditProfileTop.Visibility = ViewStates.Visible;
					LayoutNormalProfileTop.Visibility = ViewStates.Gone;
					OnTextEnable();
				}

			}
			/// <summary>
			/// Handles the camera and gallery results. A cancelled pick does nothing. Otherwise the
			/// media file is resolved asynchronously, and the continuation runs on the UI context
			/// so that it can update the image view.
			/// </summary>
			protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
			{

				if (resultCode == Result.Canceled)
				{
					return;
				}

				data.GetMediaFileExtraAsync(this).ContinueWith(t =>
					{
						if (requestCode == 2)
						{
							ShowImage(t.Result.Path);
						}
					}, TaskScheduler.FromCurrentSynchronizationContext());
			}

			////////////////////////////// NEW PICTURE /////////////////////////////////////////

			private void ShowImage(string path)
			{
				// The local path is stored here, and the save handler later uploads the file at
				// this path.
				Util.profileImgPath = path;

				Cleanup();

				DecodeBitmapAsync(path, 400, 400).ContinueWith(t =>
					{
						ImgvwJobProfile.SetImageBitmap(t.Result);
						ImgvwJobProfile.SetScaleType(ImageView.ScaleType.CenterCrop);
					}, TaskScheduler.FromCurrentSynchronizationContext());


			}

			/// <summary>
			/// Shows a long toast for a missing camera or photo feature, first removing any toast
			/// this method showed earlier.
			/// </summary>
			private void ShowUnsupported()
			{
				if (unsupportedToast != null)
				{
					unsupportedToast.Cancel();
					unsupportedToast.Dispose();
				}
				unsupportedToast = Toast.MakeText(this, "Your device does not support this feature", ToastLength.Long);
				unsupportedToast.Show();
			}



			/// <summary>
			/// Decodes the image in two passes on a background task. The first pass reads only the
			/// size. The second decodes with a sample size equal to the smaller of the rounded
			/// height and width ratios. For example, a 1600x1200 image with a 400x400 target gives
			/// ratios 4 and 3, so the sample size is 3. Images within the target decode at full
			/// size.
			/// </summary>
			private Task<Bitmap> DecodeBitmapAsync(string path, int desiredWidth, int desiredHeight)
			{
				return Task.Factory.StartNew(() =>
					{
						BitmapFactory.Options options = new BitmapFactory.Options();
						options.InJustDecodeBounds = true;
						BitmapFactory.DecodeFile(path, options);

						int height = options.OutHeight;
						int width = options.OutWidth;
						int inSampleSize = 1;

						if (height > desiredHeight || width > desiredWidth)
						{
							int heightRatio = (int)Math.Round((float)height / desiredHeight);
							int widthRatio = (int)Math.Round((float)width / desiredWidth);
							inSampleSize = System.Math.Min(heightRatio, widthRatio);
						}

						options = new BitmapFactory.Options();
						options.InScaled = true;
						options.InSampleSize = inSampleSize;
						return BitmapFactory.DecodeFile(path, options);
					});
			}

			/// <summary>
			/// Releases the bitmap held in the field, if any. The view is cleared first so it never
			/// draws a disposed bitmap.
			/// </summary>
			private void Cleanup()
			{
				if (bitmap != null)
				{
					ImgvwJobProfile.SetImageBitmap(null);
					bitmap.Dispose();
					bitmap = null;
				}
			}

			/// <summary>
			/// Posts the whole file as the request body, with the content length taken from the
			/// byte count, to an address ending in the current tick count. It blocks until the
			/// reply arrives and returns the reply text.
			/// </summary>
			public string uploadPhoto(string path, string fileName)
			{
				// Create HTTP request for upload.
				WebRequest request = WebRequest.Create("http://www.portal.example/smart-training/MobileAppService/UploadFile/" + DateTime.Now.Ticks + ".jpg");
				request.Method = "POST";

				byte[] blob = File.ReadAllBytes(path);

				// Configure headers for content type and indicate the content length.
				request.ContentType = "application/x-www-form-urlencoded";
				request.ContentLength = blob.Length;

				// Write file content to the request stream.
				Stream requestStream = request.GetRequestStream();
				requestStream.Write(blob, 0, blob.Length);
				requestStream.Close();

				// Do the request and get a response stream

				WebResponse response = request.GetResponse();
				Stream responseStream = response.GetResponseStream();
				StreamReader reader = new StreamReader(responseStream);
				// Read the response out and then close everything.
				string responseString = reader.ReadToEnd();

				reader.Close();
				responseStream.Close();
				response.Close();
				return responseString;
			}

			/////////for DateTimePicker/////////
			protected override Dialog OnCreateDialog(int id)
			{
				// Android's date picker counts months from zero, so March (month 3) is passed as
				// 2.
				return new Android.App.DatePickerDialog(this, HandleDateSet, date.Year, date.Month - 1, date.Day);
			}
			/// <summary>
			/// Stores the picked date and shows it in the current culture's short date format.
			/// </summary>
			void HandleDateSet(object sender, Android.App.DatePickerDialog.DateSetEventArgs e)
			{
				date = e.Date;
				TxtEditDOB.Text = date.ToString("d");
			}
			/////////for DateTimePicker/////////

			public void quoteCheck()
			{

				// Reloads the profile and mirrors its quote flag into the checkbox, which stays
				// disabled until edit mode.
				userInfo = SQLClient.getInstance().GetUserDetail(Util.GetCachedItemValue<int>("UserID"));
				ChkboxToggleQuotation.Checked = userInfo.quoteEnabled;
			}

		/// <summary>
		/// Edit mode: shows the edit header and the quote toggle row, hides the view-quotations
		/// row, and unlocks every editable view. OnTextDisable reverses each of these settings.
		/// </summary>
		private void OnTextEnable()
			{
			Layoutprofilequatation.Visibility = ViewStates.Visible;
			LayoutProfileViewquatation.Visibility = ViewStates.Gone;


			LayoutEditProfileTop.Visibility = ViewStates.Visible;
			LayoutNormalProfileTop.Visibility = ViewStates.Gone;


			TxtEditJobProfile.Enabled = true;
				TxtEditFirstName.Enabled = true;
				TxtEditMiddleName.Enabled = true;
				TxtEditLastName.Enabled = true;
				TxtEditDOB.Enabled = true;
				TxtEditEmail.Enabled = true;
				TxtEditPassword.Enabled = true;
				TxtEditConfirmPassword.Enabled = true;
				TxtEditNationality.Enabled = true;
				TxtEditMobileNumber.Enabled = true;
				TxtEditAddress.Enabled = true;
				ImgLanguageToggle.Enabled = true;
				ImgGenderToggle.Enabled = true;
				ChkboxToggleQuotation.Enabled = true;
			ImgvwJobProfile.Enabled = true;

			LayoutTabprofilefirstname.Enabled = true;
			LayoutTabprofilecountry.Enabled = true;

			}

			private void OnTextDisable()
			{
			Layoutprofilequatation.Visibility = ViewStates.Gone;
			LayoutProfileViewquatation.Visibility = ViewStates.Visible;

			LayoutEditProfileTop.Visibility = ViewStates.Gone;
			LayoutNormalProfileTop.Visibility = ViewStates.Visible;


			TxtEditJobProfile.Enabled = false;
				TxtEditFirstName.Enabled = false;
				TxtEditMiddleName.Enabled = false;
				TxtEditLastName.Enabled = false;
				TxtEditDOB.Enabled = false;
				TxtEditEmail.Enabled = false;
				TxtEditPassword.Enabled = false;
				TxtEditConfirmPassword.Enabled = false;
				TxtEditNationality.Enabled = false;
				TxtEditMobileNumber.Enabled = false;
				TxtEditAddress.Enabled = false;
				ImgLanguageToggle.Enabled = false;
				ImgGenderToggle.Enabled = false;
				ChkboxToggleQuotation.Enabled = false;
			ImgvwJobProfile.Enabled = false;
			LayoutTabprofilefirstname.Enabled = false;
			LayoutTabprofilecountry.Enabled = false;

			}

			/// <summary>
			/// Copies the stored profile into the edit fields. It takes the names in the current
			/// language and looks up the job title and country names in the local store. It also
			/// resets the shared Util selections to the profile's own job title and country, unless
			/// a job title has already been picked.
			/// </summary>
			private void TextChanged()
			{


			if (string.IsNullOrEmpty(Util.selectedJobTitle))
			{
				Util.selectedJobTitleId = userInfo.JobTitleId;
				// The lookup language passed to the store is "2" when checkLanguage is false and
				// "1" when it is true.
				if (!CommanAndroidClass.checkLanguage(this))
				{
					TxtEditJobProfile.Text = SQLClient.getInstance().GetJobProfile(userInfo.JobTitleId, "2");
				}
				else
				{
					TxtEditJobProfile.Text = SQLClient.getInstance().GetJobProfile(userInfo.JobTitleId, "1");
				}
			}
			else
			{
				TxtEditJobProfile.Text = Util.selectedJobTitle;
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
				// An empty country reference falls back to the default country pair. An unknown
				// reference keeps its id but shows "UAE" as the name.
				if (userInfo.CountryRef == string.Empty)
				{
					Util.selectedCountryId = "198";
					Util.selectedCountry = "UAE";
				}
				else
				{
					Util.selectedCountryId = userInfo.CountryRef;
					Util.selectedCountry = SQLClient.getInstance().GetCountry(userInfo.CountryRef, SharedPreferences.Instance.LanguagePreference) ?? "UAE";
					TxtEditNationality.Text = Util.selectedCountry;

				}
				// Any stored gender other than "F" is treated as male.
				genderstr = userInfo.Gender == "F" ? "F" : "M";
				ImgGenderToggle.SetImageResource(genderstr == "F" ? Resource.Drawable.genderfemale : Resource.Drawable.gendermale);

			}
			/// <summary>
			/// Picks up choices made in the job title and country list activities, which return
			/// here through the static Util fields.
			/// </summary>
			protected override void OnResume()
			{
				base.OnResume();
				if (Util.selectedCountry != null)
				{
					TxtEditNationality.Text = Util.selectedCountry;
				}
				if (Util.selectedJobTitle != null)
				{
					TxtEditJobProfile.Text = Util.selectedJobTitle;
				}
			}

			public override void OnBackPressed()
			{
			}

			/// <summary>
			/// Called when a save fails. If the language now differs from the one recorded when
			/// editing began, it restores that language and rebuilds the screen. In either case the
			/// screen returns to view mode.
			/// </summary>
			private void LanguageChange()
			{
				string selectedlanguage;
				if (CommanAndroidClass.checkLanguage(null))
				{
					selectedlanguage = CommanAndroidClass.CurrentLanguage.English.ToString();

				}
				else
				{
					selectedlanguage = CommanAndroidClass.CurrentLanguage.Arabic.ToString();
				}
				if (!selectedlanguage.Equals(strlang))
				{
					CommanAndroidClass.selectedlanguage = strlang;
					OnCreate(Savedstate);
				OnTextDisable();
				}
				else
				{
					OnTextDisable();
				}
		}
	}
}
