/*
 * Backs the events editor. SetSong records the stored Song and publishes its audio path and
 * saved-plan state into the static EventPlayer before EventsView loads. When the user leaves,
 * OnBack decides whether to write, delete or ignore the plan, following
 * EventPlayer.ClearedBeforeLeaving, which EventsView sets as the user edits or clears segments.
 * Any change is persisted through SongDataService.UpdateSongAsync and Done is raised afterwards.
 */
using System;
using CapstoneEventMusicEditor.DataAccess;
using CapstoneEventMusicEditor.UI.Data;
using System.IO;
using CapstoneEventMusicEditor.UI.EventEditor;

namespace CapstoneEventMusicEditor.UI.Songs
{
    public class EventsViewModel : BindableBase
    {
        private SongDataService _repo;
        private SimpleEditableSong _Song;
        public event Action Done = () => { };

        private Song _editingSong = null;


        public EventsViewModel(SongDataService repo)
        {
            _repo = repo;
            BackCommand = new RelayCommand(OnBack);
        }

        public RelayCommand BackCommand
        {
            get;
            private set;
        }

        private async void OnBack()
        {
            string filePath = System.AppDomain.CurrentDomain.BaseDirectory;
            // The file name comes from the song name, with characters that a file name can't hold
            // turned into "_", so renaming a song points this at a different file.
            filePath = filePath + "/eventConfig/" + string.Join("_", Song.SongName.Split(Path.GetInvalidFileNameChars())) + ".ext";

            // Worked example: a song named "Rock/Pop" is written to eventConfig/Rock_Pop.ext under
            // the base directory. A false flag means the plan was loaded or edited, so it is
            // serialized and its path stored on the song.
            if(EventPlayer.ClearedBeforeLeaving == false)
            {
                EventPlayer.Serialize(EventPlayer.CurrentConfig, filePath);
                UpdateSong(Song, _editingSong, filePath);

                await _repo.UpdateSongAsync(_editingSong);
            }
            else if (EventPlayer.DoesPathToEventsExist)
            {
                // The saved plan's own path, which an earlier song name may have given.
                File.Delete(_editingSong.FilePathToEvent);
                UpdateSong(Song, _editingSong, null);
                // UpdateSong sets DoesEventExist to true, so it is reset here after the file is
                // removed; with no saved plan and nothing set, no update is made.
                _editingSong.DoesEventExist = false;
                
                await _repo.UpdateSongAsync(_editingSong);
            }

            Done();
        }

        private void UpdateSong(SimpleEditableSong source, Song target, string filePath)
        {
            target.SongName = source.SongName;
            target.Artist = source.Artist;
            target.PathToSong = source.PathToSong;
            target.SongLength = source.SongLength;
            target.Album = source.Album;
            target.Image = source.Image;
            target.EventSeconds = source.EventSeconds;
            
            // Null is passed when the plan is deleted, which clears the song's event path.
            target.FilePathToEvent = filePath;
            target.DoesEventExist = true;
        }

        public SimpleEditableSong Song
        {
            get { return _Song; }
            set { SetProperty(ref _Song, value); }
        }

        public void SetSong(Song song)
        {
            _editingSong = song;
            // These statics are read by EventsView's Loaded handler, so SetSong must run before
            // that view loads.
            EventPlayer.CurrentSong = song.PathToSong;

            EventPlayer.DoesPathToEventsExist = song.DoesEventExist;

            if(EventPlayer.DoesPathToEventsExist)
            {
                EventPlayer.PathToEvents = song.FilePathToEvent;
            }

            Song = new SimpleEditableSong();
            CopySong(song, Song);
        }

        private void CopySong(Song source, SimpleEditableSong target)
        {
            target.Id = source.Id;
            target.SongName = source.SongName;
            target.Artist = source.Artist;
            target.PathToSong = source.PathToSong;
            target.SongLength = source.SongLength;
            target.Album = source.Album;
            target.Image = source.Image;
            target.FilePathToEvent = source.FilePathToEvent;
            target.EventSeconds = source.EventSeconds;
        }

    }
}
