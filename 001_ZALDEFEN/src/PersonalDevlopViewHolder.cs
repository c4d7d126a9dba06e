/*
 * View holder for the images, texts and progress bar of one personal development list row. It
 * derives from Java.Lang.Object, which lets an instance be stored in a view's Tag.
 */
using System;
using Java.Lang;
using ZALDEFEN.Core;
using Android.App;
using Android.Widget;
using Android.Content;
using ZALDEFEN.Models;
using Android.OS;
using Android.Graphics;
using Android.Views;

namespace ZALDEFEN
{
	class PersonalDevlopViewHolder : Java.Lang.Object
	{
		public ImageView ImgPdf { get; set; }
		public ImageView Imgresult{ get; set; }
		public ImageView ImgNotes{ get; set; }
		public ImageView ImgListThumb{ get; set; }
		public TextView txtTitle{ get; set; }
		public TextView txtSubTitle{ get; set; }
		public TextView txtDetail{ get; set; }
		public TextView txtDataPercentage{ get; set; }
		public ProgressBar prgDataLoad { get; set; }
	}
}
