using System;
using System.Globalization;
using System.Linq;
using AndroidApp4.Controller;
using Newtonsoft.Json.Linq;
using Xunit;

namespace AndroidApp4.Tests
{
    [Collection("Sites")]
    public class MatchControllerTests
    {
        readonly SitesFixture sites;

        public MatchControllerTests(SitesFixture sites)
        {
            this.sites = sites;
        }

        static string Date(int day)
        {
            return DateTime.Now.AddDays(day).ToString("dd/MM", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the data of the last GetMatchCallback the app loaded while the call ran.
        /// </summary>
        JToken Matches(string keyword, int pageIndex, int pageSize)
        {
            return sites.Play("GetMatchCallback", $"CSharp.GetMacths(\"{keyword}\", {pageIndex}, {pageSize})")["data"];
        }

        static string[] Titles(JToken data)
        {
            return data["Items"].Select(m => (string)m["matchtitle"]).ToArray();
        }

        [Fact]
        public void ListingPagesTheWindowWithFeaturedMatchesOfTodayAndTomorrowFirst()
        {
            var first = Matches("", 1, 6);
            var second = Matches("", 2, 6);

            // Eleven matches in all, split 6 + 5 over pages 1 and 2, with today's and tomorrow's
            // featured matches first.
            Assert.Equal(11, (int)first["totalItem"]);
            Assert.Equal(new[] { "Arsenal vs Chelsea", "Real Madrid vs Barcelona", "Hà Nội vs Hải Phòng", "Hà Tĩnh - Quảng Nam", "Thể Công - Nam Định", "Inter vs Milan" }, Titles(first));
            Assert.Equal(new[] { "SLNA - Bình Dương", "Bayern vs Dortmund", "Lyon vs Marseille", "PSV vs Ajax", "Porto vs Benfica" }, Titles(second));
            // A match dated tomorrow gets " - dd/MM" after its time; the third item of page 2
            // shows the time alone.
            Assert.Equal("02:00 - " + Date(1), (string)first["Items"][1]["matchtime"]);
            Assert.Equal("03:00", (string)second["Items"][2]["matchtime"]);

            // Page index 0 and size 0 fall back to page 1 of 6.
            var fallback = Matches("", 0, 0);
            Assert.Equal(1, (int)fallback["pageIndex"]);
            Assert.Equal(6, (int)fallback["pageSize"]);
            Assert.Equal(Titles(first), Titles(fallback));

            // The proxy points at port 1, so neither site answers and the code is 1 rather than 0.
            var unreachable = SitesFixture.Callback(sites.OutputUnreachable("CSharp.GetMacths(\"\", 1, 6)"), "GetMatchCallback");
            Assert.Equal(1, (int)unreachable["code"]);
        }

        [Fact]
        public void ListingMergesXoilacIntoTructiepbongda()
        {
            var items = Matches("", 1, 20)["Items"];

            // A match on both sites is listed once, with the tructiepbongda title and the xoilac
            // channel link, whose /kenh/ number is its index in matches.json.
            var both = items.Single(m => (string)m["home"] == "Hà Nội");
            Assert.Equal("Hà Nội vs Hải Phòng", (string)both["matchtitle"]);
            Assert.Equal("http://live.xoilac.tv/kenh/0", (string)both["XoiLacLink"]);
            var today = items.Single(m => (string)m["matchtitle"] == "Hà Tĩnh - Quảng Nam");
            var tomorrow = items.Single(m => (string)m["matchtitle"] == "Thể Công - Nam Định");
            Assert.True((bool)today["IsXoiLac"] && (bool)tomorrow["IsXoiLac"]);
            // Xoilac-only matches turn "Hôm nay" and "Ngày mai" into today's and tomorrow's date,
            // formatted d/MM.
            Assert.Equal(DateTime.Now.ToString("d/MM", CultureInfo.InvariantCulture), (string)today["matchdate"]);
            Assert.Equal(DateTime.Now.AddDays(1).ToString("d/MM", CultureInfo.InvariantCulture), (string)tomorrow["matchdate"]);
            Assert.DoesNotContain(items, m => ((string)m["matchtitle"]).Contains("đoàn thể thao Việt Nam"));
        }

        [Fact]
        public void KeywordListsAndCountsOnlyMatchingTitles()
        {
            // The keyword matches regardless of case, comes back unchanged, and totalItem counts
            // only matching titles.
            var data = Matches("mADRId", 1, 6);

            Assert.Equal("mADRId", (string)data["keyword"]);
            Assert.Equal(1, (int)data["totalItem"]);
            Assert.Equal(new[] { "Real Madrid vs Barcelona" }, Titles(data));
        }

        [Fact]
        public void AwayTeamWithoutTitleTakesItsNameFromTheTitleAndItsOwnLogo()
        {
            // With no title on the away link, the name comes from the "Home vs Away" heading, and
            // the logo keeps the match's index 3.
            var match = Matches("Inter", 1, 6)["Items"].Single();

            Assert.Equal("Milan", (string)match["away"]);
            Assert.Equal("http://tructiepbongda.com/logo/3-away.png", (string)match["away_logo"]);
        }

        [Fact]
        public void MatchDetailListsAcestreamThenVietnameseCommentaryThenYoutube()
        {
            var match = Matches("Hà Nội", 1, 6)["Items"].Single();
            var call = $"CSharp.GetMatchDetail(\"{match["livelink"]}\", \"{match["XoiLacLink"]}\")";
            var streams = sites.Play("GetMatchDetailCallback", call)["data"];

            // Acestream links (type 1) come first, then xoilac's Vietnamese commentary (type 3),
            // then YouTube players (type 2); sopcast and Facebook links are left out.
            Assert.Equal(new[] { "Kênh stream 1", "Kênh stream 2", "Bình luận Tiếng Việt", "Kênh web 1", "Kênh web 2" }, streams.Select(s => (string)s["name"]));
            Assert.Equal(new[] { 1, 1, 3, 2, 2 }, streams.Select(s => (int)s["type"]));
            // Match 0's second acestream id is 0 * 2 + 1 printed as 40 hex digits.
            Assert.Equal("acestream://0000000000000000000000000000000000000001", (string)streams[1]["link"]);
            Assert.Equal("https://www.youtube.com/embed/0b", (string)streams[4]["link"]);

            var xoilacOnly = sites.Play("GetMatchDetailCallback", "CSharp.GetMatchDetail(\"\", \"http://live.xoilac.tv/kenh/11\")")["data"];
            Assert.Equal(3, (int)xoilacOnly.Single()["type"]);

            var unreachable = SitesFixture.Callback(sites.OutputUnreachable("CSharp.GetMatchDetail(\"http://tructiepbongda.com/truc-tiep/0\", \"\")"), "GetMatchDetailCallback");
            Assert.Equal(1, (int)unreachable["code"]);
        }

        [Fact]
        public void WebLiveGivesTheYoutubePlayersOfAPageAndFailsWithoutUrl()
        {
            // Page 2 gives embeds 2a and 2b, skipping the Facebook player between them.
            var result = JObject.Parse(new MatchController().GetWebLive("http://tructiepbongda.com/truc-tiep/2"));
            Assert.Equal(0, (int)result["code"]);
            Assert.Equal(new[] { "https://www.youtube.com/embed/2a", "https://www.youtube.com/embed/2b" }, result["data"].Select(s => (string)s["link"]));

            Assert.Equal(1, (int)JObject.Parse(new MatchController().GetWebLive(""))["code"]);
        }
    }
}
