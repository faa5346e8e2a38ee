/*
 * Pairs an untyped data payload with an integer status code.
 */
using System;

namespace AndroidApp4.Model
{
    public class ResultModel
    {
        public Object data { get; set; }
        public int code { get; set; }
    }
}
