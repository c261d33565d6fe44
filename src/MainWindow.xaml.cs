/*
 * Loads the song list through the DataContext view model once the window has loaded.
 */
using System.Windows;

namespace CapstoneEventMusicEditor.UI
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            Loaded += async (sender, e) => await ((MainWindowViewModel)DataContext).LoadSongs();
        }
    }
}
