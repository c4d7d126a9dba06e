/*
 * Supplies list rows for a list of CourseVideo items, each row showing only the video's thumbnail.
 * Item access and count read directly from the list passed to the constructor, and each row's ID
 * is its position.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using UniversalImageLoader.Core;
using Android.Graphics.Drawables;
using Android.Graphics;
using UrlImageViewHelper;
using Android.App;
using UniversalImageLoader.Core.Listener;

namespace ZALDEFEN
{
	public class VideoAdapter: BaseAdapter<CourseVideo>
	{
		#region ini 
		List<CourseVideo> _lstCourseVideo;
		Activity context;
		#endregion
		#region Constructor
		public VideoAdapter (List<CourseVideo> lstCourseVideo,Activity context)
			: base()
		{
			_lstCourseVideo = lstCourseVideo;
			this.context = context;
		}
		#endregion
		#region Events
		public override CourseVideo this[int position]
		{
			get
			{
				return _lstCourseVideo[position];
			}
		}
		public override int Count
		{
			get
			{
				return _lstCourseVideo.Count;
			}
		}
		public override long GetItemId(int position)
		{
			return position;
		}
		#endregion

	   #region GetView
		public override View GetView(int position, View convertView, ViewGroup parent)
		{			
			View view = convertView;
			try
			{
				var item = _lstCourseVideo[position];
				VideoViewHolder holder = null;
				// A row is inflated only when the recycled view has no VideoViewHolder in its Tag.
				if (view != null)
					holder = view.Tag as VideoViewHolder;

				if (holder == null)
				{
					holder = new VideoViewHolder();
					view = context.LayoutInflater.Inflate(Resource.Layout.ReviewVideoItemContent, parent, false);
					holder.ImgVideo = view.FindViewById<ImageView>(Resource.Id.ImgReviewVideo);
				}
                // A video with a thumbnail path loads it from that URL, with the default course
                // image as placeholder; a video without one gets the default image directly.
                if (!string.IsNullOrEmpty(item.Thumbpath))
                {
                    holder.ImgVideo.SetUrlDrawable(item.Thumbpath, Resource.Drawable.Course_default);
                    holder.ImgVideo.DrawingCacheEnabled = true;
                } else
                {
                    holder.ImgVideo.SetImageResource(Resource.Drawable.Course_default);
                }
			}
			catch(Exception ex)
			{
				// Errors are only logged, and whatever view is held at that point is returned.
				Console.Error.WriteLine (ex.Message);
			}
			return view;
		}

        private class VideoViewHolder : Java.Lang.Object
        {
            public ImageView ImgVideo { get; set; }
        }
        #endregion
    }
}
