/*
 * Checks the add/edit and events view models against the shared SQLite file and EventPlayer's
 * static state, which the events test sets directly before each Back.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CapstoneEventMusicEditor.DataAccess;
using CapstoneEventMusicEditor.UI.Data;
using CapstoneEventMusicEditor.UI.EventEditor;
using CapstoneEventMusicEditor.UI.Songs;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    [Collection("database")]
    public class SongViewModelTests
    {
        /// <summary>
        /// One repository serves every step of a test, since xUnit makes a new instance of the
        /// class for each test.
        /// </summary>
        private readonly SongDataService _repo = new SongDataService();

        private async Task<Song> StoredSong(string name)
        {
            return await _repo.AddSongAsync(new Song { SongName = name, PathToSong = name + ".mp3", SongLength = 10, EventSeconds = 3 });
        }

        [Fact]
        public async Task DeleteRemovesTheSongOnlyInEditModeAndCancelIsDone()
        {
            Song kept = await StoredSong("Kept in add mode");
            Song deleted = await StoredSong("Deleted in edit mode");
            var viewModel = new AddEditSongViewModel(_repo);
            int done = 0;
            viewModel.Done += () => done++;

            // Delete in add mode stores nothing but still raises Done. Delete in edit mode and
            // Cancel raise it too, three times in all.
            viewModel.EditMode = false;
            viewModel.SetSong(kept);
            viewModel.DeleteCommand.Execute(null);
            viewModel.EditMode = true;
            viewModel.SetSong(deleted);
            viewModel.DeleteCommand.Execute(null);
            viewModel.CancelCommand.Execute(null);

            Assert.Equal(3, done);
            var stored = await new SongDataService().GetSongsAsync();
            Assert.Contains(stored, s => s.Id == kept.Id);
            Assert.DoesNotContain(stored, s => s.Id == deleted.Id);
        }

        [Fact]
        public async Task BackWritesThePlanAndLinksItThenDeletesItOnceCleared()
        {
            Song song = await StoredSong("Planned");
            var plan = new[] { new EventConfig { Color = 2, FcnNumber = 3 }, new EventConfig { Color = 1, FcnNumber = 4 } };
            // Back saves the plan in the eventConfig folder under the base directory, named after
            // the song with the .ext extension.
            string path = System.AppDomain.CurrentDomain.BaseDirectory + "/eventConfig/Planned.ext";
            var viewModel = new EventsViewModel(_repo);
            bool done = false;
            viewModel.Done += () => done = true;

            viewModel.SetSong(song);
            EventPlayer.CurrentConfig = plan;
            // With ClearedBeforeLeaving false, Back writes CurrentConfig and links the file on the
            // song. With it true, Back deletes the file and clears both link fields.
            EventPlayer.ClearedBeforeLeaving = false;
            viewModel.BackCommand.Execute(null);

            Assert.True(done);
            Assert.Equal(plan, EventPlayer.Deserialize(path));
            Song linked = await new SongDataService().GetSongAsync(song.Id);
            Assert.Equal(path, linked.FilePathToEvent);
            Assert.True(linked.DoesEventExist);

            viewModel.SetSong(song);
            EventPlayer.ClearedBeforeLeaving = true;
            viewModel.BackCommand.Execute(null);

            Assert.False(File.Exists(path));
            Song unlinked = await new SongDataService().GetSongAsync(song.Id);
            Assert.Null(unlinked.FilePathToEvent);
            Assert.False(unlinked.DoesEventExist);

            // A slash in the song name becomes an underscore, so AC/DC goes to AC_DC.ext. Deleting
            // the file left by an earlier run makes sure this run wrote it.
            string slashedPath = System.AppDomain.CurrentDomain.BaseDirectory + "/eventConfig/AC_DC.ext";
            File.Delete(slashedPath);
            Song slashed = await StoredSong("AC/DC");
            viewModel.SetSong(slashed);
            EventPlayer.ClearedBeforeLeaving = false;
            viewModel.BackCommand.Execute(null);

            Assert.Equal(plan, EventPlayer.Deserialize(slashedPath));
        }
    }
}
