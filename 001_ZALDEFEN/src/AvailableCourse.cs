/*
 * Shows the CourseCatelogue layout as this activity's screen, with no further setup.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace ZALDEFEN
{
	[Activity(Label = "AvailableCourse")]			
	public class AvailableCourse : Activity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.CourseCatelogue);
		}
	}
}
