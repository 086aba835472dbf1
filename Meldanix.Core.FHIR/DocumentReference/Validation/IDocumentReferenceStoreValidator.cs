using Meldanix.Core.FHIR.DocumentReference;

namespace Meldanix.Core.FHIR.DocumentReference.Validation
{
    /// <summary>
    /// Validates whether a DocumentStorageProperties object can be stored successfully
    /// </summary>
    public interface IDocumentReferenceStoreValidator
    {
        /// <summary>
        /// Checked before storing, so a false result should stop the store.
        /// </summary>
        bool IsValid(IDocumentReferenceStoreProperties properties);
    }
}
