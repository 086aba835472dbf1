namespace Meldanix.Workflow.Cca.ExternalDependencies;

/// <summary>
/// Archives a configuration report from a description and its contents, returning a long.
/// </summary>
internal interface IDocumentArchivalService
{
    long ArchiveConfigurationReport(string description, string contents);
}
