using System;

namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    /// <summary>
    /// Provides functionality related FHIR DocumentReference metadata 
    /// </summary>
    public interface IPurgeDataAccess
    {
        /// <summary>
        /// Removes only the FHIR metadata rows for one document id.
        /// </summary>
        void DeleteFHIRMetadata(Int64 documentID);
    }
}
