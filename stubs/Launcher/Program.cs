// Stand-in for the Android TV launcher and the page's user: starts the app's main activity as the
// launcher does, then plays each line of standard input as what the page would do, either a call
// into the bridge, written as the page's script writes it (CSharp.GetMacths("", 2, 6)), or a link
// that the page follows (acestream://…). --acestream installs Ace Stream on the stand-in device.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.App;
using Android.Webkit;
using AndroidApp4;

namespace Launcher
{
    public static class Program
    {
        public const string AceStreamPackage = "org.acestream.media.atv";

        public static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            var webView = Start(args.Contains("--acestream"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0) Play(webView, line);
            }
        }

        /// <summary>
        /// Creates the activity that the app marks MainLauncher and returns its WebView.
        /// </summary>
        public static WebView Start(bool aceStreamInstalled)
        {
            var main = typeof(Resource).Assembly.GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            var activity = (Activity)Activator.CreateInstance(main);
            if (aceStreamInstalled) activity.PackageManager.Install(AceStreamPackage);
            activity.PerformCreate(null);
            return activity.FindViewById<WebView>(Resource.Id.webview);
        }

        public static void Play(WebView webView, string line)
        {
            line = line.Trim();
            if (Regex.IsMatch(line, @"^\w+\.\w+\(")) webView.CallFromPage(line);
            else webView.FollowLink(line);
        }
    }
}
