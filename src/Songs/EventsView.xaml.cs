/*
 * Lets the user plan LED effects across a song by dividing its audio into three-second segments,
 * each holding one EventConfig in the static EventPlayer.CurrentConfig array. On load it stops any
 * shared session playback, opens the song from EventPlayer.CurrentSong with NAudio, and either
 * loads the saved plan or makes a blank array. The two sliders pick a time range, and buttons
 * preview an effect, write a chosen or random effect into the range's segments, clear them, or
 * play the range. During playback a one-second timer sends one event to EventPlayer each time a
 * new segment is reached. EventPlayer.ClearedBeforeLeaving tells EventsViewModel.OnBack whether to
 * save or delete the plan.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Xml.Serialization;
using CapstoneEventMusicEditor.UI.EventEditor;
using CapstoneEventMusicEditor.UI.Data;
using NAudio.Wave;
using NAudio.Dsp;
using System.Windows.Threading;
using System.Windows.Input;

namespace CapstoneEventMusicEditor.UI.Songs
{
    public partial class EventsView : UserControl
    {
        private static string filePathBin = AppDomain.CurrentDomain.BaseDirectory;
        private AudioFileReader reader;
        private WaveOut waveOut;

        /// <summary>
        /// Segment length in seconds; it sets the array length, the per-tick segment index and the
        /// conversion from slider range to segments.
        /// </summary>
        private int secondsPerSegment = 3;
        private DispatcherTimer _playfor;

        /// <summary>
        /// Index of the last segment an event was sent for; -1 forces a send on the first tick.
        /// </summary>
        private double currentArrayValue;
        private EventConfig songEvent;
        private double totalDuration;
        private double currentSeconds;
        private double untilTime;
        private int arrayLength;

        /// <summary>
        /// True when playback repeats songEvent in every segment, false when each segment plays its
        /// stored config.
        /// </summary>
        private bool repeatEvent;
        private Random rnd;

        /// <summary>
        /// Range start and end in seconds, kept in step with the sliders by the two position
        /// handlers.
        /// </summary>
        private double EventStart;
        private double EventEnd;

        public EventsView()
        {
            InitializeComponent();
            this.Loaded += MyWindow_Loaded;

            Uri trashSource = new Uri(filePathBin + "/icon/icons8-trash-96.png");
            trash.Source = new BitmapImage(trashSource);

            Uri goBackSource = new Uri(filePathBin + "/icon/icons8-go-back-96.png");
            goBackImage.Source = new BitmapImage(goBackSource);

            Uri eyeSource = new Uri(filePathBin + "/icon/icons8-eye-96.png");
            eyeImage.Source = new BitmapImage(eyeSource);

            Uri saveSource = new Uri(filePathBin + "/icon/icons8-save-96.png");
            saveImage.Source = new BitmapImage(saveSource);
        }

        private void MyWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Defaults to true so that leaving without edits saves nothing; it is set back to
            // false below when a saved plan is loaded, so that plan is written again on leaving.
            EventPlayer.ClearedBeforeLeaving = true;

            if(SessionVariableService.reader != null) {
                // Stop prev audio if playing
                if(SessionVariableService.waveOut.PlaybackState == PlaybackState.Playing){
                    SessionVariableService.waveOut.Stop();
                    SessionVariableService.timer.Stop();
                }
            }
            

            songEvent = new EventConfig();

            // For timer ticks
            rnd = new Random();
            _playfor = new DispatcherTimer(DispatcherPriority.Normal);
            
            // Setup for file audio reader
            reader = new AudioFileReader(EventPlayer.CurrentSong);
            waveOut = new WaveOut();
            waveOut.Init(reader);

            // Find the amount of events a song should have
            arrayLength = (int) Math.Ceiling((reader.TotalTime.TotalSeconds / secondsPerSegment));

            // Worked example: a 200-second song gives ceil(200/3) = 67 segments; a loaded plan
            // replaces the array entirely, so its length comes from the file rather than this
            // count.
            if(EventPlayer.DoesPathToEventsExist){
                EventPlayer.CurrentConfig = EventPlayer.Deserialize(EventPlayer.PathToEvents);
                EventPlayer.ClearedBeforeLeaving = false;
            }
            else{
                EventPlayer.CurrentConfig = new EventConfig[arrayLength];
            }
            
            _playfor.Interval = TimeSpan.FromSeconds(1);
            _playfor.Tick += OnTimerTick;
        }
        
        private void EventStartPositionChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EventStart = EventPositionStart.Value;
            if(EventPositionStart.Value > EventPositionEnd.Value)
            {
                // If the user tries to set start to be greater than end the end reverts to the start
                EventEnd = EventPositionStart.Value;
                // Setting the other slider's Value raises its own changed handler, but since both
                // then hold the same value neither adjusts again.
                EventPositionEnd.Value = EventPositionStart.Value;
            }
        }

        private void EventEndPositionChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            EventEnd = EventPositionEnd.Value;
            if(EventPositionEnd.Value < EventPositionStart.Value)
            {
                // If the user tries to set end to be less than start the start reverts to the end
                EventStart = EventPositionEnd.Value;
                EventPositionStart.Value = EventPositionEnd.Value;
            }
        }

        private void ViewEffectHandler(object sender, RoutedEventArgs e)
        {

            // Pauses rather than stops so the reader position is kept; the effect is then sent
            // once, outside the segment timer.
            if(waveOut.PlaybackState == PlaybackState.Playing){
                _playfor.Stop();
                waveOut.Pause();
            }
            // Gets comobobox values
            songEvent.Color = GetColor();
            songEvent.FcnNumber = GetFunction();

            // Passes it to the void function
            EventPlayer.EventsPlayer(songEvent);
        }

        private int GetColor()
        {
            string colorString = LEDColor.Text;
            int tempColor = 0;
            // Red, Green, Blue and Purple map to 0 to 3; any other text, including an empty
            // selection, also yields 0.
            switch (colorString)
            {
                case "Red":
                    tempColor = 0;
                    break;
                case "Green":
                    tempColor = 1;
                    break;
                case "Blue":
                    tempColor = 2;
                    break;
                case "Purple":
                    tempColor = 3;
                    break;
                default:
                    break;
            }

            return tempColor;
        }

        private int GetFunction()
        {
            string FcnString = LEDFcn.Text;
            int tempFcn = 0;
            // Codes are Strobe 0, Rainbow 1, Chasing 2, Twinkling 3 and Circle 4, with unknown
            // text falling to 0; as a side effect the colour box is shown only for Circle and
            // Chasing.
            switch (FcnString)
            {
                case "Circle":
                    tempFcn = 4;
                    LEDColor.Visibility = System.Windows.Visibility.Visible;
                    break;
                case "Twinkling":
                    tempFcn = 3;
                    LEDColor.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "Strobe":
                    tempFcn = 0;
                    LEDColor.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "Rainbow":
                    tempFcn = 1;
                    LEDColor.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "Chasing":
                    tempFcn = 2;
                    LEDColor.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    break;
            }
            return tempFcn;
        }

        private void PlayEffectWithMusicClick(object sender, RoutedEventArgs e)
        {
            repeatEvent = true;
            // When playing, the old output is stopped and disposed and playback restarts after a
            // short wait; otherwise the idle output is disposed and PlayAudio starts a new one at
            // once.
            if(waveOut.PlaybackState == PlaybackState.Playing)
            {
                _playfor.Stop();
                waveOut.Stop();
                waveOut.Dispose();
                WaitTilEventHasExecuted();
            }
            else
            {
                waveOut.Dispose();
                PlayAudio();
            }
        }

        private void WaitTilEventHasExecuted()
        {
                // Worked example: at 10 s, ceil(10/3) = 4 and 4 % 3 = 1, so the wait is 3 - 1 = 2
                // one-second ticks.
                int roundUpNum = (int) Math.Ceiling(reader.CurrentTime.TotalSeconds/secondsPerSegment);
                int waitDuration = roundUpNum % secondsPerSegment;
                waitDuration = secondsPerSegment - waitDuration;
                if(waitDuration == 0)
                {
                    waitDuration = 1;
                }
                int counter = 0;
                AlertPopupSearchText.Text = "Clearing Events";
                AlertPopup.IsOpen = true;

                // A local timer closes over counter, so each call counts its own ticks; the popup
                // text is restored afterwards because the same popup doubles as the not-connected
                // alert.
                DispatcherTimer _popupTimer = new DispatcherTimer(DispatcherPriority.Normal);
                _popupTimer.Interval = TimeSpan.FromSeconds(1);
                _popupTimer.Tick += delegate (object obj, EventArgs f) {
                    counter++;
                    // Playback restarts once waitDuration ticks have passed.
                    if(counter >= waitDuration)
                    {
                        AlertPopup.IsOpen = false;
                        AlertPopupSearchText.Text = "PLEASE PLUGIN LEDS INTO COM4";
                        _popupTimer.Stop();
                        PlayAudio();
                    }
                };
                _popupTimer.Start();

        }

        private void PlayAudio()
        {
            // Playback starts at EventStart, which is 0 until a slider moves; the same reader is
            // reused and only the output is recreated, since the previous one was disposed.
            reader.CurrentTime = TimeSpan.FromSeconds(EventStart);
            waveOut = new WaveOut();
            waveOut.Init(reader);

            // -1 matches no segment index, so the first tick sends an event.
            currentArrayValue = -1;

            untilTime = EventPositionEnd.Value; // until Time

            // In repeat mode the current combo-box choice is captured now and reused for every
            // segment.
            if(repeatEvent)
            {
                songEvent.Color = GetColor();
                songEvent.FcnNumber = GetFunction();
            }

            _playfor.Start();

            totalDuration = Math.Ceiling((EventPositionEnd.Value - EventPositionStart.Value)/secondsPerSegment);

            waveOut.Play();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {

            currentSeconds = reader.CurrentTime.TotalSeconds;
        
            // Worked example: at 7.4 s, floor(7.4/3) = 2, so segment 2 covers 6 to 9 s; with
            // one-second ticks a segment is seen about three times but sends only once.
            double segmentIndex = Math.Floor(currentSeconds/secondsPerSegment);

            // Reaching the end slider's value stops both the timer and the audio, which bounds the
            // range played.
            if(currentSeconds >= untilTime){
                _playfor.Stop();
                waveOut.Stop();
            }
            else
            {
                if(segmentIndex == currentArrayValue){
                    // Wait; do nothing
                }
                else{
                    bool connected;
                    if(repeatEvent)
                    // The repeteEvent value is what LED values will be used to illuminate the lights 
                        connected = EventPlayer.EventsPlayer(songEvent);
                    else
                        connected = EventPlayer.EventsPlayer(EventPlayer.CurrentConfig[(int) segmentIndex]);

                    // Recording the index after sending is what suppresses repeat sends for the
                    // rest of the segment; EventsPlayer's return value drives the connection
                    // alert.
                    currentArrayValue = segmentIndex;
                    NotPluggedInToCOM4(connected);
                }
            }

        }

        private void SetEventCommand(object sender, RoutedEventArgs e)
        {
            songEvent.Color = GetColor();
            songEvent.FcnNumber = GetFunction();

            // Marks the plan as changed so EventsViewModel.OnBack serializes it.
            EventPlayer.ClearedBeforeLeaving = false;

            // Worked example: start 4 s and end 10 s give floor(4/3) = 1 and ceil(10/3) = 4, so
            // segments 1 to 3 (3 to 12 s) are written, and any segment the range touches is
            // included.
            double roundDown = Math.Floor(EventPositionStart.Value/secondsPerSegment);
            double roundUp = Math.Ceiling(EventPositionEnd.Value/secondsPerSegment);
            for (int i = (int) roundDown; i < (int) roundUp; i++)
            {
                //  Makes a copy of the current event for when the song is repeated 
                EventPlayer.CurrentConfig[i].Color = songEvent.Color;
                EventPlayer.CurrentConfig[i].FcnNumber = songEvent.FcnNumber;
            }
        }

        private void PlayCurrrentConfigClick(object sender, RoutedEventArgs e)
        {
            // False makes the timer play each segment's stored entry instead of one repeated
            // event.
            repeatEvent = false;

            if(waveOut.PlaybackState == PlaybackState.Playing)
            {
                _playfor.Stop();
                waveOut.Stop();
                waveOut.Dispose();
                WaitTilEventHasExecuted();
            }
            else
            {
                waveOut.Dispose();
                PlayAudio();
            }

        }

        private void ClearEventCongClick(object sender, RoutedEventArgs e)
        {
            if(waveOut.PlaybackState == PlaybackState.Playing){
                _playfor.Stop();
                waveOut.Pause();
            }

            EventPlayer.ClearedBeforeLeaving = true;// setting this to true will clear previously stored events

            // resetting all the events to blank
            for (int i = 0; i < arrayLength; i++)
            {
                // Zero is also the code GetColor and GetFunction give for Red and Strobe, so a
                // cleared entry matches one set to those; with the flag true,
                // EventsViewModel.OnBack deletes a saved plan instead of writing this one.
                EventPlayer.CurrentConfig[i].Color = 0;
                EventPlayer.CurrentConfig[i].FcnNumber = 0;
            }
        }

        private void GenerateRandomConfigClick(object sender, RoutedEventArgs e)
        {
            // Random event generator using random number generator between 0 and 4 which are the executable event indexes
            
            if(waveOut.PlaybackState == PlaybackState.Playing){
                _playfor.Stop();
                waveOut.Stop();
            }

            EventPlayer.ClearedBeforeLeaving = false;
            
            // Uses the same segment range rule as SetEventCommand, so every segment the slider
            // range touches gets its own random pair.
            double roundDown = Math.Floor(EventPositionStart.Value/secondsPerSegment);
            double roundUp = Math.Ceiling(EventPositionEnd.Value/secondsPerSegment);
            for (int i = (int) roundDown; i < (int) roundUp; i++)
            {
                // Colours are 0 to 3 and functions 0 to 4 (Circle is 4); Next's upper bound is
                // exclusive.
                EventPlayer.CurrentConfig[i].Color = rnd.Next(0,4);
                EventPlayer.CurrentConfig[i].FcnNumber = rnd.Next(0,5);
            }
        }

        private void CloseEditViewClick(object sender, RoutedEventArgs e)
        {
            // Pauses before disposing the reader and output; the Loaded handler creates fresh ones
            // whenever it runs again.
            if(waveOut.PlaybackState == PlaybackState.Playing){
                _playfor.Stop();
                waveOut.Pause();
            }
            
            reader.Dispose();
            waveOut.Dispose();
        }

        /// <summary>
        /// Receives EventPlayer.EventsPlayer's result from each send: false opens the alert popup
        /// and true closes it.
        /// </summary>
        public void NotPluggedInToCOM4(bool success)
        {
            if(success)
            {
                AlertPopup.IsOpen = false;
            }
            else
            {
                AlertPopup.IsOpen = true;
            }
        }

        private void ShowTimeCommand(object sender, MouseEventArgs e)
        {
            // Shows the current range in seconds, for example "4-10".
            string currentTime = EventPositionStart.Value.ToString() + "-" + EventPositionEnd.Value.ToString();
            CurrentTimePopupText.Text = currentTime;
            CurrentTimePopup.IsOpen = true;
        }

        private void CloseTimeCommand(object sender, MouseEventArgs e)
        {
            CurrentTimePopup.IsOpen = false;
        }

        private void ShowSaveButtonPopup(object sender, MouseEventArgs e)
        {
            // Each call toggles the popup, so two successive events close it again.
            if(SaveButtonPopup.IsOpen == false)
            {
                SaveButtonPopupText.Text = "Set Selected Event for Song Segment";
                SaveButtonPopup.IsOpen = true;
            }
            else
            {
                SaveButtonPopup.IsOpen = false;
            }
        }

        private void LEDFcn_SelectionChanged_1(object sender, MouseEventArgs e)
        {
            // Applies the same colour-box visibility rule as GetFunction without touching
            // songEvent, so the box updates before any effect is used.
            switch (LEDFcn.Text)
            {
                case "Circle":
                    LEDColor.Visibility = System.Windows.Visibility.Visible;
                    break;
                case "Twinkling":
                    LEDColor.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "Strobe":
                    LEDColor.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "Rainbow":
                    LEDColor.Visibility = System.Windows.Visibility.Hidden;
                    break;
                case "Chasing":
                    LEDColor.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    break;
            }
        }
    }
}
