/*
 * Returns the primary keyword types that a given medical keyset defines.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Keywords;


namespace Meldanix.Core.FHIR.Wrappers
{
    internal interface IMedicalRecordsWrapper
    {
        IEnumerable<IKeywordType> GetPrimaryKeywordTypesForMedicalKeyset(IKeyset keyset);
    }
}
