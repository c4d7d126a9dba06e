// Stand-in of Google Play Services' GCM binding (Xamarin.GooglePlayServices.Gcm): a token and
// topic subscriptions kept on the device; messages are handed to the app's listener service.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Gms.Gcm
{
	public class GoogleCloudMessaging : Java.Lang.Object
	{
		public const string InstanceIdScope = "GCM";
	}

	public class GcmPubSub : Java.Lang.Object
	{
		public static readonly List<string> Topics = new List<string>();
		public static GcmPubSub GetInstance(Context context) => new GcmPubSub();
		public void Subscribe(string registrationToken, string topic, Bundle extras) { lock (Topics) Topics.Add(topic); }
	}

	public abstract class GcmListenerService : Service
	{
		public virtual void OnMessageReceived(string from, Bundle data) { }
	}
}

namespace Android.Gms.Gcm.Iid
{
	public class InstanceID : Java.Lang.Object
	{
		static string token = Guid.NewGuid().ToString("N");
		public static InstanceID GetInstance(Context context) => new InstanceID();
		public string GetToken(string authorizedEntity, string scope, Bundle options) => token;

		/// <summary>Play Services replaces the token: the app's InstanceIDListenerService is told, as its
		/// intent filter (com.google.android.gms.iid.InstanceID) asks.</summary>
		public static void Refresh()
		{
			token = Guid.NewGuid().ToString("N");
			var type = System.Linq.Enumerable.First(Android.Host.Device.AppAssembly.GetTypes(), t => t.IsSubclassOf(typeof(InstanceIDListenerService)));
			var service = (InstanceIDListenerService)Activator.CreateInstance(type, true);
			service.OnCreate();
			service.OnTokenRefresh();
		}
	}

	public abstract class InstanceIDListenerService : Service
	{
		public virtual void OnTokenRefresh() { }
	}
}

namespace Android.Gms.Common
{
	public static class ConnectionResult
	{
		public const int Success = 0;
	}

	/// <summary>Play Services is on the device: every check answers Success.</summary>
	public class GoogleApiAvailability : Java.Lang.Object
	{
		public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
		public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
	}
}
