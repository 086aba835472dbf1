/*
 * Builds the configuration report rows for the set-property-to-ShareBase-link action from a task's
 * stored settings. GetSettingItemsAsync resolves the ShareBase profile from its stored ID and asks
 * the session repository for the libraries reachable with that profile's URL and token. It then
 * appends rows and sections in a fixed order: profile, library, parent folder, folder name, link
 * expiration, link security, recipient and email-text properties, the view, upload and download
 * check boxes, and finally the URL and share ID properties.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Types;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using SessionRepository = Meldanix.Configuration.Repository.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// The order of the Add calls is the order the report shows. The profile row is added
        /// before the profile is checked, so it appears even when the profile cannot be resolved,
        /// with an empty value.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settingItems = new List<ConfigReportSetting>();

            RepositoryItem profileRepoItem = await GetRepositoryItemFromConfigItemIDAsync(args, "ShareBaseProfileID").ConfigureAwait(continueOnCapturedContext: false);
            // Because of the as cast, a null profile covers both a missing item and an item of
            // another type.
            ShareBaseProfile profile = profileRepoItem as ShareBaseProfile;

            ConfigReportSetting setting = new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_SHAREBASE_PROFILE"),
                profile == null ? string.Empty : await (profile as RepositoryItem).GetNameAsync().ConfigureAwait(continueOnCapturedContext: false));
            settingItems.Add(setting);
            if (profile == null)
            {
                settingItems.Add(new ConfigReportSettingSection(Strings.GetString("STR_OS_INVALID_PROFILE_SHAREBASE_CANNOT_REPORT")));//if no profile we can't get the library
            }
            else
            {
                // Starts as the not-configured text and is replaced only when the stored library
                // key is found among the libraries the service returns. A null key, a key that is
                // not returned, or a failed call all report not configured.
                string shareBaseLibraryValue = Strings.GetString("STR_RC_NOT_CONFIGURED");
                string reportingShareBaseLibrary;
                args.Configuration.TryGetValue("ShareBaseLibrary", out reportingShareBaseLibrary);
                SessionRepository repo = args.Repository as SessionRepository;
                try
                {
                    // Contacts ShareBase with the profile's URL and token. The returned dictionary
                    // is looked up by the value stored in ShareBaseLibrary, and the matching value
                    // is the text shown in the report.
                    Dictionary<string, string> rolesToLibraries = await repo.GetShareBaseLibrariesAsync(profile.URL, profile.AuthToken, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
                    if (reportingShareBaseLibrary != null && rolesToLibraries.ContainsKey(reportingShareBaseLibrary))
                    {
                        shareBaseLibraryValue = rolesToLibraries[reportingShareBaseLibrary];
                    }
                }
                catch (ServiceException)
                {
                    // A ServiceException is reported as a warning section and does not stop the
                    // report; the library row below is still added, with the not-configured text.
                    settingItems.Add(new ConfigReportSettingSection(Strings.GetString("STR_OS_FAILED_CONNECTION_SHAREBASE_CANNOT_REPORT")));
                }
                settingItems.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_SHAREBASE_LIBRARY"),
                shareBaseLibraryValue));
            }


            // This section holds one row: either the property the path is read from or the literal
            // ShareBasePath, chosen by GetPathFromProperty.
            ConfigReportSettingSection pathFolderOrLinkSection = new ConfigReportSettingSection(Strings.GetString("STR_OS_PARENT_FOLDER_CONFIGURATION"));
            bool getFolderNameFromProperty;
            args.Configuration.TryGetValue("GetPathFromProperty", out getFolderNameFromProperty);
            if (getFolderNameFromProperty)
            {
                string propertyValue;
                args.Configuration.TryGetValue("PathPropertyName", out propertyValue);
                pathFolderOrLinkSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDER_PATH_FROM_PROPERTY"), propertyValue));
            }
            else
            {
                string folderPath;
                args.Configuration.TryGetValue("ShareBasePath", out folderPath);
                pathFolderOrLinkSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SPEC_PATH_TO_FOLDER"), folderPath));
            }
            settingItems.Add(pathFolderOrLinkSection);

            // The folder name follows the same pattern, switched by GetFolderNameFromProperty.
            // Configuration.ReadOverride may have written this flag and FolderName when it
            // upgraded an older combined path.
            ConfigReportSettingSection folderNameReportingSection = new ConfigReportSettingSection(Strings.GetString("STR_RC_FOLDERNAME"));
            bool getFolderNameFromPathProperty;
            args.Configuration.TryGetValue("GetFolderNameFromProperty", out getFolderNameFromPathProperty);
            if (getFolderNameFromPathProperty)
            {
                //this will read the name of the property to pull the folder from
                string propertyValue;
                args.Configuration.TryGetValue("FolderNamePropertyName", out propertyValue);
                folderNameReportingSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDER_NAME_FROM_PROPERTY"), propertyValue));
            }
            else
            {
                //this will read the specified foldername from the config
                string value;
                args.Configuration.TryGetValue("FolderName", out value);
                folderNameReportingSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SPECIFIED_FOLDER"), value));
            }
            settingItems.Add(folderNameReportingSection);

            long expirationOptionsLong;
            args.Configuration.TryGetValue("ExpirationOptions", out expirationOptionsLong);
            // The stored long is cast straight to LinkExpirationOptions; a value that matches none
            // of the cases below adds no expiration row at all.
            LinkExpirationOptions expirationOptions = (LinkExpirationOptions)expirationOptionsLong;
            switch (expirationOptions)
            {
                case LinkExpirationOptions.Never:
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LINK_EXPIRATION"), Strings.GetString("STR_OS_NEVER")));
                    break;
                case LinkExpirationOptions.SingleUse:
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LINK_EXPIRATION"), Strings.GetString("STR_OS_SINGLE_USE")));
                    break;
                case LinkExpirationOptions.SpecificDate:
                    DateTime dateTimeExpiration;
                    // Without a stored SpecificDate the row still appears under the expiry-date
                    // label, showing the not-configured text.
                    if (args.Configuration.TryGetValue("SpecificDate", out dateTimeExpiration))
                    {
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_EXPIRES_ON"), dateTimeExpiration.ToString()));//don't trim the seconds from the string, so that it is consistent with the client and what Content's expiration uses
                    }
                    else
                    {
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_EXPIRES_ON"), Strings.GetString("STR_RC_NOT_CONFIGURED")));
                    }
                    break;
                case LinkExpirationOptions.AfterTimePeriod:
                    string linkExpirationString = Strings.GetString("STR_RC_NOT_CONFIGURED");
                    string timeUnitsString = string.Empty;
                    long timeUnitsLong = 0;
                    // Example using the ConfigurationService defaults TimeUnits = Days and
                    // NumberOfTimeUnits = 1: linkExpirationString becomes the enum name Days and
                    // timeUnitsString becomes 1, so the row reads the localized after-text, two
                    // spaces, 1, a space, then Days. If TimeUnits is absent, the count is never
                    // read, and the row shows an empty count followed by the not-configured text.
                    if (args.Configuration.TryGetValue("TimeUnits", out timeUnitsLong))
                    {
                        TimeUnits timeUnits = (TimeUnits)timeUnitsLong;
                        linkExpirationString = timeUnits.ToString();
                        long numberOfTimeUnits = 0;
                        if (args.Configuration.TryGetValue("NumberOfTimeUnits", out numberOfTimeUnits))
                        {
                            timeUnitsString = numberOfTimeUnits.ToString();
                        }
                    }

                    string wfBeforeOldTypeNames = string.Format("{0}  {1} {2}", Strings.GetString("STR_RC_AFTER"), timeUnitsString, linkExpirationString);
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LINK_EXPIRATION"), wfBeforeOldTypeNames));
                    break;
                case LinkExpirationOptions.PropertyValue:
                    string ExpirationDate = Strings.GetString("STR_RC_NOT_CONFIGURED");
                    args.Configuration.TryGetValue("ExpDatePropertyName", out ExpirationDate);
                    // The row joins the label with the name from ExpDatePropertyName, which names
                    // the property that supplies the expiry date.
                    string expPropertyString = string.Format("{0}  :  {1}", Strings.GetString("STR_OS_EXP_DATE_FROM_PROPERTY"), ExpirationDate);
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LINK_EXPIRATION"), expPropertyString));
                    break;
            }

            long linkSecurityLong;
            args.Configuration.TryGetValue("LinkSecurityOptions", out linkSecurityLong);

            string linkSecurity = Strings.GetString("STR_OS_LINK_SECURITY");

            Dictionary<LinkSecurityOption, string> linkSecurityOptionsToString = new Dictionary<LinkSecurityOption, string>
            {
                { LinkSecurityOption.Anonymous, Strings.GetString("STR_OS_ANONYMOUS") },
                { LinkSecurityOption.Password, Strings.GetString("STR_OS_CUSTOM_PASSWORD") },
                { LinkSecurityOption.EmailAccessCode, Strings.GetString("STR_OS_EMAIL_ACCESS_CODE") },
            };
            LinkSecurityOption linkSecurityOption = LinkSecurityOption.Anonymous;
            string linkSecurityValue;
            // Only values defined in LinkSecurityOption are looked up in the map. Any other value
            // shows the unknown text, and linkSecurityOption keeps its Anonymous default, so the
            // password-property row below is skipped.
            if (Enum.IsDefined(typeof(LinkSecurityOption), linkSecurityLong))
            {
                linkSecurityOption = (LinkSecurityOption)linkSecurityLong;
                linkSecurityValue = linkSecurityOptionsToString[linkSecurityOption];
            }
            else
            {
                linkSecurityValue = Strings.GetString("STR_RC_UNKNOWN");
            }
            settingItems.Add(new ConfigReportSettingNameValuePair(linkSecurity, linkSecurityValue));
            // The password-property row is added only for the email-access-code option.
            if (linkSecurityOption == LinkSecurityOption.EmailAccessCode)
            {
                string passwordPropertyName;
                args.Configuration.TryGetValue("PasswordPropertyName", out passwordPropertyName);
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_GET_PASSWORD_FROM_PROP"), passwordPropertyName));
            }

            //This is the property containing comma delimited list of recipients for the email.  They will all have access to the link
            string recipientsPropertyName;
            args.Configuration.TryGetValue("RecipientsPropertyName", out recipientsPropertyName);
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_GET_RECIPIENTS_FROM_PROP"), recipientsPropertyName));

            string customEmailPropertyName;
            args.Configuration.TryGetValue("CustomEmailTextPropertyName", out customEmailPropertyName);
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_GET_CUSTOM_EMAIL_TEXT_FROM_PROP"), customEmailPropertyName));
            //if allow view = false, user only able to download or upload
            bool allowView;
            args.Configuration.TryGetValue("AllowView", out allowView);
            // Each permission is reported as a check box holding the stored boolean;
            // ConfigurationService stores false for all three by default.
            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_VIEW"), allowView));
            //if allow upload = false, user only can view or download
            bool allowUpload;
            args.Configuration.TryGetValue("AllowUpload", out allowUpload);
            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_UPLOAD"), allowUpload));
            //if allow download = false, user only can view or upload
            bool allowDownload;
            args.Configuration.TryGetValue("AllowDownload", out allowDownload);
            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_DOWNLOAD"), allowDownload));

            string urlPropertyName;
            args.Configuration.TryGetValue("UrlPropertyName", out urlPropertyName);
            // The property that receives the generated link is reported under the generic
            // property-name label.
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), urlPropertyName));

            string shareIdPropertyName;
            args.Configuration.TryGetValue("ShareIdPropertyName", out shareIdPropertyName);
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SAVE_SHARE_ID_TO_PROP"), shareIdPropertyName));

            return settingItems;
        }
    }
}
