namespace Meldanix.OnBaseApps
{
    /// <summary>
    /// The configuration data of one flex operation; its class names the operation with OperationTypeAttribute and is serialized as the operation's config.
    /// </summary>
    public interface IOperationConfigurationData
    {
    }
}
