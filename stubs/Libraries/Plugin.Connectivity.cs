// Stand-in of the Plugin.Connectivity component: CrossConnectivity.Current.ConnectivityTypeChanged and its event arguments.
using System;
using Android.Host;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
	public delegate void ConnectivityTypeChangedEventHandler(object sender, ConnectivityTypeChangedEventArgs e);

	public class ConnectivityTypeChangedEventArgs : EventArgs
	{
		public bool IsConnected { get; set; }
	}

	public interface IConnectivity
	{
		event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
	}
}

namespace Plugin.Connectivity
{
	public static class CrossConnectivity
	{
		static readonly Connectivity current = new Connectivity();

		public static IConnectivity Current => current;

		/// <summary>The device's network goes up or down: the listeners hear it on the main thread.</summary>
		public static void Change(bool isConnected)
		{
			void Raise() => current.Raise(isConnected);
			if (Device.IsMainThread) Raise(); else Device.Post(Raise);
		}

		sealed class Connectivity : IConnectivity
		{
			public event ConnectivityTypeChangedEventHandler ConnectivityTypeChanged;
			public void Raise(bool isConnected) => ConnectivityTypeChanged?.Invoke(this, new ConnectivityTypeChangedEventArgs { IsConnected = isConnected });
		}
	}
}
