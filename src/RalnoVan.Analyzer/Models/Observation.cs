/*
 * Pairs two lists of observation reports, one for issues and one for solutions. Both are null
 * until assigned, and each setter keeps the caller's list.
 */
using System.Collections.Generic;

namespace RalnoVan.Analyzer.Models
{
    public class Observation
    {
        #region Private Members
        private IList<ObservationReport> _itsIssues;
        private IList<ObservationReport> _itsSolutions;
        #endregion

        #region Public Members
        public IList<ObservationReport> ItsIssues
        {
            get { return _itsIssues; }
            set { _itsIssues = value; }
        }

        public IList<ObservationReport> ItsSolutions
        {
            get { return _itsSolutions; }
            set { _itsSolutions = value; }
        }
        #endregion
    }
}
