using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;

namespace MongoDBCRUD
{
    /// <summary>
    /// A latitude and longitude pair, both stored as strings.
    /// </summary>
    public class UserLocationModel
    {
        public string Latitude { get; set; }
        public string Longitude { get; set; }
    }
}
