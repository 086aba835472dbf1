using Meldanix.Common;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.CoreServices
{
  /// <summary>
  /// Provides methods for accessing and querying document type groups.
  /// </summary>
  public sealed class DocumentTypeGroupProvider : IDocumentTypeGroupProvider
  {
    private readonly Session _session;

    /// <summary>
    /// Launches a <see cref="DocumentTypeGroupProvider"/> object from a <see cref="Session"/> class object instance.
    /// </summary>
    /// <param name="session">A <see cref="Session"/> class object instance to base the type group provider on.</param>
    public DocumentTypeGroupProvider(Session session)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      _session = session;
    }

    /// <summary>
    /// Retrieves an enumeration of all the document type groups available in the database.
    /// </summary>
    public IEnumerable<IDocumentTypeGroup> DocumentTypeGroups
    {
      get 
	    {
        return DocumentTypeGroup.GetDocumentTypeGroups(_session);
      }
    }

    /// <summary>
    /// Retrieves an <see cref="IDocumentTypeGroup"/> object from the database, by the document type group ID.
    /// </summary>
    /// <param name="ID">The internal ID of the document type group to find.</param>
    /// <returns>An <see cref="IDocumentTypeGroup"/> object instance that matches the input parameter.</returns>
    public IDocumentTypeGroup Find(long ID)
    {
      return DocumentTypeGroup.GetDocumentTypeGroups(_session).Find(ID);
    }

    /// <summary>
    /// Retrieves an <see cref="IDocumentTypeGroup"/> object from the database, by the document type group name.
    /// </summary>
    /// <param name="name">The name of the document type group to find.  This value is case insensitive.</param>
    /// <returns>An <see cref="IDocumentTypeGroup"/> object instance that matches the input parameter.</returns>
    public IDocumentTypeGroup Find(string name)
    {
      Guard.StringIsNotNullOrEmpty(name, nameof(name));

      return DocumentTypeGroup.GetDocumentTypeGroups(_session).Find(name);
    }

    ///<summary>
    ///Retrieves all document type groups for the current tenant.
    ///</summary>
    public IEnumerable<IDocumentTypeGroup> GetAllDocumentTypeGroups()
    {
      // Queries by data-source name rather than through the session, so the results are for the
      // whole tenant and not filtered for the user.
      return DocumentTypeGroup.GetDocumentTypeGroups(_session.DataSourceName);
    }

    /// <summary>
    /// Retreieves a list of document types for the specified document type group.
    /// </summary>
    /// <param name="documentTypeGroup">An <see cref="IDocumentTypeGroup"/> object instance to retrieve the document types for.</param>
    /// <returns>A list of <see cref="IDocumentType"/> objects belonging to the document type group.</returns>
    /// <remarks>Method requires a <see cref="IDocumentTypeGroup"/> object; therefore, this method can only accept a <see cref="DocumentTypeGroup"/> object, or derived class, not an <see cref="int"/> type.</remarks>
    public IEnumerable<IDocumentType> GetDocumentTypes(IDocumentTypeGroup documentTypeGroup)
    {
      Guard.VerifyArgumentNotNull(documentTypeGroup, nameof(documentTypeGroup));

      // Interfaces from other implementations are turned into the core type by looking up their
      // ID.
      var coreDocTypeGroup = ((documentTypeGroup as DocumentTypeGroup) ?? (DocumentTypeGroup)Find(documentTypeGroup.ID));
      if (coreDocTypeGroup == null)
      {
        throw new ArgumentException($"Could not find DocumentTypeGroup ID {documentTypeGroup.ID}.", nameof(documentTypeGroup));
      }

      return coreDocTypeGroup.GetDocumentTypes(_session);
    }
  }
}
