/*
 * Launcher screen that only shows usage help; the real work starts when the user shares photos or
 * videos from a gallery app and picks this app, which opens MainActivity through its share
 * filters.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Provider;
using Android.Graphics;
using Android.Database;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Support.V4.Provider;

namespace CopyMovePhotos
{
    /// <summary>
    /// Marked as the main launcher, unlike MainActivity, which is reached only by sharing.
    /// </summary>
    [Activity(Label = "Copy Move Photos", MainLauncher = true, Icon = "@drawable/logo", Theme = "@android:style/Theme.Holo.Light.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden,WindowSoftInputMode=SoftInput.AdjustPan)]
    public class frmStart : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView (Resource.Layout.frmStart);

            TextView lblHelp = FindViewById<TextView>(Resource.Id.lblHelp);
            // Steps shown to the user, one per line, after a heading and a blank line.
            lblHelp.Text="How to use?\n\n"+
                         "1. Open Photo Gallary.\n"+
                         "2. Select single or multiple Photos .\n"+
                        "3. and click Send or Share button & select Copy Move Photos from the list.\n"+
                        "4. Select Destination album where you want to move photos\n"+
                        "5. To hide photos, select hidden album in list.\n";
        }

    }
}
