using Android.App;
using Android.Widget;
using Android.OS;
using Android.Webkit;
using HtmlAgilityPack;
using System;
using System.Text;
using System.Drawing;
using Android.Content;
using AndroidApp4.Controller;
using System.Linq;
using Android.Content.PM;

namespace AndroidApp4
{
    /// <summary>
    /// The activity is listed for both the normal and the TV (leanback) launcher. Declaring
    /// orientation and screen-size changes means rotation does not recreate the activity, so the
    /// loaded page and its state survive.
    /// </summary>
    [Activity(Label = "XoacTV For Android TV", MainLauncher = true, Icon = "@drawable/icon",
    ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    [IntentFilter(new[] { Android.Content.Intent.ActionMain }, Categories = new[] { "android.intent.category.LAUNCHER", "android.intent.category.LEANBACK_LAUNCHER" })]
    public class MainActivity : Activity
    {
        // Assigned in OnCreate and shared with MyJSInterface so replies reach the same page.
        WebView web_view;
        const string html = @"
        <html>
          <body>
            <p>Demo calling C# from JavaScript</p>
            <button type=""button"" onClick=""Draw()"">Call C#</button>
            <br>
            <textarea rows=""10"" col=""100"" id=""output"" style=""width:600px"" ></textarea>
          </body>
          <script>
            function Draw(){CSharp.ShowToast();}
          </script> 
        </html>";


        // An alert whose message starts with the tag, including its embedded NUL character, is
        // confirmed and reported as handled, so no dialog appears. Any other alert gets the
        // default handling.
        private class AlertableWebChromeClient : Android.Webkit.WebChromeClient
        {
            const string XAMARIN_DATA_ALERT_TAG = "XAMARIN_DATA\0";
            public override bool OnJsAlert(WebView view, string url, string message, JsResult result)
            {
                if (message.StartsWith(XAMARIN_DATA_ALERT_TAG))
                {
                    result.Confirm();
                    return true;
                }

                return base.OnJsAlert(view, url, message, result);
            }
        }


        // JavaScript is enabled and the interface is registered before LoadUrl, so the page can
        // reach CSharp from its first load.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ActionBar.Hide();

            SetContentView(Resource.Layout.Main);

            web_view = FindViewById<WebView>(Resource.Id.webview);
            web_view.Settings.JavaScriptEnabled = true;
            web_view.SetWebViewClient(new HelloWebViewClient());

            web_view.Settings.SetPluginState(WebSettings.PluginState.On);
            web_view.Settings.SetPluginState(WebSettings.PluginState.OnDemand);
            web_view.SetWebChromeClient(new AlertableWebChromeClient());
            // Only methods marked JavascriptInterface and exported are callable from the page
            // through this name.
            web_view.AddJavascriptInterface(new MyJSInterface(this,web_view), "CSharp");
            web_view.Settings.DefaultTextEncodingName = "utf-8";

            // Loads Match.html from the app's assets folder.
            web_view.LoadUrl("file:///android_asset/Match.html");
        }
    }

    public class HelloWebViewClient : WebViewClient
    {
        /// <summary>
        /// Returns true only when an activity was actually started for the link. Returning false,
        /// including when StartActivity throws, lets the WebView load the URL itself.
        /// </summary>
        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            if (request.Url != null)
            {
                if (request.Url.ToString().StartsWith(@"acestream://") || request.Url.ToString().StartsWith(@"javascript://"))
                {
                    try
                    {
                        view.Context.StartActivity(new Android.Content.Intent(Intent.ActionView, request.Url));
                        return true;
                    }
                    catch { }
                }
            }

            return false;
        }

        /// <summary>
        /// Runs after every completed load. Only a non-acestream URL triggers the match fetch, so
        /// reloading the page fetches again.
        /// </summary>
        public override void OnPageFinished(WebView view, string url)
        {
            if (url != null && url.StartsWith(@"acestream://"))
            {
                try
                {
                    view.Context.StartActivity(new Android.Content.Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                }
                catch { }
            }
            else
            {
                // The wait and the fetch run on a worker thread, so the UI thread that calls
                // OnPageFinished is not held; the result is posted back to the WebView.
                new System.Threading.Thread(() =>
                {
                    // Fixed 1500 ms pause on the worker thread, so GetMatchCallback runs no
                    // earlier than 1.5 s after load.
                    System.Threading.Thread.Sleep(1500);

                    MatchController mc = new MatchController();
                    // Empty keyword, page 1, six items.
                    var result = mc.GetMatchs("", 1, 6);
                    // Base64 uses only letters, digits, '+', '/' and '=', so the text sits safely
                    // inside the double-quoted JS string without escaping. For example, "é" is
                    // UTF-8 C3 A9, which encodes as "w6k=".
                    var js = @"GetMatchCallback(""" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(result)) + @""")";

                    // WebView calls must run on the UI thread, so the load is posted rather than
                    // called here.
                    view.Post(() => {
                        view.LoadUrl(@"javascript:" + js);
                    });
                }).Start();
            }
        }
    }

    /// <summary>
    /// Keeps the context for toasts and activity starts, and the WebView for sending replies back
    /// to the page.
    /// </summary>
    class MyJSInterface : Java.Lang.Object
    {
        Android.Content.Context context;
        Android.Webkit.WebView web_view;
        public MyJSInterface(Android.Content.Context context, WebView webView)
        {
            this.context = context;
            this.web_view = webView;
        }

        [Android.Webkit.JavascriptInterface]
        [Java.Interop.Export()]
        public void WatchTV()
        {
            try
            {
                Toast.MakeText(context, "Chức năng này chưa cập nhật!", ToastLength.Short).Show();
            }
            catch (Exception e)
            {
                Toast.MakeText(context, e.Message, ToastLength.Short).Show();
            }
        }

        [Android.Webkit.JavascriptInterface]
        [Java.Interop.Export()]
        public void GetMacths(string keyWord, int pageIndex, int pageSize)
        {
            try
            {
                MatchController mc = new MatchController();
                var result = mc.GetMatchs(keyWord, pageIndex, pageSize);

                var js = @"GetMatchCallback(""" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(result)) + @""")";

                SendMessageToJS(web_view, js);

            }
            catch (Exception e)
            {

            }
        }

        [Android.Webkit.JavascriptInterface]
        [Java.Interop.Export()]
        public void GetMatchDetail(string livelink, string linkXoiLac)
        {
            try
            {
                MatchController mc = new MatchController();
                var result = mc.GetMatchDetail( livelink, linkXoiLac);

                var js = @"GetMatchDetailCallback(""" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(result)) + @""")";

                SendMessageToJS(web_view, js);

            }
            catch (Exception e)
            {

            }
        }

        [Android.Webkit.JavascriptInterface]
        [Java.Interop.Export()]
        public void OpenAceStream(string url)
        {
            try
            {
                var code_app = "org.acestream.media.atv";

                if(IsAppInstalled(code_app))
                {
                    var js = @"OpenAceStream(""" + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(url)) + @""")";

                    SendMessageToJS(web_view, js);
                }
                else
                {
                    try
                    {
                        Intent launchIntent = context.PackageManager.GetLaunchIntentForPackage(code_app);
                        if (launchIntent != null)
                        {
                            context.StartActivity(launchIntent);//null pointer check in case package name was not found
                        }
                        else
                        {
                            try
                            {
                                // Any failure here falls back to the https store page. If that
                                // raises ActivityNotFoundException, the outer catch tries the http
                                // page.
                                context.StartActivity(new Android.Content.Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + code_app)));
                            }
                            catch
                            {
                                context.StartActivity(new Android.Content.Intent(Intent.ActionView, Android.Net.Uri.Parse("https://play.google.com/store/apps/details?id=" + code_app)));
                            }
                        }
                    }
                    catch (Android.Content.ActivityNotFoundException anfe)
                    {
                        Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + code_app));
                        // NewTask starts the store page in its own task.
                        intent.AddFlags(ActivityFlags.NewTask);
                        context.StartActivity(intent);
                    }
                }

            }
            catch (Exception e)
            {
                Toast.MakeText(context, e.Message, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// GetPackageInfo throws NameNotFoundException for an unknown package, so reaching the next
        /// line means the package is installed. Other exceptions propagate to the caller's catch.
        /// </summary>
        private bool IsAppInstalled(string appPackageName)
        {
            PackageManager pm = context.PackageManager;
            bool installed = false;
            try
            {
                pm.GetPackageInfo(appPackageName, PackageInfoFlags.Activities);
                installed = true;
            }
            catch (PackageManager.NameNotFoundException e)
            {
                installed = false;
            }
            return installed;
        }

        /// <summary>
        /// Bridge methods run off the UI thread, so the javascript: load is queued on the WebView's
        /// thread. The script runs in whatever page is currently loaded.
        /// </summary>
        private void SendMessageToJS(WebView web_view, string js)
        {
            web_view.Post(() => {
                web_view.LoadUrl(@"javascript:" + js);
            });
        }

    }

    


  }
