// A stand-in for Android: the app's context, activities, intents, permissions and dialogs, played on the
// console for the host (see README). Not Android itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    // What the device holds for the app: its settings, its files beside its assembly, the person's answers.
    static class Host
    {
        internal static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        internal static string Data => System.Environment.GetEnvironmentVariable("ANDROID_DATA") ?? "data";
        internal static string External => System.Environment.GetEnvironmentVariable("EXTERNAL_STORAGE") ?? "sdcard";
        internal static string Grants => Path.Combine(Data, "system", "grants");
        internal static string AppFile(Context context, string name) =>
            Path.Combine(Path.GetDirectoryName(new Uri(context.GetType().Assembly.CodeBase).LocalPath), name);
        internal static XElement Manifest(Context context) => XElement.Load(AppFile(context, "Properties/AndroidManifest.xml"));
        internal static Type R(Context context, string kind) =>
            context.GetType().Assembly.GetTypes().First(t => t.FullName.EndsWith("Resource+" + kind));

        // Reads lines until one names a choice, in any case; the end of the input ends the host.
        internal static string Answer(params string[] choices)
        {
            while (true)
            {
                string line = Console.ReadLine();
                if (line == null) System.Environment.Exit(0);
                string choice = choices.FirstOrDefault(c => c.Equals(line.Trim(), StringComparison.OrdinalIgnoreCase));
                if (choice != null) return choice;
            }
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label, Icon, Theme;
        public bool MainLauncher;
        public ConfigChanges ConfigurationChanges;
        public SoftInput WindowSoftInputMode;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { }
        public string[] Categories;
        public string DataMimeType;
    }

    public static class Application
    {
        public static Context Context { get; internal set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public bool IsFinishing { get; private set; }
        // Host side: the screen's root view.
        public View ContentView { get; private set; }

        // Host side: starts the activity with an intent, as the launcher or a share does.
        public void Launch(Intent intent)
        {
            Application.Context = this;
            Intent = intent;
            OnCreate(null);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public void SetContentView(int layoutResID) => ContentView = LayoutInflater.From(this).Inflate(layoutResID, null, false);
        public T FindViewById<T>(int id) where T : View => ContentView.FindViewById<T>(id);
        /// <summary>
        /// In this stub the action runs at once on the calling thread, even a background one,
        /// unlike Android, which queues it for the UI thread when called from another thread.
        /// </summary>
        public void RunOnUiThread(Action action) => action();
        /// <summary>
        /// In this stub this only raises the flag, unlike Android, which also takes the activity
        /// through onPause, onStop and onDestroy.
        /// </summary>
        public void Finish() => IsFinishing = true;
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults) { }
    }

    public class AlertDialog
    {
        public class Builder
        {
            string title, message;
            readonly Dictionary<string, EventHandler<DialogClickEventArgs>> buttons = new Dictionary<string, EventHandler<DialogClickEventArgs>>();

            public Builder(Context context) { }
            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetIcon(int iconId) => this;
            public Builder SetCancelable(bool cancelable) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, handler);
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => SetButton(text, handler);
            Builder SetButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons[text] = handler; return this; }

            // Prints the dialog and runs the handler of the button that the person answers.
            public AlertDialog Show()
            {
                Console.WriteLine("Dialog: " + title + "\n" + message + "\n" + string.Join(" ", buttons.Keys.Select(k => "[" + k + "]")));
                // Show blocks until the person answers and runs the handler before it returns,
                // unlike Android, whose Show returns at once and calls the handler later on a
                // click. Only an answer that names a button is accepted, so the dialog can't be
                // cancelled here.
                buttons[Host.Answer(buttons.Keys.ToArray())](this, new DialogClickEventArgs());
                return new AlertDialog();
            }
        }
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public ContentResolver ContentResolver => new ContentResolver();
        public ApplicationInfo ApplicationInfo =>
            new ApplicationInfo { DataDir = Path.Combine(Host.Data, "data", (string)Host.Manifest(this).Attribute("package")) };
        // No receiver is registered here, so a broadcast reaches nobody.
        public void SendBroadcast(Intent intent) { }
    }

    public class DialogClickEventArgs : EventArgs { }

    public class Intent
    {
        public const string ActionSend = "android.intent.action.SEND", ActionSendMultiple = "android.intent.action.SEND_MULTIPLE",
            ActionMediaScannerScanFile = "android.intent.action.MEDIA_SCANNER_SCAN_FILE",
            CategoryDefault = "android.intent.category.DEFAULT", ExtraStream = "android.intent.extra.STREAM";

        /// <summary>
        /// The uri argument is dropped in this stub, unlike Android, where this constructor sets it
        /// as the intent's data.
        /// </summary>
        public Intent(string action, Android.Net.Uri uri = null) { Action = action; }
        public string Action { get; set; }
        public Bundle Extras { get; private set; }
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value);

        Intent Put(string name, object value)
        {
            Extras = Extras ?? new Bundle();
            Extras.Values[name] = value;
            return this;
        }
    }

    public class ContentValues
    {
        internal readonly Dictionary<string, string> Values = new Dictionary<string, string>();
        public void Put(string key, string value) => Values[key] = value;
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }

    public class ApplicationInfo
    {
        public string DataDir { get; set; }
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) =>
            File.Exists(Host.Grants) && File.ReadAllLines(Host.Grants).Contains(permission) ? Permission.Granted : Permission.Denied;
    }
}

namespace Android.Support.V4.App
{
    public static class ActivityCompat
    {
        public interface IOnRequestPermissionsResultCallback
        {
            void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults);
        }

        // Asks the person for each permission and keeps the grants; one that the manifest doesn't declare is
        // denied without asking.
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode)
        {
            XElement manifest = Host.Manifest(activity);
            var declared = manifest.Elements("uses-permission").Select(e => (string)e.Attribute(Host.A + "name")).ToList();
            Permission[] results = permissions.Select(p => declared.Contains(p) && Ask(manifest, p) ? Permission.Granted : Permission.Denied).ToArray();
            // The result arrives on this same call, before RequestPermissions returns, unlike
            // Android, which asks asynchronously and calls OnRequestPermissionsResult later.
            activity.OnRequestPermissionsResult(requestCode, permissions, results);
        }

        static bool Ask(XElement manifest, string permission)
        {
            Console.WriteLine("Permission: allow " + manifest.Attribute("package").Value + " " + permission + "?\n[Allow] [Deny]");
            if (Host.Answer("Allow", "Deny") == "Deny") return false;
            Directory.CreateDirectory(Path.GetDirectoryName(Host.Grants));
            File.AppendAllText(Host.Grants, permission + "\n");
            return true;
        }
    }
}

namespace Android.Support.V4.Provider
{
    public class DocumentFile { }
}
