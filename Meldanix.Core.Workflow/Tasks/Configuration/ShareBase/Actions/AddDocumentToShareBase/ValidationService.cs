/*
 * Checks the add-document task's configuration and gathers every problem as an issue on one result
 * rather than stopping at the first. It resolves the profile item, checks the library against the
 * profile's live library list, then checks the path and folder name in either their from-property
 * or fixed form. A missing fixed path and a blank fixed name only raise flags during those checks.
 * The not-configured issues are added together at the end, and only when both flags are set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Public;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    class ValidationService : ValidationServiceBase
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public ValidationService(ConfigurationModule module)
            : base(module)
        {
        }
        #endregion

        #region ValidationServiceBase members

        /// <summary>
        /// Executes the validation.
        /// </summary>
        /// <param name="args">The validation args.</param>
        /// <param name="cancellation">The cancellation.</param>
        /// <returns></returns>
        public async override System.Threading.Tasks.Task<IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            ItemID profileId = ItemID.None;
            Meldanix.Common.Core.Repository.Items.IRepositoryItem profile = null;

            args.Configuration.TryGetValue("ShareBaseProfileID", out profileId);
            // When profileId equals None the lookup is skipped and profile stays null, which leads
            // to the invalid-profile issue.
            if (profileId != ItemID.None)
            {
                // ConfigureAwait(false) lets the rest of the method continue without returning to
                // the captured context.
                profile = await ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(profileId, cancellation).ConfigureAwait(false);
            }
            if (profile == null)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_PROFILE"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseProfileID");
            }
            // An item that exists but is not a ShareBaseProfile adds no profile issue above, yet
            // leaves sbProfile null, so the library lookup below is skipped.
            ShareBaseProfile sbProfile = profile as ShareBaseProfile;

            string libraryID;
            // A missing ShareBaseLibrary key is an error whether or not the profile resolved.
            if (!args.Configuration.TryGetValue("ShareBaseLibrary", out libraryID))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseLibrary");
            }
            // assume that the profile is valid, and skip the test if for some reason is not
            else if (sbProfile != null)
            {
                // check if the library exists
                Repository repository = args.Repository as Repository;
                try
                {
                    // The returned dictionary is keyed by library ID, and the stored ID must be
                    // one of its keys.
                    System.Collections.Generic.Dictionary<string, string> availableLibraries = await repository.GetShareBaseLibrariesAsync(sbProfile.URL, sbProfile.AuthToken, cancellation);
                    if (!availableLibraries.ContainsKey(libraryID))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseLibrary");
                    }
                }
                catch (ServiceException)
                {
                    // Only ServiceException becomes an issue, reported against the library field;
                    // any other exception from the lookup propagates out of ValidateAsync.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseLibrary");
                }
            }

            bool pathNotConfigured = false;
            bool folderNameNotConfigured = false;

            bool getPathFromProperty = false;
            args.Configuration.TryGetValue("GetPathFromProperty", out getPathFromProperty);
            // In property mode only PathPropertyName is checked, and a stored fixed ShareBasePath
            // is ignored.
            if (getPathFromProperty == true)
            {
                string propertyValue;
                if (!args.Configuration.TryGetValue("PathPropertyName", out propertyValue) || string.IsNullOrWhiteSpace(propertyValue))
                {
                    result.AddIssue(new Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues.PropertyNotConfiguredIssue
                        ("PathPropertyName"));
                }
            }
            else
            {
                string folderName;
                // Default configuration has blank SharePath
                if (args.Configuration.TryGetValue("ShareBasePath", out folderName) && !string.IsNullOrWhiteSpace(folderName))
                {
                    // Characters are checked only for a non-blank path, using the base class's
                    // invalid-folder pattern.
                    if (_regexInvalidFolderCharactersPattern.IsMatch(folderName))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_SBPATH_HAS_INVALID_CHARACTERS"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBasePath");
                    }   
                }
                else
                {
                    string[] values;
                    // A blank or missing path adds no issue here. It raises pathNotConfigured only
                    // when ShareBasePath cannot be read as a string array, and leaves the decision
                    // to the combined check below.
                    if (args.Configuration.TryGetValue("ShareBasePath", out values) == false)
                    {
                        pathNotConfigured = true;
                    }
                }
            }
            bool getFolderNameFromProperty = false;
            args.Configuration.TryGetValue("GetFolderNameFromProperty", out getFolderNameFromProperty);
            if (getFolderNameFromProperty == true)
            {
                string propertyValue;
                if (!args.Configuration.TryGetValue("FolderNamePropertyName", out propertyValue) || string.IsNullOrWhiteSpace(propertyValue))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue("FolderNamePropertyName"));
                }
            }
            else
            {
                string folderName;
                // A missing or whitespace name is not an error by itself; it is held for the
                // combined check.
                if (!args.Configuration.TryGetValue("FolderName", out folderName) || string.IsNullOrWhiteSpace(folderName))
                {
                    folderNameNotConfigured = true;
                }
                else if (_regexInvalidFolderCharactersPattern.IsMatch(folderName))
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_FOLDER_NAME_HAS_INVALID_CHARACTERS"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "FolderName");
                }
            }
            // We separate the validation here to avoid duplicate configured message
            if (pathNotConfigured
                && folderNameNotConfigured)
            {
                // Example: with both modes fixed, an absent ShareBasePath and a blank FolderName
                // set both flags and produce one issue for each field. If FolderName holds a valid
                // name instead, the absent path produces no issue at all.
                result.AddIssue(new Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues.ShareBasePathNotConfiguredIssue
                    ("ShareBasePath"));
                result.AddIssue(new Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues.ShareBasePathNotConfiguredIssue
                    ("FolderName"));
            }
            // None of the checks above ends the method early, so the result carries every issue
            // they added.
            return result;
        }
        #endregion
    }
}
