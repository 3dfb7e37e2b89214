// Stand-in for the launch schedule web service on http://localhost:8080/: /1.4/launch/next/{n}
// answers the first n launches of launches.json in the service's 1.4 shape, any other path 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace Stubs
{
    public static class LaunchLibraryStub
    {
        public static void Start()
        {
            var launches = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "launches.json"))).AsArray();
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:8080/");
            listener.Start();
            MongoStub.Run(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string path = context.Request.Url.AbsolutePath;
                    using HttpListenerResponse response = context.Response;
                    if (!path.StartsWith("/1.4/launch/next/") || !int.TryParse(path[17..], out int count))
                    {
                        response.StatusCode = 404;
                        continue;
                    }
                    var sent = launches.Take(count).Select(l => l.ToJsonString()).ToList();
                    // Offset is always 0 here and the count comes from the path only; query
                    // parameters such as offset are not read, though the real service honours
                    // offset.
                    byte[] body = Encoding.UTF8.GetBytes(
                        $"{{\"launches\":[{string.Join(",", sent)}],\"offset\":0,\"count\":{sent.Count},\"total\":{launches.Count}}}");
                    response.ContentType = "application/json";
                    response.OutputStream.Write(body);
                }
            });
        }
    }
}
