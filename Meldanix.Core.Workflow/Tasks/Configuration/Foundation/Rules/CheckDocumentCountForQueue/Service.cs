/*
 * Registers the queue item-count rule with the workflow configuration framework and validates its
 * settings. Service passes the rule type ID, the localized name and TaskType.Rule to ServiceBase,
 * and carries attributes for the system category, all work item content types and the owner. Its
 * factory overrides create the validation, configuration and report services, each with the same
 * Module. ValidationService checks that a queue is configured and, depending on the count type,
 * that the assignee or keyword type it needs is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks.Rules.CheckItemCountForQueue;
using Meldanix.Common.Core;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentCountForQueue
{
    #region Service Class

    /// <summary>
    /// Service methods for the Check Document Count For Queue Task.
    /// </summary>
    [TaskTypeSystemCategory]
	[SupportsWorkItemContentType(WorkItemType.All)]
	[TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.Lpe)]
	internal class Service : ServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_SYS_CHECK_DOC_COUNT_FOR_QUEUE"), TaskType.Rule) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ServiceBase.HelpTopicID"/> for documentation.
		/// </summary>
		public override long HelpTopicID => (long)HelpTopicIDs.WFRule_CheckDocumentCountForQueue;


		/// <summary>
		/// See <see cref="ServiceBase.GetValidationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeValidationService GetValidationService() { return new ValidationService(Module); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() { return new ConfigurationService(Module, this); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationReportService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() { return new ConfigurationReportService(Module, this); }

		#endregion Public Methods

		#region Fields

		/// <summary> Identifier of the rule type. </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.CheckDocumentCountForQueue);

		#endregion Fields
	}

	#endregion Service Class

	#region Validation Service

	/// <summary>
	/// Service for validating Check Document Count For Queue.
	/// </summary>
	internal class ValidationService : ValidationServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public ValidationService(ConfigurationModule module) : base(module) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="IValidationService.ValidateAsync"/> for documentation.
		/// </summary>
		public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
		{
			// Issues accumulate on this one result, and the checks below run independently, so
			// several issues can be reported together.
			var result = Create<IValidationResult>();

			// Only the presence of QueueID is checked; its value is not inspected here.
			if (!args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.QueueID, out ItemID queueID))
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_QUEUE_NOT_CONFIGURED"),
					ValidationIssueSeverity.ConfigurationError, TaskConfiguration.TaskConfigurationConstants.QueueID);
			}

			// If CountType is absent, neither the assignee requirement nor the keyword-type
			// requirement is checked.
			if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.CountType, out long whatToCountValue) == true)
			{
				WhatToCountEnum whatToCount = (WhatToCountEnum)(int)whatToCountValue;
				// Only AssignedToUser and AssignedToKeywordType carry extra requirements; All, or
				// any value matching neither case, adds no issue.
				switch (whatToCount)
				{
					case WhatToCountEnum.AssignedToUser:
						if (!args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.AssigneeID, out ItemID assignedID))
						{
							// The issue names the AssigneeID key as the setting it belongs to.
							result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_ASSIGNED_TO_NOT_CONFIGURED"),
								ValidationIssueSeverity.ConfigurationError, TaskConfiguration.TaskConfigurationConstants.AssigneeID);
						}
						break;
					case WhatToCountEnum.AssignedToKeywordType:
						// This is the same presence check, applied to KeywordTypeID when counting
						// by keyword type; as with the queue, the ID is not resolved against the
						// repository.
						if (!args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.KeywordTypeID, out ItemID keywordTypeID))
						{
                            result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_KEYWORD_TYPE_IS_NOT_CONFIGURED"),
								ValidationIssueSeverity.ConfigurationError, TaskConfiguration.TaskConfigurationConstants.KeywordTypeID);
						}
						break;
				}
			}

			// All the checks run synchronously, so the result is returned as an already completed
			// task.
			return System.Threading.Tasks.Task.FromResult(result);
		}

		#endregion Public Methods
	}

	#endregion Validation Service
}
