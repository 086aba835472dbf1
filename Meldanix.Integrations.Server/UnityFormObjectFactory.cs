/*
 * Turns a document ID into a UnityFormObject that holds a loaded form instance and its document.
 * GetObject walks a chain of lookups. It finds the stored instance data for the document, then the
 * form instance, and checks that the instance's template matches the operation's ObjectID. It then
 * loads the template at the instance's revision, a data adapter for the document, and finally the
 * FormInstance. Each step's result goes through a Guard check before the next step uses it.
 */
using Meldanix.Core;
using Meldanix.Common;
using Meldanix.Core.Forms;
using Meldanix.Common.Forms;

namespace Meldanix.Integrations.Server
{
    public class UnityFormObjectFactory : IOnBaseObjectFactory
    {
        public EISCategory ObjectType { get { return EISCategory.UnityForm; } }

        public IOnBaseObject GetObject(Session session, IMessageGeneratorType msgType, long objectID)
        {
            Guard.VerifyArgumentNotZero(objectID, "documentHandle");
            Guard.VerifyArgumentNotFalse(msgType.Operation.ObjectType == EISCategory.UnityForm, "msgType.Operation.GetType == EISCategory.UnityForm");

            FormTemplateRepository formTemplateRepository = new FormTemplateRepository(session);
            Guard.VerifyArgumentNotNull(formTemplateRepository, "FormTemplateRepository for session");


            // Instance data is looked up by the document ID alone; the repository is not involved
            // in this step.
            FormInstanceData instanceData = global::Meldanix.Common.Forms.FormInstanceData.GetDocumentInstanceData(objectID);
            Guard.VerifyArgumentNotNull(instanceData, "FormInstanceData for objectID=" + objectID);

            global::Meldanix.Common.Forms.UnityFormInstance formInstance = formTemplateRepository.GetFormInstance(instanceData);
            Guard.VerifyArgumentNotNull(formInstance, "UnityFormInstance formInstance");
            // The operation's ObjectID names a template, so a document saved under a different
            // form template fails this check.
            Guard.VerifyArgumentNotFalse(formInstance.Template.ID == msgType.Operation.ObjectID, "formInstance.Template.ID == msgType.Operation.ObjectID");

            // The template is fetched at the instance's RevisionNum, not an arbitrary revision, so
            // its field set matches the revision the instance references.
            global::Meldanix.Common.Forms.UnityForm template = formTemplateRepository.GetFormTemplateByID(formInstance.Template.ID, formInstance.Template.RevisionNum, true, true);
            Guard.VerifyArgumentNotNull(template, "UnityForm formTemplate for ID = " + msgType.Operation.ObjectID + " and revision num = " + formInstance.Template.RevisionNum);
            
            UnityFormDataAdapter formDataAdapter = formTemplateRepository.GetFormDataAdapterForDocument(template, objectID, false);
            Guard.VerifyArgumentNotNull(formDataAdapter, "UnityFormDataAdapter formDataAdapter for objectID=" + objectID);

            global::Meldanix.Common.Forms.FormInstance instance = global::Meldanix.Common.Forms.FormInstance.LoadInstance(template, formDataAdapter);
            Guard.VerifyArgumentNotNull(instance, "FormInstance instance");
            // The document is loaded separately because UnityFormObject keeps it beside the form
            // instance for content generation.
            Core.Document doc = Core.Document.FromID(session, objectID);
            Guard.VerifyArgumentNotNull(doc, "Document with ID = " + objectID);

            UnityFormObject objectToReturn = new UnityFormObject(objectID, instance, doc);

            return objectToReturn;
        }

        public string GetOnBaseObjectName(string dataSourceName, long objectID)
        {
            DataAccess dataAccess = new DataAccess(dataSourceName);
            return dataAccess.GetDocumentNameFromID(objectID);
        }

        public string GetOnBaseObjectTypeName(string dataSourceName, long objectType)
        {
            return Localization.Strings.GetString("STR_UC_UNITYFORM");
        }
    }
}
