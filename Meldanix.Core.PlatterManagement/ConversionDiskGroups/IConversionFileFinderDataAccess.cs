using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups;

/// <summary>
/// Reads only the latest revision, so older revisions are never picked up as conversion sources.
/// </summary>
internal interface IConversionFileFinderDataAccess
{
    /// <summary>
    /// Gets an enumerable of FileIdentifiers for each document page of a document for its latest revision.
    /// </summary>
    /// <param name="documentId">Document ID for the document to find pages for</param>
    /// <returns>Enumerable of FileIdentifiers for each document page of a document for its latest revision</returns>
    IEnumerable<FileIdentifier> GetFileIdentifiersForDocument(long documentId);
}
