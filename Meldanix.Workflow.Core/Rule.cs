/*
 * Represents a workflow rule built from a ruletable record, exposing its number, name, scope and
 * flag bits as task properties. Its rule type and its two branch task lists are resolved only on
 * first use. Execution itself is handled by ActionAndRuleBase; this class only post-processes the
 * task result, so that a None outcome becomes False. Equality narrows the base comparison to rules
 * that have the same rule number.
 */
using Meldanix.Logging.Audit;
using Meldanix.StateStore;
using Meldanix.Workflow.Attributes;
using System;
using System.Threading;
using FenteLor;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Options;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Core.Options;
using Meldanix.Workflow.Providers;

namespace Meldanix.Workflow.Core
{
    internal class Rule : ActionAndRuleBase<ruletable>, IRule
    {
        private readonly ITaskListProvider _taskListProvider;
        private readonly Lazy<Guid> _ruleTaskTypeID;
        private readonly Lazy<ITaskList> _onTrueTaskList;
        private readonly Lazy<ITaskList> _onFalseTaskList;

        public Rule(
              string dataSourceName
            , ruletable dataObject
            , ITaskListProvider taskListProvider
            , IServiceProvider serviceProvider
            , ITaskManagerService taskManagerService
            , IChildWorkItemService childWorkItemService
            , ITransactionLogService transactionLogService
            , IOptions<WorkflowOptions> workflowOptions
            , ITaskConfigurationProvider taskConfigurationProvider)
                : base(
                      dataSourceName,
                      dataObject,
                      serviceProvider,
                      taskManagerService,
                      childWorkItemService,
                      transactionLogService,
                      workflowOptions,
                      taskConfigurationProvider)
        {
            // The base constructor receives these arguments before the checks run.
            // taskListProvider is only stored here, for use by the two branch lazies.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(dataObject, nameof(dataObject));
            Guard.VerifyArgumentNotNull(taskListProvider, nameof(taskListProvider));
            Guard.VerifyArgumentNotNull(serviceProvider, nameof(serviceProvider));
            Guard.VerifyArgumentNotNull(taskManagerService, nameof(taskManagerService));
            Guard.VerifyArgumentNotNull(childWorkItemService, nameof(childWorkItemService));
            Guard.VerifyArgumentNotNull(transactionLogService, nameof(transactionLogService));
            Guard.VerifyArgumentNotNull(workflowOptions, nameof(workflowOptions));

            this._taskListProvider = taskListProvider;
            // With PublicationOnly, concurrent first reads may each run the factory, but only one
            // result is kept. A factory that throws is tried again on the next read instead of
            // caching the failure. The type ID is derived from the record's ruletype and
            // addintypeid.
            this._ruleTaskTypeID = new Lazy<Guid>(() => WorkflowUtils.GetRuleTypeID(dataObject.ruletype, dataObject.addintypeid), LazyThreadSafetyMode.PublicationOnly);
            // The success branch uses succactionlistnum and the failure branch below uses
            // failactionlistnum. Both are looked up through the provider using this rule's data
            // source.
            this._onTrueTaskList = new Lazy<ITaskList>(() => _taskListProvider.GetTaskList(this.DataSourceName, dataObject.succactionlistnum), LazyThreadSafetyMode.PublicationOnly);
            this._onFalseTaskList = new Lazy<ITaskList>(() => _taskListProvider.GetTaskList(this.DataSourceName, dataObject.failactionlistnum), LazyThreadSafetyMode.PublicationOnly);
        }

        [TestDatabaseColumn("rulenum")]
        public override long ID { get { return dataObject.rulenum; } }

        [TestDatabaseColumn("rulename")]
        public override string Name { get { return dataObject.rulename; } }

        public override Guid Type { get { return this._ruleTaskTypeID.Value; } }

        public override TaskType TaskType { get { return TaskType.Rule; } }

        [TestDatabaseColumn("scope")]
        public override long LifeCycleID { get { return dataObject.scope; } }

        /// <summary>
        /// Disabled, Breakpoint and LOGEXEC are separate bits of the same flags column, and each is
        /// tested on its own.
        /// </summary>
        [TestDatabaseColumn("flags", (int)RuleTableFlags.Disabled)]
        public override bool IsDisabled { get { return dataObject.flags.IsFlagSet(RuleTableFlags.Disabled); } }

        [TestDatabaseColumn("flags", (int)RuleTableFlags.Breakpoint)]
        public override bool Breakpoint { get { return dataObject.flags.IsFlagSet(RuleTableFlags.Breakpoint); } }

        [TestDatabaseColumn("flags", (int)RuleTableFlags.LOGEXEC)]
        public override bool LogExecution { get { return dataObject.flags.IsFlagSet(RuleTableFlags.LOGEXEC); } }

        public ITaskList OnTrueTaskList => this._onTrueTaskList.Value;

        public ITaskList OnFalseTaskList => this._onFalseTaskList.Value;

        protected override ExecutionResult OnPostTaskExecuteAndResume(
            ITaskExecutionArgs args, 
            ExecutionResult taskResult)
        {
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(taskResult, nameof(taskResult));

            // A None result is traced at verbose level and replaced with False, so the rule's
            // outcome is always treated as false in that case. Every other result type is returned
            // as given.
            if (taskResult.Type == ExecutionResultType.None)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Verbose,
                    $"Rule {this} return a None result, changing it to a False result");
                taskResult = ExecutionResult.False;
            }

            return taskResult;
        }

        public override bool Equals(ITask other)
        {
            Guard.DoNotVerify(other);

            // The base comparison must succeed first. The other task must then be an IRule with
            // the same rule number.
            var equals = base.Equals(other);

            if (equals)
            {
                var otherRule = other as IRule;
                equals = otherRule != null && ID == otherRule.ID;
            }

            return equals;
        }

        public override string ToString()
        {
            // For rule 12 named Route this gives "[12] Route", which is also the text the
            // None-result trace message embeds.
            return $"[{this.ID}] {Name}";
        }
    }
}
