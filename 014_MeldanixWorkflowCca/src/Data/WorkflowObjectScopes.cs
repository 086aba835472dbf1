namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Workflow definition scopes
    /// </summary>
    public static class WorkflowObjectScopes
    {
        /// <summary>
        /// Workflow definition object is scoped to a system task
        /// </summary>
        public const long SystemTaskScope = 0;
        /// <summary>
        /// Workflow definition object is scoped to the workflow system
        /// </summary>
        public const long SystemEventScope = -1;
        /// <summary>
        /// Workflow definition object is scoped to an api task
        /// </summary>
        public const long ApiTaskScope = -2;
    }
}
