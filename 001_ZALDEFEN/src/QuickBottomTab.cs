/*
 * Drives the bottom toolbar shared by content screens: notes, glossary, flash cards, home and a
 * sound toggle. A host activity calls SetUp with its audio file, and calls SetUpRemove when
 * leaving, so the click handlers belong to the activity whose views are on screen. The sound
 * toggle flips the global Util.action_playSound flag and mirrors it in the icon and the cached
 * "Sound" value. Switching sound on replays the last file given to SetUp or SetSoundFileName,
 * together with its completion callback.
 */
using System;
using Android.Runtime;
using Android.Net;
using Android.Widget;
using Android.OS;
using Android.App;
using Android.Content;
using System.Diagnostics;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using System.Net.Http;
using Newtonsoft.Json;
using ZALDEFEN.Models;
using Java.IO;
using Environment = Android.OS.Environment;
using ZALDEFEN.Core;

namespace ZALDEFEN
{
public class QuickBottomTab
{
    ImageView imgnotes;
    ImageView imgHome;
    ImageView imgGlossary;
    ImageView ImgSound;
    ImageView ImgFlashcard;

    Activity activity;

    string ScreenName;

    /// <summary>
    /// Audio file that is replayed when sound is switched back on. SetSoundFileName replaces it.
    /// </summary>
    public string _audiopath;

    Action _completionAction;

    public QuickBottomTab()
    {
    }

    /// <summary>
    /// Each handler is removed before it is added, so calling SetUp again on the same views leaves
    /// one subscription per icon. The activity must already have its content view, because the
    /// icons are looked up by id and used straight away.
    /// </summary>
    public void SetUp(Activity activity, string audiopath, string ScreenName = "", Action CompletionAction = null)
    {
        this.activity = activity;
        this.ScreenName = ScreenName;
        _audiopath = audiopath;
        _completionAction = CompletionAction;

        imgnotes = activity.FindViewById<ImageView>(Resource.Id.imageNotes);
        imgHome = activity.FindViewById<ImageView>(Resource.Id.imageHome);
        imgGlossary = activity.FindViewById<ImageView>(Resource.Id.imageGlossary);
        ImgSound = activity.FindViewById<ImageView>(Resource.Id.imageSound);
        ImgFlashcard = activity.FindViewById<ImageView>(Resource.Id.imageFlashcard);

        if (!CommanAndroidClass.checkLanguage(activity))
        {

            imgnotes.RotationY = 180;
            imgHome.RotationY = 180;
            imgGlossary.RotationY = 180;

        }
        else
        {
            imgnotes.RotationY = 0;
            imgHome.RotationY = 0;
            imgGlossary.RotationY = 180;
        }

        imgnotes.Click -= imgnotes_Click;
        imgnotes.Click += imgnotes_Click;

        imgGlossary.Click -= imgGlossary_click;
        imgGlossary.Click += imgGlossary_click;

        ImgFlashcard.Click -= ImgFlashcard_click;
        ImgFlashcard.Click += ImgFlashcard_click;

        imgHome.Click -= imgHome_click;
        imgHome.Click += imgHome_click;

        ImgSound.Click -= ImgSound_click;
        ImgSound.Click += ImgSound_click;
        // The icon follows the current global sound flag, which other screens may have changed.
        if (Util.action_playSound)
        {
            ImgSound.SetImageResource(Resource.Drawable.AppSoundEnable);
        }
        else
        {
            ImgSound.SetImageResource(Resource.Drawable.AppSoundDisable);
        }
    }

    /// <summary>
    /// Refreshes the icon after the flag has changed elsewhere. If this is called before SetUp,
    /// ImgSound is null and the exception is only logged.
    /// </summary>
    public void SoundChange()
    {
        try
        {
            if (Util.action_playSound)
            {
                ImgSound.SetImageResource(Resource.Drawable.AppSoundEnable);

            }
            else
            {
                ImgSound.SetImageResource(Resource.Drawable.AppSoundDisable);
            }
        }
        catch (Exception error)
        {
            System.Console.Error.WriteLine("QuickBottomTab ImgSound Error:" + error.Message);
        }
    }

    /// <summary>
    /// Detaches all five handlers from the views found in the given activity, then stops any sound
    /// that is playing.
    /// </summary>
    public void SetUpRemove(Activity activity)
    {
        this.activity = activity;

        imgnotes = activity.FindViewById<ImageView>(Resource.Id.imageNotes);
        imgHome = activity.FindViewById<ImageView>(Resource.Id.imageHome);
        imgGlossary = activity.FindViewById<ImageView>(Resource.Id.imageGlossary);
        ImgSound = activity.FindViewById<ImageView>(Resource.Id.imageSound);
        ImgFlashcard = activity.FindViewById<ImageView>(Resource.Id.imageFlashcard);

        imgnotes.Click -= imgnotes_Click;

        imgGlossary.Click -= imgGlossary_click;

        ImgFlashcard.Click -= ImgFlashcard_click;

        imgHome.Click -= imgHome_click;

        ImgSound.Click -= ImgSound_click;

        Utility.StopSound();
    }

    void imgnotes_Click(object sender, EventArgs e)
    {
        activity.StartActivity(typeof(NotesDetailActivity));
        CommanAndroidClass.OnPageBack(activity);
    }
    /// <summary>
    /// The glossary and flash-card screens open only when the current course has entries; otherwise
    /// a long toast reports that none were found.
    /// </summary>
    void imgGlossary_click(object sender, EventArgs e)
    {

        var glossaryList = SQLClient.getInstance().GetAllGlossaryList(Convert.ToInt32(Util.selectedCourseID));
        if (glossaryList.Count > 0)
        {
            activity.StartActivity(typeof(GlossaryActivity));
            CommanAndroidClass.OnPageBack(activity);
        }
        else
        {
            Toast.MakeText(activity, activity.Resources.GetString(Resource.String.GlossaryNotFound), ToastLength.Long).Show();
        }
    }
    void ImgFlashcard_click(object sender, EventArgs e)
    {
        var flashCardDetail = SQLClient.getInstance().GetFlashCardDetail(Convert.ToInt32(Util.selectedCourseID));

        if (flashCardDetail != null && flashCardDetail.Contents.Count > 0)
        {
            var intent = new Intent(activity, typeof(FlashCardActivity));
            intent.PutExtra("flash", "FlashCardActivity");
            activity.StartActivity(intent);
            CommanAndroidClass.OnPageBack(activity);
        }
        else
        {
            Toast.MakeText(activity, activity.Resources.GetString(Resource.String.FlashCardNotFound), ToastLength.Long).Show();
        }
    }
    /// <summary>
    /// Acts only when SetUp received no ScreenName. ClearTop returns to an existing
    /// CourseDetailsActivity in the task and finishes the activities above it.
    /// </summary>
    void imgHome_click(object sender, EventArgs e)
    {
        if (string.IsNullOrEmpty(ScreenName))
        {
            Intent intent = new Intent(activity, typeof(CourseDetailsActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.AddFlags(ActivityFlags.NewTask);
            activity.StartActivity(intent);
            activity.OverridePendingTransition(Resource.Animation.enter, Resource.Animation.exit);
        }
    }

    /// <summary>
    /// Remembers the file and callback for the sound toggle, then starts playing them at once
    /// through Utility.PlaySound.
    /// </summary>
    public void SetSoundFileName(string filename, Action completionAction = null)
    {
        _audiopath = filename;
        _completionAction = completionAction;
        Utility.PlaySound(_audiopath, _completionAction);
    }

    /// <summary>
    /// Turning sound off stops playback and caches "Stop". Turning it on restarts the remembered
    /// file with its callback and caches "Play".
    /// </summary>
    void ImgSound_click(object sender, EventArgs e)
    {
        if (Util.action_playSound)
        {
            ImgSound.SetImageResource(Resource.Drawable.AppSoundDisable);
            Util.action_playSound = false;
            Utility.StopSound();
            Util.PutCachedItemValue("Sound", "Stop");
        }
        else
        {
            ImgSound.SetImageResource(Resource.Drawable.AppSoundEnable);
            Util.action_playSound = true;
            Utility.PlaySound(_audiopath, _completionAction);
            Util.PutCachedItemValue("Sound", "Play");
        }
    }
}
}
