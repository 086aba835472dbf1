using System.Collections.Generic;
using FenteLor;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Links between objects and documents, keyed by item number.
    /// </summary>
    internal interface IObjectDocumentDataAccess
    {
        // Get the number of wv_documents object references there are on a particular itemNum
        long GetDocumentCount(string dataSourceName, long documentId, bool activeStatusOnly);

        // Get the object ids that reference a particular itemnum
        IList<long> GetDocumentReferences(string dataSourceName, long documentId, bool activeStatusOnly);

        // Get a key value pair collection of class id, object id pairs that contain a particular item num value
        IDictionary<long, IList<long>> GetObjectsAttachedToItemnum(string dataSourceName, long itemnum);

        // Get a list of classes which have attachment type attribute that reference a particular itemnum
        IList<long> GetClassesAssociatedToItemnum(string dataSourceName, long itemnum, out List<string> classNames);

        // Retrieves all active objectdocument rows that match the given documentId
        ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName, long documentId);

        // Retrieves all active objectdocument rows that match the given classId and documentId
        ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName, long documentId, long classId);

        // Retrieves all active objectdocument rows
        ICoreObjectList<IObjectDocument> GetDocuments(string dataSourceName);

        /// <summary>
        /// Reads the document rows for one object.
        /// </summary>
        ICoreObjectList<IObjectDocument> GetDocumentsFor(string dataSourceName,long objectId);
        void Delete(string dataSourceName, long id);
        void Update(IDataObjectContainer<rmobjectdocuments> document);
        void Insert(IDataObjectContainer<rmobjectdocuments> document);
    }
}
