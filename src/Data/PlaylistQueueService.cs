/*
 * Holds one process-wide queue of song ids in static fields, along with a cached count and a
 * current position that callers read and set. The count matches the list only while changes go
 * through the setter, AddSongToPlaylist and RemoveAllSongsFromPlaylist.
 */
using System.Collections.Generic;

namespace CapstoneEventMusicEditor.UI.Data
{
    public class PlaylistQueueService
    {
        private static List<int> _songQueue = new List<int>();
        private static int _lengthOfQueue;
        private static int _songNumberInQueue;

        public static int LengthOfQueue
        {
            get
            {
                return _lengthOfQueue; 
            }
        }

        public static int SongNumberInQueue
        {
            get
            {
                return _songNumberInQueue;
            }
            set
            {
                _songNumberInQueue = value;
            }
        }

        public static List<int> SongQueue
        {
            get
            {
                return _songQueue;
            }
            set
            {
                _songQueue = value;
                // Replacing the list resets the count to its size, so a list of 3 ids gives
                // LengthOfQueue 3.
                _lengthOfQueue = value.Count;
            }
        }

        public static void AddSongToPlaylist(int SongId)
        {
            SongQueue.Add(SongId);
            _lengthOfQueue++;
        }

        public static void RemoveAllSongsFromPlaylist()
        {
            SongQueue.Clear();
            _lengthOfQueue = 0;
            // Clearing also moves the position back to the start.
            _songNumberInQueue = 0;
        }
    }
}
