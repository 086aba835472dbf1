namespace Meldanix.Common.Core.FHIR
{
    /// <summary>The OAuth grant type a SMART on FHIR application uses; stored as its "grant_type" text.</summary>
    public enum SmartOnFhirGrantType
    {
    }
}
