/*
 * Helpers for task settings that reference unity forms: validating a configured form ID, filtering
 * candidate forms by data source type and status, and checking the UnityForms product license.
 * Validation adds issues to the caller's result instead of throwing.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Forms;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using UnityForm = Meldanix.Configuration.Repository.Items.UnityForm;
namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms
{
	internal static class UnityFormsCommon
	{
		public static async Task ValidateFormTypeAsync(long formID, Meldanix.Configuration.Repository.Repository repository, IValidationResult result, object doctorHighlightContext)
		{
			// IDs below 1 count as not configured, so 0 or a negative ID gives an error and skips
			// the repository lookup.
			if (formID < 1)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_UNITY_FORM_TYPE_NOT_CONFIGURED"), ValidationIssueSeverity.Error, doctorHighlightContext);
				return;
			}
			UnityForm unityForm = await UnityForm.FromIDAsync(repository, new ItemID(RepositoryItemType.UnityForm, formID), default(System.Threading.CancellationToken));
			// A form that is not found (null) adds no issue; only one marked Deleted does.
			if (unityForm != null && unityForm.FormStatus == FormStatus.Deleted)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_UFORM_TYPE_HASBEEN_DELETED"), ValidationIssueSeverity.Error, doctorHighlightContext);
			}
		}

		public static bool FilterUnityFormsByDataSourceType(UnityForm form, ItemID alreadyConfiguredFormTemplateId, params DataSourceType[] dataSourceTypes)
		{
			if (!dataSourceTypes.HasItems())
			{
				throw new ArgumentException("At least one datasource type must be passed in.");
			}
			bool result = false;
			// A form whose type matches none of the given types is rejected without looking at its
			// status.
			if (dataSourceTypes.Any((DataSourceType dst) => dst == form.DataSourceType))
			{
				result = FilterDeletedOrDraftOnlyForm(form, alreadyConfiguredFormTemplateId);
			}
			return result;
		}

		public static bool IsImageFormsLicensed(Meldanix.Configuration.Repository.Repository repository)
		{
			return repository.IsProductLicensed(Meldanix.ProductType.UnityForms);
		}

		private static bool FilterDeletedOrDraftOnlyForm(UnityForm form, ItemID alreadyConfiguredFormTemplateId)
		{
			// A form with no revisions (MaxRevisionNumber 0) is always excluded; a deleted form is
			// kept only when its ID equals the already configured one, so a task that points at it
			// still matches.
			bool result = true;
			if (form.MaxRevisionNumber == 0)
			{
				result = false;
			}
			else if (alreadyConfiguredFormTemplateId == null || alreadyConfiguredFormTemplateId != form.ID)
			{
				if (form.FormStatus == FormStatus.Deleted)
				{
					result = false;
				}
			}
			return result;
		}
	}
}
