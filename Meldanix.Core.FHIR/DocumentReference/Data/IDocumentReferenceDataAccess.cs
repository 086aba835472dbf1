using System;
using System.Collections.Generic;

using Meldanix.Core;
using Meldanix.Core.FHIR;
using Meldanix.Core.FHIR.DocumentReference;
using Meldanix.Core.FHIR.DocumentReference.Data;


namespace Meldanix.Core.FHIR.DocumentReference.Data
{
    /// <summary>
    /// Defines an interface for performing CRUD operations on the database tables related to FHIR DocumentReference metadata
    /// </summary>
    internal interface IDocumentReferenceDataAccess
    {
        /// <summary>
        /// Loads the DocumentReference stored under the given resource id.
        /// </summary>
        IFHIRDocumentReference FromResourceId(String resourceId);

        /// <summary>
        /// Follows the Try pattern: returns false on failure, and resourceId is only meaningful
        /// when it returns true.
        /// </summary>
        bool TryInsertFHIRMetadata(IFHIRMetadata metadata, IDocumentMetadata docMetadata, out string resourceId);

        /// <summary>
        /// One resource id can map to several document ids, so callers must handle more than one as
        /// well as none.
        /// </summary>
        IEnumerable<Int64> GetDocumentIds(string resourceId);

        /// <summary>
        /// Reverse lookup from a unique identifier to the resource id that owns it.
        /// </summary>
        String GetDocumentReferenceResourceIdFromUniqueIdentifier(IIdentifier identifier);
    }
}
