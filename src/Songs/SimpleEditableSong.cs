/*
 * Holds the editable details of one song: name, artist, album, image, audio path and length, plus
 * an event file path, an event time in seconds and a flag for whether that event exists. Every
 * setter passes its backing field by reference to the inherited SetProperty, so each change goes
 * through the base class instead of a direct field assignment.
 */
using System.ComponentModel.DataAnnotations;

namespace CapstoneEventMusicEditor.UI.Songs
{
    public class SimpleEditableSong : ValidatableBindableBase
    {
        private int _id;
        /// <summary>
        /// Marked with the DataAnnotations Required attribute, as is the song path field below.
        /// </summary>
        [Required] private string _songName;
        private string _artist;
        [Required] private string _pathToSong;
        private int _songLength;
        private string _filePathToEvent;
        private string _image;
        private string _album;
        private int _eventSeconds;
        private bool doesEventExist;

        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public string SongName
        {
            get => _songName;
            set => SetProperty(ref _songName, value);
        }

        public string Artist
        {
            get => _artist;
            set => SetProperty(ref _artist, value);
        }

        public string PathToSong
        {
            get => _pathToSong;
            set => SetProperty(ref _pathToSong, value);
        }

        public int SongLength
        {
            get => _songLength;
            set => SetProperty(ref _songLength, value);
        }

        public string FilePathToEvent
        {
            get => _filePathToEvent;
            set => SetProperty(ref _filePathToEvent, value);
        }

        public string Image
        {
            get => _image;
            set => SetProperty(ref _image, value);
        }

        public string Album
        {
            get => _album;
            set => SetProperty(ref _album, value);
        }

        public int EventSeconds
        {
            get => _eventSeconds;
            set => SetProperty(ref _eventSeconds, value);
        }

        /// <summary>
        /// Its backing field is the only one without an underscore prefix, but its setter still
        /// goes through SetProperty like the others.
        /// </summary>
        public bool DoesEventExist
        {
            get => doesEventExist;
            set => SetProperty(ref doesEventExist, value);
        }
    }
}
