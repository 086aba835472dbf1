/*
 * Suspended task of type ClientAppDisplayForm whose post data is read from the inherited
 * Properties dictionary. It also carries the keyword types that were on the form before it was
 * shown.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class DisplayFormSuspendedTask : SuspendedTaskImpl
    {
        public DisplayFormSuspendedTask(Meldanix.Core.Session session, IWorkItem document)
            : base(session, document, SuspendedTaskType.ClientAppDisplayForm)
        {
            Guard.DoNotVerify(session);
            Guard.DoNotVerify(document);
        }

        /// <summary>
        /// When no PostData entry exists, a new empty PostData is built on every read, so changes
        /// to it are not kept. A stored value of another type yields null through the as cast.
        /// </summary>
        public PostData PostData => this.Properties.ContainsKey("PostData") ? this.Properties["PostData"] as PostData : new PostData();

        public KeywordTypeList KeyTypesOnFormBeforeDisplay { get; set; }
    }
}
