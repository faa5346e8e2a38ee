// Stand-in for Android (Mono.Android): Android.App, just the members the app calls. No device or
// Android SDK can be had here; the host (stubs/Launcher) creates the activity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// One screen of the app. SetContentView inflates the app's layout file from Resources/layout
    /// in the output, and FindViewById returns the views it declared by their android:id.
    /// </summary>
    public class Activity : Context
    {
        const string AndroidXmlns = "http://schemas.android.com/apk/res/android";
        readonly Dictionary<int, object> views = new Dictionary<int, object>();

        public ActionBar ActionBar { get; } = new ActionBar();

        /// <summary>
        /// The host's way in: OnCreate is protected, as on a device, so the host creates the
        /// activity through this call.
        /// </summary>
        public void PerformCreate(Bundle savedInstanceState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// The layout's name is the name of the constant in the app's Resource.Layout that holds
        /// the id; each element becomes the view type of that name, with the Resource.Id value of
        /// its android:id. A missing layout file throws, as on a device.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            var types = GetType().Assembly.GetTypes();
            var viewTypes = typeof(Activity).Assembly.GetTypes();
            var layouts = types.First(t => t.FullName.EndsWith(".Resource+Layout"));
            var ids = types.First(t => t.FullName.EndsWith(".Resource+Id"));
            var name = layouts.GetFields().First(f => (int)f.GetRawConstantValue() == layoutResID).Name;
            var layout = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".axml"));
            views.Clear();
            foreach (var element in layout.Descendants())
            {
                var viewType = viewTypes.First(t => t.Name == element.Name.LocalName);
                var view = Activator.CreateInstance(viewType, this);
                var id = (string)element.Attribute(XName.Get("id", AndroidXmlns));
                if (id != null)
                {
                    views[(int)ids.GetField(id.Substring(id.IndexOf('/') + 1)).GetRawConstantValue()] = view;
                }
            }
        }

        public T FindViewById<T>(int id) where T : class
        {
            return views.GetValueOrDefault(id) as T;
        }
    }

    /// <summary>
    /// The bar at the top of the screen; the stand-in draws nothing, so hiding it changes nothing.
    /// </summary>
    public class ActionBar
    {
        public void Hide()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }
}
