/*
 * Help and support form where the user picks an inquiry type, enters a thread and a message, and
 * sends them with APIClient.SupportMessage. The chosen type passes between screens through
 * Util.selectedInquiryTag. OnCreate resets it to the "choose here" string, OnResume copies it into
 * the label, and ButtonNext compares the label against that same string. Inquiry types come from
 * the local SQL store, and when that is empty they are first fetched from the API. The inquiry row
 * is disabled on tap and enabled again in OnPause.
 */
using System;

using Android.App;
using Android.OS;
using Android.Widget;
using Android.Provider;
using Android.Views;
using Android.Content;
using Android.Content.PM;
using SQLite;
using ZALDEFEN.Models;
using ZALDEFEN.Core;
using System.Threading.Tasks;
using System.Net.Http;
using System.Threading;

namespace ZALDEFEN
{
	[Activity(Theme = "@style/AppTheme.Base", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.StateAlwaysHidden)]

	public class HelpSupportActivity : SideMenuClass
	{
		LinearLayout LayoutInquiry;
		TextView txtChooseLabel;
		TextView TxteditHelpMsg;
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			CommanAndroidClass.OnOrientationCheck (this);
			SetContentView(Resource.Layout.help_support);

			LinearLayout backarrow=FindViewById<LinearLayout>(Resource.Id.backarrowlayout);
			LayoutInquiry = FindViewById<LinearLayout>(Resource.Id.LayoutInquiry);
			ImageView imageView_layout=FindViewById<ImageView>(Resource.Id.imageView_layout);
			ImageView imageView_sidemenu = FindViewById<ImageView>(Resource.Id.imageView_sidemenu);
			 txtChooseLabel=FindViewById<TextView>(Resource.Id .txtChooseLabel);
			var TxtEditHelpThread=FindViewById<TextView>(Resource .Id.TxtEditHelpThread);
			 TxteditHelpMsg=FindViewById<TextView>(Resource .Id.TxteditHelpMsg);
			var ButtonNext=FindViewById<Button>(Resource .Id.ButtonNext);
			// Resetting the tag makes the label show the prompt until a type is picked, which
			// keeps ButtonNext's check failing until then.
			Util.selectedInquiryTag = this.Resources.GetString(Resource.String.choose_here);
            // When checkLanguage is true, the icons are left unmirrored and the menu slides from
            // the left; otherwise both icons are flipped 180 degrees and the menu opens from the
            // right.
            if (CommanAndroidClass.checkLanguage(this))
            {
                imageView_layout.RotationY = 0f;
                imageView_sidemenu.RotationY = 0f;
                this.SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Left;
            }
            else
            {
                imageView_layout.RotationY = 180f;
                imageView_sidemenu.RotationY = 180f;
                this.SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Right;
            }
            LayoutInquiry.Click += (c, e) => {
				LayoutInquiry.Enabled = false;
				// Only an empty local list triggers a network fetch.
				var inquiryLst = SQLClient.getInstance().GetAllInquiry();
				if (inquiryLst.Count == 0)
				{
					if (CommanAndroidClass.IsNetworkAvailable)
					{
						var mDialog = new ProgressDialog(this);
						mDialog.SetCancelable(false);
						mDialog.SetMessage(this.Resources.GetString(Resource.String.please_wait));
						mDialog.Show();
						new Thread(new ThreadStart(delegate
						{
							RunOnUiThread(async () =>
							{
								try
								{
									// The continuation runs whether GetAllInquiries succeeds or
									// faults, so InquiryTypeActivity opens in both cases; the
									// local list is re-read only on success.
									var t = APIClient.getInstance().GetAllInquiries().ContinueWith(task =>
									{
										RunOnUiThread(() =>
										{
											try
											{
												if (!task.IsFaulted)
													inquiryLst = SQLClient.getInstance().GetAllInquiry();
												mDialog.Dismiss();
												StartActivity(typeof(InquiryTypeActivity));
											}
											catch
											{
												mDialog.Dismiss();
											}
										});
									});
									await t;
								}
								catch (Exception ex)
								{
									mDialog.Dismiss();
								}
							});
						})).Start();
					}
					else {
						Toast.MakeText(this.ApplicationContext, this.Resources.GetString(Resource.String.check_internet), ToastLength.Short).Show();
					}
				}
				// With the types stored locally InquiryTypeActivity opens at once; after a fetch it
				// opens when the fetch ends.
				else
					StartActivity(typeof(InquiryTypeActivity));
				// This runs on every path of the click, right after the branch above, including
				// before a fetch finishes and when there is no network.
				CommanAndroidClass.OnPageBack(this);
            };
            ButtonNext.Click += (sender, e) => {
				// Both text fields must be non-empty and an inquiry type chosen (the label no longer
				// shows "choose here") before sending; otherwise the help and inquiry toasts are
				// shown together.
				if(TxtEditHelpThread.Text != "" && this.txtChooseLabel.Text != this.Resources.GetString(Resource.String.choose_here) && this.TxteditHelpMsg.Text != ""){
					if(CommanAndroidClass.IsNetworkAvailable){
						var mDialog = new ProgressDialog(this);
						mDialog.SetMessage(this.Resources.GetString(Resource.String.please_wait));
						mDialog.SetCancelable(false);
						mDialog.Show();

						Task.Run(async () =>
						{
							{
						        // Sends the cached "UserID", the thread text, the chosen type
						        // label and the message, plus the literal "2".
						        var t = APIClient.getInstance().SupportMessage(Util.GetCachedItemValue<int>("UserID").ToString(),
								                                           TxtEditHelpThread.Text,this.txtChooseLabel.Text,this.TxteditHelpMsg.Text,"2").ContinueWith(task =>
								{
								RunOnUiThread(()=>{
									// Because || short-circuits, task.Result is read only when the
									// task did not fault; reading Result on a faulted task would
									// throw. An empty or null reply shows the same error toast as
									// a fault.
									if(task.IsFaulted || String.IsNullOrEmpty(task.Result)){
										Toast.MakeText(this,"Error Occured! Please try after some time.",ToastLength.Short).Show();
									}
									// The dialog is hidden whether or not the send succeeded.
									mDialog.Hide();
									if(!task.IsFaulted)
										Console.WriteLine("result-->"+task.Result);
								});
						                                                   
						        });
								await t;
						    }
						});
					}else
						Toast.MakeText(this.ApplicationContext ,this.Resources.GetString (Resource.String.check_internet),ToastLength.Short ).Show();
				}else
					Toast.MakeText(this,this.Resources.GetString(Resource.String.help_toast)+"\n"+this.Resources.GetString(Resource.String.inquiry_toast),ToastLength.Short).Show();
			};

			// The back arrow does not finish this screen. It hides the keyboard and toggles the
			// side menu.
			backarrow.Click += delegate {
				CommanAndroidClass.HideKeyboard (this.TxteditHelpMsg);
				SlidingMenu.Toggle(false);
			};
		}
		/// <summary>
		/// Shows whatever type Util.selectedInquiryTag holds on return, and closes the side menu if
		/// it was left open.
		/// </summary>
		protected override void OnResume()
		{
			base.OnResume ();
			if(!String.IsNullOrEmpty(Util.selectedInquiryTag)){
                txtChooseLabel.Text = Util.selectedInquiryTag;
            }
			if(SlidingMenu.IsMenuShowing)
				SlidingMenu.Toggle(false);
		}

        protected override void OnPause()
        {
            base.OnPause();
			// Re-enables the row that the click handler disabled, so it can be tapped again after
			// returning.
			LayoutInquiry.Enabled = true;
        }
	}
}
