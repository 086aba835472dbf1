/*
 * Writes the initial settings for the Launch Link Document Activities action, which the report
 * service later reads back through its view model.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities
{
	class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		#region Constructor

		public ConfigurationService(
			ConfigurationModule module,
			ITaskTypeService taskTypeService
		) : base(module, taskTypeService)
		{
		}

		#endregion //Constructor

		#region Methods

		/// <summary>
		/// Assigns the default configuration values of the launcher
		/// </summary>
		/// <param name="args">ConfigurationArgs</param>
		public override void SetDefaultConfiguration(ConfigurationArgs args)
		{
			// No base call is made, so these six keys are the only defaults this method writes.
			args.Configuration.Set("LauncherResponsePropertyName", string.Empty);
			args.Configuration.Set("DocLinkerApiUri", string.Empty);
			// Stored as a long; by default the launch type is read from a named property rather
			// than a constant, which is the branch the report service then shows.
			args.Configuration.Set("LaunchTypeMappingType", ((long)LaunchTypeMappingType.PropertyName));
			args.Configuration.Set("LaunchTypePropertyName", string.Empty);
			args.Configuration.Set("LaunchTypeValue", string.Empty);
			// The cast makes the value go to Set as IItemID rather than as its concrete type.
			args.Configuration.Set("DocLinkerDescriptionKeywordID", (IItemID)ItemID.None);
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Whether or not the action supports property bags
		/// </summary>
		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		#endregion //Properties
	}
}
