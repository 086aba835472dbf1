/*
 * Describes a message request: its target namespace, gateway operation and output format.
 */
namespace Meldanix.Integrations.Server
{
    public interface IMessageGeneratorType
    {
        string TargetNamespace { get; }
        EISGatewayOperation Operation { get; }
        MessageFormat Format { get; }
    }
}
