/*
 * Holds one editable row of race results. The place is fixed at construction, while the car number
 * and time start at 0 and raise PropertyChanged when changed. ucSetRaceResults fills row Place - 1
 * from the gate and reads the car numbers back in row order.
 */
using System.ComponentModel;

namespace DerbyDay.Library
{
    /// <summary>
    /// One place of a race in the results editor: the place, and the car number and gate time
    /// entered for it.
    /// </summary>
    public class PossibleRaceResult : INotifyPropertyChanged
    {
        private int mResult;
        private int mCarNumber;
        private double mElapsedTime;

        /// <summary>
        /// Result has no setter, so a row keeps its place for its whole life.
        /// </summary>
        public PossibleRaceResult(int result)
        {
            mResult = result;
        }

        public int Result
        {
            get { return mResult; }
        }

        public int CarNumber
        {
            get { return mCarNumber; }
            set { if (mCarNumber != value) { mCarNumber = value; Notify("CarNumber"); } }
        }

        public double ElapsedTime
        {
            get { return mElapsedTime; }
            set { if (mElapsedTime != value) { mElapsedTime = value; Notify("ElapsedTime"); } }
        }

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
