/*
 * Builds report rows for the send-to-secure-package action. It adds one row for each target mode
 * whose bit is set in the stored Flags value. Keys are read by their literal names. More than one
 * mode can be set, and each one contributes its own row.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DigitalSignatures.Actions.SendToSecurePackage
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			List<ConfigReportSetting> columns = new List<ConfigReportSetting>();

			if ( IsFlagSet( args, SendToSecurePackageActionFlags.Keyword ) )
			{
				// Resolves the keyword type item from its stored ID, and an unresolved item shows
				// an empty name.
				RepositoryItem keyword = await GetRepositoryItemFromConfigItemIDAsync<RepositoryItem>( args, "SaveToFileKeytypeID" );
				columns.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_KEYWORD_TYPE" ) , 
				                                                   keyword == null ? string.Empty : await keyword.GetDisplayNameAsync() ) );
			}

			if ( IsFlagSet( args, SendToSecurePackageActionFlags.Property ) )
			{
				string keyword = string.Empty;
				// The row is added only when the key exists, so a flagged but missing property
				// produces no row, unlike the keyword type row above.
				if ( args.Configuration.TryGetValue( "SaveToFileProperty", out keyword ) )
					columns.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_PROPERTY" ), keyword ) );
			}

			if ( IsFlagSet( args, SendToSecurePackageActionFlags.Constant ) )
			{
				string keyword = string.Empty;
				if ( args.Configuration.TryGetValue( "SaveToFileConstValue", out keyword ) )
					columns.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_CONSTANT_VALUE" ), keyword ) );
			}

			return columns;
		}

		/// <summary>
		/// A missing Flags key counts as no flags, so every check fails and the report comes back
		/// empty.
		/// </summary>
		private bool IsFlagSet( ConfigurationArgs args, SendToSecurePackageActionFlags flagToCheck )
		{
			long flags;
			return args.Configuration.TryGetValue( "Flags", out flags ) &&
			       FlagUtility.IsFlagSet( flags, flagToCheck );
		}
	}
}
