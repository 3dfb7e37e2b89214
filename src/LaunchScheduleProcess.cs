using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace MongoDBCRUD
{
    public class LaunchScheduleProcess
    {
        /// <summary>
        /// With both arguments set, "launch" and "500" give launchlibrary.net/1.4/launch/next/500.
        /// </summary>
        public static async Task<LaunchResultsModel> LoadLaunchScheduleData(string key = "", string value = "")
        {
            string url;

            // Either argument empty falls back to the site root, whose response may not contain a
            // Launches list.
            if (key != "" && value != "")
            {
                url = @"https://launchlibrary.net/1.4/" + key + "/next/" + value;
                Console.WriteLine(url);
            }
            else
            {
                Console.WriteLine("No key or value data.");
                url = @"https://launchlibrary.net";
            }

            using (HttpResponseMessage response = await ApiHelper.ApiClient.GetAsync(url))
            {
                if (response.IsSuccessStatusCode)
                {
                    LaunchResultsModel result = await response.Content.ReadAsAsync<LaunchResultsModel>();
                    return result;
                }
                else
                {
                    // Any non-success status surfaces as an exception carrying only the reason
                    // phrase.
                    throw new Exception(response.ReasonPhrase);
                }
            }
        }
    }
}
