/*
 * Drives the FAQ screen. FaqData binds a pinned-section list to a FaqListAdapter and wires its
 * clicks. Tapping a question row fills a detail panel and slides it in from the right, and tapping
 * the panel's back area slides it out. FaqData must be called once, on an activity whose layout
 * holds these views, before any click, because the handlers use the fields it sets.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
	public class LoginFaqClass
	{
		LinearLayout LayoutFaqMenu;
		PinnedSectionListView Faqpinnedlistview;
		FaqListAdapter FAQListadapter;
		View FaqDetailView;
		RelativeLayout LayoutloginFaq;
		public LoginFaqClass ()
		{
		}

		TextView QueTxt, Anstxt;
		public void FaqData (Android.App.Activity activity)
		{
			LayoutFaqMenu = activity.FindViewById<LinearLayout> (Resource.Id.mLayoutFaq);
			LayoutFaqMenu.SetGravity (GravityFlags.CenterHorizontal);
			var BackBtn = activity.FindViewById<ImageView> (Resource.Id.faqback);
			Faqpinnedlistview = activity.FindViewById<PinnedSectionListView> (Resource.Id.faqpinnedlistview);
			LayoutloginFaq = activity.FindViewById<RelativeLayout> (Resource.Id.loginfaqview);
			// The detail panel is looked up inside the FAQ container rather than on the whole
			// activity.
			FaqDetailView = LayoutloginFaq.FindViewById<LinearLayout> (Resource.Id.LayoutQAList);
			BackBtn.Visibility = ViewStates.Gone;
			QueTxt = FaqDetailView.FindViewById<TextView> (Resource.Id.txtQue);
			Anstxt = FaqDetailView.FindViewById<TextView> (Resource.Id.txtAns);

			var QueAnsBackBtn = FaqDetailView.FindViewById<ImageView> (Resource.Id.QAback);
			var QABackLayout = FaqDetailView.FindViewById<LinearLayout> (Resource.Id.QABackLayout);

			QABackLayout.Click += delegate {
				ViewinRightGone (FaqDetailView);
			};
			// The back arrow is turned 180 degrees whenever checkLanguage reports false.
			if (!CommanAndroidClass.checkLanguage (activity)) {
				QueAnsBackBtn.Rotation = 180;
			} else {
				QueAnsBackBtn.Rotation = 0;
			}

			FAQListadapter = new FaqListAdapter (activity, Android.Resource.Layout.SimpleListItem1, Android.Resource.Id.Text1);

			this.Faqpinnedlistview.Adapter = FAQListadapter;
			this.Faqpinnedlistview.ItemClick += new EventHandler<Android.Widget.AdapterView.ItemClickEventArgs> (OnFaqListItemClick);

		}

		void OnFaqListItemClick (object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			var item = FAQListadapter.GetItem (e.Position);
			// Section headers, and rows lacking either a question or an answer, are ignored and
			// leave the panel as it was.
			if (item.type != FaqListItem.SECTION) {
				if (!string.IsNullOrEmpty (item.text) && !string.IsNullOrEmpty (item.Anstext)) {
					QueTxt.Text = item.text;
					Anstxt.Text = item.Anstext;
					ViewLeftinVisible (FaqDetailView);
				}
			}
		}

		void ViewinRightGone (View view)
		{
			// Visibility changes at once while the animation draws the panel moving from its place
			// to one width to the right over 500 ms.
			TranslateAnimation anim = new TranslateAnimation (0, view.Width, 0, 0);
			anim.Duration = 500;
			view.StartAnimation (anim);
			view.Visibility = ViewStates.Gone;
		}

		void ViewLeftinVisible (View view)
		{
			// Starts the panel one width to the right and slides it back to its place over 500 ms,
			// making it visible at the same time.
			TranslateAnimation anim = new TranslateAnimation (view.Width, 0, 0, 0);
			anim.Duration = 500;
			view.StartAnimation (anim);
			view.Visibility = ViewStates.Visible;
		}

	}
}
