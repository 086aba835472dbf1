namespace Meldanix.Core
{
  using System.Linq;
  using Meldanix;

  /// <summary>
  /// Implementation of the IDocumentTypeModule service.
  /// </summary>
  public class DocumentTypeModule : IDocumentTypeModule
  {
    private Session _session;

    /// <summary>Initializes a new instance of the DocumentTypeModule class.</summary>
    /// <param name="session">OnBase session.</param>
    public DocumentTypeModule(Session session)
    {
      this._session = session;
    }

    /// <summary>Initializes a new instance of the DocumentTypeModule class.</summary>
    /// <param name="session">OnBase session.</param>
    public DocumentTypeModule(Meldanix.ISession session)
    {
      // A non-Session implementation yields null, which fails on the first GetDocumentType call.
      this._session = session as Session;
    }


    /// <summary>
    /// Retrieves a document type from a list of document types by ID.
    /// </summary>
    /// <param name="docTypeId">The identifier of the document type to retrieve the corresponding document type object.</param>
    /// <param name="overrideSecurity">Determines if the current session's security should be overriden in retrieving the document type.</param>
    /// <returns>DocumentType object retrieved by document type ID.</returns>
    public DocumentType GetDocumentType(long docTypeId, bool overrideSecurity)
    {
      DocumentType docType = null;

      // Overriding security loads the full list for the datasource instead of the list filtered by
      // the session's rights; both return null when the ID is not found.
      if (overrideSecurity)
      {
        docType = (Meldanix.Core.DocumentType.GetDocumentTypes(_session.DataSourceName)).Find(docTypeId);
      }
      else
      {
        docType = (Meldanix.Core.DocumentType.GetDocumentTypes(_session)).Find(docTypeId);
      }

      return docType;
    }

    /// <inheritdoc />
    public virtual Meldanix.IDocumentType GetIDocumentType(long docTypeId, bool overrideSecurity)
    {
      // Virtual so subclasses can change the lookup while GetDocumentType stays fixed.
      return this.GetDocumentType(docTypeId, overrideSecurity);
    }
  }
}
