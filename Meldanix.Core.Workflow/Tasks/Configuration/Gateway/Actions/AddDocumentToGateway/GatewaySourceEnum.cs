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
        PropertyValue,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        PropertyBag = 3,
        RenditionRule = 4,
        StaticGateway = 5,
    }
}
