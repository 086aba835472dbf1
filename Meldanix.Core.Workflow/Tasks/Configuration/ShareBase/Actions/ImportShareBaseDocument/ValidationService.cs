/*
 * Checks the import action's configuration, first for the document and then for the folder. In
 * each case the Get…FromProperty flag decides whether a property name or a fixed ID must be
 * present and non-blank. That gives at most one issue for each, two in all. A missing flag reads
 * as false, so the ID branch applies. IDs are read as strings here, so an ID made only of
 * whitespace counts as missing. The result is returned already completed through Task.FromResult.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using System;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.ImportShareBaseDocument
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override Task<IValidationResult> ValidateAsync(ValidationArgs args, System.Threading.CancellationToken cancellation)
		{
			IValidationResult validationResult = this.Create<IValidationResult>();

			bool boolVal = false;
			bool boolValFolder = false;

			args.Configuration.TryGetValue("GetDocIDFromProperty", out boolVal);
			args.Configuration.TryGetValue("GetFolderIDFromProperty", out boolValFolder);

			// For example, a flag of true with DocIDFromPropertyName "  " adds a
			// PropertyNotConfiguredIssue for that key, and the stored ID is not looked at.
			if (boolVal)
			{
				string propertyName = String.Empty;
				if (!args.Configuration.TryGetValue("DocIDFromPropertyName", out propertyName) || string.IsNullOrWhiteSpace(propertyName))
				{
					validationResult.AddIssue(new PropertyNotConfiguredIssue("DocIDFromPropertyName"));
				}
			}
			else
			{
				string DocID = String.Empty;
				if (!args.Configuration.TryGetValue("ShareBaseDocID", out DocID) || string.IsNullOrWhiteSpace(DocID))
				{
					validationResult.AddIssue(new ShareBaseDocumentIDNotConfiguredIssue("ShareBaseDocID"));
				}

			}

			if (boolValFolder)
			{
				string propertyName = String.Empty;
				if (!args.Configuration.TryGetValue("FolderIDFromPropertyName", out propertyName) || string.IsNullOrWhiteSpace(propertyName))
				{
					validationResult.AddIssue(new PropertyNotConfiguredIssue("FolderIDFromPropertyName"));
				}
			}
			else
			{
				string FolderID = String.Empty;
				if (!args.Configuration.TryGetValue("ShareBaseFolderID", out FolderID) || string.IsNullOrWhiteSpace(FolderID))
				{
					validationResult.AddIssue(new ShareBaseFolderIDNotConfiguredIssue("ShareBaseFolderID"));
				}

			}

			return System.Threading.Tasks.Task.FromResult<IValidationResult>(validationResult);
		}
	}
}
