using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using System;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.SetPropertyToShareBaseURL
{
    /// <summary>
    /// Defaults, and cleanup before saving, for this action's settings.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // New tasks start with a fixed path and folder name. Both are empty until the user
            // fills them in.
            args.Configuration.Set("GetPathFromProperty", false); //configures from path property if true
            args.Configuration.Set("ShareBasePath", "");            //ShareBase path - only applicable if GetPathFromProperty is false

            args.Configuration.Set("GetFolderNameFromProperty", false);  //configures from folder property if true
            args.Configuration.Set("FolderName", "");     //Optional FolderName to add after the path - only applicable if GetFolderNameFromProperty is false

            args.Configuration.Set("IncludePassword", false); //include password check box
            // The default expiry is one day after the link is created.
            args.Configuration.Set("ExpirationOptions", (long)LinkExpirationOptions.AfterTimePeriod);//Link Expiration. 
            args.Configuration.Set("TimeUnits", (long)TimeUnits.Days);//time unit for calculating the expiration date of the ShareBase link
            args.Configuration.Set("NumberOfTimeUnits", 1L);

            // All three permissions start off, so each one has to be turned on explicitly.
            args.Configuration.Set("AllowView", false);
            args.Configuration.Set("AllowUpload", false);

            args.Configuration.Set("AllowDownload", false);
        }

        public override bool SupportsPropertyBags => true;

        /// <summary>
        /// Removes the settings that the chosen modes do not use. The return value is true only
        /// when a path setting was removed.
        /// </summary>
        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            bool wasfolderPathRemoved = false;
            if ((args.Configuration.ContainsKey("GetPathFromProperty")))
            {
                // Only the path setting that does not match the chosen mode is removed. The other
                // one is left alone.
                if (Convert.ToBoolean(args.Configuration["GetPathFromProperty"]))
                { //hide the folder path, they're using a property
                    if (args.Configuration.ContainsKey("ShareBasePath"))
                    {
                        wasfolderPathRemoved = true;
                        args.Configuration.Remove("ShareBasePath");
                    }
                }
                else
                { //hide the path property name, they're using the specified folder path
                    if (args.Configuration.ContainsKey("PathPropertyName"))
                    {
                        wasfolderPathRemoved = true;
                        args.Configuration.Remove("PathPropertyName");
                    }
                }
            }

            // If ExpirationOptions is missing, both blocks below run and clear the time-period and
            // date settings.
            bool shouldKeepTimeUnitsAndNumberOfTimeUnits = true;
            bool shouldKeepSpecificDate = true;

            //hide the task options based on what the link expiration option was selected 
            if (args.Configuration.ContainsKey("ExpirationOptions"))
            {
                if (Convert.ToInt64(args.Configuration["ExpirationOptions"]) == (long)LinkExpirationOptions.AfterTimePeriod)
                {
                    shouldKeepTimeUnitsAndNumberOfTimeUnits = false;
                }
                else if (Convert.ToInt64(args.Configuration["ExpirationOptions"]) == (long)LinkExpirationOptions.SpecificDate)
                {
                    shouldKeepSpecificDate = false;
                }
            }

            if (shouldKeepTimeUnitsAndNumberOfTimeUnits)
            {//don't keep the time units and number of time units value in the bag as the user did not select relative expiration option
                args.Configuration.Remove("TimeUnits");
                // NumberOfTimeUnits is reset to 0 rather than removed, so the key stays in the
                // bag.
                args.Configuration.Set("NumberOfTimeUnits", 0L);
            }

            if (shouldKeepSpecificDate)
            {//don't keep the specificdate value in the bag as the user did not select Specific Date option
                args.Configuration.Remove("SpecificDate");
            }

            return wasfolderPathRemoved;
        }
    }
}
