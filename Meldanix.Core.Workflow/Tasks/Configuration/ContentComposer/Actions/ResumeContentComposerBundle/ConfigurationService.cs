/*
 * Configuration service for the resume-bundle action, bound to the typed Configuration class and
 * reporting property-bag support.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions.ResumeContentComposerBundle
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService) { }

		public override bool SupportsPropertyBags => true;

		/// <summary>
		/// Seeds a new action with no profile, an empty bundle property name and the update flag
		/// off. ValidationService then reports the first two as issues until they are set.
		/// </summary>
		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			args.Configuration.Set( PropertyNames.CCProfileID, ItemID.None );
			args.Configuration.Set( PropertyNames.BundleIdPropertyName, string.Empty );
			args.Configuration.Set( PropertyNames.UpdateRevisedDocuments, false );
		}
	}
}
