using System.Collections.Generic;
using System.Linq;

namespace FenteLor.Migrations
{
    /// <summary>
    /// The client-only FHIR resource types of 2020-06-4461. FHIRData and migrateto2020104492 add
    /// them after the Binary and DocumentReference rows; the types of FHIRData.ResourceType past
    /// those two are used as client only, this migration's share being Patient through ValueSet.
    /// </summary>
    internal static class migrateto2020064461
    {
        internal static IEnumerable<fhirresourcetype> CreateClientOnlyResourceTypes()
        {
            return new[]
                   {
                       FHIRData.ResourceType.Patient,
                       FHIRData.ResourceType.Account,
                       FHIRData.ResourceType.Encounter,
                       FHIRData.ResourceType.Procedure,
                       FHIRData.ResourceType.ValueSet
                   }.Select(t => new fhirresourcetype { fhirrestypenum = (long)t, flags = (long)FHIRData.ResourceTypeFlags.Client });
        }
    }
}
