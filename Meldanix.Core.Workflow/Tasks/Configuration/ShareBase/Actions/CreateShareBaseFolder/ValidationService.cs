/*
 * Checks the create-folder task's configuration and collects every problem on one result. The
 * profile and library checks work as in the add-document task: the profile item is resolved by ID,
 * and the library must appear in the profile's live library list. The parent path may be blank,
 * but a fixed folder name must be present, so a blank name is an error at once rather than a
 * deferred flag. When MonitorNewDocuments is set, at least one of DocumentTypeID and ScanQueueID
 * must resolve to a repository item.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Public;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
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
        public override async Task<IValidationResult> ValidateAsync(Meldanix.Common.Core.Repository.ValidationArgs args, System.Threading.CancellationToken cancellation)
        {
            IValidationResult result = Create<IValidationResult>();

            ItemID profileId = ItemID.None;
            Meldanix.Common.Core.Repository.Items.IRepositoryItem profile = null;

            args.Configuration.TryGetValue("ShareBaseProfileID", out profileId);
            // When profileId equals None the lookup is skipped and profile stays null, which adds
            // the invalid-profile issue.
            if (profileId != ItemID.None)
            {
                profile = await ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(profileId, cancellation).ConfigureAwait(false);
            }
            if (profile == null)
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_PROFILE"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseProfileID");
            }
            // A null or non-profile item gives a null sbProfile, which skips the library lookup
            // below.
            ShareBaseProfile sbProfile = profile as ShareBaseProfile;

            string libraryID;
            // A missing library key is an error even when the profile is invalid.
            if (!args.Configuration.TryGetValue("ShareBaseLibrary", out libraryID))
            {
                result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseLibrary");
            }
            else if (sbProfile != null)
            {
                // check if the library exists
                Repository repository = args.Repository as Repository;
                try
                {
                    // Queries with the caller's cancellation token; the stored library ID must be
                    // a key of the returned dictionary.
                    System.Collections.Generic.Dictionary<string, string> availableLibraries = await repository.GetShareBaseLibrariesAsync(sbProfile.URL, sbProfile.AuthToken, cancellation);
                    if (!availableLibraries.ContainsKey(libraryID))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_INVALID_OR_MISSING_SHAREBASE_LIBRARY"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseLibrary");
                    }
                }
                catch (ServiceException)
                {
                    // Only ServiceException is turned into a connection issue on the library
                    // field; other exceptions leave the method.
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBaseLibrary");
                }
            }

            bool getPathFromProperty = false;
            args.Configuration.TryGetValue("GetPathFromProperty", out getPathFromProperty);
            // Property mode requires a non-blank PathPropertyName, and the fixed path is then not
            // examined.
            if (getPathFromProperty == true)
            {
                string propertyValue;
                if (!args.Configuration.TryGetValue("PathPropertyName", out propertyValue) || string.IsNullOrWhiteSpace(propertyValue))
                {
                    result.AddIssue(new Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues.PropertyNotConfiguredIssue("PathPropertyName"));
                }
            }
            else
            {
                string folderName;
                // Empty is valid
                if (args.Configuration.TryGetValue("ShareBasePath", out folderName))
                {
                    // Blank and missing paths pass; only a non-blank path is matched against the
                    // base class's invalid-folder pattern.
                    if (!string.IsNullOrWhiteSpace(folderName) && _regexInvalidFolderCharactersPattern.IsMatch(folderName))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_OS_SBPATH_HAS_INVALID_CHARACTERS"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "ShareBasePath");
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
                    result.AddIssue(new Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues.PropertyNotConfiguredIssue("FolderNamePropertyName"));
                }
            }
            else
            {
                string folderName;
                // Unlike the path, the fixed folder name is required: a missing or whitespace
                // value takes the not-configured branch.
                if (args.Configuration.TryGetValue("FolderName", out folderName) && !string.IsNullOrWhiteSpace(folderName))
                {
                    if (_regexInvalidFolderCharactersPattern.IsMatch(folderName))
                    {
                        result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_FOLDER_NAME_HAS_INVALID_CHARACTERS"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "FolderName");
                    }
                }
                else
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_SPECIFIC_NAME_NOT_CONFIGURED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "FolderName");
                }
            }

            bool allowRevisions = false;
            args.Configuration.TryGetValue("MonitorNewDocuments", out allowRevisions);
            // The document-type and scan-queue checks run only when MonitorNewDocuments is set;
            // otherwise neither ID is read.
            if (allowRevisions)
            {
                ItemID docTypeID = ItemID.None;
                Meldanix.Common.Core.Repository.Items.IRepositoryItem docTypeRepItem = null;

                args.Configuration.TryGetValue("DocumentTypeID", out docTypeID);
                // The lookup runs for any ID other than None; with None, docTypeRepItem stays null
                // and counts as not configured.
                if (docTypeID == null || docTypeID != ItemID.None)
                {
                    docTypeRepItem = await ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(docTypeID, cancellation).ConfigureAwait(false);
                }

                ItemID scanQueueID = ItemID.None;
                Meldanix.Common.Core.Repository.Items.IRepositoryItem scanQueueRepItem = null;

                args.Configuration.TryGetValue("ScanQueueID", out scanQueueID);
                // The scan queue follows the same rule: a None ID leaves scanQueueRepItem null.
                if (scanQueueID == null || scanQueueID != ItemID.None)
                {
                    scanQueueRepItem = await ((Repository)args.Repository).TryGetRepositoryItemAsync<RepositoryItem>(scanQueueID, cancellation).ConfigureAwait(false);
                }

                // One resolved item is enough. Example: DocumentTypeID None and ScanQueueID naming
                // an existing queue give no issue. Both None, or both naming missing items, give
                // one error attached to DocumentTypeID.
                if (docTypeRepItem == null && scanQueueRepItem == null)
                {
                    result.AddIssue(ValidationCategories.TaskConfigurationIssue, Strings.GetString("STR_EITHER_DOCTYPE_OR_SCANQUEUE_MUST_BE_CONFIGURED"), Meldanix.Common.Core.Repository.ValidationIssueSeverity.Error, "DocumentTypeID");
                }
            }

            // Apart from an exception, no check ends the method early, so the result carries every
            // issue added above.
            return result;
        }
        #endregion
    }
}
