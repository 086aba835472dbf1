/*
 * Configures the create-e-form action. It reports that property bags are supported and seeds a new
 * configuration with an empty legacy keyword type and cleared flags. GetPages filters the base
 * pages: the general page is always kept, the inherit-keywords page is kept only for work-item
 * content, and every other page is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;


namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.CreateEForm
{
	class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
				: base( module, taskTypeService )
		{
		}

		/// <inheritdoc />
		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		/// <inheritdoc />
		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			// "KeywordTypeID" is the legacy single-keyword key read by
			// CreateFormWithKeywordCollection. Because it is stored as ItemID.None, loadValues
			// adds no legacy keyword for a fresh configuration.
			args.Configuration.Set( "KeywordTypeID", (IItemID)ItemID.None );
			args.Configuration.Set( "Flags", 0L );
		}

		/// <inheritdoc />
		public override IEnumerable<ITaskTypeConfigurationPage> GetPages( ConfigurationArgs args )
		{
			foreach( ITaskTypeConfigurationPage page in base.GetPages( args ) )
			{
				// Pages are matched by their localized caption. The comparison works only because
				// both sides come from the same Strings lookup.
				if( page.Caption == Strings.GetString( "STR_RC_GENERAL" ) )
				{
					yield return page;
					continue;
				}

				// if workitem page and inherit keywords tab
				if( args.Context.ContentTypes.Contains( WorkItemType.Workitem ) &&
					page.Caption == Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ) )
				{
					yield return page;
				}
			}
		}
	}
}
