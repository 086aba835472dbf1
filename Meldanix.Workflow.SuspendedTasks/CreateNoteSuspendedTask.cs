using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Internal.Security;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.SuspendedTasks
{
    /// <summary>
    /// Lets the user confirm, edit or cancel a note before it is added, and pick its page.
    /// </summary>
    public class CreateNoteSuspendedTask : ISuspendedTask
    {
        public CreateNoteSuspendedTask(IWorkItem workItem)
        {
            WorkItem = workItem;
        }

        public Guid TaskExecutionID { get; set; }

        public SuspendedTaskType Type
        {
            get { return SuspendedTaskType.CreateNote; }
        }

        public IWorkItem WorkItem { get; private set; }

        /// <summary>
        /// The answer of the user, set when the task resumes.
        /// </summary>
        public SuspendedTaskResult Result { get; set; }

        /// <summary>
        /// The create-note form shown.
        /// </summary>
        public string HTML { get; set; }

        /// <summary>
        /// The related items still to be processed when the task suspended; the task resumes on the
        /// current one.
        /// </summary>
        public IRelatedWorkItemResults RelatedItems { get; set; }

        public string NoteText { get; set; }

        public long XPosition { get; set; }

        public long YPosition { get; set; }

        public long Width { get; set; }

        public long Height { get; set; }

        public long NoteTypeID { get; set; }

        public bool DisplayNoteText { get; set; }

        public bool NoteTextReadOnly { get; set; }

        public bool PromptForPage { get; set; }

        public bool AddToCurrentPage { get; set; }

        public bool AllowCancel { get; set; }

        /// <summary>
        /// The page the user chose.
        /// </summary>
        public long? PageNumber { get; set; }

        /// <summary>
        /// The page the client showed.
        /// </summary>
        public long? CurrentPageNumber { get; set; }

        /// <summary>
        /// The page option the user chose; null when none was returned.
        /// </summary>
        public SuspendedTaskConfiguration.NotePageOption? PageOptions { get; set; }
    }
}
