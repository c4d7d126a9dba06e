using System;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace ZALDEFEN
{
	/// <summary>
	/// A picture cut to a circle, made with Utility's rounded-corner mask at half the shorter side.
	/// </summary>
	public class CircleDrawable : BitmapDrawable
	{
		public CircleDrawable(Bitmap bitmap)
			: base(Utility.RoundedCornerBitmap(bitmap, Math.Min(bitmap.Width, bitmap.Height) / 2))
		{
		}
	}
}
