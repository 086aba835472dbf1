using System.Collections.Generic;

namespace Meldanix.Core.MedicalRecords.IHE.Interfaces
{
    /// <summary>
    /// A mime type configured per community, with the file extensions allowed for it.
    /// </summary>
    public interface IMimeType
    {
        long ID { get; }
        long CommunityID { get; }
        long FileTypeID { get; }
        string MimeType { get; }
        IEnumerable<IFileExtension> FileExtensions { get; }
    }
}
