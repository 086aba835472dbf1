/*
 * Creates a share link on a ShareBase folder and writes the link's web URI and the share ID into
 * workflow properties. ExecuteAsync resolves profile, decrypted key, client, library and folder
 * path. It then gets the item's property bag and passes it, with the task configuration, to
 * CreateShareBaseOptions. That method turns configuration keys and property values into
 * SharedFolderOptions: permissions, expiration, link security, recipients and custom email text.
 * The options drive CreateFolderShareAsync. AccessCodeRequired, which is set only for emailed
 * links, then decides whether the URL may be written back. Missing library, folder or share, and
 * every invalid option, throw rather than set an error status.
 */
using System;
using System.Threading.Tasks;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;
using Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseClient.Workflow;
using Meldanix.ShareBaseSdk;
using Meldanix.ShareBaseSdk.Models;
using Meldanix.Workflow;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Microsoft.Extensions.Logging;
using Meldanix.Core.Workflow.Common.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.ShareBase.Actions.SetPropertyToShareBaseURL
{
	using Configuration = Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL.Configuration;

	internal class Execution : ExecutionBase<Configuration, IWorkItem>
	{
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Both services are kept: the utilities supply the property bag and the folder path, and
        /// the property-bag service reads and writes individual properties.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }
        public override ExecutionResult Execute(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue,
            Configuration configuration, ITaskExecutionArgs args)
        {
            // Blocks on the async work; GetAwaiter().GetResult() rethrows the original exception
            // unwrapped.
            return ExecuteAsync(sessionIn, item, queue, configuration, args).GetAwaiter().GetResult();
        }

        private async Task<ExecutionResult> ExecuteAsync(Meldanix.ISession sessionIn, IWorkItem item, IQueue queue,
            Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The cast assumes the workflow engine always passes an Meldanix.Core.Session; any
            // other ISession fails here with InvalidCastException.
            var session = ((Meldanix.Core.Session) sessionIn);
            // Never reassigned; success or failure is expressed only by returning None or
            // throwing.
            var toReturn = ExecutionResult.None;
            // Fixed text used as the profile lookup label and as the prefix of this method's
            // exception messages.
            var resource = "Set Property To ShareBase URL";

            // Find ShareBase profile in configuration
            var sbProfile = ShareBaseExecutionUtils.GetShareBaseProfileFromConfig(session, configuration.TaskConfiguration, resource);

            var moduleId = "Meldanix.OnBase.Workflow.SetPropertyToShareBaseURL";
            var decryptedSecretKey = new Core.ShareBase.ShareBaseCryptographyService(session.DataSourceName).Decrypt(sbProfile);

            var sbClient = WorkflowUtilsForShareBase.GetShareBaseClient(sbProfile.URL, decryptedSecretKey, moduleId);
            // Used only for the warning issued when an access-code share prevents writing the URL.
            var logger = new ShareBaseLogger(moduleId);

            ShareBaseSdk.Models.IShareBaseLibrary ws = ShareBaseExecutionUtils.GetShareBaseLibraryFromConfig(sbClient, session, configuration.TaskConfiguration, args);
            // Unlike a status flag, this exception ends the task, so a bad library setting fails
            // the workflow step.
            if (ws == null)
            {
                throw new TaskTypeConfigurationException($"{resource}: No library found");
            }

            var fullFolderPath = ShareBaseExecutionUtils.CreateFullShareBasePath(session, _taskExecutionUtils, _propertyBagService, configuration.TaskConfiguration, args, item, true);
            var wsfolder = ShareBaseExecutionUtils.GetShareBaseFolderFromLibAndPath(sbClient, ws, fullFolderPath);
            // The path comes from configuration, the item and its properties; if no folder matches
            // it, the task throws instead of continuing.
            if (wsfolder == null)
            {
                throw new TaskTypeConfigurationException($"{resource}: No ShareBase folder found");
            }

            // PropertyBagType from the configuration picks the bag; the same bag supplies
            // expiration date, password, recipients and email text, and receives the URL and share
            // ID.
            var propBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, configuration.PropertyBagType, item, args);
            // Options are built before the remote call, so any configuration error throws before a
            // share is created on the server.
            var folderShareOptions = CreateShareBaseOptions(configuration.TaskConfiguration, session, propBag, args.WorkflowTrace);
            var folderShare = await sbClient.CreateFolderShareAsync(wsfolder.FolderId, folderShareOptions).ConfigureAwait(false);
            // A null share has no link or ID to write, so it is treated as a failed operation.
            if (folderShare == null)
            {
                throw new InvalidOperationException($"{resource}: Failed to retrieve a Link from the ShareBase Folder");
            }

            // Write ShareBase url to property
            if (configuration.TaskConfiguration.TryGetValue("UrlPropertyName", out string propName) &&
                propName.IsNotNullOrWhiteSpace())
            {
                // AccessCodeRequired is set only by the EmailLinks option; in that case the URL is
                // not stored and a warning is logged instead, leaving the property unchanged.
                if (!folderShareOptions.AccessCodeRequired)
                {
                    _propertyBagService.SetProperty(propBag, args.WorkflowTrace, propName, folderShare.Links.WebUri);
                }
                else
                {
                    logger.LogWarning(
                        "Set Property To ShareBase URL: A link property name was specified, but a link can not be saved to it because the share is email access code protected.");
                }
            }

            // The share ID is written regardless of the security option, so callers can still
            // refer to an access-code share.
            if (configuration.TaskConfiguration.TryGetValue("ShareIdPropertyName", out string shareIdProperty) &&
                shareIdProperty.IsNotNullOrWhiteSpace())
            {
                _propertyBagService.SetProperty(propBag, args.WorkflowTrace, shareIdProperty, folderShare.ShareId);
            }

            return toReturn;
        }

        /// <summary>
        /// Builds the share options from configuration and property values in a fixed order:
        /// permissions, expiration, security, recipients and custom text. Bad settings raise
        /// TaskTypeConfigurationException, while a configured but empty password or custom-text
        /// property raises a plain Exception.
        /// </summary>
        private SharedFolderOptions CreateShareBaseOptions(ITaskConfiguration configuration, Session session, IPropertyBag propBag, IWorkflowTrace trace)
        {
            var toReturn = new SharedFolderOptions();

            // Each permission flag missing from the configuration comes back as false, so an unset
            // key denies that permission.
            configuration.TryGetValue("AllowView", out bool allowView);
            toReturn.AllowView = allowView;
            configuration.TryGetValue("AllowDownload", out bool allowDownload);
            toReturn.AllowDownload = allowDownload;
            configuration.TryGetValue("AllowUpload", out bool allowUpload);
            toReturn.AllowUpload = allowUpload;

            // A missing key yields 0, which passes the check below only if 0 is a defined
            // LinkExpirationOptions value.
            configuration.TryGetValue("ExpirationOptions", out long expirationTypeKey);

            // Rejects numbers with no named LinkExpirationOptions member, so the switch below sees
            // only known values.
            if (!Enum.IsDefined(typeof(LinkExpirationOptions), expirationTypeKey))
            {
                    throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Invalid Expiration option");
            }

            switch((LinkExpirationOptions) expirationTypeKey)
            {
                case LinkExpirationOptions.NoExpiration: //No Expiration
                    toReturn.ExpireStyle = ShareBaseSdk.Models.ExpireStyle.NoExpiration;
                    break;
                // DateTime.Parse uses the current culture, so the same text can be read
                // differently on other machines; unparsable text throws FormatException rather
                // than a configuration exception.
                case LinkExpirationOptions.SpecificDate: //Specific Date
                    {
                        toReturn.ExpireStyle = ShareBaseSdk.Models.ExpireStyle.SpecificDate;
                        configuration.TryGetValue("SpecificDate", out string expirationDate);
                        if (expirationDate.IsNotNullOrEmpty())
                        {
                            toReturn.ExpiresOn = DateTime.Parse(expirationDate);
                        }
                        else
                        {
                            throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Invalid Expiration date");
                        }
                        break;
                    }
                // The unit picks the ExpireStyle and the count becomes ExpirationValue; for
                // example, Hours with NumberOfTimeUnits 48 gives ExpireStyle.Hours and
                // ExpirationValue 48.
                case LinkExpirationOptions.SetTimeFromNow: // Set Time From Now
                    {
                        configuration.TryGetValue("TimeUnits", out long timeUnitsKey);
                        // An undefined unit number is rejected before the count is read.
                        if (!Enum.IsDefined(typeof(TimeUnits), timeUnitsKey))
                        {
                            throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Invalid expiration period");
                        }
                        switch ((TimeUnits)timeUnitsKey)
                        {
                            case TimeUnits.Days: // Days
                                toReturn.ExpireStyle = ShareBaseSdk.Models.ExpireStyle.Days;
                                break;
                            case TimeUnits.Minutes: // Minutes
                                toReturn.ExpireStyle = ShareBaseSdk.Models.ExpireStyle.Minutes;
                                break;
                            case TimeUnits.Hours: // Hours
                                toReturn.ExpireStyle = ShareBaseSdk.Models.ExpireStyle.Hours;
                                break;
                        }

                        configuration.TryGetValue("NumberOfTimeUnits", out long timeUnits);
                        // A missing, zero or negative count throws, because an expiry of no units
                        // would make no sense.
                        if (timeUnits > 0)
                        {
                            toReturn.ExpirationValue = timeUnits;
                        }
                        else
                        {
                            throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Invalid number of days, hours or minutes");
                        }
                        break;
                    }
                // The expiry comes from a workflow property at run time; it is stored as a
                // SpecificDate, and both the property name and its value must be non-empty.
                case LinkExpirationOptions.Property: // property
                    {
                        configuration.TryGetValue("ExpDatePropertyName", out string expDatePropName);
                        if (expDatePropName.IsNullOrEmpty())
                        {
                            throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Invalid Expiration date property");
                        }

                        // The success result of TryGetProperty is not checked; an empty or missing
                        // value is caught by the emptiness check that follows.
                        _propertyBagService.TryGetProperty(propBag, trace, expDatePropName, out string expDate);

                        if (expDate.IsNotNullOrEmpty())
                        {
                            toReturn.ExpireStyle = ShareBaseSdk.Models.ExpireStyle.SpecificDate;
                            toReturn.ExpiresOn = DateTime.Parse(expDate);
                        }
                        else
                        {
                            throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Invalid Expiration date property");
                        }
                        break;
                    }
            }

            // For backward compatibility use the old IncludePassword key when the new
            // key doesn't exist
            if (!configuration.TryGetValue("LinkSecurityOptions",
                    out long secureLinkTypeOption))
            {
                configuration.TryGetValue("IncludePassword", out bool includePassword);
                secureLinkTypeOption = (long) (includePassword
                    ? LinkSecurityOption.PasswordProtected
                    : LinkSecurityOption.NoSecurity);
            }

            // Also catches a LinkSecurityOptions number that names no member.
            if (!Enum.IsDefined(typeof(LinkSecurityOption), secureLinkTypeOption))
            {
                throw new TaskTypeConfigurationException($"Set Property To ShareBase URL: Unknown Link Security Type");
            }

            string recipientsPropertyName = null;
            string recipients = null;

            if (configuration.TryGetValue("RecipientsPropertyName",
                    out recipientsPropertyName) && recipientsPropertyName.IsNotNullOrWhiteSpace())
            {
                // The lookup result is not checked here; EmailLinks below rejects an empty value,
                // and the other options simply skip recipients.
                _propertyBagService.TryGetProperty(propBag, trace, recipientsPropertyName, out recipients);
            }

            switch((LinkSecurityOption) secureLinkTypeOption)
            {
                // Leaves Password and AccessCodeRequired at their defaults.
                case LinkSecurityOption.NoSecurity: // 'No Security' option
                    break;
                case LinkSecurityOption.PasswordProtected: // 'Email Shared Link and Password' option
                    configuration.TryGetValue("PasswordPropertyName", out string password_propname);
                    // A missing property name is a configuration error; a named property with no
                    // non-blank value throws a plain Exception.
                    if (password_propname.IsNotNullOrWhiteSpace())
                    {
                        if ((_propertyBagService.TryGetProperty(propBag, trace, password_propname, out string password))
                            && (password.IsNotNullOrWhiteSpace()))
                        {
                            toReturn.Password = password;
                        }
                        else
                        {
                            throw new Exception("Set Property To ShareBase URL: Share password must be specified. A property does not exist for the given property name.");
                        }
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Share password property name must be specified.");
                    }
                    break;
                case LinkSecurityOption.EmailLinks: // 'Email Shared Link' option
                    // Emailed links need both a configured recipients property and a non-empty
                    // value in it.
                    if (recipientsPropertyName.IsNullOrEmpty())
                    {
                        throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Recipients property must be specified.");
                    }

                    if (recipients.IsNullOrEmpty())
                    {
                        throw new TaskTypeConfigurationException("Set Property To ShareBase URL: Email recipients must be specified.");
                    }

                    // This later stops ExecuteAsync from writing the URL property.
                    toReturn.AccessCodeRequired = true;
                    break;
            }

            if (recipients.IsNotNullOrEmpty())
            {
                // Recipients may be separated by comma, semicolon, pipe or space, and empty
                // entries are dropped; for example, "a, b;;c" becomes a, b and c.
                toReturn.Recipients = recipients.Split(new[] {",", ";", "|", " "}, StringSplitOptions.RemoveEmptyEntries);
                // Custom email text is considered only when there are recipients; a configured
                // property name whose value is blank or missing throws.
                if (configuration.TryGetValue("CustomEmailTextPropertyName",
                    out string emailLinkText) && emailLinkText.IsNotNullOrWhiteSpace())
                {
                    if ((_propertyBagService.TryGetProperty(propBag, trace, emailLinkText, out string mailText))
                        && (mailText.IsNotNullOrWhiteSpace()))
                    {
                        toReturn.CustomEmailText = mailText;
                    }
                    else
                    {
                        throw new Exception("Set Property To ShareBase URL: Share custom text must be provided. A property does not exist for the given property name.");
                    }
                }
            }

            return toReturn;
        }
    }
}
