using System;
using System.Collections;
using System.Diagnostics;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// Represents the result of an operation that executes a task or group of tasks.
    /// </summary>
    [DebuggerDisplay("{Type}")]
    public class ExecutionResult
    {
        /// <summary>
        /// Results that carry no data are shared singletons. Callers may compare them by reference,
        /// and no caller can change them, because every field is readonly.
        /// </summary>
        static readonly ExecutionResult _none = new ExecutionResult(ExecutionResultType.None);
        static readonly ExecutionResult _true = new ExecutionResult(ExecutionResultType.True);
        static readonly ExecutionResult _false = new ExecutionResult(ExecutionResultType.False);
        static readonly ExecutionResult _breakAll = new ExecutionResult(ExecutionResultType.BreakAll);
        static readonly ExecutionResult _breakCurrent = new ExecutionResult(ExecutionResultType.BreakCurrent);
        static readonly ExecutionResult _breakAllForAllDocuments = new ExecutionResult(ExecutionResultType.BreakAllForAllDocuments);
        static readonly ExecutionResult _breakTimer = new ExecutionResult(ExecutionResultType.BreakTimer);
        static readonly ExecutionResult _breakParent = new ExecutionResult(ExecutionResultType.BreakParent);
        static readonly ExecutionResult _breakParentFinal = new ExecutionResult(ExecutionResultType.BreakParentFinal);
        static readonly ExecutionResult _breakCurrentDocument = new ExecutionResult(ExecutionResultType.BreakCurrentDocument);
        static readonly ExecutionResult _documentTransitioned = new ExecutionResult(ExecutionResultType.DocumentTransitioned);
        static readonly ExecutionResult _documentDeleted = new ExecutionResult(ExecutionResultType.DocumentDeleted);
        static readonly ExecutionResult _executeChildTaskList = new ExecutionResult(ExecutionResultType.ExecuteChildTaskList);
        static readonly ExecutionResult _noTaskListForEvent = new ExecutionResult(ExecutionResultType.NoTaskListForEvent);
        static readonly ExecutionResult _eventError = new ExecutionResult(ExecutionResultType.EventError);
        static readonly ExecutionResult _taskIsDisabled = new ExecutionResult(ExecutionResultType.TaskIsDisabled);

        /// <summary>
        /// Only one group of payload fields is set for a given type. SuspendedTask results use
        /// _suspendedTask and its state. ExecuteChildTaskListWithDocuments results use
        /// _relatedItems or _relatedDocuments. The shared singletons leave all of them null.
        /// </summary>
        readonly ExecutionResultType _type;
        readonly ISuspendedTask _suspendedTask;
        readonly object _suspendedTaskState;
        readonly object _relatedDocuments;
        readonly IEnumerable _relatedItems;

        /// <summary>
        /// This constructor is private, so data-less results come only from the shared instances or
        /// from CreateForChildWorkItems.
        /// </summary>
        private ExecutionResult(ExecutionResultType type)
        {
            if (_type == ExecutionResultType.SuspendedTask)
            {
                throw new InvalidOperationException();
            }

            _type = type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionResult"/> class.
        /// </summary>
        /// <param name="suspendedTask">The suspended task.</param>
        public ExecutionResult(ISuspendedTask suspendedTask)
        {
            // A suspended result must always carry its task, so it can be resumed later. Its state
            // stays null in this overload.
            Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");

            _type = ExecutionResultType.SuspendedTask;
            _suspendedTask = suspendedTask;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionResult"/> class.
        /// </summary>
        /// <param name="suspendedTask">The suspended task.</param>
        public ExecutionResult(ISuspendedTask suspendedTask, object suspendedTaskState)
        {
            Guard.VerifyArgumentNotNull(suspendedTask, "suspendedTask");
            // The state is optional and may be null.
            Guard.DoNotVerify(suspendedTaskState);

            _type = ExecutionResultType.SuspendedTask;
            _suspendedTask = suspendedTask;
            _suspendedTaskState = suspendedTaskState;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutionResult"/> class.
        /// </summary>
        /// <param name="relatedItems">The related items to be processed.</param>
        public ExecutionResult(IEnumerable relatedItems)
        {
            // The related items are required, and the type is fixed to
            // ExecuteChildTaskListWithDocuments.
            Guard.VerifyArgumentNotNull(relatedItems, "relatedItems");

            _type = ExecutionResultType.ExecuteChildTaskListWithDocuments;
            _relatedItems = relatedItems;
        }

        /// <summary>
        /// This internal overload takes a parameter of type object. A call made with an IEnumerable
        /// binds to the public overload above instead, which stores the value in RelatedItems and
        /// not in RelatedDocuments.
        /// </summary>
        internal ExecutionResult(object relatedDocuments)
        {
            Guard.VerifyArgumentNotNull(relatedDocuments, "relatedDocuments");

            _type = ExecutionResultType.ExecuteChildTaskListWithDocuments;
            // The result has the same type as the public overload, but the payload is stored in
            // RelatedDocuments, which is visible only inside this assembly.
            _relatedDocuments = relatedDocuments;
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public ExecutionResultType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets the suspended task.
        /// </summary>
        public ISuspendedTask SuspendedTask
        {
            get { return _suspendedTask; }
        }

        /// <summary>
        /// Gets the suspended task state.
        /// </summary>
        public Object SuspendedTaskState
        {
            get { return _suspendedTaskState; }
        }

        /// <summary>
        /// Gets the related items.
        /// </summary>
        public IEnumerable RelatedItems
        {
            get { return _relatedItems; }
        }

        /// <summary>
        /// Gets the child work items that were generated by the execution result.
        /// </summary>
        public IEnumerable ChildWorkItems { get; private set; }

        /// <summary>
        /// This property is set only by the internal constructor. Otherwise it is null.
        /// </summary>
        internal object RelatedDocuments
        {
            get { return _relatedDocuments; }
        }

        ///<summary>
        /// Gets the shared None <see cref="ExecutionResult"/> object.
        ///</summary>
        ///<returns>
        /// The None <b>ExecutionResult</b>.
        ///</returns>
        public static ExecutionResult None
        {
            get { return _none; }
        }

        ///<summary>
        /// Gets the shared True <see cref="ExecutionResult"/> object.
        ///</summary>
        ///<returns>
        /// The True <b>ExecutionResult</b>.
        ///</returns>
        public static ExecutionResult True
        {
            get { return _true; }
        }

        ///<summary>
        /// Gets the shared False <see cref="ExecutionResult"/> object.
        ///</summary>
        ///<returns>
        /// The False <b>ExecutionResult</b>.
        ///</returns>
        public static ExecutionResult False
        {
            get { return _false; }
        }

        /// <summary>
        /// Gets the shared BreakAll <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakAll <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakAll
        {
            get { return _breakAll; }
        }

        /// <summary>
        /// Gets the shared BreakCurrent <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakCurrent <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakCurrent
        {
            get { return _breakCurrent; }
        }

        /// <summary>
        /// Gets the shared BreakCurrentDocument <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakCurrentDocument <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakCurrentDocument
        {
            get { return _breakCurrentDocument; }
        }

        /// <summary>
        /// Gets the shared BreakAllForAllDocuments <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakAllForAllDocuments <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakAllForAllDocuments
        {
            get { return _breakAllForAllDocuments; }
        }

        /// <summary>
        /// Gets the shared BreakTimer <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakTimer <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakTimer
        {
            get { return _breakTimer; }
        }

        /// <summary>
        /// Gets the shared BreakParent <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakParent <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakParent
        {
            get { return _breakParent; }
        }

        /// <summary>
        /// Gets the shared BreakParentFinal <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The BreakParentFinal <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult BreakParentFinal
        {
            get { return _breakParentFinal; }
        }

        /// <summary>
        /// Gets the shared ExecuteChildTaskList <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The ExecuteChildTaskList <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult ExecuteChildTaskList
        {
            get { return _executeChildTaskList; }
        }

        /// <summary>
        /// Gets the shared DocumentTransitioned <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The DocumentTransitioned <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult DocumentTransitioned
        {
            get { return _documentTransitioned; }
        }

        /// <summary>
        /// Gets the shared DocumentDeleted <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The DocumentDeleted <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult DocumentDeleted
        {
            get { return _documentDeleted; }
        }

        /// <summary>
        /// Gets the shared NoTaskListForEvent <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The NoTaskListForEvent <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult NoTaskListForEvent
        {
            get { return _noTaskListForEvent; }
        }

        /// <summary>
        /// Gets the shared EventError object.
        /// </summary>
        /// <value>The EventError object.</value>
        public static ExecutionResult EventError
        {
            get { return _eventError; }
        }

        /// <summary>
        /// Gets the shared TaskIsDisabled <see cref="ExecutionResult"/> object.
        /// </summary>
        /// <value>The TaskIsDisabled <see cref="ExecutionResult"/> object.</value>
        public static ExecutionResult TaskIsDisabled
        {
            get { return _taskIsDisabled; }
        }

        /// <summary>
        /// Creates a new <see cref="ExecutionResult"/> instance to indicate the association of child work items.
        /// Typically this is used when an execution result is ExecuteChildTaskList.
        /// </summary>
        /// <param name="childWorkItems">The child work items to associate.</param>
        /// <returns>A new execution result instance.</returns>
        public static ExecutionResult CreateForChildWorkItems(IEnumerable childWorkItems)
        {
            // A new instance is always created, because each result carries its own list of child
            // items. A shared singleton cannot be used here.
            Guard.VerifyArgumentNotNull(childWorkItems, "childWorkItems");

            // ChildWorkItems is assigned in an object initializer, because its setter is private.
            // This is the only place the property is set, so every other result has null
            // ChildWorkItems.
            return new ExecutionResult(ExecutionResultType.AssociateChildWorkItems)
            {
                ChildWorkItems = childWorkItems
            };
        }
    }
}
