/*
 * Row of the Songs table. By EF convention Id is the key the database fills in on insert.
 * FilePathToEvent and DoesEventExist link a song to its saved event plan.
 */
namespace CapstoneEventMusicEditor.DataAccess
{
    public class Song
    {
        public int Id { get; set; }
        public string SongName { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string PathToSong { get; set; }
        public string Image { get; set; }
        public int SongLength { get; set; }
        public int EventSeconds { get; set; }
        public string FilePathToEvent { get; set; }
        public bool DoesEventExist { get; set; }
    }
}
