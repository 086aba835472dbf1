namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Specifies options to use when exporting process definitions.
    /// </summary>
    public class ExportOptions
    {
        /// <summary>
        /// Default constructor for ExportOptions.
        /// </summary>
        public ExportOptions()
        {
            // Description defaults to empty and org charts are included unless turned off.
            ArchiveToOnBaseDescription = string.Empty;
            IncludeOrgCharts = true;
        }

        /// <summary>
        /// Gets/Sets whether to export to an OnBase document.
        /// </summary>
        public bool ArchiveToOnBase { get; set; }

        /// <summary>
        /// Gets/Sets a description for the OnBase document.
        /// </summary>
        public string ArchiveToOnBaseDescription { get; set; }

        /// <summary>
        /// Gets/Sets whether or not to include the process's associated org charts.
        /// </summary>
        public bool IncludeOrgCharts { get; set; }
    }
}
