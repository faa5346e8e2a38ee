// Stand-in for Android (Mono.Android): Android.Webkit, just the members the app calls. The WebView
// renders nothing and runs no script: it prints each URL it is told to load, and lets the host
// play what the page would do (its calls into the registered interfaces and the links it follows).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using Android.Content;

namespace Android.Webkit
{
    public class WebView
    {
        const string AssetPrefix = "file:///android_asset/";
        readonly Dictionary<string, object> interfaces = new Dictionary<string, object>();

        public WebView(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; } = new WebViewClient();
        public WebChromeClient WebChromeClient { get; private set; }

        public void SetWebViewClient(WebViewClient client)
        {
            WebViewClient = client;
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            WebChromeClient = client;
        }

        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName)
        {
            interfaces[interfaceName] = obj;
        }

        public bool Post(Action action)
        {
            action();
            return true;
        }

        /// <summary>
        /// A javascript: URL runs in the current page and finishes no page load. An asset URL reads
        /// Assets/NAME from the output, and a missing asset throws.
        /// </summary>
        public void LoadUrl(string url)
        {
            Console.WriteLine("LoadUrl " + url);
            if (url.StartsWith("javascript:")) return;
            if (url.StartsWith(AssetPrefix))
            {
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", url.Substring(AssetPrefix.Length)));
            }
            WebViewClient.OnPageFinished(this, url);
        }

        /// <summary>
        /// Plays a call of the page's script, written as the page writes it, for example
        /// CSharp.GetMacths("", 2, 6): the registered object's [JavascriptInterface] method of that
        /// name gets the arguments converted to its parameter types.
        /// </summary>
        public void CallFromPage(string script)
        {
            var call = Regex.Match(script.Trim().TrimEnd(';'), @"^(\w+)\.(\w+)\((.*)\)$");
            var target = interfaces[call.Groups[1].Value];
            var method = target.GetType().GetMethods()
                .Single(m => m.Name == call.Groups[2].Value && m.IsDefined(typeof(JavascriptInterfaceAttribute)));
            var args = Regex.Matches(call.Groups[3].Value, @"""(?:[^""\\]|\\.)*""|[^,\s]+")
                .Select(a => JsonDocument.Parse(a.Value).RootElement).ToList();
            var values = method.GetParameters().Select((p, i) => Convert.ChangeType(
                args[i].ValueKind == JsonValueKind.String ? args[i].GetString() : args[i].GetRawText(),
                p.ParameterType, CultureInfo.InvariantCulture));
            method.Invoke(target, values.ToArray());
        }

        /// <summary>
        /// Plays a link that the page follows: the client may take it, else the WebView loads it.
        /// </summary>
        public void FollowLink(string url)
        {
            if (!WebViewClient.ShouldOverrideUrlLoading(this, new WebResourceRequest(Android.Net.Uri.Parse(url))))
            {
                LoadUrl(url);
            }
        }

        record WebResourceRequest(Android.Net.Uri Url) : IWebResourceRequest;
    }

    public class WebSettings
    {
        public enum PluginState
        {
            On,
            OnDemand,
            Off
        }

        public bool JavaScriptEnabled { get; set; }
        public string DefaultTextEncodingName { get; set; }

        /// <summary>
        /// WebView has run no plugins since API 18, so the state changes nothing, as on a device.
        /// </summary>
        public void SetPluginState(PluginState state)
        {
        }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            return false;
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result)
        {
            return false;
        }
    }

    public class JsResult : Java.Lang.Object
    {
        public void Confirm()
        {
        }
    }

    public interface IWebResourceRequest
    {
        Android.Net.Uri Url { get; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class JavascriptInterfaceAttribute : Attribute
    {
    }
}
