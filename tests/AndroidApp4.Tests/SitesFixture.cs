using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Android.Webkit;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AndroidApp4.Tests
{
    /// <summary>
    /// Starts the sites' stand-in on a loopback port, points the default proxy at it and starts the
    /// app as the launcher does.
    /// </summary>
    public class SitesFixture : IDisposable
    {
        readonly WebApplication sites;
        readonly WebProxy proxy;

        public SitesFixture()
        {
            sites = Sites.Program.Build(new[] { "--urls", "http://127.0.0.1:0" });
            sites.Start();
            proxy = new WebProxy(sites.Urls.First());
            HttpClient.DefaultProxy = proxy;
            WebView page = null;
            Output(() => page = Launcher.Program.Start(false), "GetMatchCallback");
            Page = page;
        }

        public WebView Page { get; }

        public void Dispose()
        {
            sites.StopAsync().Wait();
        }

        /// <summary>
        /// The lines that the stand-in device prints while the action runs and, when pushed names a
        /// page function, until a worker thread has called it (30 s at most).
        /// </summary>
        public static List<string> Output(Action action, string pushed = null)
        {
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (pushed != null && !output.ToString().Contains("LoadUrl javascript:" + pushed) && watch.Elapsed.TotalSeconds < 30)
                {
                    System.Threading.Thread.Sleep(50);
                }
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Split('\n').Select(l => l.TrimEnd('\r')).ToList();
        }

        /// <summary>
        /// The JSON of the last call of the page's function among the URLs loaded.
        /// </summary>
        public static JObject Callback(List<string> output, string function)
        {
            var prefix = "LoadUrl javascript:" + function + "(\"";
            var line = output.Last(l => l.StartsWith(prefix));
            var b64 = line.Substring(prefix.Length, line.Length - prefix.Length - 2);
            return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(b64)));
        }

        /// <summary>
        /// What the device prints while the launcher plays the line on the started page.
        /// </summary>
        public List<string> Output(string line, string pushed = null)
        {
            return Output(() => Launcher.Program.Play(Page, line), pushed);
        }

        /// <summary>
        /// What the device prints while it plays the line with both sites unreachable.
        /// </summary>
        public List<string> OutputUnreachable(string line)
        {
            var address = proxy.Address;
            proxy.Address = new Uri("http://127.0.0.1:1");
            try
            {
                return Output(line);
            }
            finally
            {
                proxy.Address = address;
            }
        }

        public JObject Play(string function, string line)
        {
            return Callback(Output(line), function);
        }
    }

    [CollectionDefinition("Sites")]
    public class SitesCollection : ICollectionFixture<SitesFixture>
    {
    }
}
