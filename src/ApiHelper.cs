using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace MongoDBCRUD
{
    /// <summary>
    /// Shared client for the launch schedule service; InitializeClient must run before any fetch.
    /// </summary>
    public static class ApiHelper
    {
        public static HttpClient ApiClient { get; set; }

        public static void InitializeClient(string baseUri)
        {
            ApiClient = new HttpClient { BaseAddress = new Uri(baseUri) };
            ApiClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }
    }
}
