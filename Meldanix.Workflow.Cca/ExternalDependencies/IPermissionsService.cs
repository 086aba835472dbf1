namespace Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Data;
using FenteLor;

/// <summary>
/// Answers whether the user may configure workflow or one life cycle.
/// </summary>
internal interface IPermissionsService
{
    bool CanUserConfigureLifeCycle(long lifeCycleId);
    bool CanConfigureWorkflow();
}
