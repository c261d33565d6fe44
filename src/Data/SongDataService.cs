/*
 * Reads and writes Song rows through one Entity Framework context that each instance creates and
 * keeps. Entities tracked by earlier calls stay tracked for later calls on the same instance. Add,
 * update and delete each save at once.
 */
using CapstoneEventMusicEditor.DataAccess;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace CapstoneEventMusicEditor.UI.Data
{
    public class SongDataService
    {
        private SongOrganizerDbContext _context = new SongOrganizerDbContext();

        public Task<List<Song>> GetSongsAsync()
        {
            return _context.Songs.ToListAsync();
        }

        public Task<Song> GetSongAsync(int id)
        {
            return _context.Songs.FirstOrDefaultAsync(
                c => c.Id == id);
        }

        /// <summary>
        /// FirstOrDefaultAsync above yields null when no song has the id, while Single here throws
        /// when there is no match or more than one.
        /// </summary>
        public Song GetSong(int id)
        {
            return _context.Songs.Single(
                c => c.Id == id);
        }

        public async Task<Song> AddSongAsync(Song song)
        {
            _context.Songs.Add(song);
            await _context.SaveChangesAsync();
            return song;
        }

        public async Task<Song> UpdateSongAsync(Song song)
        {
            // Attaching a second instance with an id the context already tracks would throw, so
            // Attach runs only when no local copy exists; else the local copy takes its values.
            Song tracked = _context.Songs.Local.FirstOrDefault(c => c.Id == song.Id);
            if (tracked == null)
            {
                _context.Songs.Attach(song);
                tracked = song;
            }
            else
            {
                _context.Entry(tracked).CurrentValues.SetValues(song);
            }

            _context.Entry(tracked).State = EntityState.Modified;
            await _context.SaveChangesAsync();
            // The caller's instance is returned even when a tracked copy took its values.
            return song;
        }

        public async Task DeleteSongAsync(int songId)
        {
            // A missing id removes nothing, but SaveChangesAsync still runs and saves any other
            // pending changes in the context.
            Song song = _context.Songs.FirstOrDefault(c => c.Id == songId);

            if (song != null)
            {
                _context.Songs.Remove(song);
            }

            await _context.SaveChangesAsync();
        }

    }
}
