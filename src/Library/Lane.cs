/*
 * Holds one lane of a race with change notification, and each setter raises PropertyChanged only
 * on a real change. Save stores the participant as its car number. Load turns that number back
 * into a car by searching the registered cars of the derby it reaches through the lane's track, so
 * the track and its Derby must be set before Load runs. Load assigns the fields directly and
 * raises no notifications.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace DerbyDay.Library
{
    /// <summary>
    /// One lane of a race: the car in it, its place (0 = none) and its time in seconds (0 = none).
    /// </summary>
    public class Lane : INotifyPropertyChanged
    {
        /// <summary>
        /// The lane's only route to the derby and its cars.
        /// </summary>
        private Track mTrack;
        private int mNumber;
        private Car mParticipant;
        private int mResult;
        private double mElapsedTime;

        public Lane(Track track, int number)
        {
            mTrack = track;
            // Number has no setter, so after construction only Load changes it.
            mNumber = number;
        }

        public int Number
        {
            get { return mNumber; }
        }

        public Car Participant
        {
            get { return mParticipant; }
            set { if (mParticipant != value) { mParticipant = value; Notify("Participant"); } }
        }

        public int Result
        {
            get { return mResult; }
            set { if (mResult != value) { mResult = value; Notify("Result"); } }
        }

        public double ElapsedTime
        {
            get { return mElapsedTime; }
            set { if (mElapsedTime != value) { mElapsedTime = value; Notify("ElapsedTime"); } }
        }

        #region Save/Load

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Lane");
            writer.WriteAttributeString("Number", XmlConvert.ToString(mNumber));
            // An empty lane is written as car 0.
            writer.WriteAttributeString("Car", XmlConvert.ToString(mParticipant == null ? 0 : mParticipant.Number));
            writer.WriteAttributeString("Result", XmlConvert.ToString(mResult));
            writer.WriteAttributeString("ElapsedTime", XmlConvert.ToString(mElapsedTime));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the attributes of the Lane element and leaves the reader on it. The derby's cars
        /// must already be loaded, since the participant is found by its number.
        /// </summary>
        internal void Load(XmlReader reader)
        {
            mNumber = XmlConvert.ToInt32(reader.GetAttribute("Number"));
            int carNumber = XmlConvert.ToInt32(reader.GetAttribute("Car"));
            // FirstOrDefault gives the first car with that number, or null when none matches, so a
            // lane saved as car 0 comes back empty unless some car has number 0.
            mParticipant = mTrack.Derby.RegisteredCars.FirstOrDefault(car => car.Number == carNumber);
            mResult = XmlConvert.ToInt32(reader.GetAttribute("Result"));
            mElapsedTime = XmlConvert.ToDouble(reader.GetAttribute("ElapsedTime"));
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void Notify(string propName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        #endregion
    }
}
