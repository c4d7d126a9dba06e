/*
 * Shows the signed-in driver's profile as a list of label and value rows. OnCreate looks up the
 * user by the UserID cached in Util. It turns each profile field into a DriverData row, takes the
 * label from string resources, and hands the list to DriverInfoAdapter. Nationality and religion
 * come from the English or Arabic fields depending on CommanAndroidClass.selectedlanguage. If no
 * user is found, the list view gets no adapter and stays empty.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using Android.OS;
using System.Collections.Generic;
using System;
using ZALDEFEN.Models;
using System.Net.Http.Headers;
using Android.Content;
using ZALDEFEN.Core;
using Android.Content.PM;

namespace ZALDEFEN
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]

    public class DriverInfoActivity : BaseActivity
    {
        #region ini

        ListView listview;
		/// <summary>
		/// Rows appear in the order they are added below. With a user found, the list holds 22
		/// rows: 20 fixed ones plus two that depend on language.
		/// </summary>
		List<DriverData> lstdata = new List<DriverData>();

		#endregion

        #region OnCreateView
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The no-title feature must be requested before SetContentView, or Android throws.
            RequestWindowFeature(WindowFeatures.NoTitle);
            CommanAndroidClass.OnOrientationCheck(this);
            SetContentView(Resource.Layout.DriverInfoView);
            listview = FindViewById<ListView>(Resource.Id.LvDriver);
            LinearLayout LayoutBack = FindViewById<LinearLayout>(Resource.Id.LayoutDriverBack);
            TextView LessonHeader = FindViewById<TextView>(Resource.Id.tvlayoutheader);
            LessonHeader.Text = Resources.GetString(Resource.String.DriverBasicInfo);
            // When checkLanguage returns false, the back control is mirrored by a 180 degree Y
            // rotation; otherwise it is reset to 0 so it points the usual way.
            if (!CommanAndroidClass.checkLanguage(this))
            {
                LayoutBack.RotationY = 180;
            }
            else
            {
                LayoutBack.RotationY = 0;
            }
            // Tapping the custom back area goes through OnBackPressed, so it behaves the same as
            // the hardware back key.
            LayoutBack.Click += (object sender, EventArgs e) =>
            {
                OnBackPressed();
            };
            // The user ID comes from Util's cache, so this screen depends on HomePageActivity
            // having stored it under the UserID key earlier.
            UserInfo user = SQLClient.getInstance().GetUserDetail(Util.GetCachedItemValue<int>("UserID"));
			if (user != null) {
				lstdata.Add (new DriverData (){ Name = Resources.GetString(Resource.String.DriverProfileID), DriverInfoValue = user.DriverProfileID });
				lstdata.Add (new DriverData (){ Name = Resources.GetString(Resource.String.DriverPermitID), DriverInfoValue = user.DriverPermitID });
				lstdata.Add (new DriverData (){ Name = Resources.GetString(Resource.String.DriverCertDriverID), DriverInfoValue = user.CERT_DRIVER_ID });
				lstdata.Add (new DriverData (){ Name = Resources.GetString(Resource.String.DriverOperator), DriverInfoValue = user.Operator });
				lstdata.Add (new DriverData (){ Name = Resources.GetString(Resource.String.DriverIssueDate), DriverInfoValue = user.PERMIT_ISSUE_DATE });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverExpiryDate), DriverInfoValue = user.PERMIT_EXPIRY_DATE });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverRenwalDate), DriverInfoValue = user.PERMIT_LAST_RENEW_DATE });
				lstdata.Add (new DriverData (){ Name = Resources.GetString(Resource.String.DriverLicenseNumber), DriverInfoValue = user.LICENSE_NO });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverLicenseExpireDate), DriverInfoValue = user.LICENSE_EXP_DATE });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverTCFNumber), DriverInfoValue = user.TCF_NUMBER });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverProfileStatus), DriverInfoValue = user.PROFILE_STATUS });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverStatus), DriverInfoValue = user.DRIVER_STATUS_ID });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverPermitStatus), DriverInfoValue = user.PERMIT_STATUS_ID });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverFranchiseName), DriverInfoValue = user.FRANCHISE_NAME_ID });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverFranchiseType), DriverInfoValue = user.FRANCHISE_TYPE_ID });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverEmiratesID), DriverInfoValue = user.EMIRATES_ID_NO });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverProfileCreatedDate), DriverInfoValue = user.PROFILE_CREATED_DATE });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverProfileModifyDate), DriverInfoValue = user.PROFILE_MODIFY_DATE });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverEmiratesIDExpireDate), DriverInfoValue = user.EMIRATES_ID_EXP_DATE });
                lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverOperatingRegion), DriverInfoValue = user.OPERATING_REGION_ID });
                // Only these two rows differ by language. English picks the _EN fields, and any
                // other value of selectedlanguage picks the _AR fields.
                if (CommanAndroidClass.selectedlanguage == CommanAndroidClass.CurrentLanguage.English.ToString())
                {
                    lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverNationality), DriverInfoValue = user.NATIONALITY_EN });
                    lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverReligion), DriverInfoValue = user.RELIGION_EN });
                }
                else
                {
                    lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverNationality), DriverInfoValue = user.NATIONALITY_AR });
                    lstdata.Add(new DriverData() { Name = Resources.GetString(Resource.String.DriverReligion), DriverInfoValue = user.RELIGION_AR });
                }
                listview.Adapter = new DriverInfoAdapter(lstdata);
                // A divider height of 0 removes the separators between rows.
                listview.DividerHeight = 0;
            }
        }
        public override void OnBackPressed()
        {
            // The base call runs first and finishes the activity; CommanAndroidClass.OnReversePage
            // is then applied to it.
            base.OnBackPressed();         
            CommanAndroidClass.OnReversePage(this);
        }

        #endregion
    }
    /// <summary>
    /// Row model for the adapter. Only Name (the label) and DriverInfoValue (the text shown) are
    /// set here, although the class inherits every UserInfo member.
    /// </summary>
    public class DriverData: UserInfo
    {
        public string Name { get; set; }
        public string DriverInfoValue { get; set; }
    }
}
