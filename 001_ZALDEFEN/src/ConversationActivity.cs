/*
 * Plays one conversation slide in three stages. First comes an intro card with its audio. Then
 * each person's chat bubble is appended and animated, one after another, as each clip ends. Last
 * comes an optional summary card. The conversation record is loaded once and cached in
 * _Conversation, and playback moves from stage to stage only through audio completion callbacks:
 * ShowIntroSumary(intro), PlayView for each person, ShowIntroSumary(summary), then
 * onConversationFinish. The Next and Previous arrows share one click timestamp. Next records
 * progress on a background thread and opens either the following main content or the course detail
 * page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Android.Views;
using Android.Content.PM;
using Android.Views.Animations;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Android.Widget;
using ZALDEFEN;
using System.Threading;

using Squareup.Picasso;
using Android.Graphics.Drawables;


namespace ZALDEFEN
{
	[Activity (ScreenOrientation = ScreenOrientation.Portrait)]			
	public class ConversationActivity : BaseActivity
	{
		TextView TxtSlidingPageno;
		TextView TxtLearningObjQue;
		/// <summary>
		/// Shared by both arrow handlers, so a tap on either arrow counts against the debounce
		/// window of the other.
		/// </summary>
		private long _LastClickTime=0;
		LinearLayout LayoutLearningObjBack, LayoutLearningObjNextArrow;
		ImageView PreviousArrow;

		ZALDEFEN.Models.Conversation _Conversation=null;
		/// <summary>
		/// Get cached conversation
		/// </summary>
		/// <returns>Cached conversation</returns>
		ZALDEFEN.Models.Conversation GetConversation(){
			// Lazy load keyed on the selected course ID and selectedMainScreenCount; if the query
			// yields null, nothing is cached and the query runs again on the next call.
			if(_Conversation==null){
				_Conversation = SQLClient.getInstance().GetConversation(Convert.ToInt32(Util.selectedCourseID),Util.selectedMainScreenCount);
			}

			return _Conversation;
		}

		/// <summary>
		/// Get last person container from linear layout
		/// </summary>
		View GetLastPersonContainer()
		{
			LinearLayout linearLayout=FindViewById<LinearLayout> (Resource.Id.Chat_Container);
			ScrollView scrollViewContaier =FindViewById<ScrollView> (Resource.Id.Scroll_Container);
			// Each call inflates a new ChatPersonContainer and appends it, so every spoken line
			// adds one bubble; the view returned is that newly added last child.
			linearLayout.AddView (LayoutInflater.Inflate (Resource.Layout.ChatPersonContainer,null));
			scrollViewContaier.FullScroll (FocusSearchDirection.Down);
			return  linearLayout.GetChildAt(linearLayout.ChildCount-1);
		}

		/// <summary>
		/// Play conversation view
		/// </summary>
		/// <param name="Persons">All persons.</param>
		/// <param name="Person">Person.</param>
		void PlayView(List<ConversationPerson> Persons, ConversationPerson Person,Conversation ConversationData)
		{ 
			// Position of this speaker in the list; it picks the bubble side below and decides
			// whether another person follows.
			int indx = Persons.IndexOf (Person);
			View container = GetLastPersonContainer ();
            LinearLayout personCont= container.FindViewById<LinearLayout> (Resource.Id.Chat_PersonContainer);
			TextView txt = personCont.FindViewById<TextView> (Resource.Id.Chat_PersonText);
			ImageView imgView = personCont.FindViewById<ImageView> (Resource.Id.Chat_PersonImage);
			TextView txtName = personCont.FindViewById<TextView> (Resource.Id.Chat_PersonName);
			txtName.Text = Person.Name;
			txt.Text = Person.paragraph;
		    // The speaker's course image is scaled to 200x200 and wrapped in a CircleDrawable.
		    imgView.SetImageDrawable(new CircleDrawable(Utility.ScaleBitmap( Utility.GetCourseBitmap(Person.Image, this),200,200,false)));
			imgView.SetScaleType (ImageView.ScaleType.FitXy);
			Animation anim=null;
			// Even positions (0, 2, 4...) slide in left-to-right and reorder the bubble so the
			// chat view comes first and the thumbnail second; odd positions keep the inflated
			// order and slide in right-to-left. With three persons, bubbles 0 and 2 are reordered
			// and bubble 1 is not.
			if (indx % 2 == 0) {
				anim = AnimationUtils.LoadAnimation (this, Resource.Animation.ChatLeftToRightAnimation);
				// Assumes the person container holds the thumbnail at child 0 and the chat view at
				// child 1 as inflated.
				View Thumb=personCont.GetChildAt(0);
				View Chat = personCont.GetChildAt(1);
				personCont.RemoveAllViews();
				personCont.AddView(Chat);
				personCont.AddView(Thumb);

			} else {
				anim = AnimationUtils.LoadAnimation (this, Resource.Animation.ChatRightToLeftAnimation);
			}
            container.StartAnimation(anim);
			int LastIndex=Persons.IndexOf (Persons.Last ());
			// The next person is played only from this clip's completion callback, so lines play
			// strictly in sequence; with three persons the order is 0, 1, 2, and after index 2 the
			// summary stage runs with IsIntro false.
			Utility.PlaySound (Person.Audio, delegate {
				if (indx != LastIndex) {
					this.FindViewById<ScrollView>(Resource.Id.Scroll_Container).FullScroll (FocusSearchDirection.Down);
					PlayView (Persons, Persons[indx + 1],ConversationData);
					this.FindViewById<ScrollView>(Resource.Id.Scroll_Container).FullScroll (FocusSearchDirection.Down);
				} else {
					ShowIntroSumary (ConversationData, false);
				}
			});
		}

		/// <summary>
		/// Shows the intro sumary.
		/// </summary>
		/// <param name="ConversationData">Conversation data.</param>
		/// <param name="IsIntro">If set to <c>true</c> is intro.</param>
		void ShowIntroSumary(Conversation ConversationData,bool IsIntro)
		{
			TextView txt= this.FindViewById<TextView>(Resource.Id.PageContainer_Conversatin_Paragraph);
			TextView title = this.FindViewById<TextView>(Resource.Id.Title);
			LinearLayout pageLayout= this.FindViewById<LinearLayout>(Resource.Id.PageContainer_Conversatin_Layout);
			ImageView Thumb = this.FindViewById<ImageView> (Resource.Id.PageContainer_Conversatin_Image);
            Thumb.SetScaleType(ImageView.ScaleType.FitXy);
			// Intro mode shows the intro card, hides the chat scroll and clears any bubbles from
			// an earlier run, because OnResume replays from the start. When the intro audio ends,
			// it swaps back to the chat view, loads the persons by conversation ID and starts with
			// the first.
			if(IsIntro)
			{
				this.FindViewById<LinearLayout>(Resource.Id.IntroContainer).Visibility=ViewStates.Visible;
				this.FindViewById<LinearLayout> (Resource.Id.PageContainer_Conversatin_Layout).Visibility = ViewStates.Visible;	
				this.FindViewById<ScrollView> (Resource.Id.Scroll_Container).Visibility = ViewStates.Gone;

				this.FindViewById<LinearLayout> (Resource.Id.Chat_Container).RemoveAllViews();
				title.Text = ConversationData.title;
				txt.Text = ConversationData.intro_paragraph;
				Thumb.SetImageDrawable(Utility.GetCourseDrawable(ConversationData.intro_Image, this));

				Utility.PlaySound (ConversationData.intro_Audio, delegate {
					this.FindViewById<LinearLayout>(Resource.Id.IntroContainer).Visibility=ViewStates.Gone;
					this.FindViewById<LinearLayout> (Resource.Id.PageContainer_Conversatin_Layout).Visibility = ViewStates.Gone;	
					this.FindViewById<ScrollView> (Resource.Id.Scroll_Container).Visibility = ViewStates.Visible;
					List<ConversationPerson> Persons = SQLClient.getInstance().GetConversationPersons(ConversationData.ID);
					PlayView(Persons,Persons.First(),ConversationData);
				});
			}
			else{
				if(string.IsNullOrWhiteSpace(ConversationData.summary_Audio)||
					string.IsNullOrWhiteSpace(ConversationData.summary_Image)||
					string.IsNullOrWhiteSpace(ConversationData.summary_paragraph))
				{
					//if summary having null value return without play any audio
					onConversationFinish();
					return;
				}
				this.FindViewById<LinearLayout>(Resource.Id.IntroContainer).Visibility=ViewStates.Visible;
				this.FindViewById<LinearLayout> (Resource.Id.PageContainer_Conversatin_Layout).Visibility = ViewStates.Visible;	
				this.FindViewById<ScrollView> (Resource.Id.Scroll_Container).Visibility = ViewStates.Gone;
				//Play audio only if summary values are not null or blank

				Utility.PlaySound (ConversationData.summary_Audio, delegate {
					onConversationFinish();
				});
				txt.Text = ConversationData.summary_paragraph;
				Thumb.SetImageDrawable(Utility.GetCourseDrawable(ConversationData.summary_Image, this));	
			}
		}

		/// <summary>
		/// Bottom tab bar; it is set up after the intro starts in OnCreate, and its sound state is
		/// refreshed on every resume.
		/// </summary>
		QuickBottomTab ql = new QuickBottomTab ();

		protected override void OnCreate (Bundle savedInstanceState)
		{
            base.OnCreate (savedInstanceState);
			// Everything after base.OnCreate runs inside this try, and the catch below discards
			// any exception, so setup that fails part way leaves the activity partly initialised
			// with no message.
			try{
				RequestWindowFeature (WindowFeatures.NoTitle);

				CommanAndroidClass.OnOrientationCheck(this);
				this.SetContentView (Resource.Layout.PageContainer_Conversation);

				if(Util.GetCachedItemValue<bool>("AutoPlaySilds")){
					//Keep app awake untile next button clicked
					Window.AddFlags (Android.Views.WindowManagerFlags.KeepScreenOn);
				}

				LayoutLearningObjBack = FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjBack);
				LayoutLearningObjNextArrow = FindViewById<LinearLayout>(Resource.Id.LayoutLearningObjNextArrow);
				PreviousArrow = FindViewById<ImageView>(Resource.Id.PreviousArrow);
			
				ImageView nextArrow = FindViewById<ImageView>(Resource.Id.NextArrow);
				TxtSlidingPageno = FindViewById<TextView>(Resource.Id.TxtSlidingPageno);
				FindViewById<TextView>(Resource.Id.TxtLearningObjHead).Text =Util.selectedCourseName;
				nextArrow.Click += LayoutNextArrow_Click;
				PreviousArrow.Click += LayoutBack_Click;
				// When checkLanguage returns false, both arrow images are mirrored by a 180 degree
				// rotation around the Y axis; otherwise they are reset to 0.
				if(!CommanAndroidClass. checkLanguage(this))
				{
					PreviousArrow.RotationY=180;
					nextArrow.RotationY = 180;
				}
				else
				{
					PreviousArrow.RotationY=0;
					nextArrow.RotationY = 0;
				}

			
				LinearLayout.LayoutParams param = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
				param.SetMargins (0, 15, 0, 0);
				LinearLayout.LayoutParams param1 = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.MatchParent);
				LinearLayout.LayoutParams param2 = new LinearLayout.LayoutParams (LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);
				View view = LayoutInflater.Inflate(Resource.Layout.QuestionControl, null);
				TxtLearningObjQue = view.FindViewById<TextView> (Resource.Id.txtQuestion);
				view.FindViewById<LinearLayout> (Resource.Id.QueParent);

		
				ShowIntroSumary (GetConversation(), true);
				ql.SetUp (this, "");
			} catch (Exception e) {

			}
		}

		void onConversationFinish(){
			// When auto-play is on, this behaves like a tap on Next with null arguments, so the
			// same debounce applies: if the last accepted click was within Util.IntervelTime, the
			// automatic advance is dropped.
			if (Util.GetCachedItemValue<bool>("AutoPlaySilds")) {
				LayoutNextArrow_Click (null, null);
			}

		}
		protected override void OnPause ()
		{
			base.OnPause ();
			Utility.StopSound ();
		}

		public override void OnBackPressed ()
		{
			base.OnBackPressed ();
			// Moves the shared slide counter back by one before finishing, so the previous screen
			// matches Util.selectedMainScreenCount; OnReversePage then runs with this activity.
			Util.selectedMainScreenCount--;
			this.Finish ();
			CommanAndroidClass.OnReversePage (this);
		}

		protected override void OnResume ()
		{
			base.OnResume ();
			ql.SoundChange ();
			// Restarts the conversation from the intro on every resume, including the resume that
			// follows OnCreate; the intro branch clears the old bubbles first.
			ShowIntroSumary (GetConversation(), true);
		}

		private void LayoutBack_Click(object sender, EventArgs e)
		{
			// Debounce on SystemClock.ElapsedRealtime in milliseconds. For example, with an
			// interval of 1000, a tap at 10400 after an accepted tap at 10000 is ignored, and
			// _LastClickTime stays at 10000.
			if(SystemClock.ElapsedRealtime ()- _LastClickTime < Util.IntervelTime){
				return;
			}
			_LastClickTime = SystemClock.ElapsedRealtime ();
			OnBackPressed ();
		}



		private void LayoutNextArrow_Click(object sender, EventArgs e)
		{
			if(SystemClock.ElapsedRealtime ()- _LastClickTime < Util.IntervelTime){
				return;
			}
			_LastClickTime = SystemClock.ElapsedRealtime ();
			if (GetConversation()!=null) {
				try{
						// Adds currentIndex to the visited-slide list and sends UpdateScorm with
						// the user ID, course ID, 0 and currentIndex off the UI thread. The
						// surrounding try only covers creating and starting the thread, not
						// exceptions thrown inside it.
						new Thread(delegate () {

						Util.lstVisitSlideNumber.Add(GetConversation().currentIndex);
						APIClient.getInstance().UpdateScorm(Convert.ToInt32(Util.loginUserID), Convert.ToInt32(Util.selectedCourseID),0,GetConversation().currentIndex);
						 
					}).Start();
					
				}catch(Exception ex)
				{
					Console.Error.WriteLine("Activity Next Click" + ex.Message);	
				}
				// The next slide number is currentSlideNumber + 1. If currentSlideNumber is 4 and
				// MainContentList has 5 items, slide 5 is selected, fetched and pushed by its
				// content type. If currentSlideNumber is 5, the course detail page opens instead.
				if (GetConversation().currentSlideNumber + 1 <= Util.MainContentList.Count) {
					Util.selectedMainScreenCount = GetConversation().currentSlideNumber + 1;
					MainContent nextContent = SQLClient.getInstance().nextMainContent ((GetConversation().currentSlideNumber + 1), Convert.ToInt32(Util.selectedCourseID));
					CommanAndroidClass.contentTablePush (this, nextContent.Type);
				} else {
					CommanAndroidClass.PageCourseDetail(this);
				}
			}

		}
			

	}
}
