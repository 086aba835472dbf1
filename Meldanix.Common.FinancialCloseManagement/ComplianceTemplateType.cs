namespace Meldanix.Common.FinancialCloseManagement
{
    /// <summary>
    /// Task templates can have different data models that are differentiated via this value.
    /// </summary>
    public enum ComplianceTemplateType
    {
        /// <summary>
        /// Normal bahavior of task templates prior to AFRM 5.x
        /// </summary>
        Normal = 0,

        /// <summary>
        /// An Extended Test Work Paper has an associated list of tests.
        /// </summary>
        ExtendedTestWorkPaper = 1,
    }
}
