/*
 * Opens a non-cancelable gallery dialog over the activity_main layout as soon as the activity is
 * created. The dialog's ViewPager gets a pagerAdapter built from the dialog and a list of bitmaps,
 * and the dialog window is sized to its content.
 */
using Android.App;
using Android.OS;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;

using AlertDialog = Android.App.AlertDialog;
using StringBuilder = System.Text.StringBuilder;
using View = Android.Views.View;
using TextView = Android.Widget.TextView;
using ListView = Android.Widget.ListView;
using ViewGroup = Android.Views.ViewGroup;
using Bitmap = Android.Graphics.Bitmap;
using BitmapFactory = Android.Graphics.BitmapFactory;
using Calligraphy;
using Android.Content;
using Android.Support.V7.App;
using AppCompatActivity = Android.Support.V7.App.AppCompatActivity;
using Android.Support.V4.View;

namespace flash
{
    /// <summary>
    /// Handling orientation, keyboard and screen-size changes itself keeps Android from recreating
    /// the activity, so OnCreate does not run again and the dialog is not rebuilt.
    /// </summary>
    [Activity(Label = "عکس", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation |
    Android.Content.PM.ConfigChanges.KeyboardHidden |
    Android.Content.PM.ConfigChanges.ScreenSize)]


    public class Activity1 : AppCompatActivity
    {
        protected override void AttachBaseContext(Context @base)
        {
            base.AttachBaseContext(new CalligraphyContextWrapper(@base));
        }
        protected override void OnCreate(Bundle savedInstanceState)
        {

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            Dialog galleryDialog = new Dialog(this);
            galleryDialog.SetCancelable(false);
            galleryDialog.SetContentView(Resource.Layout.gallery);

            ViewPager viewPagerGallery = galleryDialog.FindViewById<ViewPager>(Resource.Id.viewPager);

            List<Bitmap> bms = new List<Bitmap>();


            viewPagerGallery.Adapter = new pagerAdapter(galleryDialog, bms);


            // Both sizes are set to wrap content before Show, so the window opens at the size of
            // its content.
            galleryDialog.Window.Attributes.Height = WindowManagerLayoutParams.WrapContent;
            galleryDialog.Window.Attributes.Width = WindowManagerLayoutParams.WrapContent;

            galleryDialog.Show();


        }
    }
}
