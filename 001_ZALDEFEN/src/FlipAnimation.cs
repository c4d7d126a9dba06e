using Android.Graphics;
using Android.Views;
using Android.Views.Animations;

namespace ZALDEFEN
{
	/// <summary>
	/// Turns a card over about its vertical axis: the first half rotates fromView away, and at the
	/// halfway point fromView is hidden and toView shown for the second half. reverse() swaps the faces.
	/// </summary>
	public class FlipAnimation : Animation
	{
		View fromView;
		View toView;
		float centerX;
		float centerY;
		bool forward = true;
		Camera camera;

		public FlipAnimation(View fromView, View toView)
		{
			this.fromView = fromView;
			this.toView = toView;
			Duration = 700;
			FillAfter = false;
		}

		public void reverse()
		{
			forward = false;
			var swap = toView;
			toView = fromView;
			fromView = swap;
		}

		public override void Initialize(int width, int height, int parentWidth, int parentHeight)
		{
			base.Initialize(width, height, parentWidth, parentHeight);
			centerX = width / 2f;
			centerY = height / 2f;
			camera = new Camera();
		}

		protected override void ApplyTransformation(float interpolatedTime, Transformation t)
		{
			float degrees = (float)(180.0 * interpolatedTime);
			if (interpolatedTime >= 0.5f)
			{
				degrees -= 180f;
				fromView.Visibility = ViewStates.Gone;
				toView.Visibility = ViewStates.Visible;
			}
			if (forward)
				degrees = -degrees;

			camera.Save();
			camera.RotateY(degrees);
			camera.GetMatrix(t.Matrix);
			camera.Restore();
			t.Matrix.PreTranslate(-centerX, -centerY);
			t.Matrix.PostTranslate(centerX, centerY);
		}
	}
}
