using System.Collections.Generic;

using Meldanix.Common;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;


namespace Meldanix.Core.CoreServices
{
	/// <summary>
	/// Provides methods for accessing and querying document types.
	/// </summary>
	public sealed class DocumentTypeProvider : IDocumentTypeProvider
	{
    private readonly Session _session;

    /// <summary>
    /// Launches a <see cref="DocumentTypeProvider"/> object from a <see cref="Session"/> class object instance.
    /// </summary>
    /// <param name="session">A <see cref="Session"/> class object instance to base the DocumentTypeProvider on.</param>
    public DocumentTypeProvider(Session session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      _session = session;
    }

    /// <summary>
		/// Retrieves an enumeration of all the document types available in the database.
		/// </summary>
    public IEnumerable<IDocumentType> DocumentTypes
    {
      get 
	    {
        return DocumentType.GetDocumentTypes(_session);
      }
    }

    /// <summary>
    /// Retrieves an <see cref="IDocumentType"/> object from the database, by the document type ID.
    /// </summary>
    /// <param name="ID">The internal ID of the document type to find.</param>
    /// <returns>An <see cref="IDocumentType"/> object instance that matches the input parameter.</returns>
    public IDocumentType Find(long ID)
    {
      // IDs must be above zero.
      Guard.VerifyArgumentGreaterThanZero(ID, nameof(ID));
      return DocumentType.FromID(_session, ID);
    }

    /// <summary>
    /// Retrieves an <see cref="IDocumentType"/> object from the database, by the document type name.
    /// </summary>
    /// <param name="name">The name of the document type to find.  This value is case insensitive.</param>
    /// <returns>An <see cref="IDocumentType"/> object instance that matches the input parameter.</returns>
    public IDocumentType Find(string name)
    {
      Guard.StringIsNotNullOrEmpty(name, nameof(name));
      return DocumentType.GetDocumentTypes(_session).Find(name);
    }

    ///<summary>
    ///Retrieves all document types for the current tenant.
    ///</summary>
    public IEnumerable<IDocumentType> GetAllDocumentTypes()
    {
      // Queries by data source rather than by the session, so the results are not limited by the
      // user's rights.
      return DocumentType.GetDocumentTypes(_session.DataSourceName);
    }

    /// <summary>
    /// Gets the ID of the icon for a given document type ID.
    /// </summary>
    /// <param name="id">Document type ID.</param>
    public long GetIconIDForDocumentTypeID(long id)
    {
      // The ID is not checked here, unlike Find(long).
      return DocumentTypeProperties.GetDocumentTypeProperties(DocumentType.FromID(_session, id)).IconID;
    }
  }
}
