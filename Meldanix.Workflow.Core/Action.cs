using System;

using FenteLor;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;

using Microsoft.Extensions.Options;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// A work flow action
    /// </summary>
    internal class Action : ActionAndRuleBase<FenteLor.action>, IAction
    {
        /// <summary>
        /// Used only lazily to look up the pre-action rule on first access.
        /// </summary>
        private readonly IRuleProvider _ruleProvider;

        private readonly Lazy<Guid> _actionTaskTypeID;
        private readonly Lazy<IRule> _preActionRule;

        /// <summary>
        /// Initializes a new instance of the <see cref="Action" /> class.
        /// </summary>
        /// <param name="dataSourceName">Name of the corresponding data source.</param>
        /// <param name="dataObject">An instance of the corresponding action type from the schema representing the action in the database.</param>
        /// <param name="ruleProvider">An instance of <see cref="IRuleProvider" />.</param>
        /// <param name="serviceProvider">An instance of <see cref="IServiceProvider" />.</param>
        /// <param name="taskManagerService">An instance of <see cref="ITaskManagerService" />.</param>
        /// <param name="childWorkItemService">An instance of <see cref="IChildWorkItemService" />.</param>
        /// <param name="transactionLogService">An instance of <see cref="ITransactionLogService" />.</param>
        /// <param name="workflowOptions">An instance of <see cref="IOptions{WorkflowOptions}"/>.</param>
        /// <param name="taskConfigurationProvider">An instance of <see cref="ITaskConfigurationProvider"/>.</param>
        public Action(
            string dataSourceName,
            FenteLor.action dataObject,
            IRuleProvider ruleProvider,
            IServiceProvider serviceProvider,
            ITaskManagerService taskManagerService,
            IChildWorkItemService childWorkItemService,
            ITransactionLogService transactionLogService,
            IOptions<WorkflowOptions> workflowOptions,
            ITaskConfigurationProvider taskConfigurationProvider
            )
            : base(dataSourceName, dataObject, serviceProvider, taskManagerService, childWorkItemService, transactionLogService, workflowOptions, taskConfigurationProvider)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
            Guard.VerifyArgumentNotNull(dataObject, "dataObject");
            Guard.VerifyArgumentNotNull(ruleProvider, "ruleProvider");
            Guard.VerifyArgumentNotNull(serviceProvider, "serviceProvider");
            Guard.VerifyArgumentNotNull(taskManagerService, "taskManagerService");
            Guard.VerifyArgumentNotNull(childWorkItemService, "childWorkItemService");
            Guard.VerifyArgumentNotNull(transactionLogService, "transactionLogService");
            Guard.VerifyArgumentNotNull(workflowOptions, "workflowOptions");

            _ruleProvider = ruleProvider;

            // PublicationOnly lets concurrent first calls each compute the value and keeps the
            // first one stored; the factory may therefore run more than once.
            _actionTaskTypeID = new Lazy<Guid>(() => WorkflowUtils.GetActionTypeID(dataObject.actiontype, dataObject.addintypeid),
                System.Threading.LazyThreadSafetyMode.PublicationOnly);

            // The rule is looked up only when PreActionRule is first read, not when the action is
            // built; with PublicationOnly, if the factory throws, the exception is not cached and
            // the next read retries.
            _preActionRule = new Lazy<IRule>(() => _ruleProvider.GetRule(DataSourceName, dataObject.rulenum),
                System.Threading.LazyThreadSafetyMode.PublicationOnly);
        }

        /// <summary>
        /// A string which identifies this task for tracking purposes.  This is a short
        /// version which should be reserved for file logging and exception messages
        /// </summary>
        [TestDatabaseColumn("actionnum")]
        public override long ID => dataObject.actionnum;

        /// <summary>
        /// A friendly name for this action or rule. Results may be cached
        /// </summary>
        [TestDatabaseColumn("actionname")]
        public override string Name => dataObject.actionname;

        /// <summary>
        /// Gets the type of the task
        /// </summary>
        public override Guid Type => _actionTaskTypeID.Value;

        /// <summary>
        /// Gets the type of the task as an enum
        /// </summary>
        public override TaskType TaskType => TaskType.Unknown;

        /// <summary>
        /// Gets the id of the lifecycle that owns this action
        /// </summary>
        [TestDatabaseColumn("scope")]
        public override long LifeCycleID => dataObject.scope;

        /// <summary>
        /// Returns true if this action is disabled
        /// </summary>
        [TestDatabaseColumn("flags", (long)DatabaseFlags.ActionFlags.Disabled)]
        public override bool IsDisabled => FlagUtility.IsFlagSet(
            dataObject.flags,
            DatabaseFlags.ActionFlags.Disabled
            );

        /// <summary>
        /// Returns true if execution of this task should be stored
        /// </summary>
        [TestDatabaseColumn("flags", (long)DatabaseFlags.ActionFlags.LogExecution)]
        public override bool LogExecution => FlagUtility.IsFlagSet(
            dataObject.flags,
            DatabaseFlags.ActionFlags.LogExecution
            );

        /// <summary>
        /// Returns true if this action has a breakpoint
        /// </summary>
        [TestDatabaseColumn("flags", (long)DatabaseFlags.ActionFlags.Breakpoint)]
        public override bool Breakpoint => FlagUtility.IsFlagSet(
            dataObject.flags,
            DatabaseFlags.ActionFlags.Breakpoint
            );

        /// <summary>
        /// Gets the pre-action rule.
        /// </summary>
        /// <value>
        /// The rule.
        /// </value>
        public IRule PreActionRule => _preActionRule.Value;

        /// <summary>
        /// Determines whether the specified <see cref="ITask"/> is equal to the current Task.
        /// If true, the ActionID property in both objects must be identical.
        /// </summary>
        /// <param name="other">The TaskSettings object to compare with the current TaskSettings object.</param>
        /// <returns>
        ///   <c>True</c> if the specified <see cref="ITask"/> is equal to this Task; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(ITask other)
        {
            Guard.DoNotVerify(other);

            // Two actions are equal only if both the data source name and the action number match.
            if (!base.Equals(other))
            {
                return false;
            }

            // A non-action task with the same number is never equal to this action.
            return other is IAction otherAction && otherAction != null && ID == otherAction.ID;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format("[{0}] {1}", ID, Name);
        }
    }
}
