namespace DerbyDay.Library
{
    /// <summary>
    /// Averages a car's elapsed times. A time of zero or less means none was recorded and is not
    /// counted.
    /// </summary>
    public class TimeTracker
    {
        private double mTotal;
        private int mCount;

        public void Reset()
        {
            mTotal = 0;
            mCount = 0;
        }

        public void AddRace(double elapsedTime)
        {
            if (elapsedTime <= 0)
                return;
            mTotal += elapsedTime;
            mCount++;
        }

        public double AverageElapsedTime
        {
            get { return mCount == 0 ? 0 : mTotal / mCount; }
        }
    }
}
