/*
 * Event data carrying one DerbyObserverRefreshType, fixed at construction and exposed read-only
 * through RefershType, so handlers learn which kind of refresh an observer needs.
 */
using System;

namespace DerbyDay.Library {
    public class DerbyObserverRefreshRequiredEventArgs : EventArgs {
        private DerbyObserverRefreshType mRefreshType;

        /// <summary>
        /// Gets the type of refresh required.
        /// </summary>
        public DerbyObserverRefreshType RefershType {
            get {
                return mRefreshType;
            }
        }

        public DerbyObserverRefreshRequiredEventArgs(DerbyObserverRefreshType type) {
            mRefreshType = type;
        }
    }
}
