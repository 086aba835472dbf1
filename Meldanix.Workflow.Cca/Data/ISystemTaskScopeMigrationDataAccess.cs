namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Represents a type which can be used to interact with the Workflow database to migrate data between scopes. (i.e. system task to API task)
    /// </summary>
    internal interface ISystemTaskScopeMigrationDataAccess : IScopeMigrationDataAccess
    {
        /// <summary>
        /// Returns the ID and name of every system task, which are the possible sources for a scope
        /// migration.
        /// </summary>
        IdAndName[] GetSystemTaskIdAndNames();
    }
}
