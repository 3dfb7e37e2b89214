namespace MongoDBCRUD
{
    /// <summary>
    /// Rocket that flies a launch.
    /// </summary>
    public class LaunchRocketModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
