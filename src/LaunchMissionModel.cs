/*
 * A mission attached to a launch, as read from the API.
 */
namespace MongoDBCRUD
{
    public class LaunchMissionModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
