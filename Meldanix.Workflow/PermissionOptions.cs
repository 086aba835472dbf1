using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
    /// <summary>
    /// Controls how the IManager responds to permissions issues
    /// </summary>
    public class PermissionOptions
    {
        /// <summary>
        /// Constructor.  Initializes some default settings.
        /// </summary>
        public PermissionOptions()
        {
            // Both access checks are on by default; callers have to turn them off explicitly.
            IncludeCheckForUserAccessToWorkflowClient = true;
            IncludeCheckForUserAccessToLifeCycle = true;
        }

        /// <summary>
        /// If true, the IManager will request that IManager call UserHasWorkflowClientAccess
        /// in addition to any other policy admin checks.  Default value is true.
        /// </summary>
        public bool IncludeCheckForUserAccessToWorkflowClient { get; set; }

        /// <summary>
        /// If true, the IManager will request that IManager call UserHasAccessToLifeCycle
        /// in addition to any other policy admin checks.  Default value is true.
        /// </summary>
        public bool IncludeCheckForUserAccessToLifeCycle { get; set; }
    }
}
