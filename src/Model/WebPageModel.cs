/*
 * Wraps a single src string, set by the constructor and writable afterwards.
 */
namespace AndroidApp4.Model
{
    public class WebPageModel
    {
        public WebPageModel(string src)
        {
            this.src = src;
        }
        public string src { get; set; }
    }
}
