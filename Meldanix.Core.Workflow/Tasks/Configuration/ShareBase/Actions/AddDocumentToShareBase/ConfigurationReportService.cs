/*
 * Builds the ordered list of rows for the add-document task's configuration report. The rows are
 * the profile name, then either a profile error or the library name, then a parent-folder section,
 * a folder-name section and a create-revision checkbox. The profile comes from the
 * ShareBaseProfileID item. When it resolves to a share base profile, the library ID is looked up
 * among that profile's libraries through a live repository call. Each folder section shows the
 * property name when the matching from-property flag is set, otherwise the fixed value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Public;


namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        #region ConfigurationReportServiceBase members

        public override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();
            
            // A missing item and any item that is not a ShareBaseProfile both become null here
            // through the as cast.
            ShareBaseProfile sbProfile = (await GetRepositoryItemFromConfigItemIDAsync(args, "ShareBaseProfileID")) as ShareBaseProfile;
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SHAREBASE_PROFILE"), (sbProfile == null) ? String.Empty : await sbProfile.GetNameAsync()));

            string libraryID;
            ConfigReportSettingSection sharebaseSection;

            // Without a profile only an error section is added and no library row appears, since
            // the library lookup needs the profile's URL and token.
            if (sbProfile == null)
            {
                // pretty much displays the error saving the config
                settings.Add(new ConfigReportSettingSection(Strings.GetString("STR_OS_INVALID_PROFILE_SHAREBASE_CANNOT_REPORT")));
            }
            else
            {
                string libraryName = Strings.GetString("STR_RC_NOT_CONFIGURED");
                // If the key is absent, libraryID is null, and the lookup below is skipped so
                // the "not configured" text stays.
                args.Configuration.TryGetValue("ShareBaseLibrary", out libraryID);

                // check if the library exists
                Meldanix.Configuration.Repository.Repository repository = args.Repository as Repository;
                try
                {
                    // Uses CancellationToken.None, so the caller cannot cancel the report's
                    // library lookup.
                    System.Collections.Generic.Dictionary<string, string> availableLibraries = await repository.GetShareBaseLibrariesAsync(sbProfile.URL, sbProfile.AuthToken, System.Threading.CancellationToken.None);
                    // The null check comes first because Dictionary.ContainsKey throws on a null
                    // key; an ID that is not among the keys also keeps the not-configured text.
                    if (libraryID != null && availableLibraries.ContainsKey(libraryID))
                    {
                        libraryName = availableLibraries[libraryID];
                    }
                }
                catch (ServiceException)
                {
                    // A connection failure adds an error section but still falls through to the
                    // library row, which then shows the not-configured text. Only ServiceException
                    // is handled here; any other exception leaves the method.
                    settings.Add(new ConfigReportSettingSection(Strings.GetString("STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT")));
                }

                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SHAREBASE_LIBRARY"), libraryName));
            }
            

            // Parent folder path
            sharebaseSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_PARENT_FOLDER_CONFIGURATION"));
            bool getFromPropertyPath = false;
            args.Configuration.TryGetValue("GetPathFromProperty", out getFromPropertyPath);
            // Only one of PathPropertyName and ShareBasePath is shown, chosen by
            // GetPathFromProperty.
            if (getFromPropertyPath)
            {
                string propertyNamePath;
                args.Configuration.TryGetValue("PathPropertyName", out propertyNamePath);
                sharebaseSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDER_PATH_FROM_PROPERTY"), propertyNamePath));
            }
            else
            {
                string defaultFolderPath;
                args.Configuration.TryGetValue("ShareBasePath", out defaultFolderPath);
                sharebaseSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SPEC_PATH_TO_FOLDER"), defaultFolderPath));
            }
            settings.Add(sharebaseSection);

            // folder name
            sharebaseSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_FOLDERNAME"));
            bool getFromProperty = false;
            args.Configuration.TryGetValue("GetFolderNameFromProperty", out getFromProperty);
            // The same choice applies to the folder name: FolderNamePropertyName when
            // GetFolderNameFromProperty is set, otherwise FolderName.
            if (getFromProperty)
            {
                string propertyName;
                args.Configuration.TryGetValue("FolderNamePropertyName", out propertyName);
                sharebaseSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDER_NAME_FROM_PROPERTY"), propertyName));
            }
            else
            {
                string folderName;
                args.Configuration.TryGetValue("FolderName", out folderName);
                sharebaseSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SPECIFIED_FOLDER"), folderName));
            }
            settings.Add(sharebaseSection);

            bool createRevidion = false;
            args.Configuration.TryGetValue("CreateRevision", out createRevidion);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_CREATE_REVISION_IF_CHANGED"), createRevidion));

            // Rows keep the order in which they were added above.
            return settings;
        }
        #endregion
    }
}
