using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// Groups the per-AP reports and the airtime breakdown for a single channel.
    /// </summary>
    public class ChannelObservationReport
    {
        #region Private Members
        private List<AccessPointObservationReport> itsAccessPointObservationReports;
        private AirTimeBreakdownData _itsAirTimeBreakdownData;
        private int _itsChannel;
        #endregion

        #region Public Members
        public List<AccessPointObservationReport> ItsAccessPointObservationReports
        {
            get { return itsAccessPointObservationReports; }
            set { itsAccessPointObservationReports = value; }
        }

        public AirTimeBreakdownData ItsAirTimeBreakdownData
        {
            get { return _itsAirTimeBreakdownData; }
            set { _itsAirTimeBreakdownData = value; }
        }

        /// <summary>
        /// The setter is private and nothing here sets it, so the value stays 0 unless set inside
        /// this class.
        /// </summary>
        public int ItsChannel
        {
            get { return _itsChannel; }
            private set { _itsChannel = value; }
        }
        #endregion
    }
}
