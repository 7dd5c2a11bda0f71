/*
 * Receives photos and videos shared from other apps, shows the device's image albums as tiles, and
 * copies or moves the shared items into a chosen album, a newly named folder under Pictures, or a
 * hidden folder. OnCreate collects the shared item strings into arrPics, then HasPermission gates
 * album loading behind storage permission. A tile click or a button picks the destination through
 * MovePhotos, which stores the name and path in fields before running actionMovePhotos through
 * GVTab. Background actions report back by setting GVTab.Success, ParallelMessage and
 * TaskCompleted, and callers read ParallelMessage afterwards to choose between success and error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using Android.Net;
using Android.Database;
using Java.Text;
using Android.Provider;
using Android.Media;
using System.IO;
using Android.Support.V4.Content;
using Android.Support.V4.App;
using Android.Support.V4.Provider;
using Android.Appwidget;
using Android.Text;


namespace CopyMovePhotos
{
    [Activity(Label = "Copy Move Photos", MainLauncher = false, Icon = "@drawable/logo", Theme = "@android:style/Theme.Holo.Light.NoActionBar", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, WindowSoftInputMode = SoftInput.AdjustPan)]

    [IntentFilter(new[] { Intent.ActionSend }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "image/*")]
    [IntentFilter(new[] { Intent.ActionSendMultiple }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "image/*")]

    [IntentFilter(new[] { Intent.ActionSend }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "video/*")]
    [IntentFilter(new[] { Intent.ActionSendMultiple }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "video/*")]

    public class MainActivity : Activity, ActivityCompat.IOnRequestPermissionsResultCallback
    {
        EditText txtNew;
        ImageView btnNew;

        LinearLayout pnlHidden;
        LinearLayout pnlAlbums;

        RadioButton chkMove;
        RadioButton chkCopy;

        // Holds the shared items as received strings at first; actionMovePhotos overwrites each
        // with its resolved file path.
        List<string> arrPics = new List<string>();
        // Media-store ids matched to arrPics by index; plain file paths get an empty id.
        List<string> arrIDs = new List<string>();

        // Destination chosen by the last MovePhotos call; pName only labels the confirmation
        // message, and pPath always ends with "/" because file names are appended to it directly.
        string pName = "", pPath = "";

        // Request code that lets OnRequestPermissionsResult pick out this app's storage request
        // from others.
        const int STORAGE_REQUEST = 546245;

        // Set only after a successful album load, so the album tiles are added once even though
        // several paths call LoadPhotos.
        bool PhotosLoaded;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            this.SetContentView(Resource.Layout.Main);

            SetControls();

            // A launch without extras has nothing to move, so the activity closes at once.
            if (Intent.Extras == null)
            {
                MyMessageBox.Show("No Data Available.");
                this.Finish();
                return;
            }

            if (Intent.Action == Intent.ActionSend)
            {
                // A single share carries one stream extra, stored by its string form, usually a
                // content: URI.
                arrPics.Add(Intent.Extras.Get(Intent.ExtraStream).ToString());
            }
            else if (Intent.Action == Intent.ActionSendMultiple)
            {
                // A multiple share carries a list of URIs; each is stored in order, and that order
                // is kept through the move.
                IList<IParcelable> photos = Intent.Extras.GetParcelableArrayList(Intent.ExtraStream);
                foreach (IParcelable S in photos)
                {
                    arrPics.Add(S.ToString());
                }
            }
            // The result is ignored here; if permission is missing, the album load happens later
            // in OnRequestPermissionsResult.
            HasPermission();
        }

        // Runs actionAlbums through GVTab with a wait message; on error it shows the message and
        // leaves PhotosLoaded false, so a later permission check tries again.
        void LoadPhotos()
        {
            this.RunOnUiThread(() =>
            {
                GVTab.RunParallel(this, actionAlbums, "Loading Album List, Wait...");
                if (GVTab.ParallelMessage != "")
                {
                    MyMessageBox.Show(GVTab.ParallelMessage);
                    return;
                }
                PhotosLoaded = true;
            });
        }
        // Returns true when storage writing is allowed and starts the album load if it has not
        // happened; otherwise it requests permission and returns false, so the caller must stop
        // and the user acts again after granting.
        bool HasPermission()
        {
            // Below API 23 permissions are granted at install, so no runtime check is needed.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) != Android.Content.PM.Permission.Granted)
                {
                    MyMessageBox.Show("Please grant storage permission.");
                    ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WriteExternalStorage }, STORAGE_REQUEST);
                    return false;
                }
                else
                {
                    if (!PhotosLoaded) LoadPhotos();
                    return true;
                }
            }
            else
            {
                if (!PhotosLoaded) LoadPhotos();
                return true;
            }
        }
        // Rechecks the permission itself instead of reading grantResults; on denial the user may
        // ask again, which repeats this callback, or close the activity.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
            if (requestCode == STORAGE_REQUEST)
            {
                if (ContextCompat.CheckSelfPermission(this, Android.Manifest.Permission.WriteExternalStorage) == Android.Content.PM.Permission.Granted)
                {
                    if (!PhotosLoaded) LoadPhotos();
                }
                else
                {
                    if (MyMessageBox.Show("Storage permission required for Photo.\n\nYes: Proceed\nNo: Close App", this, "Storage Permission Required.", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        ActivityCompat.RequestPermissions(this, new String[] { Android.Manifest.Permission.WriteExternalStorage }, STORAGE_REQUEST);
                    }
                    else
                    {
                        this.Finish();
                    }
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }
        // Background action for LoadPhotos; fills the album panel from the external and then the
        // internal image collection, so external albums come first.
        void actionAlbums()
        {
            try
            {
                AddAlbums(Android.Provider.MediaStore.Images.Media.ExternalContentUri);
                AddAlbums(Android.Provider.MediaStore.Images.Media.InternalContentUri);

                GVTab.Success = true;
            }
            catch (Exception ex)
            {
                GVTab.ParallelMessage = ex.Message;
                GVTab.Success = false;
            }
            GVTab.TaskCompleted = true;
        }
        // Binds the layout views and wires the two destination choices that do not come from an
        // album tile.
        void SetControls()
        {
            txtNew = FindViewById<EditText>(Resource.Id.txtNew);
            btnNew = FindViewById<ImageView>(Resource.Id.btnNew);
            pnlAlbums = FindViewById<LinearLayout>(Resource.Id.pnlAlbums);
            pnlHidden = FindViewById<LinearLayout>(Resource.Id.pnlHidden);
            chkMove = FindViewById<RadioButton>(Resource.Id.chkMoves);
            chkCopy = FindViewById<RadioButton>(Resource.Id.chkCopy);

            btnNew.Click += (a, e) =>
            {
                // The trimmed name is written back so the folder is created without surrounding
                // spaces; an empty name is refused.
                txtNew.Text = txtNew.Text.Trim();
                if (txtNew.Text == "")
                {
                    MyMessageBox.Show("Provide Name");
                    return;
                }

                try
                {
                    // Builds a folder under the public Pictures directory named after the typed
                    // text, e.g. "Trips" gives ".../Pictures/Trips/".
                    string path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures) + "/" + txtNew.Text + "/";
                    if (!Directory.Exists(path))
                    {
                        try
                        {
                            Directory.CreateDirectory(path);
                        }
                        catch (Exception ex)
                        {
                            MyMessageBox.Show("Error: " + ex.Message);
                            return;
                        }
                    }
                    MovePhotos(txtNew.Text, path);
                }
                catch (Exception ex)
                {
                    MyMessageBox.Show("Error: " + ex);
                }
            };
            // Uses a fixed "hidden" folder under Pictures as the destination.
            pnlHidden.Click += (a, e) =>
            {
                string path = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures) + "/hidden/";
                if (!Directory.Exists(path))
                {
                    try
                    {
                        Directory.CreateDirectory(path);
                        // A .nomedia file tells the media scanner to skip this folder, keeping its
                        // items out of gallery apps; it is only written when the folder is newly
                        // created.
                        File.WriteAllText(path + ".nomedia", "");
                    }
                    catch (Exception ex)
                    {
                        MyMessageBox.Show("Error: " + ex.Message);
                        return;
                    }
                }
                MovePhotos("Hidden Folder", path);

            };
        }

        // Queries one image collection for one row per album and adds a clickable Tile for each;
        // column 0 is the bucket id, 1 the album name and 3 the file path of a picture in it.
        void AddAlbums(Android.Net.Uri pUri)
        {
            String[] projection = new String[] { MediaStore.Images.Media.InterfaceConsts.BucketId, MediaStore.Images.Media.InterfaceConsts.BucketDisplayName, MediaStore.Images.Media.InterfaceConsts.DateTaken, MediaStore.MediaColumns.Data };
            // The provider wraps the selection in parentheses, so this text closes the WHERE
            // clause and appends a GROUP BY on the first two columns, collapsing the rows to one
            // per album.
            string selection = "1) GROUP BY 1,(2";
            // Orders albums by the date of their newest photo, most recent first.
            string sortOrder = "MAX(datetaken) DESC";
            Android.Database.ICursor cur = Application.Context.ContentResolver.Query(pUri, projection, selection, null, sortOrder);

            LinearLayout.LayoutParams tileParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

            // Margins are in pixels, 4 on each side.
            tileParams.SetMargins(4, 4, 4, 4);

            while (cur.MoveToNext())
            {
                Tile objTile = new Tile(this, cur.GetString(0), cur.GetString(1), cur.GetString(3));
                objTile.TileClicked += new Tile.delClicked(objTile_TileClicked);
                pnlAlbums.AddView(objTile, tileParams);
            }
            cur.Close();
        }

        void objTile_TileClicked(Tile objTile)
        {
            // The destination is the folder of the album's sample picture, e.g.
            // ".../DCIM/Camera/a.jpg" gives ".../DCIM/Camera/", with the trailing slash
            // actionMovePhotos needs.
            MovePhotos(objTile.Name, Path.GetDirectoryName(Path.GetFullPath(objTile.PicPath)) + "/");
        }

        // Common path for all destinations: checks permission, asks the user to confirm, runs
        // actionMovePhotos through GVTab, then closes on success or shows the error and stays
        // open.
        void MovePhotos(string sName, string sPath)
        {
            if (!HasPermission()) return;
            // iCount, pName and pPath are fields because actionMovePhotos takes no arguments and
            // reads them.
            iCount = 0;
            pName = sName;
            pPath = sPath;

            if (MyMessageBox.Show("Sure to move " + arrPics.Count + " items to " + pName + "?", this, "Move Photos", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                GVTab.RunParallel(this, actionMovePhotos, "Moving Photos/Videos, Wait..");
                if (GVTab.ParallelMessage == "")
                {
                    // On success the activity finishes, returning the user to the sharing app.
                    MyMessageBox.Show(iCount + " Items Moved");
                    this.Finish();
                }
                else
                {
                    MyMessageBox.Show(GVTab.ParallelMessage, this, "Error", MessageBoxButtons.Display);
                }
            }
        }

        // Number of items copied in the current run; after a failure it holds the count reached
        // before it.
        int iCount = 0;
        // Works in two passes: the first resolves every item to a file and checks that it is
        // media, so a bad item aborts before any file is touched; the second copies each file into
        // pPath and, when Move is selected, deletes the source and its media row.
        void actionMovePhotos()
        {
            try
            {
                for (int i = 0; i < arrPics.Count; i++)
                {
                    string sID = "";
                    string sPath = ContentToFile(arrPics[i].Trim(), ref sID);
                    // An unresolvable content URI yields "", which fails this check and stops the
                    // whole run.
                    if (!IsMediaFile(sPath))
                    {
                        throw new Exception("Not a photo or video: " + sPath);
                    }
                    arrPics[i] = sPath;
                    // An item's id is read on its first try only: a later try sees its path, with no id.
                    if (i == arrIDs.Count) arrIDs.Add(sID);
                }


                for (int i = 0; i < arrPics.Count; i++)
                {
                    string F = arrPics[i];
                    bool pIsVideo = IsVideo(F);
                    string sID = arrIDs[i];

                    // With overwrite false, a file of the same name in the destination throws,
                    // which ends the run after the items before it have already been copied.
                    File.Copy(F, pPath + Path.GetFileName(F), false);
                    addImageGallery(pPath + Path.GetFileName(F), pIsVideo);
                    // The Copy option skips this block, leaving the source and its media row in
                    // place.
                    if (chkMove.Checked)
                    {
                        File.Delete(F);
                        // The id is deleted from the external collection first.
                        try
                        {
                            if (pIsVideo)
                            {
                                ContentResolver.Delete(MediaStore.Video.Media.ExternalContentUri, "_id=?", new string[] { sID });
                            }
                            else
                            {
                                ContentResolver.Delete(MediaStore.Images.Media.ExternalContentUri, "_id=?", new string[] { sID });
                            }
                        }
                        catch
                        {
                            // If the external delete throws, the same id is tried against the
                            // internal collection.
                            if (pIsVideo)
                            {
                                ContentResolver.Delete(MediaStore.Video.Media.InternalContentUri, "_id=?", new string[] { sID });
                            }
                            else
                            {
                                ContentResolver.Delete(MediaStore.Images.Media.InternalContentUri, "_id=?", new string[] { sID });
                            }
                        }

                    }
                    iCount += 1;
                }
                GVTab.Success = true;
            }
            catch (Exception ex)
            {
                GVTab.ParallelMessage = ex.Message;
                GVTab.Success = false;
            }
            GVTab.TaskCompleted = true;
        }

        // Accepts a path only if it is non-empty, does not resolve into this app's private data
        // directory, and has an image or video MIME type.
        private bool IsMediaFile(string pFile)
        {
            if (string.IsNullOrEmpty(pFile)) return false;
            // Canonical paths resolve ".." segments and symbolic links, so a path that reaches the
            // data directory only through them is still caught by the prefix test.
            string full = new Java.IO.File(pFile).CanonicalPath;
            string dataDir = new Java.IO.File(ApplicationInfo.DataDir).CanonicalPath;
            // The "/" suffix keeps a sibling directory, whose name merely begins with the data
            // directory's name, from matching.
            if (full == dataDir || full.StartsWith(dataDir + "/")) return false;
            string mime = GVTab.GetMimeType(full);
            return mime != null && (mime.StartsWith("image/") || mime.StartsWith("video/"));
        }

        bool IsVideo(string pFileName)
        {
            return GVTab.GetMimeType(pFileName).Contains("video");
        }
        // Inserts a media row with the file path and MIME type into the external image or video
        // collection and broadcasts a scan request; any failure is swallowed, so a copy still
        // counts when registration fails.
        void addImageGallery(string pFile, bool IsVideo)
        {
            try
            {
                ContentValues content = new ContentValues();

                if (IsVideo)
                {
                    content.Put(Android.Provider.MediaStore.Video.Media.InterfaceConsts.Data, pFile);
                    content.Put(Android.Provider.MediaStore.Video.Media.InterfaceConsts.MimeType, GVTab.GetMimeType(pFile));

                    Android.Net.Uri uri = ContentResolver.Insert(Android.Provider.MediaStore.Video.Media.ExternalContentUri, content);
                    SendBroadcast(new Intent(Intent.ActionMediaScannerScanFile, uri));
                }
                else
                {
                    content.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.Data, pFile);
                    content.Put(Android.Provider.MediaStore.Images.Media.InterfaceConsts.MimeType, GVTab.GetMimeType(pFile));

                    Android.Net.Uri uri = ContentResolver.Insert(Android.Provider.MediaStore.Images.Media.ExternalContentUri, content);
                    SendBroadcast(new Intent(Intent.ActionMediaScannerScanFile, uri));
                }
            }
            catch (Exception)
            {
            }
        }

        // Turns a content: URI into its file path by reading the _data column, and sets ID from
        // _id; any other string is returned unchanged and ID is left as the caller set it.
        public String ContentToFile(string pContent, ref string ID)
        {
            // The test is case-insensitive and matches "content:" anywhere in the string.
            if (pContent.ToLower().Contains("content:"))
            {
                ICursor cursor = null;
                try
                {
                    string[] projection = { "_data", "_id" };
                    cursor = ContentResolver.Query(Android.Net.Uri.Parse(pContent), projection, null, null, null);
                    // Only the first row is read; an empty result makes GetString throw, which
                    // lands in the catch.
                    cursor.MoveToFirst();
                    string file_path = cursor.GetString(0);
                    ID = cursor.GetString(1);
                    return file_path;
                }
                catch (Exception)
                {
                    // "" makes IsMediaFile reject the item, so a failed lookup stops the move.
                    return "";
                }
                finally
                {
                    // The cursor is closed on both the return path and the failure path.
                    if (cursor != null) cursor.Close();
                }
            }
            else
            {
                return pContent;
            }
        }
    }
}
