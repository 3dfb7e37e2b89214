using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using System;

namespace MongoDBCRUD
{
    /// <summary>
    /// A user with a location. Its Guid Id is marked as the document's _id.
    /// </summary>
    public class UserModel
    {
        [BsonId]
        public Guid Id { get; set; }
        public UserLocationModel Location { get; set; }
    }
}
