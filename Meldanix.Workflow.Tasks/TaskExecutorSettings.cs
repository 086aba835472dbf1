using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Task execution options
    /// </summary>
    public class TaskExecutorSettings {
        /// <summary>
        /// Default read-only task execution options
        /// </summary>
        public static readonly TaskExecutorSettings Default = new TaskExecutorSettings(true);

        /// <summary>
        /// Constructor
        /// </summary>
        public TaskExecutorSettings() {
        }

        /// <summary>
        /// Constructor used internally to create Default
        /// </summary>
        private TaskExecutorSettings(bool isReadOnly) {
            // Only this private constructor can set the read-only flag, so instances built with
            // the public constructors are always mutable.
            _isReadOnly = isReadOnly;
        }
        private bool _isReadOnly;

        /// <summary>
        /// Constructor for creating a task executor options with required properties defined
        /// </summary>
        /// <param name="allowedSuspendedTaskTypes">Suspended task types to allow to be resumed by the task executor</param>
        /// <param name="scopedPropertyBag">Scoped property bag to use for the executing task</param>
        public TaskExecutorSettings(IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IScopedPropertyBag scopedPropertyBag) {
            // A null list passed here replaces the empty default, so AllowedSuspendedTaskTypes can
            // become null.
            Guard.DoNotVerify(allowedSuspendedTaskTypes);
            Guard.DoNotVerify(scopedPropertyBag);

            AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
            ScopedPropertyBag = scopedPropertyBag;
        }

        /// <summary>
        /// Task types that are allowed to be resumed by calls to one of the TaskExecutor.Execute methods
        /// Defaults to an empty list if not explicitly set
        /// </summary>
        public IEnumerable<SuspendedTaskType> AllowedSuspendedTaskTypes {
            get { return _allowedSuspendedTaskTypes; }
            set {
                CheckIsReadOnly();
                _allowedSuspendedTaskTypes = value;
            }
        }
        private IEnumerable<SuspendedTaskType> _allowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>();

        /// <summary>
        /// Whether or not the task items remaining property should be updated
        /// Defaults to true
        /// </summary>
        public bool UpdateBatchItemsRemaining {
            get { return _updateBatchItemsRemaining; }
            set {
                CheckIsReadOnly();
                _updateBatchItemsRemaining = value;
            }
        }
        private bool _updateBatchItemsRemaining = true;

        /// <summary>
        /// Execute actions for documents present in a workflow queue
        /// If the document is not in a queue it will be handled as an error
        /// </summary>
        public bool ExecuteOnItemsInQueue {
            get { return _executeOnItemsInQueue; }
            set {
                CheckIsReadOnly();
                _executeOnItemsInQueue = value;
            }
        }
        private bool _executeOnItemsInQueue;

        /// <summary>
        /// Context to run the task under
        /// </summary>
        public TaskExecutionContext ExecutionContext {
            get { return _executionContext; }
            set {
                CheckIsReadOnly();
                _executionContext = value;
            }
        }
        private TaskExecutionContext _executionContext;

        /// <summary>
        /// Whether the task executor should throw an exception when a document is locked
        /// (Default is true)
        /// </summary>
        public bool ThrowExceptionForLockedDocuments {
            get { return _throwExceptionForLockedDocuments; }
            set {
                CheckIsReadOnly();
                _throwExceptionForLockedDocuments = value;
            }
        }
        private bool _throwExceptionForLockedDocuments = true;

        /// <summary>
        /// Number of items left to process for a task using the IBatchTask interface
        /// </summary>
        public long? BatchItemsRemaining {
            get { return _batchDocumentsRemaining; }
            set {
                // This setter does not call CheckIsReadOnly, so the value can be changed even on
                // Default. The same is true for AssociatedPrimaryDocID, FromWorkFolder,
                // RespectOwnership, IgnoreWorkflowLock and the auto-properties.
                _batchDocumentsRemaining = value;
            }
        }
        private long? _batchDocumentsRemaining;

        /// <summary>
        /// Scoped user properties
        /// </summary>
        public IScopedPropertyBag ScopedPropertyBag {
            get { return _scopedUserProperties; }
            set {
                // Null is accepted and clears the bag. A non-null bag must report the Scoped bag
                // type, otherwise an ArgumentException is thrown.
                if (value != null && value.BagType != PropertyBagType.Scoped)
                    throw new ArgumentException("Attempting to set the scoped property bag to a non-scoped property bag instance");
                _scopedUserProperties = value;
            }
        }
        private IScopedPropertyBag _scopedUserProperties;

        /// <summary>
        /// Whether the task executor owns the ScopedPropertyBag instance and is responsible for its disposal.
        /// </summary>
        public bool TaskExecutorOwnsScopedUserProperties { get; set; }

        /// <summary>
        /// If you execute in the context of a primary document
        /// this is the ID of the associated primary document
        /// </summary>
        public long AssociatedPrimaryDocID {
            get { return _associatedPrimaryDocID; }
            set { _associatedPrimaryDocID = value; }
        }
        private long _associatedPrimaryDocID;

        /// <summary>
        /// Whether or not this task is executed from the Work Folder
        /// Defaults to false
        /// </summary>
        public bool FromWorkFolder {
            get { return _fromWorkFolder; }
            set { _fromWorkFolder = value; }
        }
        private bool _fromWorkFolder;

        /// <summary>
        /// Override the IsFirstItem value set by the tasks executor.
        /// </summary>
        public bool OverrideIsFirstItem {
            get { return _overrideIsFirstItem; }
            set {
                CheckIsReadOnly();
                _overrideIsFirstItem = value;
            }
        }
        private bool _overrideIsFirstItem;

        /// <summary>
        /// Setting for if the task item is the first task item
        /// (the current default for task executions is true)
        /// Defaults to false.
        /// Only takes effect if OverrideIsFirstItem is set to true.
        /// </summary>
        public bool IsFirstItem {
            get { return _isFirstItem; }
            set {
                CheckIsReadOnly();
                _isFirstItem = value;
            }
        }
        private bool _isFirstItem;

        /// <summary>
        /// Should we respect the task ownership?
        /// This is a special case used by the TaskPollerTask
        /// </summary>
        public bool RespectOwnership {
            get { return _respectOwnership; }
            set { _respectOwnership = value; }
        }
        private bool _respectOwnership;

        /// <summary>
        /// This is a special case used by the TaskExecutionMonitor TaskPoller
        /// to drop the item from the queue without checking out the workflow item.
        /// </summary>
        internal bool IgnoreWorkflowLock {
            get { return _ignoreWorkflowLock; }
            set { _ignoreWorkflowLock = value; }
        }
        private bool _ignoreWorkflowLock;

        /// <summary>
        /// This is set to null when no enable breakpoint value is passed.
        /// True means breakpoints are to be hit. False means breakpoints are not to be hit.
        /// </summary>
        public bool? EnableBreakpoints { get; set; }

        /// <summary>
        /// This is set to null when no enable step breakpoint value is passed.
        /// True means step breakpoints are to be hit. False means step breakpoints are not to be hit.
        /// </summary>
        public bool? EnableStepbreakpoints { get; set; }

        /// <summary>
        /// Verify that this object is mutable
        /// </summary>
        private void CheckIsReadOnly() {
            // This is called first in a setter, so a read-only instance throws before any field
            // changes.
            if (_isReadOnly) {
                throw new InvalidOperationException("Task executor options are read-only");
            }
        }

    }
}
