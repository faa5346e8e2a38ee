/*
 * Holds a link and a name for one web entry.
 */
namespace AndroidApp4.Model
{
    public class WebInfo
    {
        public string link { get; set; }
        public string name { get; set; }
    }
}
