using Newtonsoft.Json;

namespace AndroidApp4.Model
{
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
            string json = JsonConvert.SerializeObject(obj, settings);

            return json;
        }
    }
}
