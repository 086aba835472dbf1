namespace Meldanix.Workflow.Cca.ExternalDependencies;


using Meldanix.Data;

/// <summary>
/// Deletes the scheduler tasks for a timer id within a database context.
/// </summary>
internal interface IUnitySchedulerAdministration
{
    void DeleteSchedulerTasksForTimer(DatabaseContext ctx, long timerId);
}
