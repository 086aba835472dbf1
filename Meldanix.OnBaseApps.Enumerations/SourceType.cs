using Meldanix.OnBaseApps.Attributes;

namespace Meldanix.OnBaseApps.Enumerations
{
    /// <summary>
    /// Defines the implementation of an <see cref="Controls.ISourceConfiguration"/>.
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// The source is derived from an <see cref="Controls.IDocumentQueryConfiguration"/> and embed in an iFrame.
        /// </summary>
        [EnumStringValue("document-query")]
        DocumentQuery,

        /// <summary>
        /// The source is an error.
        /// </summary>
        [EnumStringValue("error")]
        Error,

        /// <summary>
        /// The source is derived from an <see cref="Controls.IFolderQueryConfiguration"/> and embed in an iFrame.
        /// </summary>
        [EnumStringValue("folder-query")]
        FolderQuery,

        /// <summary>
        /// The source is derived from an <see cref="Controls.IWorkflowQueryConfiguration"/> and embed in an iFrame.
        /// </summary>
        [EnumStringValue("workflow-query")]
        WorkflowQuery,

        /// <summary>
        /// The source is derived from an <see cref="Controls.IWorkviewFilterQueryConfiguration"/> and embed in an iFrame.
        /// </summary>
        [EnumStringValue("workview-filter-query")]
        WorkViewFilterQuery,

        /// <summary>
        /// The source is derived from a reporting dashboard extension and embed in an iFrame.
        /// </summary>
        [EnumStringValue("reporting-dashboard")]
        ReportingDashboard
    }
}
