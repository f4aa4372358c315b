/*
 * Keeps one car's details and results with change notification, so bound views update; each setter
 * raises PropertyChanged only when the new value differs from the stored one. Save writes Number,
 * Name, Den and Weight as attributes of one Car element, and Load reads those four back, so
 * Points, RaceCount and the times are not stored and start at their defaults after loading. Load
 * assigns the fields directly and so raises no notifications.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace DerbyDay.Library
{
    /// <summary>
    /// A registered car. Number is given by Derby.RegisterCar; Points and RaceCount are rebuilt by
    /// Derby.RefreshPoints from the completed heats.
    /// </summary>
    public class Car : INotifyPropertyChanged
    {
        private int mNumber;
        private string mName;
        private ScoutDen mDen;
        private double mWeight;
        private int mPoints;
        private int mRaceCount;
        /// <summary>
        /// Created with the car and never replaced, since the property has no setter;
        /// AverageElapsedTime reads through to it.
        /// </summary>
        private TimeTracker mTimeTracker = new TimeTracker();

        public int Number
        {
            get { return mNumber; }
            set { if (mNumber != value) { mNumber = value; Notify("Number"); } }
        }

        public string Name
        {
            get { return mName; }
            set { if (mName != value) { mName = value; Notify("Name"); } }
        }

        public ScoutDen Den
        {
            get { return mDen; }
            set { if (mDen != value) { mDen = value; Notify("Den"); } }
        }

        public double Weight
        {
            get { return mWeight; }
            set { if (mWeight != value) { mWeight = value; Notify("Weight"); } }
        }

        public int Points
        {
            get { return mPoints; }
            set { if (mPoints != value) { mPoints = value; Notify("Points"); } }
        }

        public int RaceCount
        {
            get { return mRaceCount; }
            set { if (mRaceCount != value) { mRaceCount = value; Notify("RaceCount"); } }
        }

        public TimeTracker TimeTracker
        {
            get { return mTimeTracker; }
        }

        /// <summary>
        /// No PropertyChanged is raised for this value when the tracker takes new times.
        /// </summary>
        public double AverageElapsedTime
        {
            get { return mTimeTracker.AverageElapsedTime; }
        }

        #region Save/Load

        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("Car");
            writer.WriteAttributeString("Number", XmlConvert.ToString(mNumber));
            writer.WriteAttributeString("Name", mName);
            // The den is written by its enum name, such as "Wolf", which Enum.Parse in Load turns
            // back into the value.
            writer.WriteAttributeString("Den", mDen.ToString());
            // XmlConvert writes the weight independent of culture, e.g. 4.95 as "4.95" even where
            // the decimal mark is a comma, and XmlConvert in Load reads it the same way.
            writer.WriteAttributeString("Weight", XmlConvert.ToString(mWeight));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the attributes of the Car element and leaves the reader on it.
        /// </summary>
        internal void Load(XmlReader reader)
        {
            mNumber = XmlConvert.ToInt32(reader.GetAttribute("Number"));
            mName = reader.GetAttribute("Name");
            mDen = (ScoutDen)Enum.Parse(typeof(ScoutDen), reader.GetAttribute("Den"));
            mWeight = XmlConvert.ToDouble(reader.GetAttribute("Weight"));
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
