/*
 * Holds the airtime shares for one channel: five independent doubles and a flag. Nothing here
 * checks their range, makes them sum to anything, or derives one value from another.
 */
namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// This class represents the airtime breakdown data which contains the airtime percentages for control, data, management, unassigned packets, and retransmits. 
    /// </summary>
    public class AirTimeBreakdownData
    {
        #region Private Members
        /// <summary>
        /// All five fields start at 0.0, so an instance that was never filled reports zero for
        /// every share.
        /// </summary>
        private double _itsControlPercent, _itsDataPercent, _itsManagementPercent, _itsOtherNetworksPercent, _itsRestransmitsPercent;
        #endregion

        #region Public Members
        public double ItsControlPercent
        {
            get { return this._itsControlPercent; }
            set { this._itsControlPercent = value; }
        }

        public double ItsDataPercent
        {
            get { return this._itsDataPercent; }
            set { this._itsDataPercent = value; }
        }

        public double ItsManagementPercent
        {
            get { return this._itsManagementPercent; }
            set { this._itsManagementPercent = value; }
        }

        public double ItsOtherNetworksPercent
        {
            get { return this._itsOtherNetworksPercent; }
            set { this._itsOtherNetworksPercent = value; }
        }

        public double ItsRestransmitsPercent
        {
            get { return this._itsRestransmitsPercent; }
            set { this._itsRestransmitsPercent = value; }
        }

        /// <summary>
        /// Stored on its own and not computed from the percentages, so setting the percentages does
        /// not change it.
        /// </summary>
        public bool ItsPercentagesArePossibleFlag { get; set; }
        #endregion
    }
}
