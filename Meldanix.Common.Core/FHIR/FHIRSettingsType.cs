/*
 * One FHIR setting kind, FHIREnvironmentId, which is 0 and also the enum's default.
 */
namespace Meldanix.Common.Core.FHIR
{
    public enum FHIRSettingsType
    {
        FHIREnvironmentId
    }
}
