/*
 * Code-behind for the song add/edit form. The constructor loads four button icons from the icon
 * folder under the application's base directory. A shared browse handler opens a file dialog whose
 * extension comes from the clicked button's Tag. A chosen .jpg or .mp3 path goes both into the
 * matching text box and into the static PathToImage or PathToSong on AddEditSongViewModel, where
 * SetSongLength reads it as a fallback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace CapstoneEventMusicEditor.UI.Songs
{
  /// <summary>
  /// Interaction logic for AddEditSongView.xaml
  /// </summary>
  public partial class AddEditSongView : UserControl
  {
    private static string filePathBin = AppDomain.CurrentDomain.BaseDirectory;

    public AddEditSongView()
    {
        InitializeComponent();
        this.Loaded += MyWindow_Loaded;

        Uri goBackSource = new Uri(filePathBin + "/icon/icons8-go-back-96.png");
        BackButtonImage.Source = new BitmapImage(goBackSource);

        Uri trashSource = new Uri(filePathBin + "/icon/icons8-trash-96.png");
        DeleteSongImage.Source = new BitmapImage(trashSource);

        Uri fileSource = new Uri(filePathBin + "/icon/icons8-search-folder-96.png");
        FileImage.Source = new BitmapImage(fileSource);

        Uri saveSource = new Uri(filePathBin + "/icon/icons8-save-96.png");
        SaveButtonImage.Source = new BitmapImage(saveSource);

    }

    private void MyWindow_Loaded (object sender, RoutedEventArgs e)
    {

    }

    private void GrabPathFromLocalFS(object sender, RoutedEventArgs e)
    {

      OpenFileDialog openFileDialog = new OpenFileDialog();
      openFileDialog.FileName = "";
      openFileDialog.DefaultExt = ((Button)sender).Tag.ToString();
      // For a Tag of ".mp3" the filter becomes ".mp3 |*.mp3| All files (*.*)|*.*", so the dialog
      // lists that extension first with an all-files fallback.
      openFileDialog.Filter = ((Button)sender).Tag.ToString() +  " |*" + ((Button)sender).Tag.ToString() + "| All files (*.*)|*.*";
        openFileDialog.CheckFileExists = true;

        openFileDialog.ShowDialog();

        // FileName is reset to empty before the dialog opens, so an empty name afterwards means
        // nothing was chosen; a Tag other than .jpg or .mp3 stores nothing.
        if(openFileDialog.FileName != "" &&((Button)sender).Tag.ToString() == ".jpg" )
        {
            Image.Text = openFileDialog.FileName;
            AddEditSongViewModel.PathToImage = openFileDialog.FileName;
        }
        else if(openFileDialog.FileName != "" && ((Button)sender).Tag.ToString() == ".mp3")
        {
            PathToSong.Text = openFileDialog.FileName;
            AddEditSongViewModel.PathToSong = openFileDialog.FileName;
        }

    }
  }

}
