namespace CapstoneEventMusicEditor.UI.EventEditor
{
    /// <summary>
    /// Event Struct class
    /// I would recommend using the EventMaker class for creating these
    /// This also makes it easier if you want to make a ListBox object in
    /// the next lines of your program, because you just need to assign a
    /// ListBox.ItemsSource ItemValue to the array and display is as (.ToString)
    /// </summary>
    public struct EventConfig
    {
        /// <summary>
        /// Sent as the "f" number by EventsPlayer.
        /// </summary>
        public int FcnNumber;
        public int Color;
    }
}
