using System;

namespace Meldanix.Common.Core.MedicalRecords.IHE
{
    /// <summary>
    /// A streamed document has no document entry in the submitted metadata; the transaction ends
    /// with RepositoryMetadataError.
    /// </summary>
    [Serializable]
    public class MissingDocumentEntryMetadataException : RepositoryMetadataException
    {
        public MissingDocumentEntryMetadataException(string entryUUID)
            : base(FormattableString.Invariant($"No document entry metadata was found for the document with entry UUID: {entryUUID}."))
        {
        }
    }
}
