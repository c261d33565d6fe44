/*
 * Checks the static playlist queue, whose state lasts for the whole test run. xUnit does not fix
 * the order of tests, so each test clears the queue before relying on its contents.
 */
using System.Collections.Generic;
using CapstoneEventMusicEditor.UI.Data;
using Xunit;

namespace CapstoneEventMusicEditor.Tests
{
    public class PlaylistQueueServiceTests
    {
        [Fact]
        public void AddSongToPlaylistKeepsOrderAndCounts()
        {
            PlaylistQueueService.RemoveAllSongsFromPlaylist();

            PlaylistQueueService.AddSongToPlaylist(7);
            PlaylistQueueService.AddSongToPlaylist(3);

            Assert.Equal(2, PlaylistQueueService.LengthOfQueue);
            Assert.Equal(new[] { 7, 3 }, PlaylistQueueService.SongQueue);
        }

        [Fact]
        public void ClearedQueueIsEmptyAndAssignedQueueIsCounted()
        {
            PlaylistQueueService.AddSongToPlaylist(5);
            // The queue and the position are given non-zero values first, so the clear has
            // something to reset.
            PlaylistQueueService.SongNumberInQueue = 1;

            PlaylistQueueService.RemoveAllSongsFromPlaylist();

            Assert.Empty(PlaylistQueueService.SongQueue);
            Assert.Equal(0, PlaylistQueueService.LengthOfQueue);
            Assert.Equal(0, PlaylistQueueService.SongNumberInQueue);
            PlaylistQueueService.AddSongToPlaylist(9);
            Assert.Equal(9, PlaylistQueueService.SongQueue[0]);

            // Assigning a whole list also updates LengthOfQueue, here to 3.
            PlaylistQueueService.SongQueue = new List<int> { 4, 8, 15 };

            Assert.Equal(3, PlaylistQueueService.LengthOfQueue);
        }
    }
}
