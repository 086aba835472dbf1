namespace Meldanix.Workflow.WAM.Providers
{
    /// <summary>
    /// Looks up approval roles per data source.
    /// </summary>
    public interface IApprovalRoleProvider
    {
        /// <summary>
        /// The ID is scoped to the named data source.
        /// </summary>
        IApprovalRole GetApprovalRole(string datasourcename, long id);

        // Return the collection of approval roles currently configured
        ICoreObjectList<IApprovalRole> GetApprovalRoles(string datasourcename);
    }
}
