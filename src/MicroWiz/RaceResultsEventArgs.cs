using System;
using System.Collections.Generic;

namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// Carries the lanes of one timer report.
    /// </summary>
    public class RaceResultsEventArgs : EventArgs
    {
        private List<LaneResult> mResults;

        public RaceResultsEventArgs(List<LaneResult> results)
        {
            mResults = results;
        }

        public List<LaneResult> Results
        {
            get { return mResults; }
        }
    }
}
