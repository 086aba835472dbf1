namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Settings of the repository that item handlers name in their attributes.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// The group that workflow items belong to.
        /// </summary>
        public const RepositoryItemTypeGroup WorkflowItemTypeGroup = RepositoryItemTypeGroup.Workflow;
    }
}
