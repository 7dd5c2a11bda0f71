using System;
using System.IO;
using System.Threading;
using Android.App;
using Android.Views;
using Android.Webkit;
namespace CopyMovePhotos
{
    public static class GVTab
    {
        /// <summary>
        /// These static values are shared by all calls: the action that RunParallel runs sets them, and
        /// the caller reads ParallelMessage ("" when the action went well) once RunParallel returns.
        /// </summary>
        public static string ParallelMessage = "";
        public static bool Success;
        public static bool TaskCompleted;

        public static void RunParallel(Activity pActivity, Action pAction, string pMessage)
        {
            ParallelMessage = "";
            Success = false;
            TaskCompleted = false;

            MyMessageBox.Show(pMessage);

            // The action sets TaskCompleted at its end, so wait for that rather than for the thread.
            Thread thrd = new Thread(() => pAction());
            thrd.Start();
            while (!TaskCompleted)
            {
                Thread.Sleep(100);
            }
        }

        public static string GetMimeType(string pPath)
        {
            //null when the extension is unknown
            return MimeTypeMap.Singleton.GetMimeTypeFromExtension(Path.GetExtension(pPath).TrimStart('.').ToLower());
        }

        public static void AddViewFromXML(ViewGroup pGroup, int pLayout)
        {
            LayoutInflater.From(pGroup.Context).Inflate(pLayout, pGroup, true);
        }
    }
}
