/*
 * Configuration kinds, numbered 0 to 4 by declaration order, so reordering changes their numbers.
 */
namespace Meldanix.Common.DataCapture
{
    public enum ConfigurationType
    {
        ScanqueueCaptureCPDefinition,
        ERPLOBBrokerDefinition,
        ScanqueueCaptureLOBBrokerDefinition,
        CapturePerformAction,
        ScanQueue,
    }
}
