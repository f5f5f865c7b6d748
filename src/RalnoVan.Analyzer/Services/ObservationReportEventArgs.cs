/*
 * Carries channel observation reports to event subscribers. The setter is private, so only this
 * class can assign the collection.
 */
using System;
using System.Collections.ObjectModel;
using RalnoVan.Analyzer.Models;

namespace RalnoVan.Analyzer.Services
{
    public class ObservationReportEventArgs : EventArgs
    {
        private ReadOnlyCollection<ChannelObservationReport> _itsReports;

        public ReadOnlyCollection<ChannelObservationReport> ItsReports
        {
            get { return _itsReports; }
            private set { _itsReports = value; }
        }
    }
}
