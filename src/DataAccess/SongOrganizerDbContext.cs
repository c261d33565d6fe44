using System.Data.Entity;

namespace CapstoneEventMusicEditor.DataAccess
{
    /// <summary>
    /// Takes the connection string named SongOrganizerDbContext from the config file.
    /// </summary>
    public class SongOrganizerDbContext : DbContext
    {
        public SongOrganizerDbContext() : base("name=SongOrganizerDbContext")
        {
        }

        public DbSet<Song> Songs { get; set; }
    }
}
