using System;
using System.Collections.Generic;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.AddDocumentToShareBase
{
    /// <summary>
    /// Configuration service for the add-document action: defaults and clean-up before saving.
    /// </summary>
    class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
        #endregion


        #region ConfigurationServiceBase members
        /// <summary>
        /// Sets the default configuration for the given args.Configuration.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Defaults use fixed, empty values for path and name; validation then reports both as
            // not configured only when the path key is missing, which these defaults avoid.
            args.Configuration.Set("GetPathFromProperty", false);
            args.Configuration.Set("ShareBasePath", "");

            args.Configuration.Set("GetFolderNameFromProperty", false);
            args.Configuration.Set("FolderName", "");

            args.Configuration.Set("CreateRevision", false);
        }
        /// <summary>
        /// Gets a value indicating whether to show the property bag configuration options form by default.
        /// </summary>
        /// <value><c>true</c> if this task supports property bag configuration; otherwise, <c>false</c>.</value>
        public override bool SupportsPropertyBags
        {
            get
            {
                // Enables the property bag configuration options by default for this task.
                return true;
            }
        }

        /// <summary>
        /// Drops the setting that is inactive for the path source, so only one of ShareBasePath and
        /// PathPropertyName is stored. Returns true if a key was removed.
        /// </summary>
        public override bool OnPreDatabaseSaveConfiguration(Meldanix.Common.Core.Workflow.Tasks.PreDatabaseSaveConfigurationArgs args)
        {
            bool wasEmptied = false;

            // Without the flag nothing is removed; folder name settings are never touched here.
            if (args.Configuration.ContainsKey("GetPathFromProperty"))
            {
                // Convert.ToBoolean accepts a stored bool or text such as "True"; other text
                // throws FormatException.
                if (Convert.ToBoolean(args.Configuration["GetPathFromProperty"]) == true)
                {
                    if (args.Configuration.ContainsKey("ShareBasePath"))
                    {
                        wasEmptied = true;
                        args.Configuration.Remove("ShareBasePath");
                    }
                }
                else
                {
                    if (args.Configuration.ContainsKey("PathPropertyName"))
                    {
                        wasEmptied = true;
                        args.Configuration.Remove("PathPropertyName");
                    }
                }
            }
            return wasEmptied;
        }
        #endregion
    }
}
