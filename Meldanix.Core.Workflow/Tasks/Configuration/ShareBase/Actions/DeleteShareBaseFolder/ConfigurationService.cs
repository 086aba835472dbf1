/*
 * Supplies the delete-folder action's defaults and removes leftover path data before saving. The
 * defaults choose literal path and folder-name sources with empty values and leave
 * DeleteOnlyIfEmpty off. Before saving, whichever of ShareBasePath or PathPropertyName belongs to
 * the unused source is removed.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.DeleteShareBaseFolder.Configuration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			args.Configuration.Set( "GetPathFromProperty", false );
			args.Configuration.Set( "ShareBasePath", "" );
			args.Configuration.Set( "GetFolderNameFromProperty", false );
			args.Configuration.Set( "FolderName", "" );
			args.Configuration.Set( "DeleteOnlyIfEmpty", false );
		}

		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		/// <summary>
		/// Returns true only when a key was actually removed; a configuration without
		/// GetPathFromProperty is left untouched and returns false.
		/// </summary>
		public override bool OnPreDatabaseSaveConfiguration( PreDatabaseSaveConfigurationArgs args )
		{
			bool isChangedConfiguration = false;

			bool? useProperty;

			// Remove leftover data for the path source that is not in use
			if ( args.Configuration.ContainsKey( "GetPathFromProperty" ) )
			{
				// Example: GetPathFromProperty false with PathPropertyName present removes that
				// key and returns true.
				useProperty = Convert.ToBoolean( args.Configuration[ "GetPathFromProperty" ] );
				if ( (bool)useProperty )
				{
					if ( args.Configuration.ContainsKey( "ShareBasePath" ) )
					{
						isChangedConfiguration = true;
						args.Configuration.Remove( "ShareBasePath" );
					}
				}
				else
				{
					if ( args.Configuration.ContainsKey( "PathPropertyName" ) )
					{
						isChangedConfiguration = true;
						args.Configuration.Remove( "PathPropertyName" );
					}
				}
			}
			return isChangedConfiguration;
		}
	}
}
