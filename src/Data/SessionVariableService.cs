/*
 * Keeps playback session state in static fields that last for the whole process, so every window
 * shares one output device, file reader, timer, current song and set of playback settings. Each
 * property only reads or writes its field. Nothing here creates, opens, plays or disposes the
 * audio objects, so callers decide the order in which they are set up and torn down.
 */
using System;
using CapstoneEventMusicEditor.DataAccess;
using System.Data.Entity;
using NAudio.Wave;
using System.Windows.Threading;

namespace CapstoneEventMusicEditor.UI.Data
{
    public class SessionVariableService
    {
        /// <summary>
        /// Assigning waveOut or reader only overwrites the reference; the previous object is not
        /// stopped or disposed here.
        /// </summary>
        private static WaveOut P_waveOut;
        private static String playingSong;
        private static Int32 id;
        private static String pathToEvents;
        private static bool doesPathToEventsExist;
        /// <summary>
        /// A DispatcherTimer raises Tick on the dispatcher thread it was created for, so handlers
        /// on the stored timer run on that thread.
        /// </summary>
        private static DispatcherTimer Timer;
        private static AudioFileReader Reader;
        /// <summary>
        /// No range is checked for Volume, Repeat or Shuffle; each returns whatever the caller
        /// stored, and all three start at zero.
        /// </summary>
        private static float volume;
        private static int repeat;
        private static int shuffle;

        public static WaveOut waveOut
        {
            get
            {
                return P_waveOut;
            }
            set
            {
                P_waveOut = value;
            }
        }

        public static String CurrentSong
        {
            get
            {
                return playingSong;
            }
            set
            {
                playingSong = value;
            }
        }

        public static Int32 Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public static String PathToEvents
        {
            get
            {
                return pathToEvents;
            }
            set
            {
                pathToEvents = value;
            }
        }

        public static bool DoesPathToEventsExist
        {
            get
            {
                return doesPathToEventsExist;
            }
            set
            {
                doesPathToEventsExist = value;
            }
        }

        public static DispatcherTimer timer
        {
            get
            {
                return Timer;
            }
            set
            {
                Timer = value;
            }
        }

        public static AudioFileReader reader
        {
            get
            {
                return Reader;
            }
            set
            {
                Reader = value;
            }
        }

        public static float Volume
        {
            get
            {
                return volume;
            }
            set
            {
                volume = value;
            }
        }

        public static Int32 Repeat
        {
            get
            {
                return repeat;
            }
            set
            {
                repeat = value;
            }
        }

        public static Int32 Shuffle
        {
            get
            {
                return shuffle;
            }
            set
            {
                shuffle = value;
            }
        }
    }
}
