/*
 * Requests 500 upcoming launches from the launch schedule API and stores each one as a document in
 * the LaunchSchedules collection. InsertLaunchData gets the list through LoadLaunchList, copies
 * each launch into a new record and sets its Id from a running counter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MongoDBCRUD
{
    public class InsertLaunchDataProcess
    {
        private static readonly string keyWord = "launch";
        private static readonly int numOfLaunches = 500;
        private static readonly string launchCollectionName = "LaunchSchedules";
        /// <summary>
        /// Static and never reset, so a second InsertLaunchData call in the same process continues
        /// numbering, for example from 501.
        /// </summary>
        static int counter = 0;

        public static async Task<IList<LaunchModel>> LoadLaunchList()
        {
            // These values form "launch/next/500", which is appended to the client's base address.
            var results = await LaunchScheduleProcess.LoadLaunchScheduleData(keyWord, numOfLaunches.ToString());

            return results.Launches;
        }

        public static async Task InsertLaunchData(MongoCRUD db)
        {
            var launches = await LoadLaunchList();

            foreach (LaunchModel launch in launches)
            {
                // Incremented before use, so the first launch gets Id 1.
                counter += 1;

                LaunchModel record = new LaunchModel
                {
                    Id = counter,
                    Name = launch.Name,
                    WindowStart = launch.WindowStart,
                    Status = launch.Status,
                    VidURLs = launch.VidURLs,
                    InfoURLs = launch.InfoURLs,
                    Location = launch.Location,
                    Rocket = launch.Rocket,
                    Missions = launch.Missions,
                    Lsp = launch.Lsp
                };

                // Each record is a separate InsertOne call, made in the order the API returned.
                db.InsertRecord(launchCollectionName, record);
            }     
        }
    }
}
