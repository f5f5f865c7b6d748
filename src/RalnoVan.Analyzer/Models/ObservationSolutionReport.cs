namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// Specific observation report for a solution type.
    /// </summary>
    public class ObservationSolutionReport : ObservationReport
    {
        #region Private Members
        /// <summary>
        /// Links a solution to one issue; where several issues share a solution, only one can be
        /// stored here.
        /// </summary>
        private ObservationReport _itsIssue;
        #endregion
        #region Public Members
        /// <summary>
        /// Issue that corresponds to the specific solution. In some instances there is more than one corresponding issue.
        /// </summary>
        public ObservationReport ItsIssue 
        {
            get
            {
                return _itsIssue;
            }
            set
            {
                _itsIssue = value;
            }
        }
        #endregion
    }
}
