using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
namespace CopyMovePhotos
{
    public static class MyMessageBox
    {
        /// <summary>
        /// This static flag is shared by all calls and is set from the button handlers on the
        /// dialog thread.
        /// </summary>
        public static bool bClicked;
        public static DialogResult Show(string pMessage, Context pActivity = null, string pTitle = "", MessageBoxButtons pButtons = MessageBoxButtons.None, ToastLength duration = ToastLength.Long)
        {
            DialogResult _dialogResult = DialogResult.None;

            if (pButtons == MessageBoxButtons.None)
            {
                //No dialog so we need a Toast
                Toast.MakeText(Application.Context, pMessage, duration).Show();
                // A toast never waits, so the result is always None.
                return _dialogResult;
            }
            
            // Reset here so a tap from an earlier call does not end this wait at once.
            bClicked = false;

            // The dialog gets its own thread with a looper, so it can still receive taps while the
            // calling thread sits in the wait loop below.
            Looper looper = null;
            Thread thrd = new Thread(() =>
            {
                //needed so dialog will remain open
                Looper.Prepare();
                looper = Looper.MyLooper();

                var alert = new AlertDialog.Builder(pActivity);
                alert.SetTitle(pTitle);

                alert.SetIcon(Resource.Drawable.mic_dark);//get it's ID and compile it into the app

                alert.SetMessage(pMessage);

                // Only Display shows a single OK button. Every other value except None, including
                // OK, gets Yes and No.
                if (pButtons == MessageBoxButtons.Display)
                {
                    alert.SetPositiveButton("OK", (senderAlert, args) => {
                        _dialogResult = DialogResult.OK;
                        bClicked = true;
                    });
 
                }
                else
                {
                    //Add the Yes button
                    alert.SetPositiveButton("Yes", (senderAlert, args) => {
                        _dialogResult = DialogResult.Yes;
                        bClicked = true;
                    });

                    //Add the No button
                    alert.SetNegativeButton("No", (senderAlert, args) => {
                        _dialogResult = DialogResult.No;
                        bClicked = true;
                    });
                }

                if (pButtons == MessageBoxButtons.YesNoCancel)
                {
                    //Add the Cancel button
                    alert.SetNeutralButton("Cancel", (senderAlert, args) => {
                        _dialogResult = DialogResult.Cancel;
                        bClicked = true;
                    });
                }

                // If the dialog could be dismissed with Back or a tap outside, no handler would
                // set bClicked and the wait loop would never end.
                alert.SetCancelable(false);

                alert.Show();

                // This blocks and dispatches the dialog's events on this thread.
                Looper.Loop();

            });

            thrd.Start();

            // Each pass waits about 2.5 seconds (1.5 + 1.0), so the choice is returned up to about
            // 2.5 seconds after the tap.
            while (true)
            {
                //check if OK/Yes/No/Cancel button clicked
                if (bClicked)
                    break;
                SystemClock.Sleep(1500);    //Give the appearance of Toast waiting(1.5 sec)
                Thread.Sleep(1000);         //check again in 1 second
            }
            looper.Quit();          //End the dialog thread's loop, which an abort alone can't reach,
            thrd.Abort();           //else that thread is still active even after the function is finished

            return _dialogResult;
        }
    }


    public enum DialogResult
    {
        None = 0,
        OK,
        Cancel,
        Abort,
        Retry,
        Ignore,
        Yes,
        No
    }

    public enum MessageBoxButtons
    {
        None = -1,   //No message box, use a toast
        OK = 0,      //OK
        YesNoCancel = 3, //Yes, No, Cancel
        YesNo = 4,       //Yes, No
        Display = 5      //OK only
    }

}
