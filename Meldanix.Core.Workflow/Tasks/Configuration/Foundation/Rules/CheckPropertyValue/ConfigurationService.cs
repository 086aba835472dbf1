/*
 * Sets the starting values of a property-value check and declares that the check supports property
 * bags. No PropertyName or ConstValues are set, and the keyword type is None. ValidationService
 * therefore reports a fresh configuration as missing both its property name and its values to
 * compare against.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPropertyValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPropertyValue
{
	/// <summary>
	/// Handles the management and validation of information for task configuration.
	///</summary>
	internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
			: base( module, taskTypeService )
		{
		}

		public override bool SupportsPropertyBags {
			get { return true; }
		}

		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			args.Configuration.Set( "IgnoreCase", false );
			args.Configuration.Set( "Operator", ( long )PropertyOperator.Equals );
			args.Configuration.Set( "KeywordTypeID", ItemID.None );
		}
	}
}
