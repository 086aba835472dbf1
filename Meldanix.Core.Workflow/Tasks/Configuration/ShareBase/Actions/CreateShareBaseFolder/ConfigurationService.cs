/*
 * Supplies the create-folder action's defaults and tidies its settings before they are saved to
 * the database. SetDefaultConfiguration seeds literal path and name sources with empty values and
 * turns monitoring off. OnPreDatabaseSaveConfiguration drops the keyword settings when no document
 * type is set and removes whichever path value belongs to the unused source. When monitoring is
 * off, it also resets the import options and clears the indexing and keyword keys.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder
{
	internal class ConfigurationService : ConfigurationServiceBase<Meldanix.Core.Workflow.Tasks.Configuration.ShareBase.Actions.CreateShareBaseFolder.Configuration>
	{
		public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService ) : base( module, taskTypeService ) { }

		public override void SetDefaultConfiguration( ConfigurationArgs args )
		{
			args.Configuration.Set( "GetPathFromProperty", false );
			args.Configuration.Set( "ShareBasePath", "" );
			args.Configuration.Set( "GetFolderNameFromProperty", false );
			args.Configuration.Set( "FolderName", "" );
			args.Configuration.Set( "MonitorNewDocuments", false );
			// DeleteFromSBAfterImport defaults to true, which is also the value forced back
			// whenever monitoring is off.
			args.Configuration.Set( "DeleteFromSBAfterImport", true );
			args.Configuration.Set( "AddToWorkflow", false );
			args.Configuration.Set( "CreateRevision", false );
		}

		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		/// <summary>
		/// The return value reports whether the configuration changed; any configuration that holds
		/// a MonitorNewDocuments key returns true, whatever that key's value is.
		/// </summary>
		public override bool OnPreDatabaseSaveConfiguration( PreDatabaseSaveConfigurationArgs args )
		{
			bool isChangedConfiguration = false;

			ItemID documentTypeID = ItemID.None;
			args.Configuration.TryGetValue( "DocumentTypeID", out documentTypeID );

			if( documentTypeID == ItemID.None )
			{
				RemoveKeywordConfiguration( args );
			}

			bool? useProperty;

			// Remove leftover data for the path source that is not in use
			if ( args.Configuration.ContainsKey( "GetPathFromProperty" ) )
			{
				// Convert.ToBoolean handles a stored bool or "True"/"False" text. Example:
				// GetPathFromProperty true with both keys present removes ShareBasePath and keeps
				// PathPropertyName.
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

			// bMonitorNewDocuments
			if ( args.Configuration.ContainsKey( "MonitorNewDocuments" ) )
			{
				// With monitoring off, the import check boxes return to their defaults and the
				// document type, scan queue and keyword keys are removed, so no indexing settings
				// remain.
				if ( !Convert.ToBoolean( args.Configuration[ "MonitorNewDocuments" ] ) )
				{
					args.Configuration[ "DeleteFromSBAfterImport" ] = true;
					args.Configuration[ "AddToWorkflow" ] = false;
					args.Configuration[ "CreateRevision" ] = false;
					args.Configuration.Remove( "DocumentTypeID" );
					args.Configuration.Remove( "ScanQueueID" );
					RemoveKeywordConfiguration( args );
				}
				isChangedConfiguration = true;
			}

			return isChangedConfiguration;
		}

		private void RemoveKeywordConfiguration(PreDatabaseSaveConfigurationArgs args)
		{
			args.Configuration.Remove( "ModKeywordTypeID" );
			args.Configuration.Remove( "ModCurrencyFormatID" );
			args.Configuration.Remove( "ModValue" );
			args.Configuration.Remove( "ModValueSource" );
		}
	}
}
