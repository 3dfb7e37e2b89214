/*
 * A launch as read from the API and stored in MongoDB. Before storage, the API's Id is replaced by
 * a sequential counter. The MongoDB driver by convention maps the Id property to _id.
 */
using System.Collections.Generic;

namespace MongoDBCRUD
{
    public class LaunchModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string WindowStart { get; set; }
        public int Status { get; set; }
        public IList<string> VidURLs { get; set; }
        public IList<string> InfoURLs { get; set; }
        public LaunchLocationModel Location { get; set; }
        public LaunchRocketModel Rocket { get; set; }
        public IList<LaunchMissionModel> Missions { get; set; }
        public LaunchLSPModel Lsp { get; set; }
    }
}
