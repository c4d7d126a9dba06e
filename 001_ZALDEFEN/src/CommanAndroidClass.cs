/*
 * Shared Android helpers for the app's activities: a drag shadow built from a snapshot of a view,
 * and a static class that holds the course data cache, the English/Arabic language state, the
 * orientation setting and navigation helpers. The language choice decides which slide animation
 * counts as forward or back, sets the locale and restarts the activity. The cached orientation
 * string decides the requested screen orientation and which course detail screen opens. Several
 * helpers reach the foreground activity through CrossCurrentActivity, so one must be current when
 * they are called. Course data lives in a cached JSON string that is deserialized lazily and
 * serialized again on every set.
 */
using System;
using Android.Runtime;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Views;
using Android.Content;
using Android.App;
using Android.OS;
using System.Collections.Generic;
using ZALDEFEN.Core;
using ZALDEFEN.Models;
using Plugin.CurrentActivity;
using System.Linq;
using Android.Util;
using Java.Security;
using UniversalImageLoader.Core;
using UniversalImageLoader.Core.Listener;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;
using UniversalImageLoader.Core.Assist;
using Java.Util;
using Android.Media;
using UniversalImageLoader.Core.Download;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using SQLite;
using System.Reflection.Emit;

namespace ZALDEFEN
{
	/// <summary>
	/// Drag shadow that draws a tinted snapshot of the dragged view at the view's own size, with
	/// the touch point at its centre.
	/// </summary>
	public class DragShadowBuilderClass : View.DragShadowBuilder
	{
		private Drawable shadow;

		// Constructor
		public DragShadowBuilderClass(View v)
		    : base(v)
		{

			// Enabling the drawing cache lets DrawingCache return a bitmap of the view as it is
			// currently drawn, and the shadow wraps that bitmap.
			v.DrawingCacheEnabled = true;
			Bitmap viewBitmap = v.DrawingCache;
			shadow = new BitmapDrawable(viewBitmap);
			// Multiply blending tints the snapshot toward AntiqueWhite, which sets the dragged
			// copy apart from the view left in place.
			shadow.SetColorFilter(Color.AntiqueWhite, PorterDuff.Mode.Multiply);
		}
		// Defines a callback that sends the drag shadow dimensions and touch point back to the
		// system.
		public override void OnProvideShadowMetrics(Point shadowSize, Point shadowTouchPoint)
		{

			int width;
			int height;
			width = View.Width;
			height = View.Height;

			// These bounds decide where Draw paints the bitmap inside the canvas that the system
			// builds from shadowSize.
			shadow.SetBounds(0, 0, width, height);

			// The size comes from the view at drag time. For example, a 200 by 80 view gives a 200
			// by 80 shadow held at (100, 40).
			shadowSize.Set(width, height);

			//centralize shadow on the touchpoint
			shadowTouchPoint.Set(width / 2, height / 2);

		}
		// Defines a callback that draws the drag shadow in a Canvas that the system constructs
		// from the dimensions passed to onProvideShadowMetrics().
		public override void OnDrawShadow(Canvas canvas)
		{

			base.OnDrawShadow(canvas);
			shadow.Draw(canvas);
		}
	}


	public class CommanAndroidClass
	{
		#region  "variables & Properties"
		/// <summary>
		/// JSON text of the course programme, kept in the app's item cache under the key
		/// CourseProgramDataJSON. CourseProgramData reads and writes it.
		/// </summary>
		public static string CourseProgramDataJSON { 
			get{return Util.GetCachedItemValue<string>("CourseProgramDataJSON");}
			set{Util.PutCachedItemValue("CourseProgramDataJSON", value);}}
		/// <summary>
		/// In-memory copy behind CourseProgramData. Null means it is not loaded yet or the last
		/// load failed.
		/// </summary>
		static Programms _CourseProgramData = null;

		public static Programms CourseProgramData
		{ 
			get{
				
				// Lazy load. A missing or empty JSON string gives a new empty Programms, and valid
				// JSON is deserialized. A parse error is only written to the console and leaves
				// the field null, so the next read tries again.
				if (_CourseProgramData == null)
				{
					try
					{
						_CourseProgramData = string.IsNullOrEmpty( CourseProgramDataJSON) ? new Programms() : JsonConvert.DeserializeObject<Programms>(CourseProgramDataJSON);
					}
					catch(Exception ex)
					{
						System.Console.Write(ex.ToString());
					}

				}
				return _CourseProgramData; }
			set{
				// The in-memory value is replaced before serializing, so readers see the new
				// object even if writing the JSON fails and the cached string keeps its older
				// content.
				_CourseProgramData = value;
				try
				{
					JsonSerializerSettings settings = new JsonSerializerSettings();
					// CustomResolver drops members whose values cannot be read. Nulls are written
					// out, and DefaultValueHandling.Populate keeps members that hold default
					// values in the output.
					settings.ContractResolver = new CustomResolver();
					settings.NullValueHandling = NullValueHandling.Include;

					settings.Formatting = Formatting.Indented;

					settings.DefaultValueHandling = DefaultValueHandling.Populate;

					CourseProgramDataJSON = JsonConvert.SerializeObject(value, settings);
				}
				catch(Exception ex)
				{
					System.Console.Write(ex.ToString());
				}


			}}


		public enum CurrentLanguage
		{
			English,
			Arabic,
		}
		/// <summary>
		/// Arabic is the starting language until SetLanguage, SetArabic or SetEnglish change it.
		/// Values are enum names held as strings, and code throughout compares them with
		/// CurrentLanguage.X.ToString().
		/// </summary>
		public static string _selectedlanguage = CurrentLanguage.Arabic.ToString();

		public static string selectedlanguage { get { return _selectedlanguage; } set { _selectedlanguage = value; } }

		/// <summary>
		/// Companion of selectedlanguage that SetArabic and SetEnglish update at the same time.
		/// </summary>
		public static string _selectedTemplanguage= CurrentLanguage.Arabic.ToString();

		public static string selectedTemplanguage{get{ return _selectedTemplanguage;} set{ _selectedTemplanguage = value;}}

		/// <summary>
		/// Cached orientation string. OnOrientationCheck and Orientationflag act only on the exact
		/// values "Landscape" and "Portrait".
		/// </summary>
		public static string CheckOrientation { get{return Util.GetCachedItemValue<string>("CheckOrientation");}set{Util.PutCachedItemValue("CheckOrientation", value);}}
		#endregion
		#region "Methods"
		/// <summary>
		/// Applies the move_left_to_right and move_right_to_left pair as the pending transition, so
		/// it has to run right after StartActivity or Finish.
		/// </summary>
		public static void OnNextPressed(Activity context)
		{
			context.OverridePendingTransition(Resource.Animation.move_left_to_right, Resource.Animation.move_right_to_left);
		}
		public static void OnBackPressed(Activity context)
		{
			context.OverridePendingTransition(Resource.Animation.slide_in_right, Resource.Animation.slide_out_left);
		}
		/// <summary>
		/// Queries the current activity's ConnectivityManager. The result is true only when there
		/// is an active network and it reports itself connected, so having no network at all gives
		/// false.
		/// </summary>
		public static bool IsNetworkAvailable {
			get {
				Android.Net.ConnectivityManager cm = (Android.Net.ConnectivityManager)CrossCurrentActivity.Current.Activity.GetSystemService (Context.ConnectivityService);
				Android.Net.NetworkInfo activeNetwork = cm.ActiveNetworkInfo;
				if (activeNetwork != null && activeNetwork.IsConnected)
				{   return true;    }
				else
				{   return false;   }
			}
		}
		/// <summary>
		/// Picks the transition pair by language: English uses the OnNextPressed pair and Arabic
		/// uses the OnBackPressed pair.
		/// </summary>
		public static void OnPageBack(Activity context)
		{
			if (selectedlanguage == CurrentLanguage.English.ToString()) {
				OnNextPressed (context);
			} else {
				OnBackPressed (context);
			}
		}
		//This method is added to support horizontal mode
		public static void OnReversePage(Activity context)
		{
			// Mirror of OnPageBack: English gets the OnBackPressed pair and Arabic gets the
			// OnNextPressed pair. The country list uses it when closing.
			if (selectedlanguage == CurrentLanguage.English.ToString()) {
				OnBackPressed(context);
			} else {
				OnNextPressed(context);
			}
		}
	
		//This method is to support horizontal mode
		public static void OnOrientationCheck(Activity cont)
		{
			// Only the two exact strings change the requested orientation. A null or any other
			// value leaves the activity's orientation as declared.
			if (CheckOrientation == "Landscape") {
				cont.RequestedOrientation = Android.Content.PM.ScreenOrientation.Landscape;
			} else if (CheckOrientation == "Portrait") {
				cont.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			}
			else return ;
		}



		/// <summary>
		/// Returns false only for "Landscape". Null, unset or "Portrait" all return true, and
		/// PageCourseDetail treats true as the portrait case.
		/// </summary>
		public static bool Orientationflag()
		{
			if (CheckOrientation == "Landscape") {
				return false;
			} else {
				return true;
			}
		}
		public static void LanguagePref(Activity context,View view)
		{
			// Preference "1" is English and gets a left-to-right layout. Any other value,
			// including unset, gets right-to-left.
			if (SharedPreferences.Instance.LanguagePreference == "1") {
				view.LayoutDirection = Android.Views.LayoutDirection.Ltr;
			} else {
				view.LayoutDirection = Android.Views.LayoutDirection.Rtl;
			}
		}

		public static void contentTablePush(Activity context,string type)
		{
			
			// Maps a content type name to its activity and plays the language-aware transition
			// after starting it. type must not be null because Trim is called on it. A name that
			// matches no case starts nothing, and both spellings of comparison open the same
			// screen.
			switch (type.Trim()) {
			case "Pre Assessment":	
				context.StartActivity (typeof(CoverPageActivity));
				OnPageBack (context);
				break;
			case "LO List":	
				context.StartActivity (typeof(LearningObjActivity));
				OnPageBack (context);
				break;
			case "AudioNarator":
				context.StartActivity (typeof(AudioNarratorActivity));
				OnPageBack (context);
				break;
			case "Video":
				context.StartActivity (typeof(EnergyVideoActivity));
				OnPageBack (context);
				break;
			case "ExpertsIntro":
				context.StartActivity (typeof(LoIntroActivity));
				OnPageBack (context);
				break;
			case "Post Assessment":
				context.StartActivity (typeof(PostAssestActivity));
				OnPageBack (context);
				break;
			case "Flash Card":
				context.StartActivity (typeof(FlashCardActivity));
				OnPageBack (context);
				break;
			case "LOExpert_v2":
				context.StartActivity (typeof(LoExpertStartActivity));
				OnPageBack (context);
				break;
			case "Full Animation":
				context.StartActivity (typeof(FullAnimationActivitiy));
				OnPageBack (context);				
				break;
			// All four question types open the same assessment activity.
			case	"True-False":
			case	"FillInTheBlanks":
			case	"MMCQ":
			case	"MCQ":
				Util.selectedScreenCount = -1;
                context.StartActivity(typeof(CommanAssesmentClass));
				OnPageBack (context);
				break;
			case "Comparison":
			case "Comparision":
				context.StartActivity (typeof(ComparisionActivity));
				OnPageBack (context);
				break;
		case "Conversation":
				context.StartActivity (typeof(ConversationActivity));
				OnPageBack (context);
				break;
			case "TextWithMedia":
				context.StartActivity (typeof(TextWithMediaActivity));
				OnPageBack (context);
				break;
		}
		}
		/// <summary>
		/// Same test as LanguagePref: true means English (preference "1"), and false means Arabic
		/// or no preference. The country adapter and activities use false to pick Arabic names.
		/// </summary>
		public static bool checkLanguage(Activity context = null)
		{
			
			if (SharedPreferences.Instance.LanguagePreference == "1") {
				return true;
			} else {
			
				return false;
			}
		}

		public static void PageCourseDetail(Activity context)
		{
			Intent intent;
			// Landscape opens the tabbed course detail screen and anything else opens the other
			// one. ClearTop returns to an existing instance in the back stack and closes the
			// screens above it.
			if (!Orientationflag ()) {
				intent = new Intent (context, typeof(CourseDetailTabActivity));
			} else {
				intent = new Intent (context, typeof(CourseDetailsActivity));
			}
			intent.AddFlags (ActivityFlags.ClearTop);
			context.StartActivity (intent);
			Toast.MakeText (context, "you have completed the course successfully.", ToastLength.Long).Show ();
			OnPageBack (context);
		}
		public static float ConvertDpToPixel(float dp)
		{
			Android.Util.DisplayMetrics metrics = CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics;
			// Converts using the density in dpi, where 160 dpi means one pixel per dp. For
			// example, 10 dp on a 320 dpi screen gives 10 × 2 = 20 px, and ConvertPixelsToDp
			// divides by the same factor, turning 20 px back into 10 dp.
			return dp * ((int)metrics.DensityDpi / 160f);
		}
		public static float ConvertPixelsToDp(float px)
		{
			var metrics = CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics;
			return px / ((int)metrics.DensityDpi / 160f);
		}
		public static void ShowKeyboard(View pView)
		{
			// Focus is requested first because ShowSoftInput acts on the view that has focus.
			pView.RequestFocus();
			var inputMgr = (InputMethodManager)CrossCurrentActivity.Current.Activity.GetSystemService((Context.InputMethodService));
			inputMgr.ShowSoftInput(pView, ShowFlags.Forced);
			inputMgr.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);
		}

		public static void HideKeyboard(View pView)
		{
			var inputMgr = (InputMethodManager)CrossCurrentActivity.Current.Activity.GetSystemService((Context.InputMethodService));
			// Closes the keyboard through the window token of the given view, so that view must be
			// attached to a window.
			inputMgr.HideSoftInputFromWindow(pView.WindowToken, 0);
		}
		/// <summary>
		/// NoInlining keeps this method as its own stack frame, so frame 1 is the caller and the
		/// caller's name is returned. For example, a call inside OnCreate returns "OnCreate".
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static string GetCurrentMethod()
		{
			var st = new System.Diagnostics.StackTrace();
			var sf = st.GetFrame(1);

			return sf.GetMethod().Name;
		}
		public static void SetLanguage(string Language = "")
		{
			// The locale is chosen from LanguagePreference, which is why SetArabic and SetEnglish
			// write the preference before calling this. "1" sets US English and anything else sets
			// Arabic. selectedlanguage is updated to match, and the configuration is applied to
			// the current activity's resources.
			Android.Content.Res.Configuration config = CrossCurrentActivity.Current.Activity.Resources.Configuration;
			if (SharedPreferences.Instance.LanguagePreference == "1") {
				config.SetLocale (Java.Util.Locale.Us);
				selectedlanguage = CurrentLanguage.English.ToString ();
			} else {
				config.SetLocale (new Java.Util.Locale ("ar"));
				selectedlanguage = CurrentLanguage.Arabic.ToString ();
			}
			CrossCurrentActivity.Current.Activity.Resources.UpdateConfiguration (config, CrossCurrentActivity.Current.Activity.Resources.DisplayMetrics);
		}
		/// <summary>
		/// Acts only when the language is English and otherwise does nothing. It stores Arabic in
		/// both language fields and "2" in both preferences, applies the locale again, then
		/// relaunches the activity with its own intent and finishes it so the screen is rebuilt in
		/// Arabic. isfinishall finishes every activity in the task's affinity instead of just this
		/// one.
		/// </summary>
		public static void SetArabic(Activity activity, Bundle savedInstanceState, bool isfinishall = false)
		{

			try {

				if (selectedlanguage == CurrentLanguage.English.ToString ()) {

					selectedlanguage = CurrentLanguage.Arabic.ToString ();
					selectedTemplanguage = CurrentLanguage.Arabic.ToString ();
					SharedPreferences.Instance.LanguagePreference = "2";
					SharedPreferences.Instance.LanguageTempPreference = "2";
					Intent intent = activity.Intent;
					intent.PutExtra ("defaultLanguage", selectedlanguage);
					// NoAnimation here, together with OverridePendingTransition(0, 0) after
					// finishing, makes the restart happen in place without a slide.
					intent.AddFlags (ActivityFlags.NoAnimation);
					SetLanguage (selectedlanguage);
					activity.StartActivity (intent, savedInstanceState);
					if (isfinishall) {
						activity.FinishAffinity ();
					} else {
						activity.Finish ();
					}
					activity.OverridePendingTransition (0, 0);
				}

			} catch (Exception ex) {
				System.Console.WriteLine ("Error in SetArabic " + ex.Message);
			}
		}
		/// <summary>
		/// Same restart as SetArabic in the other direction. It acts only when the current language
		/// is Arabic and stores "1" as the preference.
		/// </summary>
		public static void SetEnglish(Activity activity, Bundle savedInstanceState, bool isfinishall = false)
		{
			try {
				if (selectedlanguage == CurrentLanguage.Arabic.ToString ()) {
					selectedlanguage = CurrentLanguage.English.ToString ();
					selectedTemplanguage = CurrentLanguage.English.ToString ();
					SharedPreferences.Instance.LanguagePreference = "1";
					SharedPreferences.Instance.LanguageTempPreference = "1";
					Intent intent = activity.Intent;
					intent.PutExtra ("defaultLanguage", selectedlanguage);
					intent.AddFlags (ActivityFlags.NoAnimation);
					SetLanguage (selectedlanguage);
					activity.StartActivity (intent, savedInstanceState);
					if (isfinishall) {
						activity.FinishAffinity ();
					} else {
						activity.Finish ();
					}
					activity.OverridePendingTransition (0, 0);

				}
			} catch (Exception ex) {
				System.Console.WriteLine ("Error in SetEnglish " + ex.Message);
			}
		}

		#endregion

		/// <summary>
		/// Shared loader instance. SetRemoteImage initializes it with the default configuration on
		/// first use.
		/// </summary>
		public static ImageLoader imageLoader = ImageLoader.Instance;
		/// <summary>
		/// Loads a remote image into view. A blank URL, a null view or a view without a context
		/// does nothing. Placeholder 0 shows ic_stub while loading and for an empty URI, 1 shows no
		/// placeholder, and any other value is used as a drawable resource id for both. Images are
		/// cached on disk only and decoded as RGB565 with integer subsampling.
		/// </summary>
		public static void SetRemoteImage(ImageView view, string thumbnailUrl, int Placeholder = 0)
		{
			try
			{
				if (!string.IsNullOrWhiteSpace(thumbnailUrl))
				{

					if (view != null && view.Context != null)
					{
						DisplayImageOptions options = null;
						if (Placeholder == 0)
						{
							options = new DisplayImageOptions
								 .Builder()
								 .ShowImageOnLoading(Resource.Drawable.ic_stub)
								 .ShowImageForEmptyUri(Resource.Drawable.ic_stub)
								 .CacheInMemory(false)
								 .CacheOnDisk(true)
								 .ResetViewBeforeLoading()
								 .BitmapConfig(Bitmap.Config.Rgb565)
								 .ImageScaleType(ImageScaleType.InSampleInt)
								 .Build();
						}
						else if (Placeholder == 1)
						{
							options = new DisplayImageOptions
								  .Builder()
								  .CacheInMemory(false)
								  .CacheOnDisk(true)
								  .ResetViewBeforeLoading()
								  .BitmapConfig(Android.Graphics.Bitmap.Config.Rgb565)
								  .ImageScaleType(ImageScaleType.InSampleInt)
								  .Build();
						}
						else
						{
							options = new DisplayImageOptions
								  .Builder()
								  .ShowImageOnLoading(Placeholder)
								  .ShowImageForEmptyUri(Placeholder)
								  .CacheInMemory(false)
								  .CacheOnDisk(true)
								  .ResetViewBeforeLoading()
								  .BitmapConfig(Bitmap.Config.Rgb565)
								  .ImageScaleType(ImageScaleType.InSampleInt)
								  .Build();
						}
						
						// Init runs once, using the context of the first view passed in. Later
						// calls reuse that configuration.
						if (!imageLoader.IsInited)
							imageLoader.Init(UniversalImageLoader.Core.ImageLoaderConfiguration.CreateDefault(view.Context));
						
						imageLoader.DisplayImage(thumbnailUrl, 
							view, options, 
							new UniversalImageLoader.Core.Listener.ImageLoadingListener(
							new Action<string, View, Bitmap>((imageUri, view1, loadedImage) =>
							{
								loadedImage.Dispose();
							}),
							new Action<string, View>((imageUri, view1) =>
							{
							}),
							new Action<string, View, UniversalImageLoader.Core.Assist.FailReason>((imageUri, view1, failReason) =>
							{
							}),
							new Action<string, View>((imageUri, view1) =>
							{
							})
						));
					}
				}
			}
			catch (Exception ex)
			{
				System.Console.Error.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Serialization resolver that writes a property only if it is readable and its getter runs
		/// without throwing. Members that are not properties fail the PropertyInfo cast and are
		/// skipped the same way.
		/// </summary>
		private class CustomResolver : DefaultContractResolver
		{
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.ShouldSerialize = instance =>
				{
					try
					{
						// ShouldSerialize runs per instance, so a getter that throws for one
						// object drops that property only from that object's JSON.
						PropertyInfo prop = (PropertyInfo)member;
						if (prop.CanRead)
						{
							prop.GetValue(instance, null);
							return true;
						}
					}
					catch
					{
					}
					return false;
				};
				return property;
			}
		}
	}


}
