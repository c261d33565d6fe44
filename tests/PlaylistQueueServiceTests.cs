using CapstoneEventMusicEditor.UI.Data;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    public class PlaylistQueueServiceTests
    {
        [Fact]
        public void AddSongToPlaylistKeepsOrderAndCounts()
        {
            int before = PlaylistQueueService.LengthOfQueue;

            PlaylistQueueService.AddSongToPlaylist(7);
            PlaylistQueueService.AddSongToPlaylist(3);

            Assert.Equal(before + 2, PlaylistQueueService.LengthOfQueue);
            Assert.Equal(new[] { 7, 3 }, PlaylistQueueService.SongQueue.GetRange(PlaylistQueueService.SongQueue.Count - 2, 2));
        }
    }
}
