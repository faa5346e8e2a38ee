/*
 * One match listing: league, time, title, date, both teams with logos, a live link, plus IsXoiLac
 * and XoiLacLink. A new instance starts with only IsNormal set among the three level flags.
 */
namespace AndroidApp4.Model
{
    public class MatchModel
    {
        public MatchModel()
        {
            IsSuper = false;
            IsGood = false;
            IsNormal = true;
        }
        public string league { get; set; }
        public string matchtime { get; set; }
        public string matchtitle { get; set; }
        public string matchdate { get; set; }
        public string home { get; set; }
        public string home_logo { get; set; }
        public string away { get; set; }
        public string away_logo { get; set; }
        public string livelink { get; set; }
        public bool IsSuper { get; set; }
        public bool IsNormal { get; set; }
        public bool IsGood { get; set; }
        public bool IsXoiLac { get; set; }
        public string XoiLacLink { get; set; }
    }
}
