namespace Meldanix.Core.FHIR.Configuration
{
    /// <summary>
    /// The kinds of setting an endpoint resource operation stores (fhiroperationsettings
    /// fhiropsettingtype). No data here gives the stored number; 1 is taken.
    /// </summary>
    public enum FHIROperationSettingsType : long
    {
        /// <summary>The FHIRPath whose value is the resource's unique identifier.</summary>
        UniqueIdentifierFhirPath = 1,
    }
}
