/*
 * Shows the glossary in a pinned-section list filled by a GlossaryListAdapter. The back arrow
 * image is mirrored when checkLanguage returns false. Back closes the screen and plays the reverse
 * page transition.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Support.V4.App;

namespace ZALDEFEN
{
	[Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class GlossaryActivity : BaseActivity
	{
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			RequestWindowFeature(WindowFeatures.NoTitle);
			CommanAndroidClass.OnOrientationCheck (this);
			SetContentView(Resource.Layout.GlossaryScreen);

			//LinearLayout - back
			var ButtonBack = FindViewById<LinearLayout>(Resource.Id.LayoutGlossaryBack);

			var section_list_view = FindViewById<PinnedSectionListView> (Resource.Id.section_list_view);

			var glossaryAdapter = new GlossaryListAdapter(this, Android.Resource.Layout.SimpleExpandableListItem1, Android.Resource.Id.Text1);
			section_list_view.Adapter = glossaryAdapter;

			// RotationY of 180 flips the arrow image horizontally.
			FindViewById<ImageView>(Resource.Id.LayoutGlossaryBackImage).RotationY = (CommanAndroidClass.checkLanguage(this))?0:180;

			// This handler is attached once in OnCreate and is never detached.
			ButtonBack.Click+= delegate {
				OnBackPressed();
			};
		}

		public override void OnBackPressed()
		{
			base.OnBackPressed(); 
			Finish ();
			CommanAndroidClass.OnReversePage (this);
		}
	}
}
