// The phone's screen and a person's hands: shows the current activity and its views as lines of
// text, and taps, types, pages, swipes and presses as the device's commands say. Tests use it too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
	public static class Commands
	{
		/// <summary>Boots the device on the app with its data folder, creates the Application and starts the launcher.</summary>
		public static void Start(string dataDir, bool tablet)
		{
			var app = System.Reflection.Assembly.Load("ZALDEFEN");
			foreach (var assembly in new[] { app, typeof(Plugin.CurrentActivity.CrossCurrentActivity).Assembly })
				ResetStatics(assembly);
			Device.Boot(app, dataDir, tablet);
			Device.Launch();
		}

		/// <summary>A start is a new process: the app's and its components' static fields begin anew.</summary>
		static void ResetStatics(System.Reflection.Assembly assembly)
		{
			const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly;
			foreach (var type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				foreach (var field in type.GetFields(flags).Where(f => !f.IsLiteral && !f.IsInitOnly))
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				if (type.TypeInitializer == null) continue;
				// The runtime runs a static constructor once; a new process runs it again.
				var rerun = new System.Reflection.Emit.DynamicMethod("cctor", null, Type.EmptyTypes, type.Module, true);
				var il = rerun.GetILGenerator();
				il.Emit(System.Reflection.Emit.OpCodes.Call, type.TypeInitializer);
				il.Emit(System.Reflection.Emit.OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}

		/// <summary>Runs one command line; returns false on quit.</summary>
		public static bool Run(string line)
		{
			var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return true;
			string Arg(int i) => parts.Length > i ? parts[i] : throw new ArgumentException("usage: " + parts[0] + " needs more words");
			try
			{
				switch (parts[0])
				{
					case "quit": return false;
					case "screen": Device.Print(Screen()); return true;
					case "tap": { var v = Find<View>(Arg(1), parts.Length > 2 ? int.Parse(parts[2]) : 0); Do(() => Device.Tap(v)); break; }
					case "type": { var v = Find<TextView>(Arg(1)); Do(() => v.Text = parts.Length > 2 ? parts[2] : ""); break; }
					case "item": { var v = Find<AdapterView>(Arg(1)); int n = int.Parse(Arg(2)); Do(() => v.PerformItemClick(n)); break; }
					case "page": { var v = Find<ViewPager>(Arg(1)); int n = int.Parse(Arg(2)); Do(() => v.CurrentItem = n); break; }
					case "pull": { var v = Refreshable(Find<View>(Arg(1))); Do(v.PullToRefresh); break; }
					case "swipe": Do(() => Swipe(Arg(1) == "left")); break;
					case "back": Do(Back); break;
					case "dialog": { var b = TopDialog().Buttons[int.Parse(Arg(1))]; Do(b.Press); break; }
					case "date": { var d = TopDialog() as DatePickerDialog ?? throw new InvalidOperationException("no date picker"); var date = DateTime.ParseExact(Arg(1), "yyyy-MM-dd", null); Do(() => d.UpdateDate(date.Year, date.Month - 1, date.Day)); break; }
					case "done": { var v = Find<TextView>(Arg(1)); Do(() => v.PerformEditorAction(Android.Views.InputMethods.ImeAction.Done)); break; }
					case "notification": Device.OpenNotification(int.Parse(Arg(1))); break;
					case "push": Do(() => Push(line.Trim().Substring(4).Trim())); break;
					case "pick": Do(() => Xamarin.Media.MediaPicker.Answer(Arg(1))); break;
					case "wait": Device.Wait(int.Parse(Arg(1))); break;
					default: Device.Print("unknown command " + parts[0]); break;
				}
			}
			catch (Exception e)   // the device's own fault: the app's code runs on the main queue, whose faults go to its crash handler
			{
				Device.Print("error: " + e.Message);
			}
			return true;
		}

		static void Do(Action action)
		{
			Device.Post(action);
			Device.RunUntilIdle();
		}

		static Dialog TopDialog() => Device.TopDialogs.LastOrDefault() ?? throw new InvalidOperationException("no dialog");

		/// <summary>Where a tap lands first: the top activity's dialogs, its open side menu, then its content.</summary>
		static IEnumerable<View> Roots()
		{
			foreach (var d in Device.TopDialogs.Reverse()) if (d.ContentView != null) yield return d.ContentView;
			if (Device.Top is SlidingMenuSharp.App.SlidingFragmentActivity s && s.SlidingMenu.IsSecondaryMenuShowing) yield return s.SlidingMenu;
			if (Device.Top?.ContentView != null) yield return Device.Top.ContentView;
		}

		/// <summary>The shown view with this Resource.Id name (the nth one, as in list rows), in an open dialog first, then the
		/// activity; or #K, the Kth view with no id name that takes taps, as the screen numbers them.</summary>
		public static T Find<T>(string idName, int nth = 0) where T : View
		{
			if (idName.StartsWith('#'))
			{
				var handles = Handles();
				int k = int.Parse(idName.Substring(1));
				return k < handles.Count ? handles[k] as T ?? throw new ArgumentException(idName + " is a " + handles[k].GetType().Name) : throw new ArgumentException("no view " + idName + " on the screen");
			}
			int id = ResourceTable.Id("Id", idName);
			if (id == 0) throw new ArgumentException("no id " + idName);
			foreach (var root in Roots())
			{
				var view = Shown(root).Where(v => v.Id == id).Skip(nth).FirstOrDefault();
				if (view is T t) return t;
				if (view != null) throw new ArgumentException(idName + " is a " + view.GetType().Name);
			}
			throw new ArgumentException("no view " + idName + " on the screen");
		}

		/// <summary>The view and the shown views inside it, in the screen's order; a list's rows only if asked.</summary>
		static IEnumerable<View> Shown(View v, bool rows = true)
		{
			if (v.Visibility != ViewStates.Visible) yield break;
			yield return v;
			if (v is ViewGroup g && (rows || v is not AdapterView))
				foreach (var c in g.Children.ToList())
					foreach (var d in Shown(c, rows)) yield return d;
		}

		/// <summary>The views with no id name that take taps (the app makes them in code), in the screen's order.</summary>
		static List<View> Handles()
		{
			var roots = new[] { Device.Top?.ContentView }.Concat(Device.TopDialogs.Select(d => d.ContentView)).Where(r => r != null);
			return roots.SelectMany(r => Shown(r, rows: false)).Where(v => Name(v) == null && Device.TakesTaps(v)).ToList();
		}

		static string Name(View v) => v.Id > 0 ? ResourceTable.Name(v.Id) : null;

		/// <summary>The refreshable layout a finger pulls down on this view: itself or the nearest one around it.</summary>
		static Android.Support.V4.Widget.SwipeRefreshLayout Refreshable(View v)
		{
			while (v != null && v is not Android.Support.V4.Widget.SwipeRefreshLayout) v = v.Parent;
			return (Android.Support.V4.Widget.SwipeRefreshLayout)v ?? throw new InvalidOperationException("nothing to pull");
		}

		static void Swipe(bool left)
		{
			var activity = Device.Top ?? throw new InvalidOperationException("no activity");
			float from = left ? 900 : 100, to = left ? 100 : 900;
			activity.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, from, 800));
			activity.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, to, 800));
		}

		/// <summary>A push message arrives: the app's GCM listener service gets it, as Play Services hands it on.</summary>
		static void Push(string message)
		{
			var type = Device.AppAssembly.GetTypes().First(t => t.IsSubclassOf(typeof(Android.Gms.Gcm.GcmListenerService)));
			var service = (Android.Gms.Gcm.GcmListenerService)Activator.CreateInstance(type);
			service.OnCreate();
			var data = new Android.OS.Bundle();
			data.PutString("message", message);
			service.OnMessageReceived("/topics/global", data);
		}

		static void Back()
		{
			var dialog = Device.TopDialogs.LastOrDefault();
			if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
			Device.Top?.OnBackPressed();
		}

		/// <summary>What the screen shows: the activity, its shown views with ids, lists and pagers, an open dialog.</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			var top = Device.Top;
			sb.AppendLine("activity " + (top?.GetType().Name ?? "(none)"));
			var handles = Handles();
			if (top?.ContentView != null) Describe(top.ContentView, sb, "  ", handles);
			foreach (var d in Device.TopDialogs)
			{
				sb.AppendLine("dialog: " + d.Describe() + string.Concat(d.Buttons.Select((b, i) => $" [{i}: {b.Text}]")));
				if (d.ContentView != null) Describe(d.ContentView, sb, "  ", handles);
			}
			return sb.ToString().TrimEnd();
		}

		static void Describe(View v, StringBuilder sb, string indent, List<View> handles)
		{
			if (v.Visibility != ViewStates.Visible) return;
			var name = Name(v) ?? (handles.IndexOf(v) is var k && k >= 0 ? "#" + k : null);
			var line = Line(v);
			if (name != null) sb.AppendLine($"{indent}{name} {v.GetType().Name}{line}");
			else if (line.Length > 0) sb.AppendLine($"{indent}- {v.GetType().Name}{line}");
			if (v is AdapterView list)
			{
				for (int i = 0; i < list.ChildCount; i++) sb.AppendLine($"{indent}  [{i}] {Texts(list.GetChildAt(i))}");
				return;
			}
			if (v is ViewPager pager && pager.Adapter != null)
				sb.AppendLine($"{indent}  page {pager.CurrentItem} of {pager.Adapter.Count}");
			if (v is ViewGroup g)
				foreach (var c in g.Children.ToList()) Describe(c, sb, name != null ? indent + "  " : indent, handles);
		}

		static string Line(View v)
		{
			var s = new StringBuilder();
			if (v is TextView t)
			{
				if (t.Text.Length > 0) s.Append(" \"" + t.Text.Replace("\n", " ") + "\"");
				else if (!string.IsNullOrEmpty(t.Hint)) s.Append(" hint \"" + t.Hint + "\"");
			}
			if (v is CompoundButton c && c.Checked) s.Append(" checked");
			if (v is ImageView i && i.Source != null) s.Append(" src " + i.Source);
			if (v is ProgressBar p) s.Append(" " + p.Progress + "%");
			if (!v.Enabled) s.Append(" disabled");
			return s.ToString();
		}

		static string Texts(View row)
		{
			if (row == null) return "";
			var texts = Shown(row).Select(v => v is TextView t && t.Text.Length > 0 ? "\"" + t.Text.Replace("\n", " ") + "\"" : v is ImageView i && i.Source != null ? "src " + i.Source : null).Where(s => s != null);
			return string.Join(" ", texts);
		}
	}
}
