// Stand-in for a MongoDB server: an in-memory store behind MongoDB's wire protocol on
// 127.0.0.1:27017, answering only the commands that MongoCRUD's calls send.
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Stubs
{
    public static class MongoStub
    {
        // database, then collection, then documents
        private static readonly Dictionary<string, Dictionary<string, List<BsonDocument>>> store = new();
        private static int connections;

        public static void Start()
        {
            var listener = new TcpListener(IPAddress.Loopback, 27017);
            listener.Start();
            Run(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Run(() => Serve(client));
                }
            });
        }

        internal static void Run(ThreadStart work) => new Thread(work) { IsBackground = true }.Start();

        // Answers OP_QUERY (2004) with OP_REPLY (1), and OP_MSG (2013) with OP_MSG.
        private static void Serve(TcpClient client)
        {
            int connectionId = Interlocked.Increment(ref connections);
            using NetworkStream stream = client.GetStream();
            var reader = new BinaryReader(stream);
            var writer = new BinaryWriter(stream);
            try
            {
                while (true)
                {
                    int length = reader.ReadInt32(), requestId = reader.ReadInt32(), responseTo = reader.ReadInt32(), opCode = reader.ReadInt32();
                    var input = new BsonStreamAdapter(new MemoryStream(reader.ReadBytes(length - 16)));
                    input.ReadInt32(); // flags
                    bool query = opCode == 2004;
                    var command = new BsonDocument();
                    if (query)
                    {
                        input.ReadCString(Utf8Encodings.Strict); // collection name
                        input.ReadInt64(); // numbers to skip and to return
                        command = ReadDocument(input);
                    }
                    // OP_MSG: the kind-0 section, with each kind-1 section added as an array
                    while (!query && input.Position < input.Length)
                    {
                        if (input.ReadByte() == 0)
                        {
                            command.AddRange(ReadDocument(input));
                            continue;
                        }
                        long end = input.Position + input.ReadInt32();
                        var documents = new BsonArray();
                        command.Add(input.ReadCString(Utf8Encodings.Strict), documents);
                        while (input.Position < end) documents.Add(ReadDocument(input));
                    }
                    byte[] reply = Execute(command, connectionId).ToBson();
                    writer.Write((query ? 36 : 21) + reply.Length);
                    writer.Write(0);
                    writer.Write(requestId);
                    writer.Write(query ? 1 : 2013);
                    writer.Write(0); // flags
                    if (query)
                    {
                        writer.Write(0L); // cursor id
                        writer.Write(0); // starting from
                        writer.Write(1); // documents returned
                    }
                    else
                    {
                        writer.Write((byte)0); // a kind-0 section
                    }
                    writer.Write(reply);
                }
            }
            catch (IOException)
            {
                // the driver closed the connection
            }
        }

        private static BsonDocument ReadDocument(BsonStream input) => BsonSerializer.Deserialize<BsonDocument>(new BsonBinaryReader(input));

        private static BsonDocument Execute(BsonDocument command, int connectionId)
        {
            string name = command.GetElement(0).Name;
            var reply = new BsonDocument("ok", 1);
            if (name is "isMaster" or "hello")
            {
                return reply.Add("ismaster", true).Add("helloOk", true).Add("maxWireVersion", 13).Add("connectionId", connectionId);
            }
            string databaseName = command["$db"].AsString, collectionName = command[0].ToString();
            lock (store)
            {
                if (!store.TryGetValue(databaseName, out var database)) store[databaseName] = database = new();
                if (!database.TryGetValue(collectionName, out var documents)) documents = new();
                if (name is "insert" or "update") database[collectionName] = documents;
                switch (name)
                {
                    case "dropDatabase":
                        store.Remove(databaseName);
                        return reply;
                    case "drop":
                        database.Remove(collectionName);
                        return reply;
                    case "insert":
                        // Documents are appended as sent, with no check for a repeated _id and no
                        // _id added, unlike MongoDB, which rejects duplicate keys.
                        documents.AddRange(command["documents"].AsBsonArray.Cast<BsonDocument>());
                        return reply.Add("n", command["documents"].AsBsonArray.Count);
                    case "find":
                        // Sort, projection and skip are ignored, and every match comes back in the
                        // first batch with cursor id 0, while MongoDB honors those options and can
                        // leave a cursor open.
                        var found = Match(documents, command["filter"].AsBsonDocument, command.GetValue("limit", 0).ToInt32());
                        return reply.Add("cursor", new BsonDocument
                        {
                            { "firstBatch", new BsonArray(found) }, { "id", 0L }, { "ns", databaseName + "." + collectionName }
                        });
                    case "update":
                        return Update(documents, command["updates"].AsBsonArray, reply);
                    case "delete":
                        var deleted = command["deletes"].AsBsonArray
                            .SelectMany(d => Match(documents, d["q"].AsBsonDocument, d["limit"].ToInt32())).ToList();
                        deleted.ForEach(d => documents.Remove(d));
                        return reply.Add("n", deleted.Count);
                    default:
                        return new BsonDocument { { "ok", 0 }, { "errmsg", "no such command: '" + name + "'" }, { "code", 59 } };
                }
            }
        }

        // Each update replaces its first match with u or, when none matches and upsert is set, inserts
        // u, with q's _id when u has none.
        private static BsonDocument Update(List<BsonDocument> documents, BsonArray updates, BsonDocument reply)
        {
            int matched = 0, upserted = 0;
            foreach (BsonDocument update in updates)
            {
                BsonDocument query = update["q"].AsBsonDocument, replacement = update["u"].AsBsonDocument;
                // Only the first match is replaced, even when the update asks for multi. A u
                // holding operators such as $set is stored as a literal document rather than
                // applied the way MongoDB applies it.
                int at = documents.IndexOf(Match(documents, query, 1).FirstOrDefault());
                if (at >= 0)
                {
                    documents[at] = replacement;
                    matched++;
                }
                else if (update.GetValue("upsert", false).ToBoolean())
                {
                    if (!replacement.Contains("_id")) replacement.InsertAt(0, new BsonElement("_id", query["_id"]));
                    documents.Add(replacement);
                    upserted++;
                }
            }
            return reply.Add("n", matched + upserted).Add("nModified", matched);
        }

        // The documents whose fields equal each of the filter's; a limit of 0 takes all.
        private static List<BsonDocument> Match(List<BsonDocument> documents, BsonDocument filter, int limit)
        {
            // Only plain equality on top-level fields is checked. A filter value such as a $gt
            // document is compared literally rather than evaluated as a query operator.
            var matches = documents.Where(d => filter.All(f => d.TryGetValue(f.Name, out var value) && value.Equals(f.Value)));
            return (limit > 0 ? matches.Take(limit) : matches).ToList();
        }
    }
}
