/*
 * Configuration service for the create-object-association action, built on the WorkView base
 * service with property bag support turned on. Before a configuration is saved to the database,
 * OnPreDatabaseSaveConfiguration replaces attribute IDs in the two related-attribute settings with
 * database IDs obtained from the save arguments.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    internal class ConfigurationService : WorkviewConfigurationServiceBase<Configuration>
    {
        #region Constructors

        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        #endregion //Constructors


        #region Properties

        public override bool SupportsPropertyBags => true;

        #endregion //Properties

        #region Public Methods

        public override bool OnPreDatabaseSaveConfiguration(PreDatabaseSaveConfigurationArgs args)
        {
            bool rcHasAttributes = false;
            TaskConfigurationImpl taskConfig = args.Configuration as TaskConfigurationImpl;
            if (taskConfig.Properties.TryGetValue("FirstRelatedAttribute", out object relatedObjectValue))
            {
                // The value is converted to text and parsed, so both boxed numbers and strings are
                // handled. Only IDs at or below -1,000,000 are replaced through
                // args.GetDatabaseID: for example, -1000003 is swapped, while 42 or -5 is kept.
                // Values that don't parse stay as they are.
                if (long.TryParse(Convert.ToString(relatedObjectValue), out long relatedAttribID) && relatedAttribID <= -1000000L)
                {
                    rcHasAttributes = true;
                    taskConfig.Properties["FirstRelatedAttribute"] = args.GetDatabaseID(RepositoryItemType.WorkViewAttribute, relatedAttribID);
                }
            }
            // Reuses the out variable from the first lookup; the second related attribute follows
            // the same rule.
            if (taskConfig.Properties.TryGetValue("SecondRelatedAttribute", out relatedObjectValue))
            {
                if (long.TryParse(Convert.ToString(relatedObjectValue), out long relatedAttribID) && relatedAttribID <= -1000000L)
                {
                    rcHasAttributes = true;
                    taskConfig.Properties["SecondRelatedAttribute"] = args.GetDatabaseID(RepositoryItemType.WorkViewAttribute, relatedAttribID);
                }
            }
            // True when at least one of the two attributes was replaced.
            return rcHasAttributes;
        }

        #endregion //Public Methods
    }
}
