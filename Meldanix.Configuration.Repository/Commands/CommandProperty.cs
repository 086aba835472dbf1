namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Names of the properties workflow commands send with their command data, the same names
    /// the other commands set as plain strings ("ParentTaskListID", "ShapeID", "ScopeType", ...).
    /// </summary>
    public static class CommandProperty
    {
        public const string LifeCycleID = "LifeCycleID";
        public const string QueueID = "QueueID";
        public const string ParentTaskListID = "ParentTaskListID";
        public const string OnAbortTaskListID = "OnAbortTaskListID";
        public const string ShapeID = "ShapeID";
        public const string Scope = "Scope";
        public const string ScopeType = "ScopeType";
        public const string ContentType = "ContentType";
    }
}
