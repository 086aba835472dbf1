using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler
{
    /// <summary>
    /// A document type that a scheduler task is processing, with the status of the job that
    /// processes it (the job status enum's value).
    /// </summary>
    public class ProcessingDocumentTypeModel : MedicalDocumentTypeModel
    {
        public ProcessingDocumentTypeModel()
        {
        }

        public ProcessingDocumentTypeModel(Element element)
            : base(element)
        {
        }

        public ProcessingDocumentTypeModel(long id, string name, long documentTypeGroupID, long status)
            : base(id, name, documentTypeGroupID)
        {
            Status = status;
        }

        public long Status
        {
            get { return GetValue<long>("Status"); }
            set { SetValue("Status", value); }
        }
    }
}
