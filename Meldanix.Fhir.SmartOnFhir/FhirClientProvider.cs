using Hl7.Fhir.Rest;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// This class will abstract the creation for the FHIR client so that we can mock this but still call into the calss.
    /// </summary>
    internal sealed class FhirClientProvider : IFhirClientProvider
    {
        public FhirClient GetFhirClient(string endpoint)
        {
            // Rejects null, empty or whitespace endpoints before any client is built.
            Guard.StringIsNotNullOrWhitespace(endpoint, nameof(endpoint));

            // Each call returns a new client, which does not check the server's FHIR version.
            return new FhirClient(endpoint);
        }
    }
}
