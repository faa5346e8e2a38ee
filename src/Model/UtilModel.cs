using Newtonsoft.Json;

namespace AndroidApp4.Model
{
    internal enum ResultCode
    {
        resSuccess,  //Thông tin hợp lệ
        resFailed    // thông tin không hợp lệ
    }


    public enum MATCH_LEVEL
    {
        Normal, //thường
        Good,   //tốt
        Super   //siêu phẩm
    }

    public class UtilModel
    {
        /// <summary>
        /// Dates are written as day/month/year in UTC, so the time of day is dropped.
        /// </summary>
        public static string ConvertObjectToString(object obj)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                DateFormatString = "dd/MM/yyyy",
                DateTimeZoneHandling = DateTimeZoneHandling.Utc
            };
            return JsonConvert.SerializeObject(obj, settings);
        }
    }
}
