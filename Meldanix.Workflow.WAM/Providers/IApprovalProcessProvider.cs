namespace Meldanix.Workflow.WAM.Providers
{
    /// <summary>
    /// Loads configured approval processes for a data source.
    /// </summary>
    public interface IApprovalProcessProvider
    {
        /// <summary>fetch all approval processes configured in the database and return
        /// them as a core object list </summary>
        ICoreObjectList<IApprovalProcess> GetApprovalProcessess(string dataSourceName);

        /// <summary>
        /// Looks up one process by its ID within the named data source.
        /// </summary>
        IApprovalProcess GetApprovalProcess(string dataSourceName, long id);

        /// <summary>
        /// Resolves the data source from the session rather than taking its name.
        /// </summary>
        ICoreObjectList<IApprovalProcess> GetAllApprovalProcessesForSession(ISession session);
    }
}
