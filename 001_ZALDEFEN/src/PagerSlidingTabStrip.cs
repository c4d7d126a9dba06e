using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.OS;

using R = Android.Resource;

namespace ZALDEFEN
{
}
