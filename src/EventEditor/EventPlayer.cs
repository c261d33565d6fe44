using System;
using System.IO;
using System.IO.Ports;
using System.Xml.Serialization;

namespace CapstoneEventMusicEditor.UI.EventEditor
{
    /// <summary>
    /// EventPlayer Class, is meant to be a class
    /// that can read .bin files created from EventMaker.cs
    /// and send messages to the controller through serial port
    /// 
    /// When using the functions,
    /// start with CurrentConfig[i]
    /// where "i" is any number but works best
    /// from the length of CurrentConfig[], stepping
    /// backwards until reaching zero. Example provided
    /// in .xaml playlist window
    /// </summary>
    public class EventPlayer
    {

        //Persistant Strings
        private static String playingSong;
        private static String pathToEvents;
        /// <summary>
        /// The port name and baud rate are fixed here, and every send opens and closes this one
        /// shared port, so the controller must be listening on COM4 at 9600.
        /// </summary>
        private static SerialPort mySerialPort = new SerialPort("COM4", 9600);

        // One Random serves every RandomEventsPlayer call, so calls close together still differ.
        private static Random Rand = new Random();

        //Persistant Booleans
        private static bool doesPathToEventsExist;
        private static bool clearedBeforeLeaving;

        //Persistant Ints
        private static int arrayEventValue;

        //Array of currently referenced config
        private static EventConfig[] currentConfig;

        //currentsong property
        public static String CurrentSong
        {
            get { return playingSong; }
            set { playingSong = value; }
        }

        //pathtoevents property
        public static String PathToEvents
        {
            get { return pathToEvents; }
            set { pathToEvents = value; }
        }

        //bool states that path is supposed to exist
        public static bool DoesPathToEventsExist
        {
            get { return doesPathToEventsExist; }
            set { doesPathToEventsExist = value; }
        }

        //bool states that the playlist has been cleared
        //if pressed the leave button before leaving
        public static bool ClearedBeforeLeaving
        {
            get { return clearedBeforeLeaving; }
            set { clearedBeforeLeaving = value; }
        }

        //Soon to be deprecated, represent current position in the eventssong array
        public static int ArrayEventValue
        {
            get { return arrayEventValue; }
            set { arrayEventValue = value; }
        }

        //This sets and gets your current config you want to use
        public static EventConfig[] CurrentConfig
        {
            get { return currentConfig; }
            set { currentConfig = value; }
        }

        /// <summary>
        /// EventsPlayer Function:
        /// Takes in one argument of the current value
        /// of the configuration given to you, identical
        /// to what is created in the EventMaker class,
        /// and writes the "c#f#" or "c#" or "f#"
        /// string to serial port/COM4
        /// if Arduino/Teensy is connected.
        /// </summary>
        /// <param name="Current"></param>
        /// <returns></returns>
        public static bool EventsPlayer(EventConfig Current)
        {
            try
            {
                // Open throws if the port is missing or already open, and the catch turns that
                // into a false return, so a failed send stops nothing else.
                mySerialPort.Open();
                // The message is "c", the colour number, "f", then the function number, with no
                // separator or terminator; for Color 2 and FcnNumber 3 it writes "c2f3".
                mySerialPort.Write("c" + Current.Color + "f" + Current.FcnNumber);
                mySerialPort.Close();
                return true;
            }
            catch
            {
                //Do nothing if not connected
                // A failed Write leaves the port open; closing it lets later sends open it again.
                mySerialPort.Close();
                return false;
            }

        }

        /// <summary>
        /// Chooses a random arduino onboard color
        /// as well as a random function and sends it
        /// through serial port
        /// </summary>
        /// <returns></returns>
        public static bool RandomEventsPlayer()
        {
            try
            {
                // The upper bound of Next is exclusive, so colour falls in 0 to 3 and function in
                // 0 to 4.
                var color = Rand.Next(0, 4);
                var fcn = Rand.Next(0, 5);
                mySerialPort.Open();
                mySerialPort.Write("c" + color + "f" + fcn);
                mySerialPort.Close();
                return true;
            }
            catch
            {
                //Do nothing if not connected
                mySerialPort.Close();
                return false;
            }
        }

        /// <summary>
        /// Serialize function I recommend not messing with
        /// This also works should you want to import a playlist of events
        /// read from the song
        /// </summary>
        /// <param name="input"></param>
        /// <param name="filePath"></param>
        public static void Serialize(EventConfig[] input, String filePath)
        {
            // The serializer is built from the runtime type of the array, so input must not be
            // null.
            XmlSerializer serializer = new XmlSerializer(input.GetType());
            // StreamWriter overwrites any existing file at filePath; if Serialize throws, the
            // writer is not closed.
            StreamWriter streamWriter = new StreamWriter(filePath);
            serializer.Serialize(streamWriter, input);
            streamWriter.Close();
        }

        /// <summary>
        /// Deserialize function only reads files created through
        /// this class, so it should also be fine if you need to use it
        /// inside of your actual code
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static EventConfig[] Deserialize(String filePath)
        {
            using (StreamReader streamReader = new StreamReader(filePath))
            {
                // Only XML holding an EventConfig array, as written by Serialize, is accepted;
                // other content throws from Deserialize, and the reader is still closed.
                XmlSerializer serializer = new XmlSerializer(typeof(EventConfig[]));
                return (EventConfig[])serializer.Deserialize(streamReader);
            }
        }
    }
}
