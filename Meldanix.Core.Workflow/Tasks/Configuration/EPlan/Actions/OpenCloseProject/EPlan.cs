/*
 * Defines the Open/Close Project action for the EPlan category. The action's only setting of its
 * own is a boolean under the IsClose key. ConfigurationService adds it after the base
 * create-related-entity defaults, with false as the default. ConfigurationReportService turns it
 * into a single close-type row that reads either close or open. Service ties these together by
 * returning a new instance of each from its factory overrides, and Constants holds the key name
 * they share.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.OpenCloseProject
{
    public class Configuration : Entity.Actions.CreateRelatedEntity.Configuration
    {
    }

    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region Constructor

        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService
        ) : base(module, taskTypeService)
        {
        }

        #endregion //Constructor

        #region Private Methods

        /// <summary>
        /// An iterator, so the configuration is read only when the caller enumerates the result,
        /// and exactly one row is produced.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            // If the key is missing or can't be read as a bool, isClose keeps its default of
            // false, so the report shows the open label.
            args.Configuration.TryGetValue(Constants.IsClose, out bool isClose);

            if (isClose)
            {
                yield return new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_UC_EP_CLOSETYPE"),
                    Strings.GetString("STR_UC_EP_CLOSE")
                );
            }
            else
            {
                yield return new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_UC_EP_CLOSETYPE"),
                    Strings.GetString("STR_UC_EP_OPEN")
                );
            }
        }

        #endregion //Private Methods
    }

    class ConfigurationService : Entity.Actions.CreateRelatedEntity.ConfigurationService<Configuration>
    {
        #region Constructor

        public ConfigurationService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService
        ) : base(module, taskTypeService)
        {
        }

        #endregion //Constructor

        #region Public Methods

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            base.SetDefaultConfiguration(args);

            // Defaults to false, so a new action reports as open until IsClose is set.
            args.Configuration.Set(Constants.IsClose, false);
        }

        #endregion //Public Methods

        #region Public Properties

        public override bool SupportsPropertyBags
        {
            // This action reports false, unlike the Log Event action in the same category.
            get { return false; }
        }

        #endregion //Public Properties
    }

    class Constants
    {
        #region Constants

        /// <summary>
        /// Key name shared by the configuration service and the report service; renaming it means
        /// values saved under the old name are no longer read.
        /// </summary>
        public const string IsClose = "IsClose";

        #endregion //Constants
    }

	/// <summary>
	/// Service for Open/Close Project Event Plus workflow action
	/// </summary>
    [TaskTypeEPlanCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38348)]
    class Service : ServiceBase
    {
        #region Constants

        public const string ACTION_TYPE_ID = "9A84C144-1BCD-474D-92EE-47D4F4BA1369";
        public static readonly string ACTION_NAME = Strings.GetString("STR_RC_EP_WFACTION_CLOSEPROJECT");

        #endregion //Constants

        #region Constructor

        /// <summary>
        /// Unlike the other EPlan actions, this one derives directly from ServiceBase and passes
        /// TaskType.Action explicitly.
        /// </summary>
        public Service(ConfigurationModule module)
            : base(module, ACTION_TYPE_ID, ACTION_NAME, TaskType.Action)
        {
        }

        #endregion //Constructor

        #region Properties

        public override long HelpTopicID
        {
            get { return 10114; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }

        #endregion //Properties
    }
}
