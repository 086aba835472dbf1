namespace Meldanix.GIS.Common.Models.Configuration
{
    /// <summary>
    /// The GIS settings that apply to a whole data source.
    /// </summary>
    public class GlobalConfig
    {
        /// <summary>
        /// The warn limit for features selected to start workflow, used when the
        /// GISMaxSelectionsWorkflowWarn application setting is absent.
        /// </summary>
        public const long MAX_SELCECTION_WORKFLOW_WARN = 100;

        public bool IsUseTransactionSearchOnKeyUpdates { get; set; }

        /// <summary>
        /// The most features a map query returns.
        /// </summary>
        public long MaxFeatures { get; set; }

        public bool IsUseFeatureLayerAttributeFieldName { get; set; }

        public bool IsPersistFilterInBrowser { get; set; }

        /// <summary>
        /// The number of selected features above which starting workflow asks first.
        /// </summary>
        public long MaxSelectionsWorkflowWarn { get; set; }

        public bool IsPreventLeadingWildcardsInKeywordQueries { get; set; }

        public bool IsPreventTrailingWildcardsInKeywordQueries { get; set; }
    }
}
