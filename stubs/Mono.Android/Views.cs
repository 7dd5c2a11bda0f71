// A stand-in for Android: views and widgets, inflated from the app's layout files, and toasts printed on
// the console (see README). Not Android itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Views
{
    [Flags]
    public enum SoftInput { AdjustPan = 32 }

    // Here, where both activities' usings reach it: frmStart names it without Android.Content.PM.
    [Flags]
    public enum ConfigChanges { KeyboardHidden = 32, Orientation = 128 }

    public enum WindowFeatures { NoTitle = 1 }

    public class View
    {
        internal ViewGroup parent;

        public View(Context context) { Context = context; }
        public Context Context { get; }
        public int Id { get; set; }
        public event EventHandler Click;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        public int ChildCount => children.Count;
        public View GetChildAt(int index) => children[index];
        /// <summary>
        /// The layout params are ignored in this stub, unlike Android, which applies them to the
        /// child.
        /// </summary>
        public void AddView(View child, LayoutParams @params) => AddView(child);

        public void AddView(View child)
        {
            // In this stub a child that already has a parent is added again without a check,
            // unlike Android, which throws IllegalStateException.
            child.parent = this;
            children.Add(child);
        }

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        public class LayoutParams
        {
            public const int MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { }
        }
    }

    public class LayoutInflater
    {
        readonly Context context;

        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        // Reads Resources/layout/<name>.axml beside the app, <name> being the Resource.Layout field of that id.
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = Host.R(context, "Layout").GetFields().First(f => (int)f.GetValue(null) == resource).Name;
            View view = Build(XElement.Load(Host.AppFile(context, "Resources/layout/" + name + ".axml")));
            if (!attachToRoot) return view;
            root.AddView(view);
            return root;
        }

        // Each element becomes the widget of its tag, with its id, text and checked state.
        View Build(XElement element)
        {
            // Only id, text and checked are read, and other attributes such as sizes are ignored.
            // A tag must name a class in Android.Widget here, unlike Android, which also accepts
            // full class names of other views.
            var view = (View)Activator.CreateInstance(Type.GetType("Android.Widget." + element.Name.LocalName), context);
            string id = (string)element.Attribute(Host.A + "id");
            if (id != null) view.Id = (int)Host.R(context, "Id").GetField(id.Substring(id.IndexOf('/') + 1)).GetValue(null);
            if (view is TextView text) text.Text = (string)element.Attribute(Host.A + "text") ?? "";
            if (view is RadioButton radio) radio.Checked = (string)element.Attribute(Host.A + "checked") == "true";
            foreach (XElement child in element.Elements()) ((ViewGroup)view).AddView(Build(child));
            return view;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public string Text { get; set; } = "";
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public void SetImageBitmap(Bitmap bm) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public void SetMargins(int left, int top, int right, int bottom) { }
        }
    }

    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }
    }

    public class RadioButton : TextView
    {
        bool isChecked;

        public RadioButton(Context context) : base(context) { }

        // Checking one unchecks the others in its group.
        public bool Checked
        {
            get => isChecked;
            set
            {
                for (int i = 0; value && parent is RadioGroup && i < parent.ChildCount; i++)
                {
                    if (parent.GetChildAt(i) is RadioButton other) other.isChecked = false;
                }
                isChecked = value;
            }
        }
    }

    public enum ToastLength { Short, Long }

    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };
        public void Show() => Console.WriteLine("Toast: " + text);
    }
}

namespace Android.Graphics
{
    public class Bitmap
    {
        internal Bitmap() { }
    }

    public static class BitmapFactory
    {
        // A bitmap standing for the file; no pixels are decoded.
        public static Bitmap DecodeFile(string pathName) => File.Exists(pathName) ? new Bitmap() : null;
    }
}
