/*
 * Registers the action that deletes an autofill keyword-set record, for real and to-do work items,
 * and supplies its configuration, validation, dependency and report services. The ValueFrom
 * setting picks where the record's key value comes from: a property, a keyword type, or, for any
 * other value, a specific literal. Both validation and property-name lookup branch on that
 * setting. Validation first requires the keyword set to resolve in the repository and checks the
 * value source only after that.
 */
using System;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.DeleteAutoFillValue;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteAutoFillValue
{
	[TaskTypeKeywordCategory]
	[SupportsWorkItemContentType(WorkItemType.Real)]
	[SupportsWorkItemContentType(WorkItemType.ToDo)]
	[TaskTypeOwner(TaskTypeOwner.Workflow)]
	internal class Service : ServiceBase
	{
		/// <summary>
		/// The ID is derived from the AutoFillDelete action type rather than written as a literal.
		/// </summary>
		public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(ActionType.AutoFillDelete);

		public Service(ConfigurationModule module)
			: base(module, ActionTypeID, Strings.GetString("STR_RC_WFACTION_KEYSET_DELETE_AUTOFILL_RECORD"), TaskType.Action)
		{
		}

		public override Int64 HelpTopicID => 1037;

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		protected override ITaskTypeValidationService GetValidationService()
		{
			return new ValidationService(Module);
		}

		protected override ITaskTypeDependencyService GetDependencyService()
		{
			return new DependencyService(Module);
		}

		protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
		{
			return new ConfigurationReportService(Module, this);
		}
	}

	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module)
		{
		}

		public override System.Collections.Generic.IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			// Reports the property name only when ValueFrom is Property and the name is not blank;
			// other value sources report no property.
			if (configuration.TryGetValue("ValueFrom", out long valueFrom) && valueFrom == (Int64)TaskConfiguration.DeleteAutofillPrimaryKeyValueType.Property &&
			   configuration.TryGetValue("PropertyName", out string propName) && !String.IsNullOrWhiteSpace(propName))
			{
				yield return propName;
			}
		}
	}

	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module) : base(module)
		{
		}

		public override async System.Threading.Tasks.Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
		{
			IValidationResult result = Create<IValidationResult>();
			Meldanix.Configuration.Repository.Items.KeywordSet autofillSet = null;
			// A missing KeySetID leaves the set null, which is reported the same way as a set not
			// found.
			if (args.Configuration.TryGetValue("KeySetID", out Meldanix.Common.Core.Configuration.ItemID autofillSetID))
			{
				// The cast needs args.Repository to be the concrete Repository type; any other
				// type throws InvalidCastException.
				autofillSet = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<Meldanix.Configuration.Repository.Items.KeywordSet>(autofillSetID, cancellation);
			}

			if (autofillSet is null)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_AUTOFILL_KEYSET_NOT_CONFIGURED"),
					Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, nameof(TaskConfiguration.KeySetID));
			}
			else if (autofillSet.IsReadOnlyKeywordSet)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_AUTOFILLSET_READONLY"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Warning, nameof(TaskConfiguration.KeySetID));
			}

			// Value-source checks run only when a set was found, so a missing set produces just
			// the one error.
			if (autofillSet != null)
			{
				Int64 valueFrom = 0L;
				args.Configuration.TryGetValue("ValueFrom", out valueFrom);
				// Any ValueFrom value other than Property or KeywordType falls to the default
				// branch, which requires a specific value.
				switch ((TaskConfiguration.DeleteAutofillPrimaryKeyValueType)valueFrom)
				{
					case TaskConfiguration.DeleteAutofillPrimaryKeyValueType.Property:
						{
							string propertyName = String.Empty;
							args.Configuration.TryGetValue("PropertyName", out propertyName);
							// A null or whitespace-only name is an error on PropertyName.
							if (propertyName == null || propertyName.Trim().Length == 0)
							{
								result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WFPROP_NOT_SPECIFIED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, nameof(TaskConfiguration.PropertyName));
							}
							break;
						}
					case TaskConfiguration.DeleteAutofillPrimaryKeyValueType.KeywordType:
						{
							Int64 keyTypeID = 0L;
							if (args.Configuration.TryGetValue("KeywordTypeID", out Meldanix.Common.Core.Configuration.ItemID itemID))
							{
								keyTypeID = itemID.DatabaseID;
							}
							// An ItemID whose DatabaseID is 0 counts as no keyword type, the same
							// as a missing setting.
							if (keyTypeID == 0L)
							{
								result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_RC_WF_NO_KEYWORD_TYPE"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, nameof(TaskConfiguration.KeywordTypeID));
							}
							break;
						}
					default:
						{
							string specificValue = String.Empty;
							args.Configuration.TryGetValue("SpecificValue", out specificValue);
							// A null or whitespace-only literal is an error on SpecificValue.
							if (specificValue == null || specificValue.Trim().Length == 0)
							{
								result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_SPECIFIC_VALUE_NOT_CONFIGURED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, nameof(TaskConfiguration.SpecificValue));
							}
							break;
						}
				}
			}
			return result;
		}
	}
}
