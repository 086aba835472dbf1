using System.Windows;
using System.Windows.Resources;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Additional data available when the repository is loaded
    /// </summary>
    /// <remarks>
    /// Fetch this object from Repository.Connect()
    /// </remarks>
    public class PreInitialConnectData
    {
        /// <summary>
        /// Workfow related data
        /// </summary>
        public WorkflowData Workflow
        {
            // The property has no setter, so the same WorkflowData instance always stays in place
            // and only its contents can change.
            get;
        } = new WorkflowData();

        /// <summary>
        /// Workflow related data
        /// </summary>
        public class WorkflowData
        {
            /// <summary>
            /// Whether or not workflow migration needs to occur for an assigned workflow scope
            /// </summary>
            public bool ScopeMigrationRequired { get; set; }
        }
    }
}
