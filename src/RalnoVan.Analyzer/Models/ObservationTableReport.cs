using System.Collections.Generic;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// This represents an observation represented by a table of information.
    /// Currently there is only one tabular report: 802.11 Receive Power Signal Strengths-the strongest signal per AP per channel is returned.
    /// An example of its future use: could be a means to provide a summary/breakdown of the observed MCS Indices of 11n/11ac radios.
    /// </summary>
    /// <remarks>
    /// This is fully implemented as an example but we may not use it in the near future.
    /// </remarks>
    public class ObservationTableReport : ObservationReport
    {
        #region Private Members
        /// <summary>
        /// Each row is a single preformatted string; the table has no column structure, so the
        /// caller formats the cells.
        /// </summary>
        private IList<string> _itsRows;
        #endregion

        #region Public Members
        /// <summary>
        /// This represents the rows to be displayed in the report.
        /// </summary>
        public IList<string> ItsRows
        {
            get
            {
                return _itsRows;
            }
            set
            {
                _itsRows = value;
            }
        } 
        #endregion        
    }
}
