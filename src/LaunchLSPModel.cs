namespace MongoDBCRUD
{
    /// <summary>
    /// Launch service provider of a launch.
    /// </summary>
    public class LaunchLSPModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
