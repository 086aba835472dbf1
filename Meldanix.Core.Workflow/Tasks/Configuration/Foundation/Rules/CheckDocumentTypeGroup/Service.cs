/*
 * Registers the document type group rule and validates its settings. Service gives ServiceBase the
 * rule type ID, the localized name and TaskType.Rule, and marks the rule as a document-category
 * rule for document work items. Its overrides create the validation, configuration, dependency and
 * report services, each with the shared Module. ValidationService requires one of two sources,
 * chosen by a flag: a non-empty list of document type group IDs, or a non-blank property name.
 */
using System;
using System.Text;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Repository;
using Meldanix.Common;
using Meldanix.Localization;
using Meldanix.Common.Core;
using Meldanix.Workflow.Tasks.Rules.CheckDocumentTypeGroup;
using Meldanix.Configuration;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDocumentTypeGroup
{
	#region Service Class

	/// <summary>
	/// Service methods for the Check Document Type Group Task.
	/// </summary>
	[TaskTypeDocumentCategory]
	[SupportsWorkItemContentType(WorkItemType.Document)]
	[TaskTypeOwner(Meldanix.Workflow.Tasks.TaskTypeOwner.Lpe)]
	internal class Service : ServiceBase
	{
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="module">Parent module.</param>
		public Service(ConfigurationModule module) : base(module, RuleTypeID, Strings.GetString("STR_RC_WFRULE_DOC_CHECK_DOCUMENT_TYPE_GROUP"), TaskType.Rule) { }

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// See <see cref="ServiceBase.HelpTopicID"/> for documentation.
		/// </summary>
		public override long HelpTopicID => (long)HelpTopicIDs.WFRule_CheckDocTypeGroup;

		/// <summary>
		/// See <see cref="ServiceBase.GetValidationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeValidationService GetValidationService() { return new ValidationService(Module); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationService2 GetConfigurationService() { return new ConfigurationService(Module, this); }

		/// <summary>
		/// See <see cref="ServiceBase.GetDependencyService"/> for documentation.
		/// </summary>
		protected override ITaskTypeDependencyService GetDependencyService() { return new DependencyService(Module); }

		/// <summary>
		/// See <see cref="ServiceBase.GetConfigurationReportService"/> for documentation.
		/// </summary>
		protected override ITaskTypeConfigurationReportService GetConfigurationReportService() { return new ConfigurationReportService(Module, this); }

		#endregion Public Methods

		#region Fields

		/// <summary> Identifier of the rule type. </summary>
		public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID(RuleType.CheckDocumentTypeGroup);

		#endregion Fields
	}

	#endregion Service Class

	#region Validation Service

	/// <summary>
	/// Service for validating Check Doc Type Group.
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
			// Issues are collected on this result; at most one is added, because the two sources
			// are checked in exclusive branches.
			var result = Create<IValidationResult>();
			// The success flag is discarded, so the branch is chosen only by the value written to
			// isDocTypeGroupFromProp.
			args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.IsDocTypeGroupFromProp, out bool isDocTypeGroupFromProp);
			if (!isDocTypeGroupFromProp)
			{
				// The groups are read as an ItemID array; an absent key and an empty array both
				// produce the same not-configured issue.
				if (args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DocumentTypeGroup, out ItemID[] docTypeGroupIDs))
				{
					// Example: a stored empty array has Length 0 and fails, while a single group
					// ID passes. The IDs themselves are not checked against the repository.
					if (docTypeGroupIDs.Length == 0)
					{
						result.AddIssue(new DocumentTypeGroupIsNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.DocumentTypeGroup));
					}
				}
				else
				{
					result.AddIssue(new DocumentTypeGroupIsNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.DocumentTypeGroup));
				}
			}
			else
			{
				// Null, empty and spaces-only names all count as not configured; the property's
				// existence is not checked.
				args.Configuration.TryGetValue(TaskConfiguration.TaskConfigurationConstants.DocTypeGroupPropertyName, out string propName);
				if (string.IsNullOrWhiteSpace(propName))
				{
					result.AddIssue(new PropertyNotConfiguredIssue(TaskConfiguration.TaskConfigurationConstants.DocTypeGroupPropertyName));
				}
			}

			// Validation is synchronous, so the result is wrapped in a completed task.
			return System.Threading.Tasks.Task.FromResult(result);
		}

		#endregion Public Methods
	}

	#endregion Validation Service
}
