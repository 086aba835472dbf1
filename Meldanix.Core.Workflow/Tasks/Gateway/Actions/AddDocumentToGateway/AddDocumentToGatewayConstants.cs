namespace Meldanix.Core.Workflow.Tasks.Gateway.Actions.AddDocumentToGateway
{
    /// <summary>
    /// Names of the add document to gateway action's settings, as its task configuration stores
    /// them; the execution reads each setting under nameof of its member.
    /// </summary>
    internal static class AddDocumentToGatewayConstants
    {
        internal enum ConfigurationParameters
        {
            GatewaySource,
            SelectedGateway,
            PropertyName,
            UseDefaultRendition,
            SelectedFileType,
            UseLatestRevision,
        }
    }
}
