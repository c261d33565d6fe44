/*
 * Drives MainWindowViewModel through its commands against the database collection's SQLite file,
 * checking which view CurrentViewModel holds and which song it was given.
 */
using System.Linq;
using System.Threading.Tasks;
using CapstoneEventMusicEditor.DataAccess;
using CapstoneEventMusicEditor.UI;
using CapstoneEventMusicEditor.UI.Data;
using CapstoneEventMusicEditor.UI.EventEditor;
using CapstoneEventMusicEditor.UI.Songs;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    [Collection("database")]
    public class MainWindowViewModelTests
    {
        [Fact]
        public async Task ListShowsTheViewsForTheSelectedSongAndComesBackReloaded()
        {
            var repo = new SongDataService();
            Song stored = await repo.AddSongAsync(new Song { SongName = "Listed", Artist = "Ann", Album = "First", PathToSong = "listed.mp3" });
            var viewModel = new MainWindowViewModel();

            await viewModel.LoadSongs();
            Assert.Contains(viewModel.Songs, s => s.Id == stored.Id);

            // No song is selected yet, so Edit and Events leave the list showing.
            viewModel.EditSongCommand.Execute(null);
            viewModel.EventsCommand.Execute(null);
            Assert.Null(viewModel.CurrentViewModel);

            viewModel.AddSongCommand.Execute(null);
            var addEdit = Assert.IsType<AddEditSongViewModel>(viewModel.CurrentViewModel);
            Assert.False(addEdit.EditMode);
            // Add mode gets a new Song, so its fields are null.
            Assert.Null(addEdit.Song.SongName);

            viewModel.SelectedSong = viewModel.Songs.Single(s => s.Id == stored.Id);
            viewModel.EditSongCommand.Execute(null);
            Assert.True(addEdit.EditMode);
            Assert.Equal(new[] { "Listed", "Ann", "First", "listed.mp3" },
                new[] { addEdit.Song.SongName, addEdit.Song.Artist, addEdit.Song.Album, addEdit.Song.PathToSong });

            // Stored straight through the repository while the form is open. Seeing it in Songs
            // after Cancel shows that Done reloads the list.
            Song added = await repo.AddSongAsync(new Song { SongName = "Added meanwhile", PathToSong = "added.mp3" });
            addEdit.CancelCommand.Execute(null);
            Assert.Null(viewModel.CurrentViewModel);
            Assert.Contains(viewModel.Songs, s => s.Id == added.Id);

            // SelectedSong still holds the Listed object from before the reload, so the events
            // view opens for it and EventPlayer takes its file path as the current song.
            viewModel.EventsCommand.Execute(null);
            var events = Assert.IsType<EventsViewModel>(viewModel.CurrentViewModel);
            Assert.Equal("Listed", events.Song.SongName);
            Assert.Equal("listed.mp3", EventPlayer.CurrentSong);
        }
    }
}
