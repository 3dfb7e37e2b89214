using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace MongoDBCRUD
{
    public class LaunchScheduleProcess
    {
        /// <summary>
        /// With both arguments set, "launch" and "500" give the client's base + launch/next/500.
        /// </summary>
        public static async Task<LaunchResultsModel> LoadLaunchScheduleData(string key = "", string value = "")
        {
            string url;
            Uri baseUri = ApiHelper.ApiClient.BaseAddress;

            // Either argument empty falls back to the root of the base's site, whose response may not
            // contain a Launches list.
            if (key != "" && value != "")
            {
                url = baseUri + key + "/next/" + value;
                Console.WriteLine(url);
            }
            else
            {
                Console.WriteLine("No key or value data.");
                url = baseUri.GetLeftPart(UriPartial.Authority);
            }

            using (HttpResponseMessage response = await ApiHelper.ApiClient.GetAsync(url))
            {
                if (response.IsSuccessStatusCode)
                {
                    return await response.Content.ReadAsAsync<LaunchResultsModel>();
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
