// Stand-in of Android.App (Mono.Android): activities with their lifecycle, the application,
// services, dialogs and notifications. The activity stack itself is kept by Android.Host.Device.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public SoftInput WindowSoftInputMode { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute { public string Label { get; set; } }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ServiceAttribute : Attribute { public bool Exported { get; set; } }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute(string[] actions) { Actions = actions; }
		public string[] Actions { get; }
	}

	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public class Activity : ContextThemeWrapper
	{
		internal View content;
		internal Activity resultTo;
		internal int requestCode = -1;
		internal Result resultCode = Result.Canceled;
		internal Intent resultData;
		internal readonly Dictionary<int, Dialog> managedDialogs = new Dictionary<int, Dialog>();

		public Intent Intent { get; set; }
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed { get; internal set; }
		public Window Window { get; } = new Window();
		public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; } = Android.Content.PM.ScreenOrientation.Unspecified;
		public LayoutInflater LayoutInflater => new LayoutInflater(this);
		public Application Application => Device.Application;
		public View ContentView => content;

		protected virtual void OnCreate(Bundle savedInstanceState) => Device.Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
		protected virtual void OnStart() => Device.Application?.Dispatch(c => c.OnActivityStarted(this));
		protected virtual void OnRestart() { }
		protected virtual void OnResume() => Device.Application?.Dispatch(c => c.OnActivityResumed(this));
		protected virtual void OnPause() => Device.Application?.Dispatch(c => c.OnActivityPaused(this));
		protected virtual void OnStop() => Device.Application?.Dispatch(c => c.OnActivityStopped(this));
		protected virtual void OnDestroy() => Device.Application?.Dispatch(c => c.OnActivityDestroyed(this));
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		protected virtual Dialog OnCreateDialog(int id) => null;
		public virtual void OnBackPressed() => Finish();
		public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
		public virtual bool OnTouchEvent(MotionEvent e) => false;

		internal void PerformCreate(Bundle state) => OnCreate(state);
		internal void PerformStart() => OnStart();
		internal void PerformRestart() => OnRestart();
		internal void PerformResume() => OnResume();
		internal void PerformPause() => OnPause();
		internal void PerformStop() => OnStop();
		internal void PerformDestroy() => OnDestroy();
		internal void PerformResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);
		/// <summary>
		/// This stub hands the event straight to OnTouchEvent, whereas Android first offers it to
		/// the window's views and calls OnTouchEvent only if none of them consumes it.
		/// </summary>
		public virtual bool DispatchTouchEvent(MotionEvent e) => OnTouchEvent(e);

		public virtual void SetContentView(int layoutResID) => content = LayoutInflater.Inflate(layoutResID, null);
		public virtual void SetContentView(View view) => content = view;

		public View FindViewById(int id) => content?.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => View.Cast<T>(FindViewById(id), id);

		/// <summary>
		/// In this stub the call always returns true and does nothing, whereas Android returns
		/// whether the feature is supported and throws once content has been added.
		/// </summary>
		public bool RequestWindowFeature(WindowFeatures feature) => true;
		/// <summary>
		/// This stub ignores the call, whereas Android plays these animations for the next activity
		/// transition.
		/// </summary>
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }

		public void RunOnUiThread(Action action)
		{
			if (Device.IsMainThread) action();
			else Device.Post(action);
		}

		public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(this, intent, requestCode);
		public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);

		public void SetResult(Result resultCode) => this.resultCode = resultCode;
		public void SetResult(Result resultCode, Intent data) { this.resultCode = resultCode; resultData = data; }

		public virtual void Finish() => Device.Finish(this);
		public void FinishAffinity() => Device.FinishAffinity(this);
		/// <summary>
		/// This stub finishes only this activity, whereas Android finishes every activity in the
		/// task and removes the task.
		/// </summary>
		public void FinishAndRemoveTask() => Device.Finish(this);

		public void ShowDialog(int id)
		{
			if (!managedDialogs.TryGetValue(id, out var dialog) || dialog == null)
				managedDialogs[id] = dialog = OnCreateDialog(id);
			dialog?.Show();
		}
	}

	public interface IActivityLifecycleCallbacks
	{
		void OnActivityCreated(Activity activity, Bundle savedInstanceState);
		void OnActivityDestroyed(Activity activity);
		void OnActivityPaused(Activity activity);
		void OnActivityResumed(Activity activity);
		void OnActivitySaveInstanceState(Activity activity, Bundle outState);
		void OnActivityStarted(Activity activity);
		void OnActivityStopped(Activity activity);
	}

	public class Application : ContextWrapper
	{
		readonly List<IActivityLifecycleCallbacks> callbacks = new List<IActivityLifecycleCallbacks>();

		public Application() { }
		public Application(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base() { }

		public virtual void OnCreate() { }
		public virtual void OnTerminate() { }

		public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Add(callback);
		public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => callbacks.Remove(callback);

		internal void Dispatch(Action<IActivityLifecycleCallbacks> call)
		{
			foreach (var c in callbacks.ToArray()) call(c);
		}

		public interface IActivityLifecycleCallbacks : Android.App.IActivityLifecycleCallbacks { }
	}

	public abstract class Service : ContextWrapper
	{
		public virtual void OnCreate() { }
		public virtual void OnDestroy() { }
	}

	public abstract class IntentService : Service
	{
		protected IntentService() { }
		/// <summary>
		/// This stub ignores the name, whereas Android uses it to name the worker thread that runs
		/// OnHandleIntent.
		/// </summary>
		protected IntentService(string name) { }
		protected abstract void OnHandleIntent(Intent intent);
		internal void PerformHandle(Intent intent) => OnHandleIntent(intent);
	}

	public partial class Dialog : Java.Lang.Object, Android.Content.IDialogInterface
	{
		protected readonly Context context;
		internal View content;

		public Dialog(Context context) { this.context = context; }

		public Context Context => context;
		public string TitleText { get; protected set; }
		public bool Cancelable { get; private set; } = true;
		public bool IsShowing { get; private set; }
		public View ContentView => content;

		public bool RequestWindowFeature(int feature) => true;
		public void SetCancelable(bool flag) => Cancelable = flag;
		public virtual void SetTitle(string title) => TitleText = title;
		public void SetContentView(int layoutResID) => content = new LayoutInflater(context).Inflate(layoutResID, null);
		public void SetContentView(View view) => content = view;
		public View FindViewById(int id) => content?.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => View.Cast<T>(FindViewById(id), id);

		public virtual void Show()
		{
			if (IsShowing) return;
			IsShowing = true;
			Device.ShowDialog(this);
		}
		public void Dismiss()
		{
			if (!IsShowing) return;
			IsShowing = false;
			Device.DismissDialog(this);
		}
		/// <summary>
		/// In this stub Hide dismisses the dialog, whereas Android only hides its window, so a
		/// later Show brings back the same window.
		/// </summary>
		public void Hide() => Dismiss();
		/// <summary>
		/// In this stub Cancel is a plain dismiss, whereas Android also notifies the dialog's
		/// cancel listener.
		/// </summary>
		public void Cancel() => Dismiss();

		/// <summary>The buttons a person can press, in the order the device numbers them.</summary>
		public virtual IReadOnlyList<(string Text, Action Press)> Buttons => Array.Empty<(string, Action)>();
		public virtual string Describe() => TitleText;
	}

	public class AlertDialog : Dialog
	{
		internal string message;
		internal readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();

		protected AlertDialog(Context context) : base(context) { }

		public void SetMessage(string message) => this.message = message;
		public void SetView(View view) => content = view;
		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-1, text, handler);
		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-2, text, handler);
		public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(-3, text, handler);
		void SetButton(int which, string text, EventHandler<DialogClickEventArgs> handler)
		{
			buttons.RemoveAll(b => b.Which == which);
			buttons.Add((which, text, handler));
			buttons.Sort((a, b) => b.Which.CompareTo(a.Which));
		}

		public override IReadOnlyList<(string Text, Action Press)> Buttons => buttons.ConvertAll(b => (b.Text, (Action)(() =>
		{
			b.Handler?.Invoke(this, new DialogClickEventArgs(b.Which));
			Dismiss();
		})));

		public override string Describe() => string.Join(" | ", new[] { TitleText, message }).Trim(' ', '|');

		public class Builder : Java.Lang.Object
		{
			readonly AlertDialog dialog;
			public Builder(Context context) { dialog = new AlertDialog(context); }
			public Builder SetTitle(string title) { dialog.SetTitle(title); return this; }
			public Builder SetMessage(string message) { dialog.SetMessage(message); return this; }
			public Builder SetView(View view) { dialog.SetView(view); return this; }
			public Builder SetCancelable(bool flag) { dialog.SetCancelable(flag); return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(-1, text, handler); return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { dialog.SetButton(-2, text, handler); return this; }
			public AlertDialog Create() => dialog;
			public AlertDialog Show() { dialog.Show(); return dialog; }
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public class ProgressDialog : AlertDialog
	{
		public ProgressDialog(Context context) : base(context) { }
	}

	public class DatePickerDialog : AlertDialog
	{
		readonly EventHandler<DateSetEventArgs> callBack;
		DateTime date;

		public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
		{
			this.callBack = callBack;
			date = new DateTime(year, monthOfYear + 1, dayOfMonth);
			SetButton("OK", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(date)));
			SetButton2("Cancel", null);
		}

		/// <summary>What a person does on the picker's wheels before pressing OK.</summary>
		public void UpdateDate(int year, int monthOfYear, int dayOfMonth) => date = new DateTime(year, monthOfYear + 1, dayOfMonth);

		public override string Describe() => "date " + date.ToString("yyyy-MM-dd");

		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs(DateTime date) { Date = date; }
			public DateTime Date { get; }
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string Title { get; private set; }
		public string Text { get; private set; }
		public PendingIntent ContentIntent { get; private set; }
		public bool AutoCancel { get; private set; }

		public class Builder : Java.Lang.Object
		{
			readonly Notification n = new Notification();
			public Builder(Context context) { }
			/// <summary>
			/// This stub ignores the icon, whereas Android will not post a notification without a
			/// valid small icon.
			/// </summary>
			public Builder SetSmallIcon(int icon) => this;
			public Builder SetContentTitle(string title) { n.Title = title; return this; }
			public Builder SetContentText(string text) { n.Text = text; return this; }
			public Builder SetAutoCancel(bool autoCancel) { n.AutoCancel = autoCancel; return this; }
			public Builder SetContentIntent(PendingIntent intent) { n.ContentIntent = intent; return this; }
			public Notification Build() => n;
		}
	}

	public class NotificationManager : Java.Lang.Object
	{
		public void Notify(int id, Notification notification) => Device.Notify(id, notification);
	}

	[Flags]
	public enum PendingIntentFlags { OneShot = 0x40000000, UpdateCurrent = 0x8000000 }

	public class PendingIntent : Java.Lang.Object
	{
		public Intent Intent { get; private set; }
		public Context Context { get; private set; }
		/// <summary>
		/// This stub ignores the request code and flags and returns a new object on each call,
		/// whereas Android uses them to match an existing pending intent, update it or allow only
		/// one send.
		/// </summary>
		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
			new PendingIntent { Intent = intent, Context = context };
	}
}

namespace Android.Content
{
	public interface IDialogInterface : Android.Runtime.IJavaObject { void Dismiss(); void Cancel(); }
}

namespace Android.Views
{
	public class ContextThemeWrapper : Android.Content.ContextWrapper { }
}
