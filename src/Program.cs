/*
 * Clears the SpaceLaunches database, points the shared HTTP client at the launch API and inserts
 * the fetched launches into MongoDB. It then waits for a key press before exiting.
 */
using System;
using System.Threading.Tasks;

namespace MongoDBCRUD
{
    class Program
    {
        private static readonly string databaseName = "SpaceLaunches";
        /// <summary>
        /// The base address needs a trailing slash, because the key is appended to it directly.
        /// </summary>
        private static readonly string baseUri = Environment.GetEnvironmentVariable("LAUNCHLIBRARY_URI") ?? "https://launchlibrary.net/1.4/";

        static async Task Main()
        {
            MongoCRUD drop = new MongoCRUD(databaseName);
            drop.DropDB(databaseName);

            MongoCRUD db = new MongoCRUD(databaseName);
            ApiHelper.InitializeClient(baseUri);

            Console.Write("This is the web api for the launch schedules data: ");
            Console.WriteLine(baseUri);

            await InsertLaunchDataProcess.InsertLaunchData(db);

            Console.WriteLine("Press any button to close this window.");
            Console.ReadKey();
        }
    }
}
