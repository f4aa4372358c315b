/*
 * Event arguments that carry a Race, set once by the constructor and read-only afterwards.
 */
using System;

namespace DerbyDay.Library
{
    public class ResultsEnteredEventArgs : EventArgs
    {
        private Race mRace;

        public Race Race
        {
            get { return mRace; }
        }
        
        public ResultsEnteredEventArgs(Race race)
        {
            mRace = race;
        }
    }
}
