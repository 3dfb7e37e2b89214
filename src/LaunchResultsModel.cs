/*
 * The API response envelope that holds the list of launches.
 */
using System.Collections.Generic;

namespace MongoDBCRUD
{
    public class LaunchResultsModel
    {
        public IList<LaunchModel> Launches { get; set; }
    }
}
