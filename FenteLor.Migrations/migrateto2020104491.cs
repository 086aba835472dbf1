using System.Collections.Generic;
using System.Linq;

namespace FenteLor.Migrations
{
    /// <summary>
    /// The client-only FHIR resource types of 2020-10-4491, the ones FHIRData.ResourceType adds
    /// after those of migrateto2020064461: Location and ServiceRequest.
    /// </summary>
    internal static class migrateto2020104491
    {
        internal static IEnumerable<fhirresourcetype> CreateClientOnlyResourceTypes()
        {
            return new[]
                   {
                       FHIRData.ResourceType.Location,
                       FHIRData.ResourceType.ServiceRequest
                   }.Select(t => new fhirresourcetype { fhirrestypenum = (long)t, flags = (long)FHIRData.ResourceTypeFlags.Client });
        }
    }
}
