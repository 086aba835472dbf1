/*
 * Validates a ShareBase action configuration and gathers every problem into one result instead of
 * stopping at the first. It resolves the ShareBase profile from the repository and checks the
 * library against the libraries that the profile's server reports. It then checks the path and
 * folder name, the password, expiration and link security settings from the configuration alone.
 * Each issue is tagged with the configuration key it concerns.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Public;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
	internal class ValidationService : ValidationServiceBase
	{
		public ValidationService(ConfigurationModule module)
			: base(module)
		{
		}

		public override async Task<IValidationResult> ValidateAsync(ValidationArgs args, CancellationToken cancellation)
		{
			IValidationResult validationResult = Create<IValidationResult>();
			ItemID itemID = ItemID.None;
			RepositoryItem repositoryItem = null;
			// ItemID.None, which is also the value when the key is missing, skips the lookup. So
			// the invalid-profile issue below is raised both for an unset ID and for an ID the
			// repository cannot find.
			args.Configuration.TryGetValue("ShareBaseProfileID", out itemID);
			if (itemID != ItemID.None)
			{
				repositoryItem = await ((Meldanix.Configuration.Repository.Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(itemID, cancellation).ConfigureAwait(continueOnCapturedContext: false);
			}
			if (repositoryItem == null)
			{
				validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_PROFILE"), ValidationIssueSeverity.Error, "ShareBaseProfileID");
			}
			// If the item exists but is not a ShareBaseProfile, profile is null and no profile
			// issue is added; the library is then only checked for presence.
			ShareBaseProfile profile = repositoryItem as ShareBaseProfile;
			if (!args.Configuration.TryGetValue<string>("ShareBaseLibrary", out var library))
			{
				validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY"), ValidationIssueSeverity.Error, "ShareBaseLibrary");
			}
			else if (profile != null)
			{
				try
				{
					// The library name is looked up as a key of the map returned for the profile's
					// URL and auth token; a name not in that map is an error.
					if (!(await ((args.Repository as Meldanix.Configuration.Repository.Repository).GetShareBaseLibrariesAsync(profile.URL, profile.AuthToken, cancellation))).ContainsKey(library))
					{
						validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY"), ValidationIssueSeverity.Error, "ShareBaseLibrary");
					}
				}
				catch (ServiceException)
				{
					// A ServiceException from the library call becomes a connection issue on
					// ShareBaseLibrary instead of ending validation; other exception types
					// propagate.
					validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT"), ValidationIssueSeverity.Error, "ShareBaseLibrary");
				}
			}
			// These two flags defer the decision: a missing path alone, or a missing folder name
			// alone, is accepted, and only the combination is reported further down.
			bool pathNotConfigured = false;
			bool folderNameNotConfigured = false;
			bool getPathFromProperty = false;
			args.Configuration.TryGetValue("GetPathFromProperty", out getPathFromProperty);
			if (getPathFromProperty)
			{
				if (!args.Configuration.TryGetValue<string>("PathPropertyName", out var pathPropertyName) || string.IsNullOrWhiteSpace(pathPropertyName))
				{
					validationResult.AddIssue(new PropertyNotConfiguredIssue("PathPropertyName"));
				}
			}
			else if (args.Configuration.TryGetValue<string>("ShareBasePath", out var shareBasePath) && !string.IsNullOrWhiteSpace(shareBasePath))
			{
				// A non-blank path string is checked only against the shared
				// invalid-folder-character pattern.
				if (ValidationServiceBase._regexInvalidFolderCharactersPattern.IsMatch(shareBasePath))
				{
					validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_SBPATH_HAS_INVALID_CHARACTERS"), ValidationIssueSeverity.Error, "ShareBasePath");
				}
			}
			else if (!args.Configuration.TryGetValue<string[]>("ShareBasePath", out var pathSegments))
			{
				// The path counts as missing only when it reaches this point and also cannot be
				// read as a string array.
				pathNotConfigured = true;
			}
			bool getFolderNameFromProperty = false;
			args.Configuration.TryGetValue("GetFolderNameFromProperty", out getFolderNameFromProperty);
			// Follows the same pattern as the path. Property mode needs a non-blank property name.
			// Otherwise an absent or blank folder name is marked missing, and a present one is
			// checked for invalid characters.
			if (getFolderNameFromProperty)
			{
				if (!args.Configuration.TryGetValue<string>("FolderNamePropertyName", out var folderNamePropertyName) || string.IsNullOrWhiteSpace(folderNamePropertyName))
				{
					validationResult.AddIssue(new PropertyNotConfiguredIssue("FolderNamePropertyName"));
				}
			}
			else if (!args.Configuration.TryGetValue<string>("FolderName", out var folderName) || string.IsNullOrWhiteSpace(folderName))
			{
				folderNameNotConfigured = true;
			}
			else if (ValidationServiceBase._regexInvalidFolderCharactersPattern.IsMatch(folderName))
			{
				validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_FOLDER_NAME_HAS_INVALID_CHARACTERS"), ValidationIssueSeverity.Error, "FolderName");
			}
			// For example, no ShareBasePath with FolderName "Reports" gives no issue here, while
			// neither value gives two issues, one on each key.
			if (pathNotConfigured && folderNameNotConfigured)
			{
				validationResult.AddIssue(new ShareBasePathNotConfiguredIssue("ShareBasePath"));
				validationResult.AddIssue(new ShareBasePathNotConfiguredIssue("FolderName"));
			}
			bool includePassword = false;
			args.Configuration.TryGetValue("IncludePassword", out includePassword);
			if (includePassword && (!args.Configuration.TryGetValue<string>("PasswordPropertyName", out var passwordPropertyName) || string.IsNullOrWhiteSpace(passwordPropertyName)))
			{
				validationResult.AddIssue(new PropertyNotConfiguredIssue("PasswordPropertyName"));
			}

            // validation for sharebase expiration 
            long expirationOption = 0;
            // A missing ExpirationOptions key leaves 0, and any value other than 1, 3 or 4 adds no
            // expiration issue.
            args.Configuration.TryGetValue<long>("ExpirationOptions", out expirationOption);

            if (expirationOption == 1)
            {
                // specific date selected, verify a date is configured
                DateTime specificDate;
                if (!args.Configuration.TryGetValue<DateTime>("SpecificDate", out specificDate))
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_EXPIRATION_DATE_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "SpecificDate");
                }
            }
            else if (expirationOption == 3)
            {

                // expiring after a certain time has passed.  verify Units specified
                long timeUnits = 0;
                if (!args.Configuration.TryGetValue<long>("TimeUnits", out timeUnits))
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_EXPIRATIION_PERIOD_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "TimeUnits");
                }
                else
                {
                    // and verify Units specified
                    long totalUnits = 0;
                    // A count of zero is treated the same as a missing one.
                    if (!args.Configuration.TryGetValue<long>("NumberOfTimeUnits", out totalUnits) || totalUnits == 0)
                    {
                        validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_EXPIRATIION_PERIOD_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "NumberOfTimeUnits");
                    }
                }

            }
            else if (expirationOption == 4)
            {
                // property contains the expirtaion date. verify a property was specified
                string propertyNameExpDate = "";
                // Only the key's presence is checked, so an empty property name passes.
                if (!args.Configuration.TryGetValue<string>("ExpDatePropertyName", out propertyNameExpDate))
                {
                    validationResult.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_EXPIRATION_DATE_NOT_CONFIGURED"), ValidationIssueSeverity.Error, "ExpDatePropertyName");
                }

            }

            // Option 2 requires a recipients property name and option 1 a password property name,
            // and any other value needs neither. Because of the else-if, at most one of the two
            // issues is added here, and a missing name counts as blank.
            long linkSecOption = 0;
            args.Configuration.TryGetValue("LinkSecurityOptions", out linkSecOption);

            string recProp = String.Empty;
            string passwordProp = String.Empty;
            args.Configuration.TryGetValue("RecipientsPropertyName", out recProp);
            args.Configuration.TryGetValue("PasswordPropertyName", out passwordProp);

            if (linkSecOption == 2 && string.IsNullOrWhiteSpace(recProp))
            {
                validationResult.AddIssue(new PropertyNotConfiguredIssue("RecipientsPropertyName"));
            }
            else if (linkSecOption == 1 && string.IsNullOrWhiteSpace(passwordProp))
            {
                validationResult.AddIssue(new PropertyNotConfiguredIssue("PasswordPropertyName"));
            }

            return validationResult;

        }
    }
}
