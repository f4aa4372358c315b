using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Text.RegularExpressions;

namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// The MicroWizard finish-line timer on its serial port: masks empty lanes, sets the lane
    /// order and turns the timer's reports into lane results.
    /// </summary>
    public class MicroWizardGate
    {
        /// <summary>
        /// A lane of a report: its letter, '=', the time, then the place mark ('!' 1st, '"' 2nd,
        /// ... '&amp;' 6th), or a space where the lane was masked.
        /// </summary>
        private static readonly Regex mLanePattern = new Regex(@"([A-F])=\s*(\d+(?:\.\d+)?)([!-&]?)");

        private static MicroWizardGate mInstance;

        private GateStatus mStatus;
        private CommunicationManager mComm;

        public event EventHandler<RaceResultsEventArgs> ResultsReceived;

        private MicroWizardGate()
        {
            Properties.Settings settings = Properties.Settings.Default;
            mStatus = new GateStatus() { LaneCount = settings.DefaultTrackLaneCount };
            mComm = new CommunicationManager(settings.ComBaudRate,
                (Parity)Enum.Parse(typeof(Parity), settings.ComParity),
                (StopBits)Enum.Parse(typeof(StopBits), settings.ComStopBits),
                settings.ComDataBits, settings.ComPortName);
            mComm.DataReceived += new EventHandler<DataReceivedEventArgs>(mComm_DataReceived);
            // A missing port is only logged here; a later write opens it or throws.
            mComm.OpenPort();
        }

        public static MicroWizardGate Instance
        {
            get
            {
                if (mInstance == null)
                    mInstance = new MicroWizardGate();
                return mInstance;
            }
        }

        public void SetReverseLaneOrder(bool reverse)
        {
            mStatus.LanesAreReversed = reverse;
            mComm.WriteData(reverse ? "RL" + mStatus.LaneCount : "RL0");
        }

        /// <summary>
        /// Bit n-1 of the mask set means track lane n is empty. The timer names lanes by their
        /// physical letter, so with the lanes reversed track lane n is letter LaneCount + 1 - n.
        /// </summary>
        public void MaskLanes(int mask)
        {
            mStatus.MaskedLanes = mask;
            mComm.WriteData("MG");
            for (int lane = 1; lane <= 6; lane++)
            {
                if ((mask & (1 << (lane - 1))) != 0)
                {
                    int letter = mStatus.LanesAreReversed ? mStatus.LaneCount + 1 - lane : lane;
                    mComm.WriteData("M" + (char)('A' + letter - 1));
                }
            }
        }

        private void mComm_DataReceived(object sender, DataReceivedEventArgs e)
        {
            List<LaneResult> results = new List<LaneResult>();
            foreach (Match match in mLanePattern.Matches(e.Data))
            {
                string mark = match.Groups[3].Value;
                results.Add(new LaneResult()
                {
                    Lane = match.Groups[1].Value[0] - 'A' + 1,
                    Place = mark.Length == 0 ? 0 : mark[0] - '!' + 1,
                    ElapsedTime = double.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture)
                });
            }

            if (results.Count > 0 && ResultsReceived != null)
                ResultsReceived(this, new RaceResultsEventArgs(results));

            // Acknowledgements and old reports must not pile up in the buffer.
            mComm.ClearBuffer();
        }
    }
}
