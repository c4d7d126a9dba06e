/*
 * Registers this device for Google Cloud Messaging push notifications. MyInstanceIDListenerService
 * starts RegistrationIntentService when the token is refreshed. That service then fetches a token,
 * reports it with the logged-in user's ID and PlatformType.Android to the app server through
 * APIClient, and subscribes it to the global topic. MyGcmListenerService turns each incoming
 * message's "message" field into a system notification that opens HomeActivity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Gms.Gcm;
using Android.Gms.Gcm.Iid;
using ZALDEFEN.Core;
using ZALDEFEN.Models;

namespace ZALDEFEN.Notification
{
    [Service(Exported = false)]
    class RegistrationIntentService : IntentService
    {
        static object locker = new object();

        public RegistrationIntentService() : base("RegistrationIntentService") { }
        protected override void OnHandleIntent(Intent intent)
        {
            try
            {
                // The static lock serializes token fetch and registration across all instances of
                // the service.
                lock (locker)
                {
                    var instanceID = InstanceID.GetInstance(this);
                    var token = instanceID.GetToken("YOUR_SENDER_ID", GoogleCloudMessaging.InstanceIdScope, null);

                    SendRegistrationToAppServer(token);
                    Subscribe(token);
                }
            }
            catch (Exception)
            {
                // Any failure, including int.Parse on an unset loginUserID, is only logged;
                // nothing is retried here.
                Log.Debug("RegistrationIntentService", "Failed to get a registration token");
            }
        }
        void SendRegistrationToAppServer(string token)
        {
            // Throws when no user ID is stored; OnHandleIntent catches it, and Subscribe is then
            // skipped.
            APIClient.getInstance().SaveSubscrption(int.Parse(Util.loginUserID), PlatformType.Android, token);
        }
        void Subscribe(string token)
        {
            var pubSub = GcmPubSub.GetInstance(this);
            pubSub.Subscribe(token, "/topics/global", null);
        }
    }
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.gms.iid.InstanceID" })]
    class MyInstanceIDListenerService : InstanceIDListenerService
    {
        public override void OnTokenRefresh()
        {
            var intent = new Intent(this, typeof(RegistrationIntentService));
            StartService(intent);
        }
    }
    [Service(Exported = false), IntentFilter(new[] { "com.google.android.c2dm.intent.RECEIVE" })]
    public class MyGcmListenerService : GcmListenerService
    {
        public override void OnMessageReceived(string from, Android.OS.Bundle data)
        {
            var message = data.GetString("message");
            SendNotification(message);
        }
        void SendNotification(string message)
        {
            var intent = new Intent(this, typeof(HomeActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            // ClearTop reuses an existing HomeActivity on top of the stack, and OneShot lets this
            // pending intent fire only once.
            var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.OneShot);

            var notificationBuilder = new Android.App.Notification.Builder(this)
                .SetSmallIcon(Resource.Drawable.small_notification)
                .SetContentTitle("Learning Portal")
                .SetContentText(message)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent);

            var notificationManager = (NotificationManager)GetSystemService(NotificationService);
            // The fixed id 0 makes each new message replace the notification already shown.
            notificationManager.Notify(0, notificationBuilder.Build());
        }
    }
}
