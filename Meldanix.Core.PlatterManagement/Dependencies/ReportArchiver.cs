/*
 * Stores a text stream as a new plain-text document of the system document type. A Description
 * keyword holds the given text, and the method returns the new document's ID. It looks up the
 * type, file type and keyword type by data source name. It then builds the storage properties, and
 * StorageProvider stores the page data.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.PlatterManagement.Dependencies;
using System.IO;
using static Meldanix.Common.Core.SystemFileTypes;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
  /// <summary>
  /// This class is a wrapper around the core ReportArchiver class
  /// </summary>
  class ReportArchiver : IReportArchiver
  {
    /// <summary>
    /// Longest description kept; longer text is cut to this many characters.
    /// </summary>
    private const int MaxReportDescriptionLength = 50;

    private Session _session;

    public ReportArchiver(Session session)
    {
      _session = session;
    }

    /// <summary>
    /// description must not be null, because its Length is read before storing.
    /// </summary>
    public long ArchiveReportStream(Stream stream, string description)
    {
      DocumentStorageProperties storageProperties = new DocumentStorageProperties();
      storageProperties.DocumentProperties.DocumentType = DocumentType.GetSystemDocumentType(_session.DataSourceName, SystemDocumentTypes.System);
      // PlainText comes from the static import of SystemFileTypes.
      storageProperties.SystemProperties.FileType = FileType.GetFileTypesForSystem(_session.DataSourceName).Find(PlainText);
      Keyword descKeyword = KeywordType.GetSystemKeywordType(_session.DataSourceName, SystemKeywordTypes.Description).CreateKeyword(_session);
      // Example: a 72-character description is stored as its first 50 characters; one of 50 or
      // fewer is stored whole.
      descKeyword.SetValue(description.Length > MaxReportDescriptionLength ? description.Substring(0,MaxReportDescriptionLength) : description);
      storageProperties.KeywordProperties.Keywords = new KeywordList { descKeyword };
      // The page data is disposed once the store call returns, with ".txt" as its extension.
      using (PageData pageData = new PageData(stream, ".txt"))
      {
        return new StorageProvider(_session).StoreNewDocument(pageData, storageProperties).ID;
      }
    }
  }
}
