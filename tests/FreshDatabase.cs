using System.IO;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    /// <summary>
    /// Deletes the SQLite file of the last run before the first test of the database collection,
    /// so that EF's default initializer creates the tables anew.
    /// </summary>
    public class FreshDatabase
    {
        public FreshDatabase()
        {
            File.Delete("songs.db");
        }
    }

    [CollectionDefinition("database")]
    public class DatabaseCollection : ICollectionFixture<FreshDatabase>
    {
    }
}
