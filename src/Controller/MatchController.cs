/*
 * Scrapes football match listings from two sites with HtmlAgilityPack and returns them, or one
 * match's stream links, as strings made by UtilModel.ConvertObjectToString from a ResultModel.
 * GetMatchs merges both listings through GetAllMatchs. There, a xoilac match whose home and away
 * names both appear in a tructiepbongda title lends its link to that entry. SortByDate then keeps
 * matches dated within six days of today and puts featured ones of today and tomorrow first,
 * before GetMatchs pages the result. GetMatchDetail and GetWebLive scrape one match page for
 * acestream and web player links, and most scraping errors are swallowed per item or per link.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AndroidApp4.Model;
using HtmlAgilityPack;

namespace AndroidApp4.Controller
{
    public class MatchController
    {
        const string URL = "http://tructiepbongda.com/lich-truc-tiep-bong-da";
        const string TRUC_TIEP_BONG_DA_URL = "http://tructiepbongda.com";
        const string XOI_LAC_URL = "http://live.xoilac.tv";
        /// <summary>
        /// An anchor's href must contain this substring for GetLinkStream to list it as a stream.
        /// </summary>
        const string acestream = "acestream";

        protected static readonly int DefaultPageSize = 6;

        /// <summary>
        /// Lists the matches of both sites whose title holds keyWord, or all for an empty keyWord.
        /// Page numbers are 1-based. A pageIndex of 0 or less becomes 1, and a pageSize of 0 or
        /// less becomes DefaultPageSize.
        /// </summary>
        public string GetMatchs(string keyWord, int pageIndex, int pageSize)
        {
            ResultModel result = new ResultModel();
            // The code stays resFailed when the tructiepbongda page can't be loaded.
            result.code = (int)ResultCode.resFailed;
            DataModel<MatchModel> data = new DataModel<MatchModel>();
            data.pageIndex = pageIndex <= 0 ? 1 : pageIndex;
            data.pageSize = pageSize <= 0 ? DefaultPageSize : pageSize;
            try
            {
                // Both sites' listings, merged, so matches found only on xoilac are paged too.
                var list = GetAllMatchs();
                var listSorted = SortByDate(list);
                // A keyword keeps only the matches whose title holds it, ignoring case.
                data.keyword = keyWord;
                if (!string.IsNullOrEmpty(keyWord))
                {
                    listSorted = listSorted.Where(m => m.matchtitle != null && m.matchtitle.ToLower().Contains(keyWord.ToLower())).ToList();
                }
                // The page number becomes an offset: pageIndex 2 with pageSize 6 skips 6 items and
                // takes items 7 to 12, and a page past the end gives an empty sequence.
                data.Items = listSorted.Skip(data.pageIndex * data.pageSize - data.pageSize).Take(data.pageSize);
                // The total counts only matches whose date falls in the six-day window, because
                // SortByDate drops every other match, and that hold the keyword.
                data.totalItem = listSorted.Count();
                result.code = (int)ResultCode.resSuccess;
                result.data = data;
            }
            catch
            {

            }
            return UtilModel.ConvertObjectToString(result);
        }

        /// <summary>
        /// Walks the days from today (i = 0) to five days ahead and moves each match dated on day i
        /// out of listMatch into one of two lists, so the result is ordered by day and, within a
        /// day, by input order. On today and tomorrow, a match flagged IsGood or IsSuper goes to
        /// listGood, which precedes all of listNormal. The caller's list is changed: placed matches
        /// are removed from it, and what is left are the matches with no date in the window.
        /// </summary>
        private static List<MatchModel> SortByDate(List<MatchModel> listMatch)
        {
            List<MatchModel> listNormal = new List<MatchModel>();
            List<MatchModel> listGood = new List<MatchModel>();

            for (int i = 0; i < 6; i++)
            {
                try
                {
                    // Iterating a copy lets the loop remove matches from listMatch without
                    // breaking the enumerator, and removal keeps later days from rescanning
                    // matches already placed.
                    List<MatchModel> ls = new List<MatchModel>(listMatch);
                    foreach (MatchModel match in ls)
                    {

                        if (CompareDate(i, match.matchdate))
                        {
                            if (i < 2)
                            {
                                if (match.IsGood || match.IsSuper)
                                {
                                    // Tomorrow's featured matches sit among today's at the top, so
                                    // their time gets the date appended; "20:00" with date "15/03"
                                    // becomes "20:00 - 15/03".
                                    if (i == 1) match.matchtime = match.matchtime + " - " + match.matchdate;
                                    listGood.Add(match);
                                    listMatch.Remove(match);
                                    continue;
                                }
                            }
                            listNormal.Add(match);
                            listMatch.Remove(match);
                        }
                    }
                }
                catch
                {

                }
            }



            return listGood.Concat(listNormal).ToList();
        }

        /// <summary>
        /// Builds the merged list in xoilac order first, then appends the tructiepbongda matches
        /// that no xoilac item claimed.
        /// </summary>
        private static List<MatchModel> GetAllMatchs()
        {
            List<MatchModel> listFinal = new List<MatchModel>();
            var listXoiLac = GetLinkWebXoiLac();
            var listMatchStatus = GetMacths();
            foreach (var xoiLacItem in listXoiLac)
            {
                if (xoiLacItem.IsNormal)
                {
                    xoiLacItem.IsNormal = false;
                    xoiLacItem.IsXoiLac = true;
                }
                try
                {
                    // A matching tructiepbongda entry takes the xoilac link and is added in the
                    // xoilac item's place, keeping its own title, league and flags. An exception
                    // here, such as a null home or away name, drops this xoilac item.
                    var match = CheckDuplicate(listMatchStatus, xoiLacItem);
                    if (match != null)
                    {
                        var idx = listMatchStatus.IndexOf(match);
                        listMatchStatus[idx].XoiLacLink = xoiLacItem.XoiLacLink;
                        listFinal.Add(listMatchStatus[idx]);
                    }
                    else
                    {
                        listFinal.Add(xoiLacItem);
                    }
                }
                catch
                {

                }
            }
            // Appends each tructiepbongda match that was not already added through a merge.
            foreach (var matchStatusItem in listMatchStatus)
            {
                try
                {
                    // Contains uses reference equality unless MatchModel overrides Equals. Without
                    // an override, this check works only because merged entries are the same
                    // objects as those in listMatchStatus.
                    if (!listFinal.Contains(matchStatusItem))
                    {
                        listFinal.Add(matchStatusItem);
                    }
                }
                catch
                {

                }
            }
            return listFinal;
        }
        //match title
        private static MatchModel CheckDuplicate(List<MatchModel> listMatchValue, MatchModel match)
        {
            // Returns the first entry whose lowercased title contains both lowercased team names
            // as substrings, so a short name also matches a longer name that contains it. Returns
            // null when no entry matches, and throws to the caller if a checked title is null or a
            // name on match is null.
            foreach (var matchItem in listMatchValue)
            {
                if (matchItem.matchtitle.ToLower().Contains(match.home.ToLower())
                    && matchItem.matchtitle.ToLower().Contains(match.away.ToLower())
                    )
                {
                    return matchItem;
                }
            }
            return null;
        }


        /// <summary>
        /// Builds the stream list for one match page: acestream links first, then the optional
        /// xoilac link, then the web player links. An empty link gives success with at most the
        /// xoilac entry, because both scrapers return an empty list for it.
        /// </summary>
        public string GetMatchDetail(string link, string linkXoiLac)
        {
            ResultModel result = new ResultModel();
            result.code = (int)ResultCode.resFailed;
            try
            {
                // The code stays resFailed when the match page can't be loaded.
                var list = GetLinkStream(link);
                var listWeb = GetLinkWeb(link);
                if (!string.IsNullOrEmpty(linkXoiLac))
                {
                    StreamInfo stream = new StreamInfo(3);
                    stream.link = linkXoiLac;
                    stream.name = "Bình luận Tiếng Việt";
                    // Added after the acestream links so that it comes before the web links joined
                    // by the next Concat.
                    list.Add(stream);
                }
                result.data = list.Concat(listWeb).ToList();
                result.code = (int)ResultCode.resSuccess;
            }
            catch
            {

            }
            return UtilModel.ConvertObjectToString(result);
        }

        /// <summary>
        /// Succeeds for any non-empty url, even when the page can't be loaded or has no matching
        /// links, because GetLinkWeb catches its own errors and returns an empty list.
        /// </summary>
        public string GetWebLive(string url)
        {
            ResultModel result = new ResultModel();
            result.code = (int)ResultCode.resFailed;
            if (!string.IsNullOrEmpty(url))
            {
                result.data = GetLinkWeb(url);
                result.code = (int)ResultCode.resSuccess;
            }

            return UtilModel.ConvertObjectToString(result);
        }







        /// <summary>
        /// Each match reads from a fixed set of child div elements. Child 0 holds the league, 1 the
        /// time and date, 2 the home team, 3 the title and featured style, 4 the away team, and 5
        /// the live link. If the league, time, live link, home logo or away logo is missing, the
        /// whole match is skipped.
        /// </summary>
        private static List<MatchModel> GetMacths()
        {

            HtmlAgilityPack.HtmlWeb web = new HtmlAgilityPack.HtmlWeb();
            // This load is outside any try, so a failure propagates out of GetMacths to its
            // caller.
            var doc = web.Load(TRUC_TIEP_BONG_DA_URL, "GET");

            // The class value must equal "match" exactly after lowercasing, so a div carrying
            // extra classes is not picked up.
            var divsMatch = doc.DocumentNode.Descendants("div")
                       .Where(d =>
                            d.Attributes.Contains("class")
                            &&
                            d.Attributes["class"].Value.ToLower().Equals("match"));
            List<MatchModel> list = new List<MatchModel>();
            foreach (var divMatch in divsMatch)
            {
                MatchModel match = new MatchModel();
                try
                {
                    // Descendants returns every nested div in document order, not only direct
                    // children, so the indices below also count divs nested inside earlier ones.
                    var children = divMatch.Descendants("div").ToList();
                    match.league = children[0].Descendants("a").FirstOrDefault().Attributes["title"].Value.Trim();
                    match.matchtime = children[1].Descendants("b").FirstOrDefault().InnerText.Trim();
                    try
                    {
                        // A missing date is only logged and matchdate stays unset, so CompareDate
                        // returns false for it and SortByDate leaves the match out.
                        match.matchdate = children[1].Descendants("p").FirstOrDefault().InnerText.Trim();

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                    }
                    try
                    {
                        match.matchtitle = children[3].Descendants("h1").FirstOrDefault().InnerText.Trim();
                        // A class containing "black" sets IsGood, otherwise a class containing
                        // "green" sets IsSuper, and either one clears IsNormal.
                        var type = children[3].Descendants("h1").FirstOrDefault().Attributes["class"];
                        if (type != null)
                        {
                            var at = type.Value.ToLower();
                            if (at.Contains("black"))
                            {
                                match.IsGood = true;
                                match.IsNormal = false;
                            }
                            else if (at.Contains("green"))
                            {
                                match.IsSuper = true;
                                match.IsNormal = false;
                            }
                        }
                    }
                    catch
                    {

                    }

                    try
                    {
                        match.home = children[2].Descendants("a").FirstOrDefault().Attributes["title"].Value.Trim();
                        match.home_logo = children[2].Descendants("img").FirstOrDefault().Attributes["src"].Value.Trim();
                    }
                    catch
                    {
                        // Without a team link, the home name falls back to the title text before "
                        // vs ". A null title throws here into the outer catch, which skips the
                        // match.
                        var arr = match.matchtitle.Split(new string[] { @" vs " }, StringSplitOptions.None);
                        match.home = arr[0];
                        match.home_logo = children[2].Descendants("img").FirstOrDefault().Attributes["src"].Value.Trim();
                    }

                    try
                    {
                        match.away = children[4].Descendants("a").FirstOrDefault().Attributes["title"].Value.Trim();
                        match.away_logo = children[4].Descendants("img").FirstOrDefault().Attributes["src"].Value.Trim();
                    }
                    catch
                    {
                        var arr = match.matchtitle.Split(new string[] { @" vs " }, StringSplitOptions.None);
                        // A title without " vs " splits into one element, so the away name becomes
                        // the whole title.
                        match.away = arr.Length > 1 ? arr[1] : arr[0];
                        match.away_logo = children[4].Descendants("img").FirstOrDefault().Attributes["src"].Value.Trim();
                    }

                    match.livelink = children[5].Descendants("a").FirstOrDefault().Attributes["href"].Value.Trim();
                    list.Add(match);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return list;
        }

        /// <summary>
        /// Lists acestream links from the first div whose id contains "sopcast" and whose class
        /// contains the given class string. The names are numbered from 1, and links without
        /// acestream don't use up a number. With no such div, FirstOrDefault gives null, the
        /// Descendants call throws and is logged, and the list comes back empty.
        /// </summary>
        private static List<StreamInfo> GetLinkStream(string url)
        {
            List<StreamInfo> list = new List<StreamInfo>();
            if (string.IsNullOrEmpty(url)) return list;
            HtmlWeb web = new HtmlWeb();
            // Unlike GetLinkWeb, this load is outside any try, so a failure reaches GetMatchDetail
            // and leaves its result at resFailed.
            var doc = web.Load(url);

            var divsMatch = doc.DocumentNode.Descendants("div")
                       .Where(d =>
                            d.Attributes.Contains("id")
                            && d.Attributes["id"].Value.ToLower().Contains("sopcast")
                            && d.Attributes.Contains("class")
                            && d.Attributes["class"].Value.ToLower().Contains("et-learn-more et-open clearfix"));
            if (divsMatch != null)
            {
                try
                {
                    var divMatch = divsMatch.FirstOrDefault();
                    var tags = divMatch.Descendants("a");
                    int idx = 1;
                    foreach (var a in tags)
                    {
                        try
                        {
                            var link = a.Attributes["href"].Value.Trim();
                            if (link.Contains(acestream))
                            {
                                StreamInfo info = new StreamInfo(1);
                                info.link = link;
                                info.name = "Kênh stream " + idx;
                                list.Add(info);
                                idx++;
                            }

                        }
                        catch
                        {

                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
            }
            return list;
        }

        /// <summary>
        /// Reads only the first five anchors of the first div whose id contains "live". It keeps an
        /// anchor when its class contains "webplayer-icon" and its first span's text contains
        /// "youtube". An anchor with no class attribute or no span throws and is skipped. Numbering
        /// counts only kept links, so the second kept link is named with 2 even if it was the fifth
        /// anchor.
        /// </summary>
        private static List<StreamInfo> GetLinkWeb(string url)
        {
            List<StreamInfo> list = new List<StreamInfo>();
            if (string.IsNullOrEmpty(url)) return list;
            try
            {
                HtmlWeb web = new HtmlWeb();
                var doc = web.Load(url);

                var divsMatch = doc.DocumentNode.Descendants("div")
                           .Where(d =>
                                d.Attributes.Contains("id")
                                && d.Attributes["id"].Value.ToLower().Contains("live")
                                && d.Attributes.Contains("class")
                                && d.Attributes["class"].Value.ToLower().Contains("et-learn-more et-open clearfix"));
                if (divsMatch != null)
                {
                    try
                    {
                        var divMatch = divsMatch.FirstOrDefault();
                        var tags = divMatch.Descendants("a").Take(5);
                        int idx = 1;
                        foreach (var a in tags)
                        {
                            try
                            {
                                if (a.Attributes["class"].Value.Contains("webplayer-icon"))
                                {
                                    var link = a.Attributes["href"].Value.Trim();
                                    StreamInfo info = new StreamInfo(2);
                                    info.link = link;
                                    string type = a.Descendants("span").FirstOrDefault().InnerText.ToLower().Trim();
                                    if (type.Contains("youtube"))
                                    {
                                        info.name = "Kênh web " + idx;
                                        list.Add(info);
                                        idx++;
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            catch
            {

            }
            return list;
        }

        /// <summary>
        /// The class value is lowercased before the exact comparison, so className has to be passed
        /// in lowercase to match. When no such div exists, the exception is logged and null is
        /// returned.
        /// </summary>
        private static string GetValueFromXoiLacDiv(HtmlNode node, string className)
        {
            try
            {
                return node.Descendants("div").Where(d => d.Attributes.Contains("class")
                   && d.Attributes["class"].Value.ToLower().Equals(className)).FirstOrDefault().InnerText.Trim();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return null;
        }
        /// <summary>
        /// Any failure before the loop, such as a page without the js-list-channel element, is
        /// swallowed and yields an empty list.
        /// </summary>
        private static List<MatchModel> GetLinkWebXoiLac()
        {
            List<MatchModel> list = new List<MatchModel>();

            try
            {
                HtmlWeb web = new HtmlWeb();
                var doc = web.Load(XOI_LAC_URL);

                var div = doc.DocumentNode.Descendants("div")
                   .Where(d => d.Attributes.Contains("id")
                   && d.Attributes["id"].Value.ToLower().Equals("js-list-channel")).FirstOrDefault();
                var lis = div.Descendants("li")
                   .Where(d => d.Attributes.Contains("class")
                   && d.Attributes["class"].Value.ToLower().Equals("swiper-slide"));

                foreach (var li in lis)
                {
                    MatchModel match = new MatchModel();
                    try
                    {
                        match.league = GetValueFromXoiLacDiv(li, "league");
                        match.matchtitle = GetValueFromXoiLacDiv(li, "title");
                        // A null title throws here, so the outer catch skips the item. A title
                        // holding the quoted phrase is left out on purpose.
                        if (match.matchtitle.Contains("đoàn thể thao Việt Nam")) continue;

                        try
                        {
                            match.matchtime = li.Descendants("div").Where(d => d.Attributes.Contains("class")
                                && d.Attributes["class"].Value.ToLower().Equals("time")).FirstOrDefault().InnerHtml.Trim();
                            // The time is taken from the text after the first closing span tag,
                            // then split on spaces: "<span>x</span>20:00 15/03" gives time "20:00"
                            // and date "15/03".
                            int idx = match.matchtime.IndexOf("</span>");
                            match.matchtime = match.matchtime.Substring(idx + "</span>".Length, match.matchtime.Length - idx - "</span>".Length);
                            var arr = match.matchtime.Split(' ');
                            // Text holding "nay" gets today's date and text holding "mai" gets
                            // tomorrow's, written as day/month with only the month padded. Day 5
                            // of month 3 gives "5/03", which CompareDate still matches because it
                            // parses both parts as integers.
                            if (match.matchtime.Contains("nay"))
                            {
                                match.matchtime = arr[0].Trim();
                                var day = DateTime.Now.Day.ToString();
                                var month = DateTime.Now.Month.ToString();
                                if (month.Length == 1) month = "0" + month;
                                match.matchdate = day + "/" + month;
                            }
                            else if (match.matchtime.Contains("mai"))
                            {
                                match.matchtime = arr[0].Trim();
                                // AddDays rolls over month ends, so the day after day 31 of month
                                // 3 is written "1/04".
                                var day = DateTime.Now.AddDays(1).Day.ToString();
                                var month = DateTime.Now.AddDays(1).Month.ToString();
                                if (month.Length == 1) month = "0" + month;
                                match.matchdate = day + "/" + month;
                            }
                            else
                            {
                                match.matchtime = arr[0].Trim();
                                match.matchdate = arr[1].Trim();
                            }
                        }
                        catch
                        {

                        }
                        try
                        {
                            // A title like "A - B" gives home "A" and away "B". A title without a
                            // hyphen sets home to the whole title and leaves away unset, and the
                            // exception is swallowed.
                            var arr = match.matchtitle.Split('-');
                            match.home = arr[0].Trim();
                            match.away = arr[1].Trim();
                        }
                        catch
                        {

                        }
                        try
                        {
                            var link = li.Descendants("a").FirstOrDefault().Attributes["href"].Value.Trim();
                            if (!string.IsNullOrEmpty(link))
                            {
                                // The href is joined directly to the site root, so a relative path
                                // that begins with "/" gives a full address.
                                match.XoiLacLink = XOI_LAC_URL + link;
                            }
                        }
                        catch
                        {

                        }
                        // Each xoilac match is flagged this way before GetAllMatchs decides
                        // whether to merge it into a tructiepbongda entry.
                        match.IsNormal = false;
                        match.IsXoiLac = true;
                        list.Add(match);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
            }
            catch
            {

            }
            return list;
        }

        /// <summary>
        /// Checks whether a "day/month" string falls on the date dayFromNow days from today,
        /// comparing only day and month. When today is day 30 of month 12, dayFromNow 3 gives day 2
        /// of month 1, so "2/01" returns true. A null, malformed or non-numeric string returns
        /// false, and any part after a second '/' is ignored.
        /// </summary>
        public static bool CompareDate(int dayFromNow, string dateTime)
        {
            try
            {
                var dateParam = dateTime.Split('/');

                var d1 = DateTime.Now.AddDays(dayFromNow).Day;
                var m1 = DateTime.Now.AddDays(dayFromNow).Month;

                var d2 = int.Parse(dateParam[0]);
                var m2 = int.Parse(dateParam[1]);
                return (d1 == d2) && (m1 == m2);
            }
            catch
            {

            }
            return false;
        }

    }
}
