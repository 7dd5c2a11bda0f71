/*
 * Drives the app end to end through Program.Run: it feeds a script of answers and screen commands
 * on standard input, then checks the printed output, the files under the temporary storage and the
 * MediaStore rows. The constructor points EXTERNAL_STORAGE and ANDROID_DATA at folders under a
 * fresh random root before any run. The media database is therefore created, and the storage
 * scanned, on the first query, and Dispose deletes that root. Console output goes to a
 * StringWriter, so toasts, dialogs and printed screens can be searched after a run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Provider;
using Android.Widget;
using CopyMovePhotos.Example;
using Xunit;

namespace CopyMovePhotos.Tests
{
    // Each test runs the app as the example host does, on a device of its own in a temporary folder. They run
    // one at a time (one class), as the console and the app's static state are shared.
    public class JobTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly StringWriter output = new StringWriter();

        public JobTests()
        {
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Path.Combine(root, "sdcard"));
            Environment.SetEnvironmentVariable("ANDROID_DATA", Path.Combine(root, "data"));
            Directory.CreateDirectory(root);
            Console.SetOut(output);
        }

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// The file's content is its own relative path, so a test can tell which file is which
        /// after a move. The write time becomes the item's datetaken in the media database: a.jpg
        /// set 60 minutes back counts as older than b.jpg set at 0.
        /// </summary>
        string Item(string path, int minutesAgo = 0)
        {
            string file = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, path);
            File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddMinutes(-minutesAgo));
            return file;
        }

        Activity Run(string input, params string[] args)
        {
            // Each Host.Answer and each screen command reads the next line. If a dialog asks after
            // the script has ended, Host.Answer calls Environment.Exit, so every script must
            // answer each dialog it reaches.
            Console.SetIn(new StringReader(input));
            return Program.Run(args);
        }

        static string[] Albums(Activity main)
        {
            var albums = main.FindViewById<LinearLayout>(Resource.Id.pnlAlbums);
            // Each child of pnlAlbums is cast to Tile, so a child of any other type throws.
            return Enumerable.Range(0, albums.ChildCount).Select(i => ((Tile)albums.GetChildAt(i)).Name).ToArray();
        }

        [Fact]
        public void LaunchShowsHowToUse()
        {
            Activity start = Run("", "launch");
            Assert.StartsWith("How to use?", start.FindViewById<TextView>(Resource.Id.lblHelp).Text);
        }

        [Fact]
        public void ShareListsAlbumsNewestFirst()
        {
            // allow answers the permission prompt. b.jpg was written now and a.jpg an hour back,
            // so Holiday comes before Camera.
            Activity main = Run("allow\n", "share", Item("sdcard/DCIM/Camera/a.jpg", 60), Item("sdcard/Pictures/Holiday/b.jpg"));
            Assert.Equal(new[] { "Holiday", "Camera" }, Albums(main));
        }

        [Fact]
        public void MoveIntoAlbumByTile()
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg"), video = Item("sdcard/DCIM/Camera/v.mp4"), there = Item("sdcard/Pictures/Holiday/c.jpg");
            // tap Holiday finds the view whose id name or text is Holiday and clicks the nearest
            // view on its path to the root that has a handler; yes confirms the move.
            Activity main = Run("allow\ntap Holiday\nyes\n", "share", photo, video);

            Assert.Contains("Toast: 2 Items Moved", output.ToString());
            Assert.True(main.IsFinishing);
            Assert.False(File.Exists(photo) || File.Exists(video));
            string holiday = Path.GetDirectoryName(there);
            var expected = new[] { Path.Combine(holiday, "a.jpg"), there, Path.Combine(holiday, "v.mp4") };
            Assert.Equal(expected, Directory.GetFiles(holiday).OrderBy(f => f));
            var stored = new List<string>();
            foreach (var uri in new[] { MediaStore.Images.Media.ExternalContentUri, MediaStore.Video.Media.ExternalContentUri })
            {
                var cursor = main.ContentResolver.Query(uri, new[] { "_data" }, null, null, null);
                while (cursor.MoveToNext()) stored.Add(cursor.GetString(0));
            }
            Assert.Equal(expected, stored.OrderBy(f => f));
        }

        [Fact]
        public void MoveKeepsSameNamedFileInAlbum()
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg"), there = Item("sdcard/Pictures/Holiday/a.jpg");
            // ok dismisses the error dialog; both files keep their own content.
            Activity main = Run("allow\ntap Holiday\nyes\nok\n", "share", photo);
            Assert.Contains("Dialog: Error\n", output.ToString());
            Assert.False(main.IsFinishing);
            Assert.Equal("sdcard/DCIM/Camera/a.jpg", File.ReadAllText(photo));
            Assert.Equal("sdcard/Pictures/Holiday/a.jpg", File.ReadAllText(there));
        }

        [Fact]
        public void CopyIntoNewAlbum()
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg");
            // Split keeps the rest of the line as the third word, so the typed text is " Trip "
            // with its spaces, and the test expects the folder Trip.
            Run("allow\ncheck Copy\ntype txtNew  Trip \ntap btnNew\nyes\n", "share", photo);
            Assert.True(File.Exists(photo));
            Assert.True(File.Exists(Path.Combine(root, "sdcard/Pictures/Trip/a.jpg")));
        }

        [Fact]
        public void HideInHiddenFolder()
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg");
            Run("allow\ntap pnlHidden\nyes\n", "share", photo);
            string hidden = Path.Combine(root, "sdcard/Pictures/hidden");
            Assert.True(File.Exists(Path.Combine(hidden, "a.jpg")));
            Assert.Equal("", File.ReadAllText(Path.Combine(hidden, ".nomedia")));
        }

        [Fact]
        public void PermissionDeniedClosesOrAsksAgain()
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg");
            // deny writes nothing to the grants file, so the second run, on the same device
            // folders, is asked again; answers match in any case.
            Activity closed = Run("deny\nno\n", "share", photo);
            Assert.True(closed.IsFinishing);
            Assert.Empty(Albums(closed));

            Activity asked = Run("deny\nyes\nallow\n", "share", photo);
            Assert.Equal(new[] { "Camera" }, Albums(asked));
        }

        [Fact]
        public void NoDataCloses()
        {
            // With no file, the intent is a plain ActionSend with no extras.
            Activity main = Run("", "share");
            Assert.Contains("Toast: No Data Available.", output.ToString());
            Assert.True(main.IsFinishing);
        }

        [Fact]
        public void EmptyNameIsRefused()
        {
            Run("allow\ntype txtNew  \ntap btnNew\n", "share", Item("sdcard/DCIM/Camera/a.jpg"));
            Assert.Contains("Toast: Provide Name", output.ToString());
            Assert.False(Directory.Exists(Path.Combine(root, "sdcard/Pictures")));
        }

        /// <summary>
        /// Each of these paths lies outside sdcard, so the media scan never lists it.
        /// Program.Stream then passes the path on as given, and that is the path the error message
        /// shows.
        /// </summary>
        [Theory]
        [InlineData("notes.txt")]
        [InlineData("notes")]
        [InlineData("data/data/CopyMovePhotos.CopyMovePhotos/x.jpg")]
        public void NoPhotoOrVideoMovesNothing(string path)
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg"), other = Item(path), there = Item("sdcard/Pictures/Holiday/c.jpg");
            Activity main = Run("allow\ntap Holiday\nyes\nok\n", "share", photo, other);
            Assert.Contains("Dialog: Error\nNot a photo or video: " + other + "\n", output.ToString());
            Assert.False(main.IsFinishing);
            Assert.True(File.Exists(photo) && File.Exists(other));
            Assert.Equal(new[] { there }, Directory.GetFiles(Path.GetDirectoryName(there)));
        }

        [Fact]
        public void NoAtConfirmMovesNothing()
        {
            string photo = Item("sdcard/DCIM/Camera/a.jpg"), there = Item("sdcard/Pictures/Holiday/c.jpg");
            Activity main = Run("allow\ntap Holiday\nno\n", "share", photo);
            Assert.False(main.IsFinishing);
            Assert.True(File.Exists(photo));
            Assert.Equal(new[] { there }, Directory.GetFiles(Path.GetDirectoryName(there)));
        }
    }
}
