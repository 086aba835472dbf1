/*
 * Declares object document lists per data source: by document ID with or without a class ID, all
 * of them, or per object ID.
 */
namespace Meldanix.WorkView.Providers
{
    public interface IObjectDocumentProvider
    {
        ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName, long documentId, long classId);
        ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName, long documentId);
        ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName);
        ICoreObjectList<IObjectDocument> GetDocumentsFor(string dataSourceName, long objectId);
        /// <summary>
        /// The only session-scoped member; it lists documents for one object ID.
        /// </summary>
        ICoreObjectList<IObjectDocument> GetDocumentsFor(ISession session, long objectId);
    }
}
