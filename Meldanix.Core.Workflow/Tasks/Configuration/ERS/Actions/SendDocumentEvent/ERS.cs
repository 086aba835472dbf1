/*
 * Declares the Send Document Event action for document work items in the document category.
 * Service passes a fixed type ID and a localized name to ServiceBase as an Action, and returns a
 * new ConfigurationService on request. That service and the Configuration type add nothing of
 * their own, so all configuration handling comes from the generic bases.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ERS.Actions.SendDocumentEvent
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }

    class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		#region Constructor

		public ConfigurationService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService
		) : base(module, taskTypeService)
		{
		}

		#endregion //Constructor
	}

    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Document)]
    [TaskTypeDocumentCategory]
    class Service : ServiceBase
    {
        #region Constants

        public const string ActionTypeID = "4AB85115-9A2D-417A-B40C-0958A74D2E05";
        /// <summary>
        /// Localized once, when the class is first used, and reused for every instance.
        /// </summary>
        public static string ActionName = Meldanix.Localization.Strings.GetString("STR_RC_WFACTION_SYS_SEND_DOCUMENT_EVENT");

        #endregion //Constants

        #region Constructor

        public Service(ConfigurationModule module)
            : base(module, ActionTypeID, ActionName, TaskType.Action)
        {
        }

        #endregion //Constructor

		protected override ITaskTypeConfigurationService2 GetConfigurationService()
		{
			return new ConfigurationService(Module, this);
		}

		#region Public Properties

		public override long HelpTopicID
        {
            get { return 10000; }
        }

        #endregion //Public Properties
    }
}
