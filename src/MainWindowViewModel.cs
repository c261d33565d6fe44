/*
 * Holds the song list and switches between it and two child view models that share one
 * SongDataService. Each command loads a song into one of the children and makes that child
 * CurrentViewModel. A child's Done event brings back the list: CurrentViewModel becomes null and
 * the songs are reloaded from the store.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using CapstoneEventMusicEditor.DataAccess;
using CapstoneEventMusicEditor.UI.Data;
using CapstoneEventMusicEditor.UI.Songs;

namespace CapstoneEventMusicEditor.UI
{
    /// <summary>
    /// Lists the songs and shows the add/edit or events view for them; CurrentViewModel is null
    /// while the list shows.
    /// </summary>
    public class MainWindowViewModel : BindableBase
    {
        private SongDataService _repo = new SongDataService();
        private AddEditSongViewModel _addEditSongViewModel;
        private EventsViewModel _eventsViewModel;
        private List<Song> _songs;
        private Song _selectedSong;
        private BindableBase _currentViewModel;

        public MainWindowViewModel()
        {
            // Both children are created once and reused for every song, and their Done events
            // bring the list back.
            _addEditSongViewModel = new AddEditSongViewModel(_repo);
            _eventsViewModel = new EventsViewModel(_repo);
            _addEditSongViewModel.Done += OnDone;
            _eventsViewModel.Done += OnDone;
            AddSongCommand = new RelayCommand(OnAddSong);
            EditSongCommand = new RelayCommand(OnEditSong);
            EventsCommand = new RelayCommand(OnEvents);
        }

        public RelayCommand AddSongCommand { get; private set; }

        public RelayCommand EditSongCommand { get; private set; }

        public RelayCommand EventsCommand { get; private set; }

        public List<Song> Songs
        {
            get { return _songs; }
            set { SetProperty(ref _songs, value); }
        }

        public Song SelectedSong
        {
            get { return _selectedSong; }
            set { SetProperty(ref _selectedSong, value); }
        }

        public BindableBase CurrentViewModel
        {
            get { return _currentViewModel; }
            set { SetProperty(ref _currentViewModel, value); }
        }

        public async Task LoadSongs()
        {
            Songs = await _repo.GetSongsAsync();
        }

        private void OnAddSong()
        {
            _addEditSongViewModel.EditMode = false;
            // Add mode starts from a new empty Song, so no values from an earlier edit remain in
            // the form.
            _addEditSongViewModel.SetSong(new Song());
            CurrentViewModel = _addEditSongViewModel;
        }

        private void OnEditSong()
        {
            // Without a selection, Edit and Events do nothing and the current view stays as it
            // was.
            if (SelectedSong == null) return;

            _addEditSongViewModel.EditMode = true;
            _addEditSongViewModel.SetSong(SelectedSong);
            CurrentViewModel = _addEditSongViewModel;
        }

        private void OnEvents()
        {
            if (SelectedSong == null) return;

            _eventsViewModel.SetSong(SelectedSong);
            CurrentViewModel = _eventsViewModel;
        }

        /// <summary>
        /// Being async void, this shows the list at once and replaces Songs only when the reload
        /// completes. SelectedSong is left as it was, so it can still hold an object from the
        /// earlier list.
        /// </summary>
        private async void OnDone()
        {
            CurrentViewModel = null;
            await LoadSongs();
        }
    }
}
