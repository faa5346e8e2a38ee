// Stand-in for Android (Mono.Android): Android.Content and Android.Content.PM, just the members the
// app calls. The stand-in device prints each activity started and knows the packages that the
// host or a test installs on it.
using System;
using System.Collections.Generic;
using Android.Content.PM;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public PackageManager PackageManager { get; } = new PackageManager();

        public void StartActivity(Intent intent)
        {
            Console.WriteLine("StartActivity " + intent);
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";

        public Intent()
        {
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }
        public Android.Net.Uri Data { get; }
        public ActivityFlags Flags { get; private set; }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public override string ToString()
        {
            return "action=" + Action + " data=" + Data + " flags=" + Flags;
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000
    }

    public class ActivityNotFoundException : Exception
    {
    }
}

namespace Android.Content.PM
{
    public class PackageManager
    {
        readonly HashSet<string> installed = new HashSet<string>();

        /// <summary>
        /// Puts a package on the stand-in device; only the host or a test calls it.
        /// </summary>
        public void Install(string packageName)
        {
            installed.Add(packageName);
        }

        public void GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (!installed.Contains(packageName)) throw new NameNotFoundException(packageName);
        }

        public Intent GetLaunchIntentForPackage(string packageName)
        {
            return installed.Contains(packageName) ? new Intent(Intent.ActionMain, Android.Net.Uri.Parse("package:" + packageName)) : null;
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }

    public enum PackageInfoFlags
    {
        Activities = 1
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }
}
