// A stand-in for Android: storage, the OS's clocks and loopers, MIME types, and the MediaStore as a SQLite
// file under $ANDROID_DATA that a media scan of $EXTERNAL_STORAGE fills when it is new (see README).
// Not Android itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.Database;
using Android.Provider;
using Android.Runtime;
using Android.Webkit;
using Mono.Data.Sqlite;
using Uri = Android.Net.Uri;

namespace Android.OS
{
    public enum BuildVersionCodes { M = 23, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at P in this stub, unlike Android, where it is the running device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    public interface IParcelable { }

    public class Bundle
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public object Get(string key) => Values.TryGetValue(key, out object value) ? value : null;
        public IList<IParcelable> GetParcelableArrayList(string key) => Get(key) as IList<IParcelable>;
    }

    public static class Environment
    {
        public static string DirectoryPictures => "Pictures";
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Path.Combine(Host.External, type));
    }

    public class Looper
    {
        [ThreadStatic] static Looper current;
        readonly ManualResetEvent quit = new ManualResetEvent(false);

        /// <summary>
        /// Replaces any looper the thread already has, unlike Android, which throws when Prepare is
        /// called twice on one thread. Loop here only waits and dispatches no messages, unlike
        /// Android's message queue.
        /// </summary>
        public static void Prepare() => current = new Looper();
        public static Looper MyLooper() => current;
        // Blocks until the thread's looper quits (or the thread is aborted).
        public static void Loop() => current.quit.WaitOne();
        public void Quit() => quit.Set();
    }

    public static class SystemClock
    {
        public static void Sleep(long ms) => Thread.Sleep((int)ms);
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string path;

        public File(string pathname) { path = pathname; }
        /// <summary>
        /// GetFullPath does not resolve symbolic links, unlike Java's getCanonicalPath.
        /// </summary>
        public string CanonicalPath => Path.GetFullPath(path);
        public override string ToString() => path;
    }
}

namespace Android.Net
{
    public class Uri : Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        public string GetMimeTypeFromExtension(string extension)
        {
            string mime = System.Web.MimeMapping.GetMimeMapping("file." + extension);
            return mime == "application/octet-stream" ? null : mime;
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        bool MoveToNext();
        string GetString(int columnIndex);
        void Close();
    }

    class Cursor : ICursor
    {
        readonly List<string[]> rows;
        int position = -1;

        internal Cursor(List<string[]> rows) { this.rows = rows; }
        public bool MoveToFirst() => (position = 0) < rows.Count;
        public bool MoveToNext() => ++position < rows.Count;
        public string GetString(int columnIndex) => rows[position][columnIndex];
        /// <summary>
        /// Does nothing here: the rows were read into memory and the database closed before Query
        /// returned.
        /// </summary>
        public void Close() { }
    }
}

namespace Android.Content
{
    // The MediaStore's provider: a table for each content://media/<volume>/<kind>/media URI.
    public class ContentResolver
    {
        public ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var rows = new List<string[]>();
            using (SqliteConnection db = MediaStore.Open())
            using (SqliteDataReader reader = Command(db, uri, "SELECT " + string.Join(",", projection) + " FROM ", selection, selectionArgs,
                sortOrder == null ? "" : " ORDER BY " + sortOrder).ExecuteReader())
            {
                while (reader.Read()) rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))).ToArray());
            }
            return new Cursor(rows);
        }

        public int Delete(Uri uri, string where, string[] selectionArgs)
        {
            using (SqliteConnection db = MediaStore.Open()) return Command(db, uri, "DELETE FROM ", where, selectionArgs, "").ExecuteNonQuery();
        }

        public Uri Insert(Uri uri, ContentValues values)
        {
            using (SqliteConnection db = MediaStore.Open())
                return Uri.Parse(uri + "/" + MediaStore.Add(db, Table(uri), values.Values[MediaStore.MediaColumns.Data], values.Values[MediaStore.MediaColumns.MimeType]));
        }

        static string[] Parts(Uri uri) => uri.ToString().Split('/'); // content: "" media <volume> <kind> media [<_id>]
        static string Table(Uri uri) => Parts(uri)[3] + "_" + Parts(uri)[4];

        // The selection goes in as given; an item URI's id and the arguments are bound as parameters.
        static SqliteCommand Command(SqliteConnection db, Uri uri, string head, string selection, string[] selectionArgs, string tail)
        {
            string[] part = Parts(uri);
            var values = new List<string>(selectionArgs ?? new string[0]);
            string where = "(" + (selection ?? "1") + ")";
            if (part.Length > 6)
            {
                where = "_id = ? AND " + where;
                values.Insert(0, part[6]);
            }
            var command = new SqliteCommand(head + Table(uri) + " WHERE " + where + tail, db);
            foreach (string value in values) command.Parameters.Add(new SqliteParameter { Value = value });
            return command;
        }
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public class MediaColumns
        {
            public const string Data = "_data", MimeType = "mime_type", BucketId = "bucket_id",
                BucketDisplayName = "bucket_display_name", DateTaken = "datetaken";
        }

        public static class Images
        {
            public static class Media
            {
                public static readonly Uri ExternalContentUri = Uri.Parse("content://media/external/images/media");
                public static readonly Uri InternalContentUri = Uri.Parse("content://media/internal/images/media");
                public class InterfaceConsts : MediaColumns { }
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static readonly Uri ExternalContentUri = Uri.Parse("content://media/external/video/media");
                public static readonly Uri InternalContentUri = Uri.Parse("content://media/internal/video/media");
                public class InterfaceConsts : MediaColumns { }
            }
        }

        // Opens the database; a new one gets its tables and a media scan of the shared storage.
        internal static SqliteConnection Open()
        {
            string file = Path.Combine(Host.Data, "media.db");
            bool isNew = !File.Exists(file);
            Directory.CreateDirectory(Host.Data);
            var db = new SqliteConnection("Data Source=" + file);
            db.Open();
            if (isNew)
            {
                foreach (string table in new[] { "external_images", "external_video", "internal_images", "internal_video" })
                {
                    new SqliteCommand("CREATE TABLE " + table + " (_id INTEGER PRIMARY KEY, _data TEXT, mime_type TEXT, bucket_id TEXT, " +
                        "bucket_display_name TEXT, datetaken INTEGER)", db).ExecuteNonQuery();
                }
                // Only a new database is scanned, and SendBroadcast reaches nobody, so a scan-file
                // broadcast adds nothing here. On Android that broadcast has the media scanner add
                // the file. Here, files that appear later get rows only through Insert.
                Scan(db, Host.External);
            }
            return db;
        }

        // Each photo or video, outside folders that hold .nomedia.
        static void Scan(SqliteConnection db, string dir)
        {
            if (!Directory.Exists(dir) || File.Exists(Path.Combine(dir, ".nomedia"))) return;
            foreach (string file in Directory.GetFiles(dir))
            {
                string mime = MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(file).TrimStart('.')) ?? "";
                if (mime.StartsWith("image/")) Add(db, "external_images", Path.GetFullPath(file), mime);
                if (mime.StartsWith("video/")) Add(db, "external_video", Path.GetFullPath(file), mime);
            }
            foreach (string sub in Directory.GetDirectories(dir)) Scan(db, sub);
        }

        // The bucket is the file's folder: its id is Java's String.hashCode of the lower-cased path.
        internal static long Add(SqliteConnection db, string table, string data, string mime)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(data));
            int bucket = 0;
            foreach (char c in dir.ToLower()) bucket = unchecked(31 * bucket + c);
            long taken = (long)(File.GetLastWriteTimeUtc(data) - new DateTime(1970, 1, 1)).TotalMilliseconds;
            var command = new SqliteCommand("INSERT INTO " + table + " (_data, mime_type, bucket_id, bucket_display_name, datetaken) " +
                "VALUES (?, ?, ?, ?, ?); SELECT last_insert_rowid()", db);
            foreach (object value in new object[] { data, mime, bucket.ToString(), Path.GetFileName(dir), taken })
            {
                command.Parameters.Add(new SqliteParameter { Value = value });
            }
            return (long)command.ExecuteScalar();
        }
    }
}

namespace Java.Text
{
    public class SimpleDateFormat { }
}

namespace Android.Media
{
    public class MediaScannerConnection { }
}

namespace Android.Appwidget
{
    public class AppWidgetManager { }
}

namespace Android.Text
{
    public class TextUtils { }
}
