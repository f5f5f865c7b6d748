/*
 * Groups the results for one channel: its number, its airtime breakdown and the per-access-point
 * reports observed on it. Each setter stores the given reference.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Models
{
    public class ChannelObservationReport
    {
        #region Private Members
        /// <summary>
        /// Starts as null, like the breakdown, until a caller assigns a list.
        /// </summary>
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
        /// Defaults to 0 until set.
        /// </summary>
        public int ItsChannel
        {
            get { return _itsChannel; }
            set { _itsChannel = value; }
        }
        #endregion
    }
}
