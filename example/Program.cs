// The host's part: the launcher, the gallery's share sheet and the touch screen. It starts an activity,
// prints its screen and reads a person's commands from standard input (see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;

namespace CopyMovePhotos.Example
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0) Console.WriteLine("usage: launch | share FILE...");
            else Run(args);
        }

        // Starts frmStart (launch) or MainActivity (share), then acts as the screen until the activity
        // finishes or the input ends.
        public static Activity Run(string[] args)
        {
            Activity activity = args[0] == "launch" ? new frmStart() : (Activity)new MainActivity();
            var intent = new Intent(args.Length > 2 ? Intent.ActionSendMultiple : Intent.ActionSend);
            List<IParcelable> items = args.Skip(1).Select(file => Stream(activity, file)).ToList();
            if (items.Count == 1) intent.PutExtra(Intent.ExtraStream, items[0]);
            if (items.Count > 1) intent.PutParcelableArrayListExtra(Intent.ExtraStream, items);
            activity.Launch(intent);

            while (!activity.IsFinishing)
            {
                Print(activity.ContentView, "");
                string line = Console.ReadLine();
                if (line == null) break;
                string[] word = line.Split(new[] { ' ' }, 3);
                List<View> path = word.Length > 1 ? Find(activity.ContentView, word[1]) : null;
                if (word[0] == "back") activity.Finish();
                else if (path == null) Console.WriteLine("? " + line);
                else if (word[0] == "tap")
                {
                    // The nearest of the view and its parents that has a Click handler takes the tap.
                    foreach (View view in path) if (view.PerformClick()) break;
                }
                else if (word[0] == "type") ((EditText)path[0]).Text = word.Length > 2 ? word[2] : "";
                else if (word[0] == "check") ((RadioButton)path[0]).Checked = true;
            }
            return activity;
        }

        // The item's content:// URI where the MediaStore has it, else the path as given, as a share sends it.
        static IParcelable Stream(Activity activity, string file)
        {
            foreach (Android.Net.Uri uri in new[] { MediaStore.Images.Media.ExternalContentUri, MediaStore.Video.Media.ExternalContentUri })
            {
                var cursor = activity.ContentResolver.Query(uri, new[] { "_id" }, "_data = ?", new[] { Path.GetFullPath(file) }, null);
                if (cursor.MoveToFirst()) return Android.Net.Uri.Parse(uri + "/" + cursor.GetString(0));
            }
            return Android.Net.Uri.Parse(file);
        }

        static string IdName(int id) => typeof(Resource.Id).GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;

        // The view whose id's name or text is NAME, then its parents up to the root.
        static List<View> Find(View view, string name)
        {
            if (IdName(view.Id) == name || (view as TextView)?.Text == name) return new List<View> { view };
            for (int i = 0; view is ViewGroup group && i < group.ChildCount; i++)
            {
                List<View> path = Find(group.GetChildAt(i), name);
                if (path == null) continue;
                path.Add(view);
                return path;
            }
            return null;
        }

        static void Print(View view, string indent)
        {
            Console.WriteLine(indent + view.GetType().Name + " " + IdName(view.Id) + " " + (view as TextView)?.Text +
                ((view as RadioButton)?.Checked == true ? " (checked)" : ""));
            for (int i = 0; view is ViewGroup group && i < group.ChildCount; i++) Print(group.GetChildAt(i), indent + "  ");
        }
    }
}
