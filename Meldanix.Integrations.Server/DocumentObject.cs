/*
 * Wraps already-loaded server objects so callers can treat them alike. Each class stores an ID and
 * a category through MBOnBaseObjectBase, keeps the loaded object, and turns it into message
 * content on request. The factories build these after looking the object up. GetMessageContent
 * only passes the stored objects, together with the session, generator type and serializer
 * options, to the matching content class.
 */
namespace Meldanix.Integrations.Server
{    
    public class DocumentObject : MBOnBaseObjectBase
    {
        public Core.Document Document { get; private set; }

        public DocumentObject(long id, Core.Document doc) : base(id, EISCategory.Document) { Document = doc; }

        public override IMessageContent GetMessageContent(Core.Session session, IMessageGeneratorType msgGeneratorType, SerializerOptions arguments = null)
        {
            return new DocumentContent(session, Document, msgGeneratorType, arguments);
        }
    }

    /// <summary>
    /// Derives from DocumentObject, so its ObjectType is set by that constructor to
    /// EISCategory.Document rather than EForm; the form definition travels alongside the document.
    /// </summary>
    public class EFormObject : DocumentObject
    {
        public Core.ElectronicForm EForm { get; private set; }

        public EFormObject(long id, Core.Document document, Core.ElectronicForm eForm) : base(id, document) { EForm = eForm; }

        public override IMessageContent GetMessageContent(Core.Session session, IMessageGeneratorType msgGeneratorType, SerializerOptions arguments = null)
        {
            return new EFormContent(session, Document, EForm, msgGeneratorType, arguments);
        }
    }

    public class WorkViewObject : MBOnBaseObjectBase
    {
        public Meldanix.WorkView.IObject WorkViewObj { get; private set; }

        public WorkViewObject(long id, Meldanix.WorkView.IObject obj) : base(id, EISCategory.WorkView) { WorkViewObj = obj; }

        public override IMessageContent GetMessageContent(Core.Session session, IMessageGeneratorType msgGeneratorType, SerializerOptions arguments = null)
        {
            return new WorkviewObjectContent(session, WorkViewObj, msgGeneratorType, arguments);
        }
    }

    public class UnityFormObject : MBOnBaseObjectBase
    {
        public Meldanix.Common.Forms.FormInstance UnityFormInstance { get; private set; }
        public Core.Document Document { get; private set; }

        /// <summary>
        /// The category is UnityForm, and the Document is kept so that content generation has both
        /// the form instance and its backing document.
        /// </summary>
        public UnityFormObject(long id, Meldanix.Common.Forms.FormInstance instance, Core.Document document) : base(id, EISCategory.UnityForm) 
        {
            Document = document;
            UnityFormInstance = instance;
        }

        public override IMessageContent GetMessageContent(Core.Session session, IMessageGeneratorType msgGeneratorType, SerializerOptions arguments = null)
        {
            return new UnityFormContent(session, UnityFormInstance, Document, msgGeneratorType, arguments);
        }
    }
}
