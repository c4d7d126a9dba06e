/*
 * Adapter for a searchable country list. AllItems holds every country and MatchItems holds the
 * ones currently shown, and Count, GetItem and GetView all read MatchItems. The nested filter
 * searches English names and hands its matches to PublishResults, which replaces MatchItems. An
 * empty query goes through ResetSearch to show every country again. Each row shows the Arabic or
 * English name according to the language preference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Plugin.CurrentActivity;
using Android.Util;
using Java.Security;

namespace ZALDEFEN
{
	public class ContryListAdapter : ArrayAdapter,IFilterable
	{
		LayoutInflater inflater;
		Filter filter;
		public Country[] AllItems;
		public Country[] MatchItems;



		Activity _activity;

		public ContryListAdapter(Activity context, int txtViewResourceId, Country[] items) :
		base(context, txtViewResourceId, items)
		{
			this._activity = context;
			inflater = context.LayoutInflater;
			filter = new SuggestionsFilter(this);
			AllItems = items;
			MatchItems = items;
		}

		public override int Count {
			get {
				return MatchItems.Length;
			}
		}	

		/// <summary>
		/// Returns the English name whatever the shown language. Click handlers that need the
		/// Country object read MatchItems directly.
		/// </summary>
		public override Java.Lang.Object GetItem (int position)
		{
			return MatchItems [position].Name;
		}
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var item = MatchItems[position];
			View view = convertView;
			// A recycled row is reused as it is, and only its text is overwritten.
			if (view == null)
			{
				view = inflater.Inflate(Resource.Layout.rowOfCountryList, null);
			}
			
			if (!CommanAndroidClass.checkLanguage(_activity))
				view.FindViewById<TextView>(Resource.Id.list_content).Text = item.NameAr;
			else
				view.FindViewById<TextView>(Resource.Id.list_content).Text = item.Name;
			return view;

		}
		public override Filter Filter {
			get {
				return filter;
			}
		}

		/// <summary>
		/// The reset and notify are posted to the UI thread because this can be called from the
		/// filter's worker thread.
		/// </summary>
		public void ResetSearch()
		{
			_activity.RunOnUiThread(() => { MatchItems = AllItems; NotifyDataSetChanged(); });
		}

		class SuggestionsFilter : Filter	
		{
			private readonly ContryListAdapter _adapter;
			Country[] matchItems;

			public SuggestionsFilter(ContryListAdapter adapter) : base()
			{
				_adapter = adapter;
			}

			/// <summary>
			/// The filter runs off the UI thread, so it keeps the matches for PublishResults, which
			/// replaces MatchItems on the UI thread; a set Values marks that there are matches to show.
			/// </summary>
			protected override FilterResults PerformFiltering(Java.Lang.ICharSequence constraint)
			{
				FilterResults results = new Android.Widget.Filter.FilterResults();
				if (!string.IsNullOrEmpty(constraint.ToString()))
				{
					string searchFor = constraint.ToString();
					List<Country> matchList = new List<Country>();

					// Case-insensitive substring match on the English Name only, so typing part of
					// an Arabic name finds nothing.
					foreach (var item in _adapter.AllItems.Where(i => i.Name.IndexOf(searchFor, StringComparison.OrdinalIgnoreCase) >= 0))
					{
						matchList.Add(item);
					}

					// The matching countries are kept in this field for PublishResults, because
					// results.Values carries only name strings.
					matchItems = matchList.ToArray();

					Java.Lang.Object[] matches = new Java.Lang.Object[matchList.Count];
					for (int i = 0; i < matchList.Count; i++)
					{
						matches[i] = new Java.Lang.String(matchList[i].Name);
					}

					// When nothing matches, Values is still set to an empty array, so
					// PublishResults empties the list instead of keeping the old one.
					results.Values = matches;
					results.Count = matchList.Count;
				}
				else
				{
					// An empty query returns results with null Values, so PublishResults leaves
					// MatchItems as ResetSearch set it.
					_adapter.ResetSearch();
				}
				return results;
			}

			protected override void PublishResults(Java.Lang.ICharSequence constraint, FilterResults results)
			{
				if (results.Values != null)
					_adapter.MatchItems = matchItems;
				_adapter.NotifyDataSetChanged();
			}
		}

	}
}
