using System.Windows;

namespace CapstoneEventMusicEditor.UI
{
    public partial class App : Application
    {
    }
}
