// Stand-in of the phone itself: the main looper, the activity stack, services, preferences on files,
// and a record of what a person would see (activities, dialogs, toasts, notifications, media).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.Host
{
	public static class Device
	{
		public static Assembly AppAssembly { get; private set; }
		public static string DataDir { get; private set; }
		public static string PackageName { get; private set; } = "app";
		public static Android.Util.DisplayMetrics Metrics { get; private set; } = new Android.Util.DisplayMetrics(1080, 1920);
		public static Android.Content.Res.Resources Resources { get; private set; }
		public static Android.Content.Res.AssetManager Assets { get; } = new Android.Content.Res.AssetManager();
		public static Application Application { get; private set; }
		public static readonly List<Activity> Stack = new List<Activity>();
		public static readonly List<Dialog> Dialogs = new List<Dialog>();
		public static readonly List<Notification> Notifications = new List<Notification>();
		public static readonly List<Exception> Crashes = new List<Exception>();
		public static readonly List<string> Log = new List<string>();
		public static event Action<string> Printed;

		public static Activity Top => Stack.LastOrDefault();

		/// <summary>The open dialogs of the activity on top, the last one uppermost.</summary>
		public static IEnumerable<Dialog> TopDialogs => Dialogs.Where(d => d.Owner == Top);

		/// <summary>The view being dragged and its local state, between StartDrag and the drop.</summary>
		public static (Android.Views.View View, Java.Lang.Object State)? Dragging;

		/// <summary>Writes one line of what the device shows.</summary>
		public static void Print(string line)
		{
			lock (Log) Log.Add(line);
			Printed?.Invoke(line);
		}

		// ---- the main looper ----
		static Thread mainThread;
		static readonly List<(long Due, long Seq, Action Action)> queue = new List<(long, long, Action)>();
		static long seq;
		static readonly Stopwatch clock = Stopwatch.StartNew();
		static int httpInFlight;

		public static bool IsMainThread => Thread.CurrentThread == mainThread;

		public static void Post(Action action, long delayMs = 0)
		{
			lock (queue)
			{
				queue.Add((clock.ElapsedMilliseconds + delayMs, seq++, action));
				Monitor.PulseAll(queue);
			}
		}

		sealed class MainContext : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => Device.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state)
			{
				if (IsMainThread) d(state);
				else { using var done = new ManualResetEventSlim(); Device.Post(() => { try { d(state); } finally { done.Set(); } }); done.Wait(); }
			}
			public override SynchronizationContext CreateCopy() => this;
		}

		static Action Next(long horizonMs)
		{
			lock (queue)
			{
				if (queue.Count == 0) return null;
				var first = queue.OrderBy(q => q.Due).ThenBy(q => q.Seq).First();
				var wait = first.Due - clock.ElapsedMilliseconds;
				if (wait > horizonMs) return null;
				if (wait > 0) { Monitor.Wait(queue, (int)wait); return Next(horizonMs) ?? (() => { }); }
				queue.Remove(first);
				return first.Action;
			}
		}

		/// <summary>Runs the main queue until nothing is left to do: no message due soon, no request
		/// in flight and a short quiet spell; posts delayed beyond horizonMs stay queued.</summary>
		public static void RunUntilIdle(int timeoutMs = 30000, long horizonMs = 2000)
		{
			if (mainThread != Thread.CurrentThread) { mainThread = Thread.CurrentThread; }
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(mainContext);
			try
			{
				var end = clock.ElapsedMilliseconds + timeoutMs;
				int quiet = 0;
				int busy = BusyWorkers();   // the host's own threads (a test runner's) are not the app's work
				while (clock.ElapsedMilliseconds < end)
				{
					var action = Next(horizonMs);
					if (action != null) { quiet = 0; Run(action); continue; }
					// Busy while a request is in flight or background work is queued or running.
					if (Volatile.Read(ref httpInFlight) > 0 || ThreadPool.PendingWorkItemCount > 0 || BusyWorkers() > busy) quiet = 0; else quiet++;
					if (quiet >= 6 && !EndSounds()) return;
					lock (queue) Monitor.Wait(queue, 25);
				}
			}
			finally { SynchronizationContext.SetSynchronizationContext(previous); }
		}

		static readonly List<Android.Media.MediaPlayer> sounds = new List<Android.Media.MediaPlayer>();

		/// <summary>A sound that starts plays on while the app goes on.</summary>
		public static void Playing(Android.Media.MediaPlayer player) { lock (sounds) if (!sounds.Contains(player)) sounds.Add(player); }

		/// <summary>Once the device is idle, the sounds playing come to their end: their Completion runs on
		/// the main thread, as on a phone. False when none was playing.</summary>
		static bool EndSounds()
		{
			List<Android.Media.MediaPlayer> ending;
			lock (sounds) { ending = sounds.Where(p => p.IsPlaying).ToList(); sounds.Clear(); }
			foreach (var player in ending) Post(() => { if (player.IsPlaying) player.Complete(); });
			return ending.Count > 0;
		}

		static int BusyWorkers()
		{
			ThreadPool.GetMaxThreads(out int max, out _);
			ThreadPool.GetAvailableThreads(out int available, out _);
			return max - available;
		}

		/// <summary>Lets time pass on the device: runs what falls due within ms, then settles.</summary>
		public static void Wait(int ms)
		{
			var end = clock.ElapsedMilliseconds + ms;
			while (clock.ElapsedMilliseconds < end) { RunUntilIdle((int)Math.Max(1, end - clock.ElapsedMilliseconds), Math.Max(0, end - clock.ElapsedMilliseconds)); Thread.Sleep(10); }
			RunUntilIdle();
		}

		/// <summary>Runs code on the main thread as the device does, then settles.</summary>
		public static void Do(Action action) { Post(action); RunUntilIdle(); }

		static readonly MainContext mainContext = new MainContext();

		static void Run(Action action)
		{
			try { action(); }
			catch (Exception e)
			{
				var error = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
				Print("exception: " + error.GetType().Name + ": " + error.Message);
				if (!Android.Runtime.AndroidEnvironment.RaiseUnhandled(error))
				{
					Crashes.Add(error);
					Print("crashed: " + error);
				}
			}
		}

		sealed class HttpObserver : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
		{
			public void OnNext(DiagnosticListener listener)
			{
				if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, (name, a, b) => true);
			}
			public void OnNext(KeyValuePair<string, object> e)
			{
				if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref httpInFlight);
				else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref httpInFlight);
			}
			public void OnCompleted() { }
			public void OnError(Exception error) { }
		}

		static IDisposable httpSubscription;

		// ---- start ----

		/// <summary>Prepares the device for the app: its assembly, data folder and screen. Clears any earlier run.</summary>
		public static void Boot(Assembly app, string dataDir, bool tablet = false)
		{
			httpSubscription ??= DiagnosticListener.AllListeners.Subscribe(new HttpObserver());
			mainThread = Thread.CurrentThread;
			lock (queue) queue.Clear();
			lock (sounds) sounds.Clear();
			Stack.Clear(); Dialogs.Clear(); Notifications.Clear(); notificationIds.Clear(); Crashes.Clear(); lock (Log) Log.Clear();
			preferences.Clear();
			Android.Runtime.AndroidEnvironment.Reset();
			AppAssembly = app;
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(DataDir);
			// The app's Personal folder is $HOME/Documents: keep it inside the data folder.
			Environment.SetEnvironmentVariable("HOME", DataDir);
			Directory.CreateDirectory(Path.Combine(DataDir, "Documents"));
			Metrics = tablet ? new Android.Util.DisplayMetrics(1600, 2560) : new Android.Util.DisplayMetrics(1080, 1920);
			Resources = new Android.Content.Res.Resources();
			using (var manifest = app.GetManifestResourceStream("Properties/AndroidManifest.xml"))
				PackageName = manifest == null ? app.GetName().Name : (string)System.Xml.Linq.XDocument.Load(manifest).Root.Attribute("package");
			Application = null;
		}

		/// <summary>Creates the [Application] class and runs its OnCreate, then starts the MainLauncher activity.</summary>
		public static void Launch()
		{
			Post(() =>
			{
				var appType = AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
				Application = appType == null ? new Application()
					: (Application)Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer }, null);
				Application.OnCreate();
				var main = AppAssembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
				StartActivity(null, new Intent(Application, main), -1);
			});
			RunUntilIdle();
		}

		// ---- activities ----

		public static void StartActivity(Activity from, Intent intent, int requestCode)
		{
			if (intent.Component == null)
			{
				Print("view: " + intent.Data);
				return;
			}
			Post(() => Open(from, intent, requestCode));
		}

		static void Open(Activity from, Intent intent, int requestCode)
		{
			if (intent.Flags.HasFlag(ActivityFlags.ClearTop))
			{
				var index = Stack.FindLastIndex(a => a.GetType() == intent.Component);
				if (index >= 0)
					foreach (var a in Stack.Skip(index).Reverse().ToList()) Remove(a, false);
			}
			if (intent.Flags.HasFlag(ActivityFlags.ClearTask) && intent.Flags.HasFlag(ActivityFlags.NewTask))
				foreach (var a in Stack.AsEnumerable().Reverse().ToList()) Remove(a, false);
			var below = Top;
			below?.PerformPause();
			var activity = (Activity)Activator.CreateInstance(intent.Component, true);
			activity.Intent = intent;
			if (requestCode >= 0) { activity.resultTo = from; activity.requestCode = requestCode; }
			Stack.Add(activity);
			Print("started " + intent.Component.Name);
			activity.PerformCreate(null);
			if (!activity.IsFinishing)
			{
				activity.PerformStart();
				activity.PerformResume();
			}
			if (below != null && Stack.Contains(below))
			{
				below.PerformStop();
				if (below.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true) Finish(below);
			}
		}

		public static void Finish(Activity activity)
		{
			if (activity.IsFinishing) return;
			activity.IsFinishing = true;
			Post(() => Remove(activity, true));
		}

		public static void FinishAffinity(Activity activity)
		{
			foreach (var a in Stack.TakeWhile(a => true).Reverse().ToList()) Finish(a);
		}

		static void Remove(Activity activity, bool resumeBelow)
		{
			if (!Stack.Contains(activity)) return;
			activity.IsFinishing = true;
			bool wasTop = activity == Top;
			if (wasTop) activity.PerformPause();
			Stack.Remove(activity);
			foreach (var d in Dialogs.Where(d => d.Owner == activity).ToList()) Dialogs.Remove(d);
			Print("finished " + activity.GetType().Name);
			if (activity.resultTo != null && Stack.Contains(activity.resultTo))
				activity.resultTo.PerformResult(activity.requestCode, activity.resultCode, activity.resultData);
			if (wasTop && resumeBelow && Top != null)
			{
				Top.PerformRestart();
				Top.PerformStart();
				Top.PerformResume();
			}
			activity.PerformStop();
			activity.PerformDestroy();
			activity.IsDestroyed = true;
			if (Stack.Count == 0) Print("app closed");
		}

		// ---- services ----

		public static ComponentName StartService(Intent intent)
		{
			Print("service " + intent.Component?.Name);
			Post(() =>
			{
				var service = (Service)Activator.CreateInstance(intent.Component, true);
				service.OnCreate();
				if (service is IntentService s)
				{
					var worker = new Thread(() =>
					{
						try { s.PerformHandle(intent); } catch (Exception e) { Print("exception: " + e.GetType().Name + ": " + e.Message); }
						Post(service.OnDestroy);
					});
					worker.Start();
				}
			});
			return new ComponentName(intent.Component?.FullName);
		}

		public static Java.Lang.Object SystemService(Context context, string name) => name switch
		{
			Context.LayoutInflaterService => new Android.Views.LayoutInflater(context),
			Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
			Context.NotificationService => new NotificationManager(),
			Context.ConnectivityService => new Android.Net.ConnectivityManager(),
			_ => null,
		};

		// ---- what a person does and sees ----

		/// <summary>Whether a view takes a tap itself: it listens for clicks, is clickable or is a button.</summary>
		public static bool TakesTaps(Android.Views.View view) =>
			view.HasClickListener || view.Clickable || view is Android.Widget.Button || view is Android.Widget.ImageButton;

		/// <summary>A person's tap, delivered as Android delivers a touch: to the view if it takes taps, else
		/// to its nearest parent that does; a list row that takes none makes the list's item click.</summary>
		public static void Tap(Android.Views.View view)
		{
			for (var v = view; v != null; v = v.Parent)
			{
				if (TakesTaps(v)) { v.PerformClick(); return; }
				if (v.Parent is Android.Widget.AdapterView list) { list.PerformItemClick(list.Children.ToList().IndexOf(v)); return; }
			}
		}

		public static void ShowDialog(Dialog dialog)
		{
			dialog.Owner = dialog.Context as Activity ?? Top;
			Dialogs.Add(dialog);
			Print("dialog: " + dialog.Describe() + (dialog.Buttons.Count > 0 ? " [" + string.Join("] [", dialog.Buttons.Select(b => b.Text)) + "]" : ""));
		}

		public static void DismissDialog(Dialog dialog) => Dialogs.Remove(dialog);

		static readonly Dictionary<int, int> notificationIds = new Dictionary<int, int>();

		/// <summary>Shows a notification; one posted again under the same id takes the earlier one's place.</summary>
		public static void Notify(int id, Notification notification)
		{
			if (notificationIds.TryGetValue(id, out var n) && Notifications[n] != null) Notifications[n] = notification;
			else
			{
				Notifications.Add(notification);
				notificationIds[id] = n = Notifications.Count - 1;
			}
			Print("notification " + n + ": " + notification.Title + " | " + notification.Text);
		}

		/// <summary>A person taps notification n: its intent starts as a new task.</summary>
		public static void OpenNotification(int n)
		{
			var notification = n >= 0 && n < Notifications.Count ? Notifications[n] : null;
			if (notification == null) throw new InvalidOperationException("no notification " + n);
			if (notification.AutoCancel) Notifications[n] = null;
			if (notification.ContentIntent != null) StartActivity(Top, notification.ContentIntent.Intent, -1);
			RunUntilIdle();
		}

		// ---- storage ----

		static readonly Dictionary<string, SharedPreferencesFile> preferences = new Dictionary<string, SharedPreferencesFile>();

		public static ISharedPreferences Preferences(string name)
		{
			lock (preferences)
			{
				if (!preferences.TryGetValue(name, out var p))
					preferences[name] = p = new SharedPreferencesFile(Path.Combine(DataDir, "shared_prefs", name + ".xml"));
				return p;
			}
		}
	}
}

namespace Android.App
{
	public partial class Dialog
	{
		internal Activity Owner;
	}
}
