using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.Services;
using Meldanix.Types;


using Meldanix.Core.Security;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CoreServices
{
	/// <summary>
	/// Provides methods to manipulate and retrieve document and document related information.
	/// </summary>
	internal sealed class DocumentService : IDocumentService
	{
    private readonly Session _session;

    /// <summary>
    /// Launches a <see cref="DocumentService"/> object from a <see cref="Session"/> class object instance.
    /// </summary>
    /// <param name="session">A <see cref="Session"/> class object instance to base the document service on.</param>
    public DocumentService(Session session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      _session = session;
    }

    /// <summary>
    /// Deletes the document with the specified document ID.
    /// </summary>
    /// <param name="documentID">The document ID of the document to delete.</param>
    /// <exception cref="CoreServicesException">Thrown when the document could not be found or deleted.</exception>
		public void DeleteDocument(long documentID)
		{
      // GetDocument returns null here, so absence is reported as an invalid document before a
      // delete is attempted.
      var doc = DocumentUtils.GetDocument(_session, documentID);

      if (doc == null)
      {
        // Messages should not be localized.
        throw new CoreServicesException($"Invalid document: {documentID}.",
            MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DocumentSessionInvalidDocument));
      }

			try
			{
        doc.Delete();
      }
			catch (MeldanixException e)
			{
        // Messages should not be localized.
        throw new CoreServicesException($"Unable to delete document: {documentID}.", e.HResult);
			}
		}

    /// <summary>
    /// Retrieves a given document.
    /// </summary>
    /// <param name="documentID">The document ID of the document to return.</param>
    /// <returns>A <see cref="IDocument"/> object interface.</returns>
    /// <exception cref="FindException">Thrown when the document could not be found.</exception>
    public IDocument GetDocument(long documentID)
		{
      // The result may be null; no check is made here.
      return DocumentUtils.GetDocument(_session, documentID);
		}

    /// <summary>
    /// Retrieves a given rendition.
    /// </summary>
    /// <param name="documentID">The document ID of the document that the rendition belongs to.</param>
    /// <param name="revisionID">The revision ID of the rendition.</param>
    /// <param name="renditionID">The rendition ID of the rendition to return.</param>
    /// <returns>A <see cref="IRendition"/> object interface.</returns>
    /// <exception cref="FindException">Thrown when the document, revision, or rendition could not be found.</exception>    
    public IRendition GetRendition(long documentID, long revisionID, long renditionID)
		{
      return DocumentUtils.GetRendition(_session, documentID, revisionID, renditionID);
		}

    /// <summary>
    /// Retrieves a given revision.
    /// </summary>
    /// <param name="documentID">The document ID of the document that the revision belongs to.</param>
    /// <param name="revisionID">The revision ID of the revision to return.</param>
    /// <returns>A <see cref="IRevision"/> object interface.</returns>
    /// <exception cref="FindException">Thrown when the document or revision could not be found.</exception>
    public IRevision GetRevision(long documentID, long revisionID)
		{
      return DocumentUtils.GetRevision(_session, documentID, revisionID);
		}

    /// <summary>
    /// Retrieves the revision count for a given document.
    /// </summary>
    /// <param name="documentID">The document ID of the target document.</param>
    /// <returns>Revision count of the target document.</returns>
    /// <exception cref="CoreServicesException">Thrown when the document could not be found.</exception>
    public long GetRevisionCount(long documentID)
    {
      var doc = DocumentUtils.GetDocument(_session, documentID);

      if (doc == null)
      {
        // Messages should not be localized.
        throw new CoreServicesException($"Invalid document: {documentID}.",
            MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.DocumentSessionInvalidDocument));
      }

      // The override lasts only for this block, so the count includes revisions the user's
      // document type rights would otherwise hide.
      using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ShowAllRevisions))
      {
        return doc.Revisions.Count;
      }
    }
  }
}
