/*
 * Shared base for report query engines over approval processes. It keeps a column registry that
 * subclasses fill, and it answers the reporting framework's calls for columns, licensing, access,
 * caching and configuration commands. Each configuration is a property bag read and written
 * through two services that are resolved on first use. The bag's main entries are a list of
 * approval process IDs and a flag saying whether processes are instead chosen when the report
 * runs. Query setup, identifier export and ID remapping on import all read that list only when the
 * flag is off, and virtual "...Override" hooks let subclasses add their own identifiers, settings
 * and column renames.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Core.ReportServices.QueryEngines.Implementations;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.Workflow.WAM;
using Meldanix.Workflow.WAM.Providers;
using FenteLor;
using Meldanix.ReportingDashboards.Shared.Providers;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.Common.Core.ChangeControl;
using Meldanix.Types;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Core.License;

namespace Meldanix.Workflow.Core.ReportServices.QueryEngines.Approvals
{
	/// <summary>
	/// Subclasses register their columns through AddColumnUnlocalized, supply input definitions
	/// through GetInputDefinitionsImpl, and produce rows through the execute path that
	/// GeneratePreviewResults also uses.
	/// </summary>
	public abstract class WAMQueryEngineBase : InMemoryQueryEngine, ISupportConfigurationImportExport
	{
		/// <summary>
		/// The name and details of each of the columns that are provided
		/// </summary>
#pragma warning disable CA1051
		protected ColumnInfoHandler _columnInfoHandler = new ColumnInfoHandler( true );
#pragma warning restore CA1051

		private IConfigurationPropertyBagService _configurationPropertyBagService;
		private IConfigurationPropertyBagProvider _configurationPropertyBagProvider;

		/// <summary>
		/// Every engine built on this base is registered under the approval workflow catalog, with
		/// the subclass supplying its own engine ID.
		/// </summary>
		public WAMQueryEngineBase( Guid id )
			: base( QueryEngineCatalog.WAMCatalog, id )
		{

		}

		/// <summary>
		/// Exposes the registry itself, so any column a subclass adds shows up here without further
		/// work.
		/// </summary>
		public IEnumerable<ColumnInfo> Columns => _columnInfoHandler;

		/// <summary>
		/// The service is resolved on first access and then reused for the engine's lifetime.
		/// </summary>
		protected IConfigurationPropertyBagService ConfigurationPropertyBagService
		{
			get
			{
				if ( _configurationPropertyBagService == null )
				{
					_configurationPropertyBagService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
				}
				return _configurationPropertyBagService;
			}
		}

		/// <summary>
		/// The provider is resolved lazily in the same way as the service above; it is only needed
		/// to create blank property bags in GetUpdatedConfiguration.
		/// </summary>
		protected IConfigurationPropertyBagProvider ConfigurationPropertyBagProvider
		{
			get
			{
				if ( _configurationPropertyBagProvider == null )
				{
					_configurationPropertyBagProvider = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagProvider>();
				}
				return _configurationPropertyBagProvider;
			}
		}

		/// <summary>
		/// Copies every setting first and then prunes the process list. For example, a list [3, 7]
		/// where process 7 is no longer visible to the session becomes [3], with the order kept.
		/// </summary>
		public override void CopyConfiguration( ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( oldConfig );
			Guard.DoNotVerify( newConfig );

			oldConfig.Configuration.CopyTo( newConfig.Configuration );

			// Ensure configured approval processes still exist
			var approvalProcessIds = ConfigurationPropertyBagService.GetList<long>( newConfig.Configuration, ApprovalReportConfigPropNames.ApprovalProcesses );
			// A missing or empty list is left exactly as copied, so nothing is looked up.
			if ( approvalProcessIds != null && approvalProcessIds.Any() )
			{
				var approvalProcessProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();
				// Only processes available to this session count as existing, so IDs the session
				// cannot see are dropped as well.
				var approvalProcesses = approvalProcessProvider.GetAllApprovalProcessesForSession( session );
				var processIds = new List<long>();
				foreach ( var procId in approvalProcessIds )
				{
					var process = approvalProcesses.Find( procId );
					if ( process != null )
					{
						processIds.Add( procId );
					}
				}

				ConfigurationPropertyBagService.SetList( newConfig.Configuration, ApprovalReportConfigPropNames.ApprovalProcesses, processIds );
			}
		}

		public bool TryGetColumn( string columnId, out ColumnInfo colInfo )
		{
			Guard.DoNotVerify( columnId );
			return _columnInfoHandler.TryGetColumn( columnId, out colInfo );
		}

		/// <summary>
		/// The check is per data source. When the workflow automation product license is missing,
		/// the message is a localized string that names the data source.
		/// </summary>
		public override bool IsLicensed( string dataSource, out string message )
		{
			Guard.DoNotVerify( dataSource );

			var license = LicenseManager.GetLicenseManager( dataSource );
			if ( license.IsProductLicensePresent( ProductType.PF_RECORDS_WORKFLOW_AUTOMATION ) )
			{
				message = null;
				return true;
			}
			else
			{
				message = Strings.GetString( "STR_RC_REPORTDS_NOTLIC_WAM", dataSource );
				return false;
			}
		}

		public override bool CheckUserAccess( ISession session, string dataSource, QueryEngineUserAccess access, out string message )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( dataSource );

			// All user access is either allowed or can be independently enforced per result
			message = null;
			// Casting -1 gives a mask with every bit set. Whatever the access check decides, the
			// message is always null because access is enforced per result.
			return !Meldanix.Common.FlagUtility.IsFlagSet( access, ( QueryEngineUserAccess )( -1 ) );
		}

		public override IEnumerable<QueryColumn> GetAllDisplayColumns( ISession session, DataProviderConfiguration config )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( config );

			// Every registered column is offered for display, and the configuration has no effect
			// on the set.
			return _columnInfoHandler.Select( o => o.QueryColumn );
		}

		public override bool TryGetColumn( ISession session, GetColumnParams args, out QueryColumn column )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( args );

			// The ID is looked up in the same registry that GetAllDisplayColumns enumerates, so
			// any displayed column can be resolved here.
			if ( _columnInfoHandler.TryGetColumn( args.ColumnID, out var colInfo ) )
			{
				InputDefinition inputDef = null;
				if ( args.ColumnMode == DataProviderColumnMode.Input )
				{
					// An input definition is only looked up in input mode. If no definition has a
					// matching ID, the column is still built with a null definition.
					inputDef = GetInputDefinitionsImpl( session, args.Configuration ).FirstOrDefault( def => def.ID == args.ColumnID );
				}

				column = new QueryColumnImpl( colInfo.ReportDataTypeCode, colInfo.ColumnID, colInfo.DisplayName, inputDef );
				return true;
			}

			column = null;
			return false;
		}

		public override DataProviderCachingOption GetCachingOption( ISession session, DataProviderConfiguration config )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( config );
			return DataProviderCachingOption.Automatic;
		}

		public override void HandleConfigurationCommand( ISession session, Element commandData,
			DataProviderConfiguration config, out Element response )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( commandData );
			Guard.DoNotVerify( config );
			var commandName = Convert.ToString( commandData[ "Command" ] );
			// The cast fails for any ISession that is not an Meldanix.Core.Session. An unrecognised
			// command becomes an exception here instead of a null response.
			if ( !HandleConfigurationCommand( ( Meldanix.Core.Session )session, commandName, commandData, config, out response ) )
			{
				throw new Exception( "Unknown command: " + commandName );
			}
		}

		/// <summary>
		/// Matching is ordinal and case-sensitive. Returning false makes the public overload throw,
		/// so subclasses should call this base and return true only for commands they handle.
		/// </summary>
		protected virtual bool HandleConfigurationCommand( Meldanix.Core.Session session, string commandName, Element commandData, DataProviderConfiguration config, out Element response )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( commandName );
			Guard.DoNotVerify( commandData );
			Guard.DoNotVerify( config );
			var command = Convert.ToString( commandData[ "Command" ] );
			var approvalProcessProvider = ServiceProvider.GetRequiredService<IApprovalProcessProvider>();
			// Lists every approval process in the session's data source, not only the ones
			// available to this session.
			if ( string.Equals( command, "GetAllProcessList", StringComparison.Ordinal ) )
			{
				var approvalProcesses = approvalProcessProvider.GetApprovalProcessess( session.DataSourceName );
				response = new Element();
				response[ "ProcessList" ] = CreateElementList( approvalProcesses );
				return true;
			}
			// Lists only the processes returned for this session, the same set that
			// CopyConfiguration uses to test whether a process still exists.
			if ( string.Equals( command, "GetUserProcessList", StringComparison.Ordinal ) )
			{
				var approvalProcesses = approvalProcessProvider.GetAllApprovalProcessesForSession( session );
				response = new Element();
				response[ "ProcessList" ] = CreateElementList( approvalProcesses );
				return true;
			}
			response = null;
			return false;
		}

		/// <summary>
		/// Builds a list named "Process" with one element per process, each holding its ID, Name
		/// and Description, in the order the sequence yields them.
		/// </summary>
		private ElementList CreateElementList( IEnumerable<IApprovalProcess> list )
		{
			Guard.DoNotVerify( list );
			var retVal = new ElementList( "Process" );
			foreach ( var process in list )
			{
				var element = new Element();
				element[ "ID" ] = process.ID;
				element[ "Name" ] = process.Name;
				element[ "Description" ] = process.Description;
				retVal.AddFast( element );
			}
			return retVal;
		}

		public override void OnInitNewConfiguration( ISession session, DataProviderConfiguration config )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( config );
			// A new configuration starts with no processes and run-time selection off, so a query
			// run at that point reads an empty ID list.
			ConfigurationPropertyBagService.SetList<long>( config.Configuration, ApprovalReportConfigPropNames.ApprovalProcesses, new List<long>() );
			config.Configuration[ ApprovalReportConfigPropNames.SelectProcessAtRunTime ] = false;
		}

		/// <summary>
		/// Nothing is checked or changed on save; only the guards run.
		/// </summary>
		public override void OnSavingConfiguration( ISession session, DataProviderConfigurationEx config )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( config );
		}

		protected override long ExecuteQueryCountImpl( ISession session, ExecuteQueryParams args )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( args );
			// We do not count rows; no paging or limiting on queries
			return -1;
		}

		protected override IEnumerable<IRDDataRow> GeneratePreviewResults( ISession session, ExecuteQueryParams args )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( args );
			// Previews run the same query as a full execution, with no separate row limit applied
			// here.
			return GenerateExecuteResults( session, args );
		}

		public override IEnumerable<InputDefinition> GetInputDefinitions( ISession session, DataProviderConfiguration config )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( config );
			return GetInputDefinitionsImpl( session, config.Configuration );
		}
		protected abstract IEnumerable<InputDefinition> GetInputDefinitionsImpl( ISession session, IConfigurationPropertyBag propBag );

		/// <summary>
		/// Picks the ID source by the run-time flag. With the flag on, each dynamic parameter whose
		/// ID is the process-number column adds one ID, and duplicates are kept. For example,
		/// parameters with values "4" and "8" give [4, 8]. With the flag off, the stored list is
		/// returned as a new list.
		/// </summary>
		protected List<long> GetApprovalProcessIDsToIncludeInQuery( ExecuteQueryParams args )
		{
			Guard.DoNotVerify( args );
			var ids = new List<long>();
			if ( ConfigurationPropertyBagService.Get<bool>( args.Configuration, ApprovalReportConfigPropNames.SelectProcessAtRunTime ) )
			{
				foreach ( var parameter in args.DynamicParameters )
				{
					if ( string.Equals( parameter.ID, approvalprocess.Columns.APPROVALPROCNUM, StringComparison.Ordinal ) )
					{
						// Convert.ToInt64 throws if a parameter value is not numeric.
						ids.Add( Convert.ToInt64( parameter.Value ) );
					}
				}
			}
			else
			{
				ids.AddRange( ConfigurationPropertyBagService.GetList<long>( args.Configuration, ApprovalReportConfigPropNames.ApprovalProcesses ) );
			}
			return ids;
		}

		/// <summary>
		/// Passes false for adding the column to a new configuration, and uses no document query
		/// attribute.
		/// </summary>
		protected ColumnInfo AddColumnUnlocalized( InputDataType dataType, string id, string nameKey )
		{
			Guard.DoNotVerify( id );
			Guard.DoNotVerify( nameKey );
			return AddColumnUnlocalized( dataType, id, nameKey, false );
		}

		protected ColumnInfo AddColumnUnlocalized( InputDataType dataType, string id, string nameKey, bool addToXmlConfigOnInitNew, DisplayItemAttribute docQueryAttribute = DisplayItemAttribute.None )
		{
			Guard.DoNotVerify( id );
			Guard.DoNotVerify( nameKey );
			// The final true is passed on every call from this base.
			return _columnInfoHandler.AddColumnUnlocalized( dataType, id, nameKey, addToXmlConfigOnInitNew, docQueryAttribute, true );
		}

		protected bool TryGetColumn( DisplayItemAttribute docQueryAttribute, out ColumnInfo column )
		{
			return _columnInfoHandler.TryGetColumn( docQueryAttribute, out column );
		}

		/// <summary>
		/// The process identifiers are produced lazily. They are skipped when processes are chosen
		/// at run time, because no IDs are stored then; subclass identifiers always follow.
		/// </summary>
		public IEnumerable<ObjectIdentifier> GetIdentifiersFromConfiguration( DataProviderConfiguration dpConfig )
		{
			Guard.DoNotVerify( dpConfig );
			if ( !ConfigurationPropertyBagService.Get<bool>( dpConfig.Configuration, ApprovalReportConfigPropNames.SelectProcessAtRunTime ) )
			{
				foreach ( var id in ConfigurationPropertyBagService.GetList<long>( dpConfig.Configuration, ApprovalReportConfigPropNames.ApprovalProcesses ) )
				{
					// Each identifier names the approvalprocess table, its number column and the
					// ID as text, matching the object type that GetUpdatedConfiguration remaps.
					yield return new ObjectIdentifier( "approvalprocess", approvalprocess.Columns.APPROVALPROCNUM, id.ToString() );
				}
			}

			foreach ( var item in GetIdentifiersFromConfigurationOverride( dpConfig ) )
			{
				yield return item;
			}
		}

		/// <summary>
		/// Subclasses add identifiers for other referenced objects here. The default yields none.
		/// </summary>
		protected virtual IEnumerable<ObjectIdentifier> GetIdentifiersFromConfigurationOverride( DataProviderConfiguration dpConfig )
		{
			Guard.DoNotVerify( dpConfig );
			yield break;
		}

		/// <summary>
		/// Works on a copy of the settings, so dpConfig is never changed. It returns true if any
		/// process ID was remapped or the override reports a change.
		/// </summary>
		public bool GetUpdatedConfiguration( ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, out DataProviderConfigurationEx config )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( dpConfig );
			Guard.DoNotVerify( modifiedObjectList );

			bool configurationChanged = false;
			config = null;

			IConfigurationPropertyBag propBag = ConfigurationPropertyBagProvider.CreateConfigurationPropertyBag();
			dpConfig.Configuration.CopyTo( propBag );

			if ( !ConfigurationPropertyBagService.Get<bool>( dpConfig.Configuration, ApprovalReportConfigPropNames.SelectProcessAtRunTime ) )
			{
				// Maps old to new IDs, built from the modifier entries for approvalprocess objects
				// only.
				var old2NewIDsMap = WorkflowUtils.CreateOld2NewMappingsFromObjectModifierList( "approvalprocess", modifiedObjectList );

				// Replace the old IDs with the new.
				var processes = new List<long>();
				foreach ( long processID in ConfigurationPropertyBagService.GetList<long>( dpConfig.Configuration, ApprovalReportConfigPropNames.ApprovalProcesses ) )
				{
					long newProcessID;
					// Processes found in the old-to-new map are replaced. An ID with no mapping
					// is kept, and the list is only rewritten if at least one ID was mapped.
					// For example, with [5, 9] and a map {5→12}, the list becomes [12, 9]. With no
					// mapped IDs the list is left as copied, so unmapped IDs stay.
					if ( old2NewIDsMap.TryGetValue( processID, out newProcessID ) )
					{
						processes.Add( newProcessID );
						configurationChanged = true;
					}
					else
					{
						processes.Add( processID );
					}
				}

				if ( configurationChanged )
				{
					ConfigurationPropertyBagService.SetList<long>( propBag, ApprovalReportConfigPropNames.ApprovalProcesses, processes );
				}
			}

			// When the override returns true it is responsible for setting config. Otherwise a new
			// configuration is built from the copied bag plus dpConfig's data source, provider and
			// columns.
			if ( GetUpdatedConfigurationOverride( propBag, dpConfig, modifiedObjectList, ref config ) )
			{
				configurationChanged = true;
			}
			else
			{
				config = new DataProviderConfigurationEx( dpConfig.ReportingDataSource, dpConfig.DataProvider, propBag, dpConfig.DisplayColumns, dpConfig.InputColumns );
			}
			return configurationChanged;
		}

		/// <summary>
		/// Subclasses update settings for other remapped objects in propBag. The default reports no
		/// change and leaves config null.
		/// </summary>
		protected virtual bool GetUpdatedConfigurationOverride( IConfigurationPropertyBag propBag, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, ref DataProviderConfigurationEx config )
		{
			Guard.DoNotVerify( propBag );
			Guard.DoNotVerify( dpConfig );
			Guard.DoNotVerify( modifiedObjectList );
			Guard.DoNotVerify( config );
			return false;
		}

		public string GetUpdatedColumnID( ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( dpConfig );
			Guard.DoNotVerify( modifiedObjectList );
			Guard.DoNotVerify( columnID );
			return GetUpdatedColumnIDOverride( dpConfig, modifiedObjectList, columnID );
		}

		/// <summary>
		/// By default column IDs do not depend on remapped objects, so the ID is returned
		/// unchanged.
		/// </summary>
		protected virtual string GetUpdatedColumnIDOverride( DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID )
		{
			Guard.DoNotVerify( dpConfig );
			Guard.DoNotVerify( dpConfig );
			Guard.DoNotVerify( modifiedObjectList );
			Guard.DoNotVerify( columnID );
			return columnID;
		}

		/// <summary>
		/// The default returns null. Subclasses whose column IDs or names embed object references
		/// override this.
		/// </summary>
		public virtual Tuple<string, string> GetUpdatedColumnIDAndDisplayName( ISession session, DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList, string columnID, string displayName )
		{
			Guard.DoNotVerify( session );
			Guard.DoNotVerify( dpConfig );
			Guard.DoNotVerify( modifiedObjectList );
			Guard.DoNotVerify( columnID );
			Guard.DoNotVerify( displayName );
			return null;
		}
	}
}
