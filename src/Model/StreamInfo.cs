/*
 * One stream's link and name, with an integer type the constructor requires.
 */
namespace AndroidApp4.Model
{
    public class StreamInfo
    {
        public StreamInfo(int type)
        {
            this.type = type;
        }
        public string link { get; set; }
        public string name { get; set; }
        public int type { get; set; }
    }
}
