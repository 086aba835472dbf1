/*
 * Checks the Studio-form settings of a WorkView-object-exists rule and collects warnings into one
 * result. Validation stops early at either of two gates: a missing WorkView schema, or document
 * type and filter lists of different lengths. Otherwise each document type and filter pair is
 * checked in turn, and then the property name used for saving the object ID.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.WorkView;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	internal class ValidationService
		: ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override async Task<IValidationResult> ValidateAsync(
			ValidationArgs args,
			CancellationToken cancellation)
		{
			var result = Create<IValidationResult>();

			// The cast requires args.Repository to be the concrete Repository type, whose
			// WorkViewGlobals and typed lookup are used below; any other type throws
			// InvalidCastException.
			var validRepo = (Repository) args.Repository;
			if (!validRepo.WorkViewGlobals.IsWorkViewSchemaPresent)
			{
				result.AddIssue(new WorkViewSchemaUpgradeRequiredIssue());
				return result;
			}

			var docTypeList = (ItemID[]) args.Configuration["DocumentTypes"] ?? new ItemID[0];
			var dtaFilterList = (ItemID[]) args.Configuration["RMFilters"] ?? new ItemID[0];

			// all lists must be configured to contain the same number of items
			if (docTypeList.Length != dtaFilterList.Length)
			{
				return result;
			}

			var count = docTypeList.Length;

			// An empty list raises only a warning. The loop then runs zero times and validation
			// continues to the property check.
			if (count == 0)
			{
				result.AddIssue(ValidationCategories.TaskConfigurationIssue,
					Strings.GetString("STR_RC_DOCTYPE_ASSOC_NOT_CONFIGURED"),
					ValidationIssueSeverity.Warning,
					"DTAs");
			}

			WVDocTypeAssociation dta = null;

			for (var i = 0; i < count; i++)
			{
				// Only filters with a positive DatabaseID are looked up. A filter that is missing,
				// or whose association type is not ListView, gets a warning naming its ID.
				if (dtaFilterList[i].DatabaseID > 0)
				{
					dta = await validRepo.TryGetRepositoryItemAsync<WVDocTypeAssociation>(
							dtaFilterList[i], cancellation)
						.ConfigureAwait(false);

					if (dta == null ||
						dta.Type != AssociationType.ListView)
					{
						result.AddIssue(
							ValidationCategories.TaskConfigurationIssue,
							Strings.GetString(
								"STR_RC_WF_WORKVIEW_DTA_FILTER_XX_DOES_NOT_EXIST",
								dtaFilterList[i].DatabaseID),
							ValidationIssueSeverity.Warning);
					}
				}

				var docType = await validRepo.TryGetRepositoryItemAsync<RepositoryItem>(
						docTypeList[i], cancellation)
					.ConfigureAwait(false);
				if (docType == null)
				{
					// The message receives the document type ID, an empty string and the filter ID
					// at the same position.
					var validationMsg = Strings.GetString(
						"STR_RC_WF_WV_INVALID_DOCTYPE_FOR_DTA",
						docTypeList[i].DatabaseID,
						string.Empty,
						dtaFilterList[i].DatabaseID);

					result.AddIssue(
						ValidationCategories.TaskConfigurationIssue,
						validationMsg,
						ValidationIssueSeverity.Warning);
				}
			}
			
			args.Configuration.TryGetValue("SaveObjectIDToProperty", out bool saveObjectIDToProperty);

			// A blank or missing property name is flagged only when saving the object ID is turned
			// on.
			if (saveObjectIDToProperty)
			{
				args.Configuration.TryGetValue("ObjectIDPropertyName", out string objectIDPropertyName);
				if (string.IsNullOrWhiteSpace(objectIDPropertyName))
				{
					result.AddIssue(
						new PropertyNotConfiguredIssue(ValidationIssueSeverity.Warning, "ObjectIDPropertyName"));
				}
			}
			return result;
		}
	}
}
