/*
 * Application class that registers itself for activity lifecycle callbacks, so
 * CrossCurrentActivity points at the most recently created, started or resumed activity. Other
 * code, such as the tab adapter's titles, reads resources from that activity. OnCreate also
 * installs two handlers for unhandled exceptions, and each one opens HomePageActivity.
 */
using System;
using Android.App;
using Android.Runtime;
using Plugin.CurrentActivity;
using Android.Content;
using Android.OS;

namespace ZALDEFEN
{
    [Application]
    class UnhandledExceptionExampleApplication : Application, Application.IActivityLifecycleCallbacks
    {
        Activity _CurrentActivity = null;
        public Activity CurrentActivity { get { return _CurrentActivity; } set { _CurrentActivity = value; } }

        public UnhandledExceptionExampleApplication(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();

            RegisterActivityLifecycleCallbacks(this);

            // Marking the exception handled keeps the process running. HomePageActivity is started
            // with NewTask because it is launched from the application context rather than from an
            // activity.
            AndroidEnvironment.UnhandledExceptionRaiser += (sender, args) =>
            {
                args.Handled = true; //do not bring app down
                Intent intent = new Intent(this, typeof(HomePageActivity));
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            };

            // This handler cannot mark the exception handled. It only starts the home page.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                Intent intent = new Intent(this, typeof(HomePageActivity));
                intent.SetFlags(ActivityFlags.NewTask);
                StartActivity(intent);
            };
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        /// <summary>
        /// Create, start and resume all set the current activity, so it follows the screen in
        /// front. Pause, stop and destroy leave it unchanged.
        /// </summary>
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {

        }

        public void OnActivityPaused(Activity activity)
        {

        }

        public void OnActivityResumed(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {

        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {

        }
    }
}
