using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// Link from a stored document revision to its document entry.
    /// </summary>
    public interface IRepositoryDocument  
    {
        long DocumentEntryID { get; }
        long DocumentID { get; }
        long FileTypeID { get; }
        long RevisionID { get; }
        /// <summary>
        /// Loads the entry on demand through the given data access root.
        /// </summary>
        IDocumentEntry LoadDocumentEntry(IDataAccessRoot root);
    }
}
