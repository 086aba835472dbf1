namespace Meldanix.Common.Core.FHIR
{
    public enum SmartOnFhirGrantType
    {

    }
}
