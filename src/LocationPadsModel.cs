namespace MongoDBCRUD
{
    /// <summary>
    /// One launch pad of a launch site.
    /// </summary>
    public class LocationPadsModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
