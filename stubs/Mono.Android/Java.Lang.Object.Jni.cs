// Stand-in of Java.Lang.Object's JNI side (Mono.Android): its handle into the Java VM stand-in, and handle-to-peer lookup.
using System;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
	public partial class Object
	{
		public Object(IntPtr handle, JniHandleOwnership transfer) { SetHandle(handle, transfer); }

		public IntPtr Handle { get; private set; }

		/// <summary>Binds this peer to a Java object; the peer keeps the handle it is given.</summary>
		protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value;
			if (value != IntPtr.Zero) JavaVM.SetPeer(value, this);
		}

		/// <summary>A managed object handed to Java gets a Java object of its class on first use.</summary>
		internal void EnsureJavaPeer()
		{
			if (Handle == IntPtr.Zero) SetHandle(JNIEnv.StartCreateInstance(GetType(), "()V"), JniHandleOwnership.TransferLocalRef);
		}

		protected virtual IntPtr ThresholdClass => IntPtr.Zero;
		protected virtual Type ThresholdType => GetType();

		protected virtual void Dispose(bool disposing)
		{
			if (Handle == IntPtr.Zero) return;
			JavaVM.Release(Handle, this);
			Handle = IntPtr.Zero;
		}

		/// <summary>
		/// The .NET peer of a handle's Java object: the one already bound to it, or a new one made
		/// through T's (IntPtr, JniHandleOwnership) constructor, for an interface through the
		/// invoker its [Register] names.
		/// </summary>
		public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
		{
			if (handle == IntPtr.Zero) return null;
			var target = JavaVM.Target(handle);
			if (JavaVM.PeerOf(target) is IJavaObject peer)
			{
				if (transfer != JniHandleOwnership.DoNotTransfer && peer.Handle != handle) JNIEnv.DeleteLocalRef(handle);
				return peer as T ?? throw JavaVM.Mismatch(target, typeof(T).FullName);
			}
			var type = typeof(T);
			if (type.IsInterface)
			{
				var connector = ((RegisterAttribute)Attribute.GetCustomAttribute(type, typeof(RegisterAttribute), false))?.Connector;
				type = string.IsNullOrEmpty(connector) ? null : type.Assembly.GetType(connector);
			}
			var ctor = type?.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
			if (ctor == null || type.IsAbstract) throw new NotSupportedException($"No managed peer can wrap a Java {JNIEnv.GetClassNameFromInstance(handle)} as {typeof(T).FullName}.");
			// A borrowed reference is copied, so the peer owns the handle it keeps.
			if (transfer == JniHandleOwnership.DoNotTransfer) handle = JNIEnv.NewGlobalRef(handle);
			return (T)ctor.Invoke(new object[] { handle, JniHandleOwnership.TransferLocalRef });
		}

		public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
			=> GetObject<T>(handle, transfer);
	}
}
