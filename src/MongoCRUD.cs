using MongoDB.Bson;
using MongoDB.Driver;
using System.Collections.Generic;

namespace MongoDBCRUD
{
    public class MongoCRUD
    {
        private readonly IMongoDatabase db;
        private readonly MongoClient client;

        public MongoCRUD(string database)
        {
            // No connection string, so the driver connects to its default local server.
            client = new MongoClient();
            db = client.GetDatabase(database);
        }

        //deletes the database
        public void DropDB(string database)
        {
            // Removes the whole database by name, not only the one this instance opened.
            client.DropDatabase(database);
        }
        
        //deletes the specified table
        public void DropCollect(string table)
        {
            db.DropCollection(table);
        }

        //inserts a record into the specified table
        public void InsertRecord<T>(string table, T record)
        {
            var collection = db.GetCollection<T>(table);
            collection.InsertOne(record);
        }

        //gets all records from a collection in the database
        public List<T> LoadRecords<T>(string table)
        {
            var collection = db.GetCollection<T>(table);

            return collection.Find(new BsonDocument()).ToList();
        }

        //gets records based on id
        public T LoadRecordById<T>(string table, int id)
        {
            var collection = db.GetCollection<T>(table);
            // Matches the field named "Id" by name; with the default mapping an int Id property is
            // stored as "_id", so this may match nothing.
            var filter = Builders<T>.Filter.Eq("Id", id);

            // First throws when no record matches.
            return collection.Find(filter).First();
        }

        //inserts or replaces a record based on id
        public void UpsertRecord<T>(string table, int id, T record)
        {
            //upsert is if newly created then insert but if it already exists then update
            var collection = db.GetCollection<T>(table);

            // Filters on "_id" directly, unlike the "Id" filters used for loading and deleting.
            var filter = new BsonDocument("_id", id);
            var options = new UpdateOptions { IsUpsert = true };

            // Replaces the whole document; fields absent from the record are removed.
            collection.ReplaceOne(filter, record, options);
        }

        //deletes record from a collection
        public void DeleteRecord<T>(string table, int id)
        {
            var collection = db.GetCollection<T>(table);
            var filter = Builders<T>.Filter.Eq("Id", id);

            // Removes at most one match and does nothing when none exists.
            collection.DeleteOne(filter);
        }
    }
}
