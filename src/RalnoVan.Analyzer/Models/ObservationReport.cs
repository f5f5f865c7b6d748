using System.Diagnostics.CodeAnalysis;
using RalnoVan.Analyzer.Services;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// Observations are the base for our WiFi analysis. This data structure enables us to represent issues and 
    /// recommendation in the base Observation object, and create TabularObservations and/or more complex representations 
    /// that extend these base representations.
    /// </summary>
    public class ObservationReport
    {
        #region Private Members
        private string _itsInfo;
        private string _itsAction;
        /// <summary>
        /// The type can only be set by this class or a subclass, so outside callers cannot mark a
        /// report as an issue or a solution.
        /// </summary>
        private ObservationType _itsObservationType;
        #endregion
        #region Public Members
        /// <summary>
        /// This represents the information to be displayed regarding the network topic
        /// </summary>
        public string ItsInfo
        {
            get
            {
                return _itsInfo;
            }
            set
            {
                _itsInfo = value;
            }
        }

        /// <summary>
        /// This represents the action to be displayed regarding the network topic
        /// </summary>
        public string ItsAction
        {
            get
            {
                return _itsAction;
            }
            set
            {
                _itsAction = value;
            }
        }

        /// <summary>
        /// This is used to describe if ObservationReport is an issue or solution.
        /// </summary>
        public ObservationType ItsObservationType
        {
            get
            {
                return _itsObservationType;
            }
            // Protected so that each subclass fixes its own kind while callers can still read it.
            protected set
            {
                _itsObservationType = value;
            }
        }
        #endregion
    }
}
