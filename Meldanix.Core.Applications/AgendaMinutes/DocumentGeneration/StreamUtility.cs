/*
 * Copies a document's content into a new stream of the caller's chosen type and returns it rewound
 * to position 0, so callers read from the start. The content comes either from the latest revision
 * of a stored document or from a file on disk.
 */
using System;
using System.IO;
using Meldanix.Applications.AgendaMinutes.Common;
using Meldanix.Core.Applications.AgendaMinutes.Services;

namespace Meldanix.Core.Applications.AgendaMinutes.DocumentGeneration {
  public static class StreamUtility {
    /// <summary>
    /// Only an Accessible result yields a stream. Deleted and purged documents and missing rights
    /// each map to their own exception, and any other result throws a general Exception naming the
    /// value.
    /// </summary>
    public static T GetStreamFromLatestRevision<T>(
      Session session,
      long documentId,
      bool overrideDocumentSecurity = false)
      where T: Stream, new() {
      T fooStream = new T();
      DocumentService documentService = new DocumentService(session);
      Document document;
      DocumentAccessibilityResult result = documentService.TryGetDocument(documentId, out document, overrideDocumentSecurity);
      if(result == DocumentAccessibilityResult.Accessible) {
        Rendition rendition;
        // The ViewDocument type check is suspended only while the default rendition of the latest
        // revision is read. The override is disposed before the content is fetched.
        using(session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument)) {
          rendition = document.LatestRevision.DefaultRendition;
        }
        using(PageData pageData = new DocumentDataProvider(session).GetDocument(rendition)) {
          StreamUtils.CopyStreamToStream(pageData.Stream, fooStream);
        }
        fooStream.Seek(0, SeekOrigin.Begin);
        return fooStream;
      }
      if(result == DocumentAccessibilityResult.DocumentDeleted) {
        throw new DocumentNotFoundException("Document has been deleted.");
      }
      if(result == DocumentAccessibilityResult.DocumentPurged) {
        throw new DocumentNotFoundException("Document has been purged.");
      }
      if(result == DocumentAccessibilityResult.InsufficientRights) {
        throw new SessionDoesNotHaveRightsException("User does not have rights to document");
      }
      throw new Exception("Unknown Document Accessibility: " + result.ToString());
    }

    /// <summary>
    /// Reads the whole file into a new T and rewinds it; a missing file makes File.Open throw
    /// FileNotFoundException.
    /// </summary>
    public static T GetStreamFromFile<T>(string filePath) where T: Stream, new() {
      T fooStream = new T();
      using(FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read)) {
        StreamUtils.CopyStreamToStream(fileStream, fooStream);
        fileStream.Close();
      }
      fooStream.Seek(0, SeekOrigin.Begin);
      return fooStream;
    }
  }
}
