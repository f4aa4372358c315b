namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// One lane of a timer report.
    /// </summary>
    public class LaneResult
    {
        /// <summary>
        /// Lane number, 1-based.
        /// </summary>
        public int Lane { get; set; }

        /// <summary>
        /// Finishing place: 1st = 1, 0 = none (the lane was masked).
        /// </summary>
        public int Place { get; set; }

        /// <summary>
        /// Elapsed time in seconds.
        /// </summary>
        public double ElapsedTime { get; set; }
    }
}
