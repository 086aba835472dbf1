/*
 * Suspended task of type CreateEFormSuspendedTask that reads and writes its values through the
 * inherited Properties dictionary: the post data as a string and an e-form document type. It also
 * holds two keyword collections as plain auto-properties.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class CreateEFormSuspendedTask : SuspendedTaskImpl
    {
        public CreateEFormSuspendedTask(Meldanix.Core.Session session, IWorkItem document)
            : base(session, document, SuspendedTaskType.CreateEFormSuspendedTask)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);
        }

        /// <summary>
        /// Returns the ToString of the stored PostData entry, or an empty string when the key is
        /// absent.
        /// </summary>
        public string PostData => this.Properties.ContainsKey("PostData") ? this.Properties["PostData"].ToString() : string.Empty;

        public IDocumentType EFormDocumentType
        {
            get => this.Properties.ContainsKey("EFormDocType") ? this.Properties["EFormDocType"] as IDocumentType : (IDocumentType) null;
            set
            {
                // Setting the type also keeps EFormDocTypeID in step. A null value removes the ID
                // entry but stores null under EFormDocType, so the getter then returns null.
                this.Properties["EFormDocType"] = (object) value;
                if (value == null)
                    this.Properties.Remove("EFormDocTypeID");
                else
                    this.Properties["EFormDocTypeID"] = (object) value.ID;
            }
        }

        public KeywordRecordList KeywordRecordListExcludingKeywordsOnEForm { get; set; }

        public KeywordList KeywordListOnEForm { get; set; }
    }
}
