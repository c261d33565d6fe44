/*
 * Backs the add/edit song form: SetSong takes the stored Song, and OnSave validates and measures
 * the edited copy, writes its fields back onto the stored Song, then updates or adds it through
 * SongDataService. Cancel, delete and a successful save all end by raising Done. EditMode must be
 * set before SetSong, because CopySong only fills the editable copy when editing; otherwise the
 * copy carries just the Id. The static path fields are written by the view's browse handler and
 * read here as fallbacks.
 */
using System;
using CapstoneEventMusicEditor.DataAccess;
using CapstoneEventMusicEditor.UI.Data;
using System.IO;
using NAudio.Wave;


namespace CapstoneEventMusicEditor.UI.Songs
{
    public class AddEditSongViewModel : BindableBase
    {
        private SongDataService _repo;
        private bool _EditMode;
        private SimpleEditableSong _Song;
        public event Action Done = () => { };

        private Song _editingSong = null;

        /// <summary>
        /// Static, so every instance shares them, and they keep the last browsed paths until
        /// overwritten.
        /// </summary>
        public static string PathToSong;
        public static string PathToImage;

        public AddEditSongViewModel(SongDataService repo)
        {
            _repo = repo;
            CancelCommand = new RelayCommand(OnCancel);
            SaveSongCommand = new RelayCommand(OnSave);
            DeleteCommand = new RelayCommand(DeleteSong);
        }


        public RelayCommand CancelCommand
        {
            get;
            private set;
        }

        public RelayCommand SaveSongCommand
        {
            get;
            private set;
        }

        public RelayCommand DeleteCommand
        {
            get;
            private set;
        }

        public bool EditMode
        {
            get { return _EditMode; }
            set { SetProperty(ref _EditMode, value); }
        }

        public SimpleEditableSong Song
        {
            get { return _Song; }
            set { SetProperty(ref _Song, value); }
        }

        public void SetSong(Song song)
        {
            _editingSong = song;
            Song = new SimpleEditableSong();
            CopySong(song, Song);
        }

        private void OnCancel()
        {
            Done();
        }

        private async void DeleteSong()
        {
            // _editingSong is read before EditMode is checked, so SetSong must have run; in add
            // mode nothing is deleted but Done is still raised.
            int songId = _editingSong.Id;

            if(EditMode) await _repo.DeleteSongAsync(songId);
            

            Done();
        }

        private async void OnSave()
        {
            // If SetSongLength returns false, or any call throws, Done is not raised and the form
            // stays open with its edits.
            try
            {
                bool success = SetSongLength();
                if(success)
                {
                    UpdateSong(Song, _editingSong);

                    if (EditMode)
                        await _repo.UpdateSongAsync(_editingSong);
                    else
                        await _repo.AddSongAsync(_editingSong);

                    Done();
                }
            }
            catch
            {
            }
        }

        private void UpdateSong(SimpleEditableSong source, Song target)
        {
            target.SongName = source.SongName;
            target.Artist = source.Artist;
            target.PathToSong = source.PathToSong;
            target.SongLength = source.SongLength;
            target.Album = source.Album;
            target.Image = source.Image;
            // EventSeconds is written as 3 here, matching the three-second segments EventsView
            // divides a song into.
            target.EventSeconds = 3;
            target.FilePathToEvent = source.FilePathToEvent;
        }

        private void CopySong(Song source, SimpleEditableSong target)
        {
            

            target.Id = source.Id;
            
            if(EditMode)
            {
                target.SongName = source.SongName;
                target.Artist = source.Artist;
                target.PathToSong = source.PathToSong;
                target.SongLength = source.SongLength;
                target.Album = source.Album;
                target.Image = source.Image;
                target.EventSeconds = 3;
                target.FilePathToEvent = source.FilePathToEvent;
            }
        }

        
        public bool SetSongLength()
        {
            try
            {
                // NAudio's audiofileReader lets you access the length of a song so this function does that
                // Falls back to the path picked with the browse button when none is bound.
                if(Song.PathToSong == null)
                {
                    Song.PathToSong = PathToSong;
                }

                // A song needs a path and a non-empty name to be saved; the image is optional and
                // falls back to the last browsed image path, which may itself be null.
                if(Song.PathToSong != null && Song.SongName != "" && Song.SongName != null)
                {
                    if(Song.Image == null)
                    {
                        Song.Image = PathToImage;
                    }

                    // When the file is missing the length is left as it was and the method still
                    // returns true.
                    if(File.Exists(Song.PathToSong))
                    {
                        AudioFileReader reader = new AudioFileReader(Song.PathToSong);

                        // TotalTime is floored to whole seconds, so a 185.7 s track is stored as
                        // 185.
                        Song.SongLength = (int) Math.Floor(reader.TotalTime.TotalSeconds);
                        reader.Dispose();
                    }

                    return true;
                }

                return false;
            }
             catch
             {
                return false;
             }
        }


        }
}
