/*
 * Holds the state of one suspended task: the work item it concerns (which may be null), its kind,
 * a result, user properties, a form name, keyword lists and extra work items, all read or set
 * through the overridden SuspendedTask members. It is always a leaf, because it reports no inner
 * task and refuses to take one. PrimaryDocument is not stored here but read from
 * TaskExecutor.CurrentPrimaryItem each time it is called.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;

namespace Meldanix.Workflow.Core.TaskExecution.SuspendedTasks
{
    internal class SuspendedTaskImpl : SuspendedTask
    {
        public SuspendedTaskImpl(Session session, IWorkItem document, SuspendedTaskType type)
            : base(session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.DoNotVerify(document); // document can be null
            _document = document;
            _type = type;
        }

        public override SuspendedTaskType Type
        {
            get { return _type; }
            // Only code in the same assembly can change the type after construction, for example
            // to reclassify an already created task.
            internal set { _type = value; }
        }

        /// <summary>
        /// Returns the document for this task
        /// </summary>
        public override IWorkItem Document
        {
            get { return _document; }
        }

        /// <summary>
        /// Returns the primary document for this task
        /// </summary>
        public override IWorkItem PrimaryDocument
        {
            get { return TaskExecutor.CurrentPrimaryItem; }
        }

        /// <summary>
        /// Returns this tasks execution status
        /// </summary>
        public override SuspendedTaskResult Result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// A list of user properties associated with this task
        /// </summary>
        public override Dictionary<string, object> Properties { get { return _properties; } }

        public override string Form
        {
            get { return _form; }
            set { _form = value; }
        }


        public override KeywordList Keywords
        {
            get { return _keywords; }
            set { _keywords = value; }
        }

        public override KeywordRecordList KeywordRecords
        {
            get { return _keywordRecords; }
            set { _keywordRecords = value; }
        }

        /// <summary>
        /// Additional items
        /// </summary>
        public override List<IWorkItem> Documents
        {
            get { return _documents; }
        }

        internal override SuspendedTask InnerSuspendedTask
        {
            get { return null; }
        }

        protected override void SetInnerSuspendedTask(ISuspendedTask suspendedTask)
        {
            Guard.DoNotVerify(suspendedTask);
            // Always throws, so any caller that tries to nest another suspended task inside this
            // one fails at once.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns this task as a user string
        /// </summary>
        public override string ToString()
        {
            // The user string is just the enum name of Type, so two tasks of the same type print
            // the same text.
            return Type.ToString();
        }


        private IWorkItem _document = null;
        /// <summary>
        /// A new task reports Retry until a caller sets Result.
        /// </summary>
        private SuspendedTaskResult _result = SuspendedTaskResult.Retry;
        private SuspendedTaskType _type;
        /// <summary>
        /// Keys compare with InvariantCultureIgnoreCase, so "Name" and "NAME" read and write the
        /// same entry.
        /// </summary>
        private Dictionary<string, object> _properties = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        private string _form;
        private List<IWorkItem> _documents = new List<IWorkItem>();

        private KeywordList _keywords = new KeywordList();
        private KeywordRecordList _keywordRecords = new KeywordRecordList();
    }
}
