/*
 * Resolves a document ID into a DocumentObject for message generation, and supplies the document's
 * display name and a localized type label.
 */
using Meldanix.Core;
using Meldanix.Common;

namespace Meldanix.Integrations.Server
{
    public class DocumentObjectFactory : IOnBaseObjectFactory
    {
        public EISCategory ObjectType { get { return EISCategory.Document; } }

        public IOnBaseObject GetObject(Session session, IMessageGeneratorType msgType, long objectID)
        {
            // Both checks run before any lookup: the ID must be nonzero and the operation must
            // target documents.
            Guard.VerifyArgumentNotZero(objectID, "documentHandle");
            Guard.VerifyArgumentNotFalse(msgType.Operation.ObjectType == EISCategory.Document, "msgType.Operation.GetType == EISCategory.Document");

            Document doc = Document.FromID(session, objectID);
            Guard.VerifyArgumentNotNull(doc, "document");

            DocumentObject objectToReturn = new DocumentObject(objectID, doc);

            return objectToReturn;
        }

        public string GetOnBaseObjectName(string dataSourceName, long objectID)
        {
            // The name is read through a DataAccess built on the given data source name, not
            // through a session.
            DataAccess dataAccess = new DataAccess(dataSourceName);
            return dataAccess.GetDocumentNameFromID(objectID);
        }

        public string GetOnBaseObjectTypeName(string dataSourceName, long objectType)
        {
            return Localization.Strings.GetString("STR_OS_DOCUMENT");
        }
    }
}
