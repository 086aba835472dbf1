/*
 * Resolves an ID into an EFormObject, which pairs the document with the electronic form defined
 * for its document type, and provides the object's name and a localized type label.
 */
using Meldanix.Core;
using Meldanix.Common;

namespace Meldanix.Integrations.Server
{
    public class EFormObjectFactory : IOnBaseObjectFactory
    {
        public EISCategory ObjectType { get { return EISCategory.EForm; } }

        public IOnBaseObject GetObject(Session session, IMessageGeneratorType msgType, long objectID)
        {
            // The ID must be nonzero and the operation must target EForm before the document is
            // loaded.
            Guard.VerifyArgumentNotZero(objectID, "eFormID");
            Guard.VerifyArgumentNotFalse(msgType.Operation.ObjectType == EISCategory.EForm, "msgType.Operation.GetType == EISCategory.EForm");

            Document document = Document.FromID(session, objectID);
            Guard.VerifyArgumentNotNull(document, "document");
            // Loads the session's electronic forms and picks one whose DocumentTypeID equals the
            // document's. A document type with no form gives null, which goes to the next null
            // check.
            ElectronicForm eForm = ElectronicForm.GetElectronicForms(session).Find(ef => ef.DocumentTypeID == document.DocumentTypeID);            
            Guard.VerifyArgumentNotNull(eForm, "eForm");

            EFormObject objectToReturn = new EFormObject(objectID, document, eForm);

            return objectToReturn;
        }

        public string GetOnBaseObjectName(string dataSourceName, long objectID)
        {
            DataAccess dataAccess = new DataAccess(dataSourceName);
            return dataAccess.GetDocumentNameFromID(objectID);
        }

        public string GetOnBaseObjectTypeName(string dataSourceName, long objectType)
        {
            return Localization.Strings.GetString("STR_OS_EFORM");
        }
    }
}
