namespace Meldanix.Workflow.Cca.ExternalDependencies;


/// <summary>
/// Supplies a version value, returned as one long, to callers.
/// </summary>
internal interface IOnBaseInformation
{
    long GetOnBaseVersionAsPackedInt32();
}
