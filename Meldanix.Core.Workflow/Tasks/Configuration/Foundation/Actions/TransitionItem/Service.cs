/*
 * Registers the transition-item action type and acts as the factory for its configuration,
 * validation, dependency, report, transition-info and import/export services. Each Get*Service
 * override builds a new instance from Module. Where the instance needs an ITaskTypeService, this
 * service is passed in.
 */
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;
using Meldanix.Common.Core.Repository;

using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	/// <summary>
	/// These attributes place the type in the system category, mark it as foundation-owned, and
	/// list the work item content types it supports. RelatedConfigurationInfo reuses that same
	/// list.
	/// </summary>
	[TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.RECORD
		| WorkItemType.DOCUMENT | WorkItemType.WORKFLOW_TICKET | WorkItemType.WORKFLOW_HISTORY
		| WorkItemType.ADMIN_CENTER_JOBS | WorkItemType.SITE_TASK
		| WorkItemType.UNKNOWN)]
	[TaskTypeOwner(TaskTypeOwner.FOUNDATION)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// Sentinel for the current queue: a task-queue ID with database ID 0. It is written as the
		/// default source queue. The report and validation treat it as the queue the item is
		/// already in, not as a real repository item.
		/// </summary>
		public static readonly ItemID CurrentQueueID = new ItemID(RepositoryItemType.TASK_QUEUE, 0);
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.WORK_ITEM_TRANSITION);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_WFACTION_DOC_TRANSITION_ITEM"), TaskType.Action)
		{
		}

		public override long HelpTopicID
		{
			get { return 1106; }
		}

		public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
		{
			get
			{
				return TaskTypeRelatedConfigurationInfo.Create(
					TaskTypeRelatedConfigurationInfoMode.Allow, this.SupportedWorkItemContentTypes);
			}
		}

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		/// <summary>
		/// Names the run-script action as the single related task type.
		/// </summary>
		protected override IEnumerable<Guid> GetRelatedTaskTypes()
		{
			return EnumerableUtils.AsEnumerable(WorkflowUtils.GetActionTypeID(ActionType.MISCFLDR_RUN_SCRIPT));
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}

		protected override ITaskTypeAddOrTransitionItemInfoService GetAddOrTransitionItemInfoService()
		{
			return new AddOrTransitionItemInfoService(Module, this);
		}

		protected override ITaskTypeImportExportService GetImportExportService()
		{
			return new ImportExportService(Module);
		}
	}
}
