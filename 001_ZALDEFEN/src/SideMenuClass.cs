/*
 * Base activity for screens that share a sliding side menu. OnCreate inflates slidemenu as the
 * behind view, picks the menu side from the language, fills the header from the stored user, and
 * builds a nine-entry list whose taps start other screens. The static currentdrawer records which
 * entry was last navigated to and is shared by every screen derived from this class. Tapping the
 * entry for the screen already shown only toggles the menu. Header refresh handlers are attached
 * to the static profile events in OnCreate and removed in OnDestroy.
 */
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Preferences;
using Android.Graphics;
using SQLite;

using ZALDEFEN.Models;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
	public class SideMenuClass : BaseSlidingFragmentActivity
	{
		/// <summary>
		/// Holds the menu labels, whose order fixes the positions handled in the ItemClick switch.
		/// </summary>
		List<string> menuLst = new List<string>();
		TextView userName;
		TextView subTitle;
		/// <summary>
		/// Set to the tapped row, or to -1 when the header is tapped, and the adapter is notified
		/// after each change.
		/// </summary>
		public static int _listposition = -1;
        /// <summary>
        /// Entry last navigated to, set in the code below: 0 profile, 1 home, 2 programs, 3 info, 4
        /// help.
        /// </summary>
        public static int currentdrawer = 1;
		RelativeLayout LayoutSidemenuTop;
		public ImageView ImgSidePictureVw;
		UserInfo userInfo;
		/// <summary>
		/// This is false for each new instance, so base.OnCreate and the no-title request run only
		/// on the first OnCreate of an instance.
		/// </summary>
		bool flag;
		View view;
		MenuAdapter _menuadapter;
		public Android.Support.V4.View.ViewPager homepager2;
		public PagerIndicator homeIndicator2;
		public homescreenFragmentAdapter2 HomeAdapter2;
		string userid;
		/// <summary>
		/// These keep the exact delegates that were attached, so they can be unsubscribed later; a
		/// new anonymous delegate would not match.
		/// </summary>
		System.Action profileRefresh, profileTabRefresh;
		protected override void OnCreate(Bundle savedInstanceState)
		{
			if (!flag)
			{
				base.OnCreate(savedInstanceState);
				this.RequestWindowFeature(WindowFeatures.NoTitle);
				flag = true;
			}
			var resources = this.Resources;
			view= this.LayoutInflater.Inflate(Resource.Layout.slidemenu, null);
			CommanAndroidClass.OnOrientationCheck (this);
			CommanAndroidClass.LanguagePref (this,view);
            this.SetBehindContentView(view);
			var list=FindViewById<ListView>(Resource.Id.listView1);
			// Shadow width, behind offset and fade come from resources, and the fade is fixed at
			// 0.25.
			SlidingMenu.ShadowWidthRes = Resource.Dimension.shadow_width;
			SlidingMenu.BehindOffsetRes = Resource.Dimension.group_padding;
			SlidingMenu.FadeDegree = 0.25f;
			SlidingMenu.Closed += (c, e) =>
			{
			};
			SlidingMenu.Opened += (c, e) =>
			{
			};

            // The language also picks the shadow drawable that matches the side the menu opens
            // from.
            if (CommanAndroidClass.checkLanguage(null)) {
				this.SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Left;
                SlidingMenu.ShadowDrawableRes = Resource.Drawable.shadow;
			}
            else {
                this.SlidingMenu.Mode = SlidingMenuSharp.MenuMode.Right;
				SlidingMenu.ShadowDrawableRes = Resource.Drawable.shadowright;
			}

			LayoutSidemenuTop = FindViewById<RelativeLayout>(Resource.Id.LayoutSidemenuTop);
			userName = FindViewById<TextView>(Resource.Id.UserNameText);
			subTitle = FindViewById<TextView>(Resource.Id.UserJobTitleText);
			ImgSidePictureVw =FindViewById<ImageView> (Resource.Id.ImgSidePicture);
			// Only the ID is kept from this read. SetUserInfo loads the details again by that ID.
			// With no stored user, userid stays null and the header shows the NoImg picture.
			var userInfo= SQLClient.getInstance().GetAllUserInfo();
			if (userInfo!= null) {
				userid = userInfo.UserId.ToString ();
			}
			SetUserInfo ();
			// These handlers refresh the header after profile edits; each OnCreate replaces this
			// activity's own, and OnDestroy removes them.
			EditProfileActivity.ProfileRefresh -= profileRefresh;
			EditProfileActivity.ProfileRefresh += profileRefresh = delegate {
				userInfo= SQLClient.getInstance().GetAllUserInfo();
				if (userInfo!= null) {
					userid = userInfo.UserId.ToString ();
				}
				SetUserInfo ();
			};
			ProfileTabActivity.ProfileTabRefresh -= profileTabRefresh;
			ProfileTabActivity.ProfileTabRefresh += profileTabRefresh = delegate {
				userInfo= SQLClient.getInstance().GetAllUserInfo();
				if (userInfo!= null) {
					userid = userInfo.UserId.ToString ();
				}
				SetUserInfo ();
			};

			// Clearing first means the list holds exactly these nine entries, even when OnCreate
			// runs again on the same instance.
			menuLst.Clear();
			menuLst.Add(resources.GetString(Resource.String.home));
			menuLst.Add(resources.GetString(Resource.String.programs));
			menuLst.Add(resources.GetString(Resource.String.info));
			menuLst.Add(resources.GetString(Resource.String.help_support));
			menuLst.Add(resources.GetString(Resource.String.share));
			menuLst.Add(resources.GetString(Resource.String.rate));
			menuLst.Add(resources.GetString(Resource.String.logout));
			menuLst.Add(resources.GetString(Resource.String.menu_sett_tutorial));
			menuLst.Add(resources.GetString(Resource.String.menu_sett_lo_autoplay));
			_menuadapter = new MenuAdapter (this, menuLst.ToArray ());
			_menuadapter.NotifyDataSetChanged ();
			list.Adapter = _menuadapter;
			// Every tap records the position and refreshes the adapter before any navigation.
			list.ItemClick += (object sender, ListView.ItemClickEventArgs e) => {
				_listposition=e.Position;
				_menuadapter.NotifyDataSetChanged ();
				// Positions follow menuLst: home, programs, info, help, share, rate, logout, then the
				// tutorial and auto-play rows, whose switches (MenuAdapter) set their settings.
				switch (e.Position){

				// With currentdrawer 1 the break inside the if exits the switch, so the menu only
				// toggles. Otherwise landscape opens HomeTabActivity, and portrait or any other
				// value opens HomePageActivity.
				case 0:
					if(currentdrawer==1){
						SlidingMenu.Toggle (true);
						break;
					}else{
                        if (CommanAndroidClass.CheckOrientation == "Landscape")
                        {
							StartActivity(typeof(HomeTabActivity));
							CommanAndroidClass.OnPageBack(this);
						}
                        else if(CommanAndroidClass.CheckOrientation == "Portrait")
                        {
                            StartActivity(typeof(HomePageActivity));
                            CommanAndroidClass.OnPageBack(this);
                        }
                        else
                        {
                            StartActivity(typeof(HomePageActivity));
                            CommanAndroidClass.OnPageBack(this);
                        }
					}
					currentdrawer=1;
					break;

				case 1:
					// The same pattern as home: the break skips the currentdrawer update when this
					// screen is already current.
					if(currentdrawer==2){
						SlidingMenu.Toggle (true);
						break;
					}else{
						StartActivity (typeof(ProgrammsActivity));
						CommanAndroidClass.OnPageBack (this);
					}
					currentdrawer=2;
					break;

				case 2:
					if(currentdrawer==3){
						SlidingMenu.Toggle (true);
						break;
					}else{
						StartActivity (typeof(InformationActivity));
						CommanAndroidClass.OnPageBack (this);
					}
					currentdrawer=3;
					break;

				case 3:
					if(currentdrawer==4){
						SlidingMenu.Toggle (true);
						break;
					}else{
						StartActivity (typeof(HelpSupportActivity));
						CommanAndroidClass.OnPageBack (this);
					}
					currentdrawer=4;
					break;
                // Share and rate only update the selection. Positions 7 and 8 match no case, so a
                // tap on them also just refreshes the adapter.
                case 4:
                    break;
                case 5:
                    break;

				case 6:
					// Logout needs a network; it clears the cached Login flag and the stored user and
					// returns to the login screen for the current layout, clearing the activities above it.
					if(CommanAndroidClass.IsNetworkAvailable)
					{
						Util.PutCachedItemValue ("Login", false);
						SQLClient.getInstance().DeleteUserInfo();
						Intent intent;
                        // Orientationflag false selects TabLogInActivity, otherwise LogInActivity;
                        // currentdrawer is left unchanged.
                        if (CommanAndroidClass.Orientationflag() == false)
                        {
                            intent = new Intent(this, typeof(TabLogInActivity));   //Orinetation check
                        }
                        else
                        {
                            intent = new Intent(this, typeof(LogInActivity));
                        }
						// ClearTop removes activities above the login screen if it is already in
						// the task.
						intent.SetFlags (ActivityFlags.ClearTop);
						StartActivity (intent);
						OverridePendingTransition (Resource.Animation.slide_out_left, Resource.Animation.slide_in_right);
					}
					else
						Toast.MakeText (this.ApplicationContext,this.Resources.GetString (Resource.String.check_internet),ToastLength.Short ).Show ();
					break;
				}

			};

			// The header acts as the profile entry (currentdrawer 0). When the profile is current
			// it only toggles the menu. Otherwise it opens ProfileTabActivity in landscape and
			// EditProfileActivity in any other orientation.
			LayoutSidemenuTop.Click += (c, e) => {
				_listposition=-1;
				if (currentdrawer == 0)
				{
					SlidingMenu.Toggle(false);
				}
				else {
					if (CommanAndroidClass.CheckOrientation == "Landscape")
					{
						StartActivity(typeof(ProfileTabActivity));
						CommanAndroidClass.OnPageBack(this);
					}
					else {
						StartActivity(typeof(EditProfileActivity));
						CommanAndroidClass.OnPageBack(this);
					}
					currentdrawer = 0;
				
				}


			};
			// The header stays disabled until OnResume enables it.
			LayoutSidemenuTop.Enabled = false;
		}
		/// <summary>
		/// Fills the header from the user with id userid. If checkLanguage is true it uses
		/// FirstName and LastName with job profile "1"; otherwise it uses the AR name fields with
		/// "2".
		/// </summary>
		private void SetUserInfo()
		{
			//Userinfo
			if (!string.IsNullOrEmpty(userid))
			{
				// userid is always built from an int's ToString, so Convert.ToInt32 gets a numeric
				// string. A null result leaves the header as it was.
				userInfo = SQLClient.getInstance().GetUserDetail(System.Convert.ToInt32(userid));
				if (userInfo != null)
				{
					if (CommanAndroidClass.checkLanguage(this))
					{
						userName.Text = userInfo.FirstName + " " + userInfo.LastName;
						subTitle.Text = SQLClient.getInstance().GetJobProfile(userInfo.JobTitleId.ToString(), "1");
					}
					else
					{
						userName.Text = userInfo.FirstNameAR + " " + userInfo.LastNameAR;
						subTitle.Text = SQLClient.getInstance().GetJobProfile(userInfo.JobTitleId.ToString(), "2");
					}

					// A thumbnail needs at least two characters to be loaded remotely; an empty,
					// null or one-character value shows NoImg.
					if (!string.IsNullOrEmpty(userInfo.Thumbnail) && userInfo.Thumbnail.Length > 1)
					{
						CommanAndroidClass.SetRemoteImage(ImgSidePictureVw, userInfo.Thumbnail, Resource.Drawable.NoImg);
					}
					else
					{
						ImgSidePictureVw.SetImageResource(Resource.Drawable.NoImg);
					}
				}
			}
            else
            {
                  ImgSidePictureVw.SetImageResource(Resource.Drawable.NoImg);
            }
		}

		protected override void OnResume( )
		{
			base.OnResume();
			// Enables the header click that OnCreate disabled.
			LayoutSidemenuTop.Enabled=true ;
		}

		protected override void OnDestroy()
		{
			// The profile events are static, so removing these handlers stops them from holding
			// and updating this destroyed activity.
			EditProfileActivity.ProfileRefresh -= profileRefresh;
			ProfileTabActivity.ProfileTabRefresh -= profileTabRefresh;
			base.OnDestroy();
		}
	}
}
