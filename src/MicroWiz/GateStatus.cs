namespace DerbyDay.MicroWiz
{
    /// <summary>
    /// Holds gate settings without validation: any mask, lane count or reversal flag is stored
    /// exactly as given.
    /// </summary>
    public class GateStatus
    {
        /// <summary>
        /// Masked lanes in enumerated format.
        /// </summary>
        private int mMaskedLanes;

        /// <summary>
        /// Are the lanes reversed?
        /// </summary>
        private bool mLanesReversed;

        /// <summary>
        /// Number of lanes on this MicroWiz.
        /// </summary>
        private int mLaneCount;

        /// <summary>
        /// Change masked lanes in enumerated format.
        /// </summary>
        public int MaskedLanes {
            get {
                return mMaskedLanes;
            } set {
                // Not checked against LaneCount.
                mMaskedLanes = value;
            }
        }

        /// <summary>
        /// Are the lanes reversed?
        /// </summary>
        public bool LanesAreReversed {
            get {
                return mLanesReversed;
            } set {
                mLanesReversed = value;
            }
        }

        /// <summary>
        /// Number of lanes on this MicroWiz.
        /// </summary>
        public int LaneCount {
            get {
                return mLaneCount;
            } set {
                mLaneCount = value;
            }
        }
    }
}
