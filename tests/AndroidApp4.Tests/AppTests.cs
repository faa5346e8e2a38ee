using System;
using System.Linq;
using System.Text;
using Xunit;

namespace AndroidApp4.Tests
{
    /// <summary>
    /// Shares one SitesFixture with MatchControllerTests; xUnit runs a collection's tests one at a
    /// time, which the swapped global console output and proxy address need.
    /// </summary>
    [Collection("Sites")]
    public class AppTests
    {
        readonly SitesFixture sites;

        public AppTests(SitesFixture sites)
        {
            this.sites = sites;
        }

        [Fact]
        public void StartLoadsThePageThenPushesTheFirstSixMatches()
        {
            // Start must return within 1.5 s, while Output then waits up to 30 s for
            // GetMatchCallback, so the matches must arrive from another thread after Start.
            var held = TimeSpan.Zero;
            var output = SitesFixture.Output(() =>
            {
                var watch = System.Diagnostics.Stopwatch.StartNew();
                Launcher.Program.Start(false);
                held = watch.Elapsed;
            }, "GetMatchCallback");

            Assert.True(held < TimeSpan.FromSeconds(1.5), "the UI thread waited for the matches");
            Assert.Equal("LoadUrl file:///android_asset/Match.html", output[0]);
            var result = SitesFixture.Callback(output, "GetMatchCallback");
            Assert.Equal(0, (int)result["code"]);
            Assert.Equal(1, (int)result["data"]["pageIndex"]);
            Assert.Equal(6, result["data"]["Items"].Count());
            Assert.Equal("Arsenal vs Chelsea", (string)result["data"]["Items"][0]["matchtitle"]);
        }

        [Fact]
        public void OpenAceStreamSendsTheLinkBackWhenInstalledElseOpensTheStore()
        {
            var url = "acestream://0000000000000000000000000000000000000001";
            Android.Webkit.WebView installed = null;
            // Start(true) makes a fresh activity whose PackageManager has Ace Stream installed;
            // the fixture's page has none, so the same call on it below opens the store.
            SitesFixture.Output(() => installed = Launcher.Program.Start(true), "GetMatchCallback");
            var output = SitesFixture.Output(() => Launcher.Program.Play(installed, "CSharp.OpenAceStream(\"" + url + "\")"));
            var b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(url));
            // The trailing empty string is what Output's split leaves after the last printed
            // newline.
            Assert.Equal(new[] { "LoadUrl javascript:OpenAceStream(\"" + b64 + "\")", "" }, output);

            output = sites.Output("CSharp.OpenAceStream(\"" + url + "\")");
            Assert.Equal(new[] { "StartActivity action=android.intent.action.VIEW data=market://details?id=org.acestream.media.atv flags=0", "" }, output);
        }

        [Fact]
        public void AcestreamLinksGoToTheSystemAndOtherLinksLoadInTheWebView()
        {
            var url = "acestream://0000000000000000000000000000000000000001";
            // An acestream link only starts a VIEW activity with the link as data; the WebView
            // loads nothing.
            var output = sites.Output(url);
            Assert.Equal(new[] { "StartActivity action=android.intent.action.VIEW data=" + url + " flags=0", "" }, output);

            output = sites.Output("http://tructiepbongda.com/truc-tiep/1", "GetMatchCallback");
            Assert.Equal("LoadUrl http://tructiepbongda.com/truc-tiep/1", output[0]);
            Assert.Equal(1, (int)SitesFixture.Callback(output, "GetMatchCallback")["data"]["pageIndex"]);
        }

        [Fact]
        public void WatchTVShowsThatTheFeatureIsNotReady()
        {
            var output = sites.Output("CSharp.WatchTV()");

            Assert.Equal(new[] { "Toast Chức năng này chưa cập nhật!", "" }, output);
        }
    }
}
