namespace Meldanix.Workflow.Cca.ExternalDependencies;

/// <summary>
/// Looks up a localized string by constant, formatting it with optional arguments.
/// </summary>
internal interface ILocalizedStringProvider
{
    string GetString(string lrmConstant, params object[] args);
}
