using Hl7.Fhir.Rest;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// This class will abstract the creation for the FHIR client so that we can mock this but still call into the calss.
    /// </summary>
    internal sealed class FhirClientProvider : IFhirClientProvider
    {
        public IFhirClient GetFhirClient(string endpoint)
        {
            // Rejects null, empty or whitespace endpoints before any client is built.
            Guard.StringIsNotNullOrWhitespace(endpoint, nameof(endpoint));

            // The second argument is passed as false on every call; each call returns a new
            // client.
            return new FhirClient(endpoint, false);
        }
    }
}
