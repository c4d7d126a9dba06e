/*
 * Builds a two-button Android alert dialog on the activity's UI thread. It reports the button the
 * user chose to the caller: true for the positive button, false for the negative one.
 */
using System;
using Android.Content;
using Android.App;

namespace ZALDEFEN
{
	public static class AlertDialogClass
	{
		/// <summary>
		/// Show popup alert controll
		/// </summary>
		/// <param name="activity">Activity</param>
		/// <param name="title">Title</param>
		/// <param name="positiveText">Positive text</param>
		/// <param name="negativeText">Negative text</param>
		/// <param name="clicked">Clicked</param>
		/// <returns>Alert Dialog</returns>
		public static AlertDialog ShowAlert(Activity activity, string title, string positiveText, string negativeText, Action<bool> clicked)
		{
			
			// Assigned inside the UI-thread action. RunOnUiThread runs that action at once only
			// when the caller is already on the UI thread. From any other thread the action is
			// posted, and the value returned below may still be null.
			AlertDialog alertdialog = null;

			activity.RunOnUiThread(() =>
			{
				alertdialog = new AlertDialog.Builder(activity).Create();
				alertdialog.SetTitle(title);
                    
				// SetButton sets the positive button and SetButton2 the negative one. Each handler
				// closes the dialog before calling the callback.
				alertdialog.SetButton(positiveText, (s, args) =>
				{
					alertdialog.Hide();
					alertdialog.Cancel();
					clicked(true);
                        
				});

				alertdialog.SetButton2(negativeText, (s, args) =>
				{
					alertdialog.Hide();
					alertdialog.Cancel();
					clicked(false);
                        
				});

				alertdialog.Show();
			});

			return alertdialog;
		}
	}
}
