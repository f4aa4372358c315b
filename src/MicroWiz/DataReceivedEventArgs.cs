using System;

namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// Carries the text received from the timer.
    /// </summary>
    public class DataReceivedEventArgs : EventArgs
    {
        private string mData;

        public DataReceivedEventArgs(string data)
        {
            mData = data;
        }

        public string Data
        {
            get { return mData; }
        }
    }
}
