// Stand-in for the two listing sites, http://tructiepbongda.com and http://live.xoilac.tv, which
// can't be reached here. The app reaches it as its HTTP proxy, so each request names its site in
// the Host header. The pages are rendered from matches.json beside this file, each match dated by
// a day offset from today, in the structure that MatchController reads.
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace Sites
{
    public record Match(string Site, int? Day, string Time, string League, string Home, string Away, string Style, bool AwayUntitled);

    public static class Program
    {
        const string TructiepbongdaHost = "tructiepbongda.com";
        const string XoilacHost = "live.xoilac.tv";
        const string MatchPath = "/truc-tiep/";

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        public static WebApplication Build(string[] args)
        {
            var app = WebApplication.Create(args);
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "matches.json"));
            var matches = JsonSerializer.Deserialize<List<Match>>(json, new JsonSerializerOptions(JsonSerializerDefaults.Web));
            app.Run(async context =>
            {
                var page = Render(context.Request.Host.Host, context.Request.Path, matches);
                if (page == null)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.ContentType = "text/html; charset=utf-8";
                await context.Response.WriteAsync("<html><body>" + page + "</body></html>");
            });
            return app;
        }

        static string Render(string host, string path, List<Match> matches)
        {
            if (host == TructiepbongdaHost && path == "/") return TructiepbongdaHome(matches);
            if (host == TructiepbongdaHost && path.StartsWith(MatchPath) && int.TryParse(path.Substring(MatchPath.Length), out var i)
                && i >= 0 && i < matches.Count && matches[i].Site != "xoilac") return MatchPage(i);
            if (host == XoilacHost && path == "/") return XoilacHome(matches);
            return null;
        }

        static string Date(int day)
        {
            return DateTime.Now.AddDays(day).ToString("dd/MM", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// One div "match" a match, its six inner divs in the order MatchController reads them.
        /// </summary>
        static string TructiepbongdaHome(List<Match> matches)
        {
            var html = new StringBuilder();
            for (var i = 0; i < matches.Count; i++)
            {
                var m = matches[i];
                if (m.Site == "xoilac") continue;
                var date = m.Day == null ? "" : "<p>" + Date(m.Day.Value) + "</p>";
                var awayLogo = $"<img src=\"http://{TructiepbongdaHost}/logo/{i}-away.png\">";
                var away = m.AwayUntitled ? awayLogo : $"<a title=\"{m.Away}\">{awayLogo}</a>";
                html.Append($"<div class=\"match\"><div><a title=\"{m.League}\">{m.League}</a></div>")
                    .Append($"<div><b>{m.Time}</b>{date}</div>")
                    .Append($"<div><a title=\"{m.Home}\"><img src=\"http://{TructiepbongdaHost}/logo/{i}-home.png\"></a></div>")
                    .Append($"<div><h1 class=\"{m.Style}\">{m.Home} vs {m.Away}</h1></div>")
                    .Append($"<div>{away}</div>")
                    .Append($"<div><a href=\"http://{TructiepbongdaHost}{MatchPath}{i}\">Xem</a></div></div>");
            }
            return html.ToString();
        }

        /// <summary>
        /// Two acestream links with a sopcast one between them, and two YouTube web players with
        /// another kind between them.
        /// </summary>
        static string MatchPage(int i)
        {
            const string block = "class=\"et-learn-more et-open clearfix\"";
            return $"<div id=\"sopcast-{i}\" {block}><a href=\"acestream://{i * 2:x40}\">Ace 1</a>"
                + $"<a href=\"sop://broker.sopcast.com:3912/{i}\">Sopcast</a><a href=\"acestream://{i * 2 + 1:x40}\">Ace 2</a></div>"
                + $"<div id=\"live-{i}\" {block}><a class=\"webplayer-icon\" href=\"https://www.youtube.com/embed/{i}a\"><span>Youtube</span></a>"
                + $"<a class=\"webplayer-icon\" href=\"https://www.facebook.com/video/{i}\"><span>Facebook</span></a>"
                + $"<a class=\"webplayer-icon\" href=\"https://www.youtube.com/embed/{i}b\"><span>Youtube</span></a></div>";
        }

        /// <summary>
        /// The channel slider: one li a match on xoilac, its time "HH:mm Hôm nay", "HH:mm Ngày mai"
        /// or "HH:mm dd/MM".
        /// </summary>
        static string XoilacHome(List<Match> matches)
        {
            var html = new StringBuilder("<div id=\"js-list-channel\"><ul>");
            for (var i = 0; i < matches.Count; i++)
            {
                var m = matches[i];
                if (m.Site == "tructiepbongda") continue;
                var title = m.Away == null ? m.Home : m.Home + " - " + m.Away;
                var day = m.Day == 0 ? "Hôm nay" : m.Day == 1 ? "Ngày mai" : Date(m.Day.Value);
                html.Append($"<li class=\"swiper-slide\"><a href=\"/kenh/{i}\">{m.League}</a><div class=\"league\">{m.League}</div>")
                    .Append($"<div class=\"title\">{title}</div><div class=\"time\"><span>Trực tiếp</span>{m.Time} {day}</div></li>");
            }
            return html.Append("</ul></div>").ToString();
        }
    }
}
