/*
 * Wraps a SerialPort whose settings are kept in fields and applied only when OpenPort runs, and
 * reopens the port when the matching application settings change. Incoming text is appended to a
 * locked StringBuilder, and each arrival starts a 500 ms timer. When the timer elapses it stops
 * and DataReceived carries the whole buffer, which stays until ClearBuffer is called. WriteData
 * sends either plain text or a string of hex digits converted to bytes, and ByteToHex formats
 * bytes for the log.
 */
using System;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Timers;
using System.ComponentModel;

namespace DerbyDay.MicroWiz
{
    public class CommunicationManager
    {
        //Properties
        private string mBaudRate;
        private Parity mParity;
        private StopBits mStopBits;
        /// <summary>
        /// Baud rate and data bits are kept as text and parsed with int.Parse in OpenPort, so a
        /// non-numeric value makes OpenPort return false.
        /// </summary>
        private string mDataBits;
        private string mPortName;
        private TransmissionType mTransType;
        /// <summary>
        /// Shared by the serial-port receive thread, the timer thread and callers, so every access
        /// locks on it; only Text mode appends to it.
        /// </summary>
        private StringBuilder mBuffer;

        /// <summary>
        /// Raised from the timer's Elapsed handler on a thread-pool thread, so UI handlers must
        /// marshal back themselves; the argument holds everything buffered since the last
        /// ClearBuffer.
        /// </summary>
        public event EventHandler<DataReceivedEventArgs> DataReceived;
        
        #region Private Fields

        private Timer mEventTimer = new Timer(500);
        /// <summary>
        /// Created with SerialPort defaults; the field values reach it only through OpenPort.
        /// </summary>
        private SerialPort mComPort = new SerialPort();

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the settings without opening the port; OpenPort applies them and opens it.
        /// </summary>
        public CommunicationManager(string baud, Parity par, StopBits sBits, string dBits, string name)
        {
            mBaudRate = baud;
            mParity = par;
            mStopBits = sBits;
            mDataBits = dBits;
            mPortName = name;

            mTransType = TransmissionType.Text;

            mBuffer = new StringBuilder();
           
            //Timer for event
            mEventTimer.Elapsed += new ElapsedEventHandler(mEventTimer_Elapsed);

            //Attach event handler
            mComPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
            // Only this constructor listens for settings changes, so an instance made with the
            // parameterless one keeps its settings until the properties are set and OpenPort is
            // called.
            Properties.Settings.Default.PropertyChanged += Default_PropertyChanged;
        }

        /// <summary>
        /// the properies of the com ports have been changed on the data entry page - now use them
        /// </summary>
        void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each recognised setting is copied into its field, then the port is closed and
            // reopened so the new value takes effect; other property names are ignored.
            switch (e.PropertyName)
            {
                case "ComBaudRate":
                    BaudRate = Properties.Settings.Default.ComBaudRate;
                    ClosePort();
                    OpenPort();
                    break;
                case "ComParity":
                    // Enum.Parse expects the stored text to name a Parity member, such as "None"
                    // or "Even".
                    Parity = (Parity)Enum.Parse(typeof(Parity), Properties.Settings.Default.ComParity);
                    ClosePort();
                    OpenPort();
                    break;
                case "ComStopBits":
                    StopBits = (StopBits)Enum.Parse(typeof(StopBits), Properties.Settings.Default.ComStopBits);
                    ClosePort();
                    OpenPort();
                    break;
                case "ComDataBits":
                    DataBits = Properties.Settings.Default.ComDataBits;
                    ClosePort();
                    OpenPort();
                    break;
                case "ComPortName":
                    PortName = Properties.Settings.Default.ComPortName;
                    ClosePort();
                    OpenPort();
                    break;
            }
        }
        /// <summary>
        /// had to wiat for data to arrive before returning
        /// </summary>
        private void mEventTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Stopping first gives one event per Start; the next arrival starts the timer again.
            mEventTimer.Stop();
            string data;
            // The snapshot is taken under the lock so a concurrent append cannot change it
            // mid-read; the buffer itself is left intact.
            lock (mBuffer) data = mBuffer.ToString();
            //Fire data recieved event             
            debugWrite(MessageType.Normal, data);
            if (DataReceived != null)
            {
                DataReceived(this, new DataReceivedEventArgs(data));
            }
        }

        //Constructor
        public CommunicationManager()
        {
            // Empty baud and data-bit text make OpenPort's int.Parse fail, so these properties
            // must be set before the port can open; the port name defaults to COM1.
            mBaudRate = string.Empty;
            mParity = Parity.None;
            mStopBits = StopBits.One;
            mDataBits = string.Empty;
            mPortName = "COM1";
            mBuffer = new StringBuilder();
            mEventTimer.Elapsed += new ElapsedEventHandler(mEventTimer_Elapsed);
            mComPort.DataReceived += new SerialDataReceivedEventHandler(comPort_DataReceived);
        }

        #endregion

        #region Public Properties

        public string BaudRate
        {
            get { return mBaudRate; }
            set { mBaudRate = value; }
        }
        
        public Parity Parity
        {
            get { return mParity; }
            set { mParity = value; }
        }

        public StopBits StopBits
        {
            get { return mStopBits; }
            set { mStopBits = value; }
        }

        public string DataBits
        {
            get { return mDataBits; }
            set { mDataBits = value; }
        }
        
        public string PortName
        {
            get { return mPortName; }
            set { mPortName = value; }
        }
        
        public TransmissionType CurrentTransmissionType
        {
            get { return mTransType; }
            set { mTransType = value; }
        }
        
        #endregion

        #region Events

        //Event Handlers
        private void comPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Each arrival starts the 500 ms timer that later raises DataReceived.
            mEventTimer.Start();

            // Only Text mode keeps the data; Hex and any other mode read it off the port and pass
            // it only to debugWrite, so DataReceived then carries no new data.
            switch (CurrentTransmissionType)
            {
                case TransmissionType.Text:
                    {
                        string buffer = mComPort.ReadExisting();
                        lock (mBuffer) mBuffer.Append(buffer);

                        debugWrite(MessageType.Incoming, buffer + "\n");
                        break;
                    }
                case TransmissionType.Hex:
                    // Reads exactly the bytes counted as available at this moment.
                    int nLength = mComPort.BytesToRead;
                    byte[] comBuffer = new byte[nLength];
                    mComPort.Read(comBuffer, 0, nLength);
                    debugWrite(MessageType.Incoming, ByteToHex(comBuffer) + "\n");
                    break;
                default:
                    {
                        string buffer = mComPort.ReadExisting();
                        debugWrite(MessageType.Incoming, buffer + "\n");
                        break;
                    }
            }
        }

        #endregion

        #region Public Methods

        public void WriteData(string msg)
        {
            // Text and other modes open the port on demand with the SerialPort's current settings
            // rather than through OpenPort; Hex writes to the port as it stands.
            switch (CurrentTransmissionType)
            {
                case TransmissionType.Text:
                    if (!mComPort.IsOpen) mComPort.Open();

                    //Send the message to the port
                    mComPort.Write(msg);

                    //Display the message
                    debugWrite(MessageType.Outgoing, msg + "\n");
                    break;
                case TransmissionType.Hex:
                    try
                    {
                        //Convert the user's string of hex digits (ex: B4 CA) to a byte array
                        byte[] newMsg = HexToByte(msg);

                        //Send the message to the port
                        mComPort.Write(newMsg, 0, newMsg.Length);

                        //Display the message
                        debugWrite(MessageType.Outgoing, ByteToHex(newMsg) + "\n");
                    }
                    catch (Exception ex) when (ex is FormatException || ex is ArgumentOutOfRangeException)
                    {
                        // A non-hex digit or an odd digit count is logged here and nothing is sent.
                        debugWrite(MessageType.Error, ex.Message);
                    }
                    break;
                default:
                    if (!mComPort.IsOpen) mComPort.Open();

                    //Send the message to the port
                    mComPort.Write(msg);

                    //Display the message
                    debugWrite(MessageType.Outgoing, msg + "\n");
                    break;
            }
        }

        /// <summary>
        /// Closes an open port, applies the field values and reopens it; any failure, such as
        /// unparsable numbers or an unavailable port name, is logged and reported as false.
        /// </summary>
        public bool OpenPort()
        {
            try
            {
                //Sets the properties of the serial port based on the user's selection
                if (mComPort.IsOpen)
                {
                    mComPort.Close();
                }
                mComPort.BaudRate = int.Parse(mBaudRate);
                mComPort.DataBits = int.Parse(mDataBits);
                mComPort.StopBits = mStopBits;
                mComPort.Parity = mParity;
                mComPort.PortName = mPortName;

                mComPort.Open();

                debugWrite(MessageType.Normal, "Port opened at " + DateTime.Now + "\n");

                return true;
            }
            catch (Exception ex)
            {
                debugWrite(MessageType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Failures are logged and reported as false instead of thrown.
        /// </summary>
        public bool ClosePort()
        {
            try
            {
                mComPort.Close();
                return true;
            }
            catch (Exception ex)
            {
                debugWrite(MessageType.Error, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// DataReceived never clears the buffer, so callers clear it to start collecting a new
        /// message.
        /// </summary>
        public void ClearBuffer()
        {
            lock (mBuffer) mBuffer.Clear();
        }

        public string GetRecievedBuffer()
        {
            lock (mBuffer) return mBuffer.ToString();
        }

        #endregion

        #region Private Methods
        
        #region HexToByte

        /// <summary>
        /// Convert hexidecimal values received into bytes
        /// </summary>
        private byte[] HexToByte(string msg)
        {
            //Remove any spaces from the string
            msg = msg.Replace(" ", "");

            // Spaces are removed first, so "B4 CA" becomes "B4CA", giving 4 / 2 = 2 bytes, 0xB4
            // and 0xCA; an odd digit count makes the last Substring throw.
            byte[] comBuffer = new byte[msg.Length / 2];

            for (int i = 0; i < msg.Length; i += 2)
                comBuffer[i / 2] = Convert.ToByte(msg.Substring(i, 2), 16);

            return comBuffer;
        }

        #endregion        
        
        #region ByteToHex
        /// <summary>
        /// Convert bytes into hexadecimal values to be sent
        /// </summary>
        private string ByteToHex(byte[] comByte)
        {
            //Create a new StringBuilder object
            StringBuilder builder = new StringBuilder(comByte.Length * 3);

            //Loop through the parameters passed in
            foreach (byte data in comByte)
            {
                // Each byte becomes two hex digits and a space: 10 gives "a", padded to "0a ",
                // then upper-cased to "0A ", so the output ends with a trailing space.
                builder.Append(Convert.ToString(data, 16).PadLeft(2, '0').PadRight(3, ' '));
            }

            return builder.ToString().ToUpper();
        }

        #endregion
        
        #endregion

        private void debugWrite(MessageType messageType, string msg)
        {
        }
    }
}
