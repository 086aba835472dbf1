namespace Meldanix.Core.Workflow.Tasks.Configuration.Gateway.Actions.AddDocumentToGateway
{
    /// <summary>
    /// Where the target gateway comes from; SpecificGateway is 0, the default when nothing is
    /// configured.
    /// </summary>
    public enum GatewaySourceEnum
    {
        SpecificGateway,
        DocTypeMapping,
        PropertyValue
    }
}
