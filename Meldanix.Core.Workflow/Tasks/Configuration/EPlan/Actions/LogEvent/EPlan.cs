/*
 * Defines the Log Event action for the EPlan category as thin subclasses of the
 * create-related-entity task types. Service passes a fixed type ID and a localized name to its
 * base, and hands out a new ConfigurationService on request. That service seeds a new
 * configuration with the base defaults and then writes the log-event keys. The user-ID constants
 * on Service are shared with the configuration service, which uses the session one as the default
 * user.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan.Actions.LogEvent
{
    /// <summary>
    /// Empty subclass that gives this action its own configuration type for the generic base
    /// services.
    /// </summary>
    public class Configuration : Entity.Actions.CreateRelatedEntity.Configuration
    {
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

        #region Properties

        public override bool SupportsPropertyBags
        {
            get { return true; }
        }

        #endregion //Properties

        #region Methods

        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            // The base defaults are written first, so any key set below with the same name
            // replaces the base value.
            base.SetDefaultConfiguration(args);

            // Numeric settings are stored as long values, so code that reads these keys must
            // expect long, not int.
            args.Configuration.Set("EventType", 0L);
            args.Configuration.Set("SourceType", 3L);
            args.Configuration.Set("ConstantValue", string.Empty);

            args.Configuration.Set(DEFAULT_PROPERTY_NAME_KEY, string.Empty);
            args.Configuration.Set("UseRealName", false);
            // Defaults to the session-user value, -1, which is defined as a constant on Service.
            args.Configuration.Set("UserID", Service.USERID_FROMSESSION);
            args.Configuration.Set("UserProperty", string.Empty);
        }

        #endregion //Methods
    }

	/// <summary>
	/// Service for Log Event Event Plus workflow action
	/// </summary>
	[TaskTypeEPlanCategory]
    [SupportsWorkItemContentType(Meldanix.Workflow.WorkItemType.Entity, 38348)]
    class Service : Entity.Actions.CreateRelatedEntity.Service<Configuration>
    {
        #region Constants

        public const string ACTION_TYPE_ID = "7CB7022F-08F3-430D-9C45-1EF5A91FF6D6";

        /// <summary>
        /// The identifier that maps to the authenticated user
        /// </summary>
        public const long USERID_FROMSESSION = -1;

        /// <summary>
        /// The identifier that maps to the user the root entity object was opened under
        /// </summary>
        public const long USERID_FROMPROPERTY = -2;

        /// <summary>
        /// Looked up once, when the class is first used, and shared by every Service instance.
        /// </summary>
        public static readonly string ACTION_NAME = Strings.GetString("STR_RC_EP_WFACTION_LOGEVENT");

        #endregion //Constants

        #region Constructor

        public Service(ConfigurationModule module)
            : base(module, ACTION_TYPE_ID, ACTION_NAME)
        {
        }

        #endregion //Constructor

        #region Public Methods

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Returns a new configuration service on each call and passes this Service in as its
            // task type service.
            return new ConfigurationService(Module, this);
        }

        #endregion //Public Methods

        #region Public Properties

        public override long HelpTopicID
        {
            get { return 10056; }
        }

        #endregion //Public Properties
    }
}
