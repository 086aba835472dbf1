/*
 * Configuration service for the set-property-from-WorkView task, typed over the SetPropertyValue
 * Configuration class and supporting property bags. Before a database save, it rewrites the
 * dot-separated "DataAddress" property. Each negative component is replaced with the database ID
 * that the save arguments map it to for WorkView tests-and-actions items. The method returns
 * whether any component was replaced. New configurations with empty XML receive the default
 * attribute XML.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyFromWorkview
{
    class ConfigurationService : WorkviewConfigurationServiceBase<Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue.Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <inheritdoc />
        public
        override bool SupportsPropertyBags
        {
            get { return true; }
        }

        ///<inheritdoc/>
        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            bool configUpdates = false;
            TaskConfigurationImpl config = args.Configuration as TaskConfigurationImpl;
    
            // don't need to verify src type; if a property doesn't exist for other source types, it will just be ignored here
            object dataAddress;
            if (config.Properties.TryGetValue("DataAddress", out dataAddress))
            {
                string compositeDataAddress = Convert.ToString(dataAddress);
                System.Text.StringBuilder builder = new StringBuilder();
                if (StringUtils.IsNotNullOrEmpty(compositeDataAddress))
                {
                    // Each component must parse as a whole number, or Convert.ToInt64 throws.
                    // Example: "12.-4.7" splits into 12, -4 and 7; if -4 maps to 55, the stored
                    // address becomes "12.55.7".
                    var addressComponents = compositeDataAddress.Split('.');
                    foreach (var addr in addressComponents)
                    {
                        long iAddComp = Convert.ToInt64(addr);
                        if (iAddComp < 0)
                        {
                            // Only a mapped negative component sets the flag; an address of all
                            // non-negative parts is written back unchanged and the method returns
                            // false.
                            configUpdates = true;
                            iAddComp = args.GetDatabaseID(RepositoryItemType.WVTestsAndActions, iAddComp);
                        }
                        builder.AppendFormat("{0}.", iAddComp);
                    }

                    // Split on a non-empty string yields at least one part, so the builder always
                    // ends with a dot to strip here.
                    builder.Remove(builder.Length - 1, 1);	// Remove last '.'
                    config.Properties["DataAddress"] = builder.ToString();
                }
            }      
            
            return configUpdates;
        }
		
        ///<inheritdoc/>
        public
        override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // Only a null or empty XML is replaced, so existing settings survive.
            if (StringUtils.IsNullOrEmpty(args.Configuration.Xml))
            {
                args.Configuration.Xml = XMLAttributeConfig.DEFAULT_XML;
            }
        }
    }
}
