/*
 * Supplies the configuration service for the attribute-check rule, with property bags enabled, and
 * rewrites the stored attribute address just before a database save.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    using Meldanix.Common.Core.Repository;
    using Meldanix.Common.Core.Repository.Items;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;
    using Meldanix.WorkView;
    using System;
    using System.Collections.Generic;
    using System.Text;

    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override bool SupportsPropertyBags
        {
            get
            {
                return true;
            }
        }

        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            var hasUnsavedReferences = false;

            var taskConfig = args.Configuration as TaskConfigurationImpl;
            if (taskConfig.Properties.TryGetValue("DataAddress", out object vAttID))
            {
                var sb = new StringBuilder();
                var address = Convert.ToString(vAttID);
                if (address.IsNotNullOrEmpty())
                {
                    // DataAddress is a dot-separated list of numeric IDs, and Convert.ToInt64
                    // throws on any part that is not a number. Negative IDs are replaced through
                    // args.GetDatabaseID. For example, "-5.12" with -5 mapped to 40 becomes
                    // "40.12", and the method returns true.
                    var aComponents = address.Split('.');
                    foreach (var component in aComponents)
                    {
                        var componentID = Convert.ToInt64(component);

                        if (componentID < 0)
                        {
                            hasUnsavedReferences = true;
                            componentID = args.GetDatabaseID(RepositoryItemType.WorkViewAttribute, componentID);
                        }

                        sb.AppendFormat("{0}.", componentID);
                    }

                    // Every part is appended with a trailing dot, so the last dot is dropped
                    // before the rewritten address is stored back under DataAddress.
                    sb.Remove(sb.Length - 1, 1); // remove last .
                    taskConfig.Properties["DataAddress"] = sb.ToString();
                }
            }

            // True only when at least one negative ID was replaced; a missing or empty address
            // returns false and stays unchanged.
            return hasUnsavedReferences;
        }
    }
}
