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
        /// <summary>
        /// Sub-scope of a workflow definition object scoped to a life cycle (the scope holds the
        /// life cycle); only folder and document task scopes fill the sub-scope
        /// </summary>
        public const long LifeCycleSubscope = 0;
    }
}
