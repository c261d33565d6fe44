/*
 * Checks SongDataService against the SQLite file shared by the database collection, which
 * FreshDatabase deletes once before the first test. Other tests add rows too, so these checks look
 * for their own Ids or compare counts rather than expect an exact table.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CapstoneEventMusicEditor.DataAccess;
using CapstoneEventMusicEditor.UI.Data;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    [Collection("database")]
    public class SongDataServiceTests
    {
        [Fact]
        public async Task AddGetUpdateAndDeleteSongs()
        {
            var repo = new SongDataService();
            var first = await repo.AddSongAsync(new Song { SongName = "One", Artist = "A", PathToSong = "one.mp3", SongLength = 120, EventSeconds = 3 });
            var second = await repo.AddSongAsync(new Song { SongName = "Two", Album = "B", PathToSong = "two.mp3", DoesEventExist = true });

            // Reads go through new SongDataService instances, so they show what reached the
            // database through a separate service.
            var other = new SongDataService();
            var all = await other.GetSongsAsync();
            Assert.Contains(all, s => s.Id == first.Id && s.SongName == "One" && s.SongLength == 120);
            Assert.Contains(all, s => s.Id == second.Id && s.Album == "B" && s.DoesEventExist);
            Assert.Equal("One", (await other.GetSongAsync(first.Id)).SongName);
            Assert.Equal("Two", other.GetSong(second.Id).SongName);

            first.Artist = "C";
            await repo.UpdateSongAsync(first);
            Assert.Equal("C", (await new SongDataService().GetSongAsync(first.Id)).Artist);
            // An update with a new Song object that carries only the Id of a stored row still
            // replaces that row's values.
            await repo.UpdateSongAsync(new Song { Id = first.Id, SongName = "One", Artist = "D", PathToSong = "one.mp3" });
            Assert.Equal("D", (await new SongDataService().GetSongAsync(first.Id)).Artist);

            await repo.DeleteSongAsync(second.Id);
            Assert.Null(await new SongDataService().GetSongAsync(second.Id));
        }

        [Fact]
        public async Task UnknownIdsGiveNullThrowOrDeleteNothing()
        {
            var repo = new SongDataService();
            await repo.AddSongAsync(new Song { SongName = "Kept", PathToSong = "kept.mp3" });
            int count = (await repo.GetSongsAsync()).Count;

            // For an unknown Id, GetSongAsync gives null, GetSong throws InvalidOperationException
            // and DeleteSongAsync changes nothing, as the unchanged count shows.
            Assert.Null(await repo.GetSongAsync(-1));
            Assert.Throws<InvalidOperationException>(() => repo.GetSong(-1));
            await repo.DeleteSongAsync(-1);

            Assert.Equal(count, (await new SongDataService().GetSongsAsync()).Count);
        }
    }
}
