/*
 * Supplies an Hl7 FhirClient for a given endpoint address, within this assembly only.
 */
namespace Meldanix.Fhir.SmartOnFhir
{
    using Hl7.Fhir.Rest;
    using System.Net.Http;

    internal interface IFhirClientProvider
    {
        FhirClient GetFhirClient(string endpoint);
    }
}
