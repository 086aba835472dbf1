/*
 * Wraps one task list data row and exposes its columns, flag bits and localized texts as read-only
 * properties. Its child tasks, abort task list, filter rules and shortcut are built on first read
 * from per-data-source caches and providers, under one shared lock with double-checked null tests,
 * and are mostly stored for reuse afterwards. Execution is not done here: every Execute overload
 * narrows to the one that hands the session, queue, items and allowed suspension types to the
 * legacy executor. Logging writes a transaction log entry credited to the parent event when one
 * exists, otherwise to the task list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core
{
    internal class TaskList : WFCoreDataObjectContainer<tasklist>, ITaskList, ITaskListPriv
    {
        /// <summary>
        /// One lock guards all lazily built fields (_tasks with _abortTaskList, _filterRules and
        /// _shortcut), so building one waits while any other is being built.
        /// </summary>
        private readonly object _lock = new object();

        // Backing fields for lazily loaded collections
        private List<ITask> _tasks;
        /// <summary>
        /// Set only as a side effect of GetTasks; stays null when no relationship of this list is
        /// marked as its abort list.
        /// </summary>
        private ITaskList _abortTaskList;
        /// <summary>
        /// Set by a parent task list's GetTasks when this list is that parent's abort list; it is
        /// not read from the data row.
        /// </summary>
        private bool _isAbortList = false;
        private ICoreObjectList<IRule> _filterRules;
        /// <summary>
        /// Null means not loaded yet; an empty string means loaded with no shortcut found, so the
        /// lookup is not repeated.
        /// </summary>
        private string _shortcut;

        private readonly IDataSourceCache _dataSourceCache;
        private readonly ITaskListProvider _taskListProvider;
        private readonly ILegacyWorkflowTaskListExecute _legacyWorkflowTaskListExecute;
        private readonly IActionProvider _actionProvider;
        private readonly IRuleProvider _ruleProvider;
        private readonly ITransactionLogService _transactionLogService;

        /// <summary>
        /// Creates a new task list object.  Operates ONLY on the data passed in.
        /// </summary>
        public TaskList( string dataSourceName, tasklist dataObject,
            IDataSourceCache dataSourceCache, ITaskListProvider taskListProvider, IActionProvider actionProvider,
            IRuleProvider ruleProvider, ILegacyWorkflowTaskListExecute legacyWorkflowTaskListExecute, ITransactionLogService transactionLogService )
            : base( dataSourceName, dataObject )
        {
            // Every cache and provider lookup below is keyed by this name, so it must hold
            // non-whitespace text.
            Guard.StringIsNotNullOrWhitespace( dataSourceName, "dataSourceName" );
            Guard.VerifyArgumentNotNull( dataObject, nameof( dataObject ) );
            Guard.VerifyArgumentNotNull( dataSourceCache, nameof( dataSourceCache ) );
            Guard.VerifyArgumentNotNull( taskListProvider, nameof( taskListProvider ) );
            Guard.VerifyArgumentNotNull( actionProvider, nameof( actionProvider ) );
            Guard.VerifyArgumentNotNull( ruleProvider, nameof( ruleProvider ) );
            Guard.VerifyArgumentNotNull( legacyWorkflowTaskListExecute, nameof( legacyWorkflowTaskListExecute ) );
            Guard.VerifyArgumentNotNull( transactionLogService, nameof( transactionLogService ) );

            _dataSourceCache = dataSourceCache;
            _taskListProvider = taskListProvider;
            _actionProvider = actionProvider;
            _ruleProvider = ruleProvider;
            _legacyWorkflowTaskListExecute = legacyWorkflowTaskListExecute;
            _transactionLogService = transactionLogService;
        }

        #region ICoreObjectIndexedById Members

        [TestDatabaseColumn( "tasklistnum" )]
        public long ID => dataObject.tasklistnum;

        #endregion // ICoreObjectIndexedById Members

        #region ICoreObjectIndexedByName Members

        [TestDatabaseColumn( "tasklistname" )]
        public string Name => dataObject.tasklistname;

        #endregion // ICoreObjectIndexedByName Members

        #region ITask Members

        public TaskType TaskType => TaskType.TaskList;

        #endregion // ITask Members

        #region ITaskList Members

        /// <inheritdoc />
        public string NameLocalized
        {
            // Falls back to the raw Name only when no translation object exists; a translation
            // whose value is empty is still returned as-is.
            get
            {
                var localizedTranslation = Meldanix.Core.LocalizedConfigItem.GetLocalizedName(
                    DataSourceName, ConfigurationItemType.TaskList, ID);
                return localizedTranslation is null
                    ? Name
                    : localizedTranslation.TranslatedValue;
            }
        } // end NameLocalized

        [TestDatabaseColumn( "iconnum" )]
        public long LargeImageID => dataObject.iconnum;

        [TestDatabaseColumn( "bitmapnum" )]
        public long SmallImageID => dataObject.bitmapnum;

        public string HelpText
        {
            get
            {
                var localizedTranslation = Meldanix.Core.LocalizedConfigItem.GetLocalizedInstructions(
                    DataSourceName, ConfigurationItemType.TaskList, ID );
                // Same fallback rule as NameLocalized, but the fallback is the helptext column
                // rather than the name.
                return localizedTranslation is null ? dataObject.helptext : localizedTranslation.TranslatedValue;
            }
        }

        public string TaskDisplayName
        {
            get
            {
                var localizedTranslation = Meldanix.Core.LocalizedConfigItem.GetLocalizedExtraInfo(
                    DataSourceName, ConfigurationItemType.TaskList, ID );

                // Three-level fallback: the extra-info translation first, then the taskdisplayname
                // column if it is not null or empty, then NameLocalized, which can itself fall
                // back to Name. With no translation and an empty column, a list named Review shows
                // its localized name, or Review.
                return localizedTranslation is null
                    ? dataObject.taskdisplayname.IsNotNullOrEmpty() ? dataObject.taskdisplayname : NameLocalized
                    : localizedTranslation.TranslatedValue;
            } // end 'get'
        } // end TaskDisplayName

        [TestDatabaseColumn( "flags" )]
        public long Flags => dataObject.flags;

        /// <summary>
        /// The scope column is exposed as the life cycle ID and is what LogTaskListExecution logs
        /// against.
        /// </summary>
        [TestDatabaseColumn( "scope" )]
        public long LifeCycleID => dataObject.scope;

        [TestDatabaseColumn( "flags", (long)TaskListFlags.Disabled )]
        public bool IsDisabled => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.Disabled );

        [TestDatabaseColumn( "flags", (long)TaskListFlags.SetBreakpoint )]
        public bool Breakpoint => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.SetBreakpoint );

        /// <summary>
        /// Cast straight from the column; a value with no matching WorkItemType member still casts
        /// without error.
        /// </summary>
        [TestDatabaseColumn( "wfcontenttype" )]
        public WorkItemType WorkItemType => (WorkItemType)dataObject.wfcontenttype;

        [TestDatabaseColumn( "flags", (long)TaskListFlags.SystemTask )]
        public bool IsSystemTask => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.SystemTask );

        [TestDatabaseColumn( "flags", (long)TaskListFlags.IsUnitySystemTaskFlag )]
        public bool IsUnitySystemTask => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.IsUnitySystemTaskFlag );

        [TestDatabaseColumn( "flags", (long)TaskListFlags.IsEventTask )]
        public bool IsEventTask => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.IsEventTask );

        /// <summary>
        /// Both break bits are masked and compared together, so this is true only when
        /// BreakOnSuccess is set and BreakOnFailure is clear; with both bits set, this and
        /// BreakOnFailure are both false.
        /// </summary>
        [TestDatabaseColumn( "flags", (long)TaskListFlags.BreakOnSuccess )]
        public bool BreakOnSuccess => ( dataObject.flags & ( (long)TaskListFlags.BreakOnSuccess | (long)TaskListFlags.BreakOnFailure ) ) ==
            Convert.ToInt64( TaskListFlags.BreakOnSuccess );

        /// <summary>
        /// Mirror of BreakOnSuccess: true only when, of the two break bits, the failure bit alone
        /// is set.
        /// </summary>
        [TestDatabaseColumn( "flags", (long)TaskListFlags.BreakOnFailure )]
        public bool BreakOnFailure => ( dataObject.flags & ( (long)TaskListFlags.BreakOnSuccess | (long)TaskListFlags.BreakOnFailure ) ) ==
            Convert.ToInt64( TaskListFlags.BreakOnFailure );

        /// <summary>
        /// For an event task, the first cached event pointing at this list decides and the list's
        /// own LogExecution flag is ignored; with no such event, or for a non-event task, the flag
        /// decides. The event cache is scanned on every read.
        /// </summary>
        public bool LogExecution
        {
            get
            {
                var parentEvent = IsEventTask ? _dataSourceCache.GetEvents( DataSourceName ).Where( o => o.TaskListID == ID ).FirstOrDefault() : null;
                return parentEvent is null ? FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.LogExecution ) : parentEvent.LogExecution;
            }
        }

        [TestDatabaseColumn( "flags", (long)TaskListFlags.IsPasswordTask )]
        public bool IsPasswordTaskList => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.IsPasswordTask );

        [TestDatabaseColumn( "flags", (long)TaskListFlags.IsPasswordDocument )]
        public bool IsPasswordDocument => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.IsPasswordDocument );

        /// <summary>
        /// Inverted flag: a cleared NoExecuteOnRelatedOtherObjects bit, including a flags value of
        /// zero, allows execution.
        /// </summary>
        [TestDatabaseColumn( "flags", ~(long)TaskListFlags.NoExecuteOnRelatedOtherObjects )]
        public bool AllowExecutionFromRelatedItems => !FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.NoExecuteOnRelatedOtherObjects );

        /// <summary>
        /// Writable so a parent task list can mark this instance while building its own task
        /// collection in GetTasks.
        /// </summary>
        [ExcludeFromUnitTestCodeCoverage( "Not part of the public interface and is only used internally.  It is tested as part of other unit tests" )]
        public bool IsAbortTaskList { get => _isAbortList; set => _isAbortList = value; }

        [TestDatabaseColumn( "flags", (long)TaskListFlags.ContinueAfterTransition )]
        public bool ContinueAfterTransition => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.ContinueAfterTransition );

        /// <summary>
        /// The abort list is only discovered while child relationships are read, so GetTasks must
        /// run first; afterwards this is null when no abort relationship exists.
        /// </summary>
        public ITaskList OnAbortTaskList
        {
            get
            {
                GetTasks();
                return _abortTaskList;
            }
        }

        [TestDatabaseColumn( "flags", (long)TaskListFlags.IsAvailableInOutlookFlag )]
        public bool IsAvailableInOutlook => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.IsAvailableInOutlookFlag );

        [TestDatabaseColumn( "flags", (long)TaskListFlags.IsInMobileFlag )]
        public bool IsMobileTask => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.IsInMobileFlag );

        [TestDatabaseColumn( "flags", (long)TaskListFlags.TakesOwnershipFlag )]
        public bool TakesOwnership => FlagUtility.IsFlagSet( dataObject.flags, TaskListFlags.TakesOwnershipFlag );

        /// <summary>
        /// Reading this builds FilterRules if needed; true when at least one referenced rule was
        /// found.
        /// </summary>
        public bool IsFilterable => FilterRules.Any();

        public ICoreObjectList<IRule> FilterRules
        {
            get
            {
                if( _filterRules is null )
                {
                    lock( _lock )
                    {
                        if( _filterRules is null )
                        {
                            // With no property entry for this list, a new empty list is returned
                            // without setting _filterRules, so each later read repeats this
                            // lookup; returning from inside the lock releases it.
                            if( !_dataSourceCache.GetTaskListProperties( DataSourceName ).TryGetValue( dataObject.tasklistnum,
                                out var tasklistProperties ) )
                            {
                                return new CoreObjectList<IRule>();
                            } // end if

                            var filterRules = new CoreObjectList<IRule>();

                            if( tasklistProperties.Contains( "FilterRule" ) )
                            {
                                var availableRules = _ruleProvider.GetRules( DataSourceName );

                                // The FilterRule property is cast to a long array; a value of
                                // another type throws InvalidCastException here.
                                var filterRuleIds = (long[])tasklistProperties["FilterRule"];

                                // Rules keep the order of their IDs; an ID with no matching rule
                                // in the provider's list is skipped.
                                foreach( var filterRuleId in filterRuleIds )
                                {
                                    var rule = availableRules.Find( filterRuleId );
                                    if( rule != null )
                                        filterRules.Add( rule );
                                } // end 'foreach'
                            } // end if

                            // Cached even when empty, so an entry without FilterRule, or naming
                            // only unknown rules, is not rebuilt on later reads.
                            _filterRules = filterRules;
                        } // end if
                    } // end 'lock'
                }
                return _filterRules;
            }
        }

        public string TaskShortcut
        {
            get
            {
                if( _shortcut is null )
                {
                    lock (_lock)
                    {
                        if (_shortcut is null)
                        {
                            // A missing property entry and a missing Shortcut key both lead to the
                            // cached empty string.
                            if (!_dataSourceCache.GetTaskListProperties(DataSourceName).TryGetValue(dataObject.tasklistnum,
                                out var tasklistProperties) || !tasklistProperties.Contains("Shortcut"))
                            {
                                _shortcut = string.Empty;
                            }
                            else
                            {
                                // Convert.ToString turns a null Shortcut value into an empty
                                // string too, so every path leaves _shortcut non-null.
                                _shortcut = Convert.ToString(
                                    tasklistProperties["Shortcut"]);
                            }
                        } // end if
                    } // end 'lock'
                } // end if

                return _shortcut;
            } // end 'get'
        }

        /// <summary>
        /// Read from the second flags column, flags2, as is the not-found variant below.
        /// </summary>
        public bool IsApiTaskOnFoundTaskList => FlagUtility.IsFlagSet( dataObject.flags2, TaskListFlags2.TriggerOnFoundObjectFlag );

        public bool IsApiTaskOnNotFoundTaskList => FlagUtility.IsFlagSet( dataObject.flags2, TaskListFlags2.TriggerOnNotFoundObjectFlag );

        #endregion // ITaskList Members

        #region ITask Members

        /// <summary>
        /// Single-item overloads wrap the item as a sequence, and overloads without allowed types
        /// pass an empty set and discard any suspended task result; all of them end at the
        /// four-argument overload.
        /// </summary>
        public void Execute( ISession session, IQueue queue, IWorkItem item )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            // The queue is not checked, so a null queue is passed on unchanged.
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( item, nameof( item ) );

            Execute( session, queue, item.AsEnumerable() );
        } // end Execute

        public void Execute( ISession session, IQueue queue, IEnumerable<IWorkItem> items )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( items, nameof( items ) );

            Execute( session, queue, items, Enumerable.Empty<SuspendedTaskType>() );
        } // end Execute

        public ISuspendedTask Execute( ISession session, IQueue queue, IWorkItem item, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( item, nameof( item ) );
            Guard.DoNotVerify( allowedSuspendedTaskTypes );

            return Execute( session, queue, item.AsEnumerable(), allowedSuspendedTaskTypes );
        } // end Execute

        public ISuspendedTask Execute( ISession session, IQueue queue, IEnumerable<IWorkItem> items, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            Guard.DoNotVerify( queue );
            Guard.VerifyArgumentNotNull( items, nameof( items ) );
            Guard.DoNotVerify( allowedSuspendedTaskTypes );

            // The returned suspended task is whatever TaskList_Execute gives for this list, queue
            // and items; allowedSuspendedTaskTypes may be null here.
            return _legacyWorkflowTaskListExecute.TaskList_Execute( session, this, queue, items, allowedSuspendedTaskTypes );
        } // end Execute

        #endregion // ITask Members

        #region ITaskList Members

        public IReadOnlyList<ITask> Tasks => GetTasks();

        /// <summary>
        /// Builds the child list once: each relationship cached under this list's ID is matched by
        /// kind to an action, rule or task list from the providers, in relationship order, and IDs
        /// not found are skipped. With no cached relationships an empty list is still cached.
        /// </summary>
        private IReadOnlyList<ITask> GetTasks()
        {
            if( _tasks is null )
            {
                lock( _lock )
                {
                    if( _tasks is null )
                    {
                        var tasks = new List<ITask>();

                        if( _dataSourceCache.GetTaskListXTasks( DataSourceName ).TryGetValue( ID, out var temp ) )
                        {
                            // The three provider lists are fetched once per build, not once per
                            // relationship.
                            var actions = _actionProvider.GetActions( DataSourceName );
                            var rules = _ruleProvider.GetRules( DataSourceName );
                            var tasklists = _taskListProvider.GetTaskLists( DataSourceName );
                            foreach( var relationship in temp )
                            {
                                // Checks run as action, then rule, then task list, so a
                                // relationship reporting several kinds is treated as the first
                                // that matches, and one reporting none is skipped.
                                if( relationship.IsAction )
                                {
                                    var action = actions.Find( relationship.TaskID );
                                    if( action is not null )
                                        tasks.Add( action );
                                }
                                else if( relationship.IsRule )
                                {
                                    var rule = rules.Find( relationship.TaskID );
                                    if( rule is not null )
                                        tasks.Add( rule );
                                }
                                else if( relationship.IsTaskList )
                                {
                                    var tasklist = tasklists.Find( relationship.TaskID );
                                    if( tasklist is not null )
                                    {
                                        // If several relationships are abort lists, the last one
                                        // found wins and earlier ones appear nowhere.
                                        if( relationship.IsOnAbortTaskList )
                                        {
                                            // The flag is set on the instance the task list
                                            // provider returned, so it holds wherever that same
                                            // instance is used.
                                            _abortTaskList = tasklist;
                                            ( (ITaskListPriv)_abortTaskList ).IsAbortTaskList = true;
                                            //do not add the abort task list to the tasks collection
                                        }
                                        else
                                            tasks.Add( tasklist );
                                    }
                                }
                            } // end 'foreach'
                        } // end if

                        _tasks = tasks;
                    } // end if
                } // end 'lock'
            } // end if

            return _tasks;
        }

        public void LogTaskListExecution( ISession session, IWorkItem item, long queueIDToLog )
        {
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            Guard.VerifyArgumentNotNull( item, nameof( item ) );
            // Zero is accepted as a queue ID; only negative values are rejected.
            Guard.VerifyArgumentGreaterThanEqualZero( queueIDToLog, nameof( queueIDToLog ) );

            // An enabled list is logged with this empty message.
            var message = string.Empty;

            // If Tasklist is disabled, create WFEvent indicating this Tasklist could not be run.
            if( IsDisabled )
                message = "STR_RC_TASKLISTISDISABLED";

            // Uses the same first-matching-event rule as LogExecution, so an event task is logged
            // as its parent event when one exists.
            var parentEvent =
                IsEventTask ? _dataSourceCache.GetEvents( DataSourceName ).Where( o => o.TaskListID == ID ).FirstOrDefault() : null;
            CreateLogExecutionWFEventEntry( session, LifeCycleID, queueIDToLog, item, parentEvent, this, message );
        }

        /// <summary>
        /// Creates a transaction log entry for the execution of the task list or its parent event.
        /// </summary>
        private void CreateLogExecutionWFEventEntry( ISession session, long lifeCycleID, long queueID, IWorkItem item, IEvent parentEvent,
            ITaskList taskList, string message )
        {
            // Object type, ID and name all come from the parent event when one is given, otherwise
            // from taskList; task list 12 with no parent event logs as type TaskList, ID 12 and
            // its Name.
            _transactionLogService.CreateEntry( session,
                lifeCycleID,
                queueID,
                item,
                ( parentEvent != null ? ObjectType.Event : ObjectType.TaskList ),
                ( parentEvent != null ? parentEvent.ID : taskList.ID ),
                ( parentEvent != null ? parentEvent.Name : taskList.Name ),
                0,
                0,
                0,
                message,
                true );
        }

        #endregion // ITaskList Members

        #region IEquatable<ITask> Members

        /// <summary>
        /// Equal only to another ITaskList with the same ID and the same data source name, compared
        /// case-sensitively; null or a non-task-list returns false, and the concrete class does not
        /// matter.
        /// </summary>
        public bool Equals( ITask other )
        {
            Guard.DoNotVerify( other );

            if( other is not ITaskList otherTaskList || ID != otherTaskList.ID || !string.Equals( DataSourceName, otherTaskList.DataSourceName, StringComparison.InvariantCulture ) )
                return false;
            return true;
        } // end Equals

        #endregion

        public override string ToString()
        {
            // Formats as the ID in brackets then the name, for example [12] Approve Invoice.
            return string.Format( "[{0}] {1}", ID, Name );
        }
    }
}
