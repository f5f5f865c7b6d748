using System;

namespace Filters.Annotations
{
    /// <summary>
    /// Describes dependency between method input and output
    /// </summary>
    /// <examples><list>
    /// <item><code>
    /// [ContractAnnotation("=> notnull")]      // method never returns null
    /// [ContractAnnotation("=> canbenull")]    // method can return null
    /// [ContractAnnotation("null => null")]    // method which returns null if the parameter is null
    /// [ContractAnnotation("=> true")]         // method which returns true
    /// [ContractAnnotation("=> false")]        // method which returns false
    /// [ContractAnnotation("=> halt")]         // method which throws an exception
    /// [ContractAnnotation("1:null, 2:notnull =>true")] // method returns true if first argument is null and second is notnull
    /// </code></item></list></examples>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited=true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        /// <summary>
        /// Holds the contract text in the "inputs =&gt; output" form shown in the examples above.
        /// </summary>
        private string fDT;
        /// <summary>
        /// False unless set inside the class.
        /// </summary>
        private bool forceFullStates;

        /// <summary>
        /// Gets FDT.
        /// </summary>
        public string FDT
        {
            get { return fDT; }
            private set { fDT = value; }
        }

        /// <summary>Forces FDT semantics.</summary>
        public bool ForceFullStates
        {
            get { return forceFullStates; }
            private set { forceFullStates = value; }
        }
    }
}
