/*
 * Checks that an empty SongName is reported as an error, and that setting a name drops the entry
 * so GetErrors gives null.
 */
using CapstoneEventMusicEditor.UI.Songs;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    public class SimpleEditableSongTests
    {
        [Fact]
        public void EmptySongNameIsAnErrorUntilANameIsSet()
        {
            var song = new SimpleEditableSong { SongName = "" };
            Assert.True(song.HasErrors);
            Assert.NotEmpty(song.GetErrors(nameof(song.SongName)));

            song.SongName = "Intro";

            Assert.False(song.HasErrors);
            Assert.Null(song.GetErrors(nameof(song.SongName)));
        }
    }
}
