namespace Meldanix.Workflow.Cca.ExternalDependencies;


/// <summary>
/// Looks up a user's display name from the user's long id.
/// </summary>
internal interface IUserInfoProvider
{
    string GetDisplayName(long userId);
}
