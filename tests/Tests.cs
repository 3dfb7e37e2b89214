using System;
using System.Linq;
using System.Threading.Tasks;
using Stubs;
using Xunit;

namespace MongoDBCRUD.Tests
{
    // Starts the stand-ins once for all tests, and points the shared client at the launch one.
    [CollectionDefinition("stand-ins")]
    public class StandInsFixture : ICollectionFixture<StandInsFixture>
    {
        public StandInsFixture()
        {
            StandIns.Start();
            ApiHelper.InitializeClient("http://localhost:8080/1.4/");
        }
    }

    [Collection("stand-ins")]
    public class LaunchScheduleTests
    {
        [Fact]
        public async Task LoadsTheNextLaunchesWithTheirParts()
        {
            LaunchResultsModel results = await LaunchScheduleProcess.LoadLaunchScheduleData("launch", "3");

            Assert.Equal(new[] { 2101, 2102, 2103 }, results.Launches.Select(l => l.Id));
            LaunchModel first = results.Launches[0];
            Assert.Equal(("December 20, 2026 14:30:00 UTC", "SLC-41", "Atlas V 551", "Relay 4", "ULA"),
                (first.WindowStart, first.Location.Pads[0].Name, first.Rocket.Name, first.Missions[0].Name, first.Lsp.Name));
        }

        [Theory]
        [InlineData("", "3")]
        [InlineData("rocket", "3")]
        public async Task NotFoundThrowsWithTheReason(string key, string value)
        {
            var error = await Assert.ThrowsAsync<Exception>(() => LaunchScheduleProcess.LoadLaunchScheduleData(key, value));

            Assert.Equal("Not Found", error.Message);
        }

        [Fact]
        public async Task InsertLaunchDataStoresEveryLaunchWithRunningIds()
        {
            var db = new MongoCRUD("InsertLaunchDataTest");

            await InsertLaunchDataProcess.InsertLaunchData(db);

            var stored = db.LoadRecords<LaunchModel>("LaunchSchedules");
            // The stored ids run 1 to 5, not the fetched 2101-style ids, so InsertLaunchData is
            // expected to number the launches itself.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, stored.Select(l => l.Id));
            Assert.Equal("JAXA", stored[4].Lsp.Name);
        }

        [Fact]
        public async Task InsertLaunchDataHandsAFailedFetchToTheCaller()
        {
            ApiHelper.InitializeClient("http://localhost:8080/missing/");
            try
            {
                await Assert.ThrowsAsync<Exception>(() => InsertLaunchDataProcess.InsertLaunchData(new MongoCRUD("FailedFetchTest")));
            }
            finally
            {
                ApiHelper.InitializeClient("http://localhost:8080/1.4/");
            }
        }
    }

    [Collection("stand-ins")]
    public class MongoCRUDTests
    {
        /// <summary>
        /// Inserts launches 1 and 2. Callers pass distinct database names because the in-memory
        /// store keeps every database until the process ends.
        /// </summary>
        private static MongoCRUD Seeded(string database)
        {
            var db = new MongoCRUD(database);
            db.InsertRecord("Launches", new LaunchModel { Id = 1, Name = "First" });
            db.InsertRecord("Launches", new LaunchModel { Id = 2, Name = "Second" });
            return db;
        }

        private static string[] Names(MongoCRUD db) => db.LoadRecords<LaunchModel>("Launches").Select(l => l.Name).ToArray();

        [Fact]
        public void InsertedRecordsLoadBack()
        {
            var db = Seeded("InsertTest");
            var user = new UserModel { Id = Guid.NewGuid(), Location = new UserLocationModel { Latitude = "28.5", Longitude = "-80.6" } };
            db.InsertRecord("Users", user);

            Assert.Equal(new[] { "First", "Second" }, Names(db));
            UserModel loaded = Assert.Single(db.LoadRecords<UserModel>("Users"));
            Assert.Equal((user.Id, "-80.6"), (loaded.Id, loaded.Location.Longitude));
        }

        [Fact]
        public void LoadRecordByIdFindsOneAndThrowsOnMissing()
        {
            var db = Seeded("LoadByIdTest");

            Assert.Equal("Second", db.LoadRecordById<LaunchModel>("Launches", 2).Name);
            // Id 3 was never seeded, so the lookup is expected to fail with
            // InvalidOperationException rather than return null.
            Assert.Throws<InvalidOperationException>(() => db.LoadRecordById<LaunchModel>("Launches", 3));
        }

        [Fact]
        public void UpsertReplacesExistingAndInsertsMissing()
        {
            var db = Seeded("UpsertTest");

            db.UpsertRecord("Launches", 1, new LaunchModel { Id = 1, Name = "Replaced" });
            db.UpsertRecord("Launches", 3, new LaunchModel { Id = 3, Name = "Third" });

            Assert.Equal(new[] { "Replaced", "Second", "Third" }, Names(db));
        }

        [Fact]
        public void DeleteRecordRemovesThatId()
        {
            var db = Seeded("DeleteTest");

            db.DeleteRecord<LaunchModel>("Launches", 1);

            Assert.Equal(new[] { "Second" }, Names(db));
        }

        [Fact]
        public void DropCollectEmptiesTheCollection()
        {
            var db = Seeded("DropCollectTest");

            db.DropCollect("Launches");

            Assert.Empty(Names(db));
        }

        [Fact]
        public void DropDBEmptiesTheDatabase()
        {
            var db = Seeded("DropDBTest");

            // DropDB takes the database name separately, so it is given the same name the
            // MongoCRUD was built with.
            db.DropDB("DropDBTest");

            Assert.Empty(Names(db));
        }
    }
}
