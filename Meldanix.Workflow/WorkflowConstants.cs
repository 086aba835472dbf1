namespace Meldanix.Workflow
{
    /// <summary>
    /// Values the workflow tables hold with a fixed meaning.
    /// </summary>
    public static class WorkflowConstants
    {
        /// <summary>
        /// The user number of an item that no user is assigned to.
        /// </summary>
        public const long UNASSIGNED_USER_ID = 0;
    }
}
