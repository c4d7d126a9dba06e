/*
 * Portrait screen for picking a country from the local database. It fills a ContryListAdapter,
 * filters it as the search text changes, and on a tap stores the chosen name and id in Util, then
 * closes with the reverse transition. The clear button's visibility and the filtering are driven
 * by two separate TextChanged handlers on the same field.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Android.OS;
using Android.Views;
using Android.Text;
using ZALDEFEN.Models;
using Android.Views.InputMethods;
using ZALDEFEN.Core;
using System.Collections.Generic;

namespace ZALDEFEN
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]		
	public class GetCountryListActivity : BaseActivity
	{
		List<Country> CountryListNameData;
		protected override void OnCreate (Bundle bundle)
		{

			base.OnCreate (bundle);
			this.RequestWindowFeature (WindowFeatures.NoTitle);
			CommanAndroidClass.OnOrientationCheck (this);
			SetContentView (Resource.Layout.getCountryLayout);
			ListView CountryList = FindViewById<ListView> (Resource.Id.countryList);
			LinearLayout btncancel = FindViewById<LinearLayout>(Resource.Id.backbtncontainer);
			LinearLayout btndone = FindViewById<LinearLayout>(Resource.Id.donebtncontainer);
			ImageView backbtn = FindViewById<ImageView>(Resource.Id.backbtn);

			var editSearch = FindViewById<EditText>(Resource.Id.editsearch);
			var btnClearSearch = FindViewById<Button>(Resource.Id.btnclearSearch);

			// The back arrow is turned 180 degrees for Arabic so it points the way of a
			// right-to-left layout.
			if (!CommanAndroidClass.checkLanguage(this))
				backbtn.Rotation = 180;
			else
				backbtn.Rotation = 0;

			CountryListNameData = SQLClient.getInstance ().GetAllCountriesList ();
			ContryListAdapter _adapter = new ContryListAdapter(this, Resource.Layout.rowOfCountryList, CountryListNameData.ToArray());
			CountryList.Adapter = _adapter;
			CountryList.ItemClick += OnCountryListClick;

			// Sets the clear button's starting state. After that, the first TextChanged handler
			// keeps it in step with the text.
			if (editSearch.Text.Length == 0)
				btnClearSearch.Visibility = ViewStates.Gone;
			else
				btnClearSearch.Visibility = ViewStates.Visible;

			
			editSearch.TextChanged += (sender, e) =>
			{
				if (editSearch.Text.Length == 0)
					btnClearSearch.Visibility = ViewStates.Gone;
				else
					btnClearSearch.Visibility = ViewStates.Visible;
			};

			btnClearSearch.Click += (sender, e) =>
			{
				// Clearing the text fires TextChanged, which resets the search, and the keyboard
				// is reopened for a new query.
				editSearch.Text = string.Empty;
				CommanAndroidClass.ShowKeyboard(editSearch);
			};
			editSearch.TextChanged += (object sender, Android.Text.TextChangedEventArgs e) => {
				try
				{
					var s = editSearch.Text;

					if (string.IsNullOrEmpty(s))
					{
						_adapter.ResetSearch();
					}
					else
					{
						// Filtering runs asynchronously, so the list updates when PublishResults
						// runs, not before this handler returns.
						_adapter.Filter.InvokeFilter(s);
					}
				}
				catch(Exception ex)
				{
					Toast.MakeText(this, ex.Message, ToastLength.Short).Show();
				}
			};


			btncancel.Click += (c, e) => {
				OnBackPressed();
			};
			btndone.Click += (sender, e) => {
				CommanAndroidClass.HideKeyboard(editSearch);
			};
		}

		private void OnCountryListClick(object sender , AdapterView.ItemClickEventArgs e)
		{
			// The position is looked up in MatchItems rather than the full list, so it points at
			// the right country while a search is active.
			var matchItems = ((ContryListAdapter)((ListView)sender).Adapter).MatchItems;
			var country = matchItems[e.Position];
			
			// The stored name follows the current language, and the id is the same either way.
			if (!CommanAndroidClass.checkLanguage(this))
				Util.selectedCountry =country.NameAr;
			else
				Util.selectedCountry =country.Name;
			
			Util.selectedCountryId=country.CountryId;
			this.Finish ();
			CommanAndroidClass.OnReversePage(this);
		}
		/// <summary>
		/// Finishes first and then overrides the transition, so closing uses the reverse slide for
		/// the current language.
		/// </summary>
		public override void OnBackPressed()
		{
			base.OnBackPressed();
			this.Finish();
			CommanAndroidClass.OnReversePage (this);
		}
	}
}
