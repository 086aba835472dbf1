/*
 * Duplicates an existing data provider under a new unique name, with the calling user as owner.
 * PreExecute checks the caller's create right and their access to the source provider. Execute
 * loads the source row and inserts a cloned row. It then copies the source's user assignments,
 * copies its stored configuration and columns onto the new provider, rewrites the row and returns
 * the serialized copy. The source ID, read from the command's "id" value, is the only state the
 * constructor hands to the two phases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders
{
	[CommandHandler(CommandType.CopyDataProvider)]
	internal class CopyDataProviderCommand : CommandHandler
	{
		public CopyDataProviderCommand(global::Meldanix.Types.Element cmdData) : base(cmdData)
		{
			this.RequireLockScope = false;
			// A missing "id" converts to 0 instead of failing. A non-numeric value throws here,
			// before any privilege check runs.
			this._originalDataProviderID = Convert.ToInt64(cmdData["id"]);
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			global::Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags productPrivilege = Module.GetProductPrivilege(args.Session);
			// Either CreateDataProviders or FullControl is enough. Only a caller with neither
			// right gets the localized create-right error.
			if (!productPrivilege.IsFlagSet(global::Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.CreateDataProviders) && !productPrivilege.IsFlagSet(global::Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.FullControl))
			{
				throw new global::Meldanix.Types.MeldanixException(global::Meldanix.Localization.Strings.GetString("STR_RS_USER_CAN_NOT_CREATE_DATA_PROVIDER", new object[0]), "NO_DATA_PROVIDER_CREATE_RIGHT", 0L);
			}
			// The caller must also pass the provider service's check on the source provider,
			// called with no specific flags. If it fails, InsufficientPrivilegeError is raised
			// with that ID.
			if (!ReportingDashboardsProvider.GetRequiredService<IDataProviderService>().CheckUserPermissions(args.Session, this._originalDataProviderID, default(global::Meldanix.ReportingDashboards.Shared.Enumerations.DataProviderXUserFlags)))
			{
				throw new InsufficientPrivilegeError(ConfigLockType.DataProvider, this._originalDataProviderID);
			}
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			global::Meldanix.Data.DynamicQuery.Where providerQuery = global::Meldanix.Data.DynamicQuery.Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.ConstantValue(this._originalDataProviderID).End;
			global::FenteLor.rptdataprovider originalDataProvider = args.DataAccess.Get_New<global::FenteLor.rptdataprovider>(global::Meldanix.EnumerableUtils.AsEnumerable<global::Meldanix.Data.DynamicQuery.Where>(providerQuery));
			// If no row matches the ID, the copy stops before anything is written.
			if (originalDataProvider == null)
			{
				throw new ItemNotFoundError(ConfigLockType.DataProvider, this._originalDataProviderID);
			}
			// Names are gathered once, before the insert, into a set. Each candidate the name
			// generator tries is then a hash lookup against every name GetAll_New returned.
			HashSet<string> dataProviderNames = global::Meldanix.EnumerableUtils.ToHashSet<string>(from dp in args.DataAccess.GetAll_New<global::FenteLor.rptdataprovider>()
			select dp.rptdataprovidername);
			Func<string, bool> isNameInUse = (string str) => dataProviderNames.Contains(str);
			global::FenteLor.rptdataprovider copiedDataProvider = (global::FenteLor.rptdataprovider)originalDataProvider.Clone();
			// The key is cleared so the inserted row does not reuse the source's number. Later
			// steps read rptprovidernum as it stands after Insert, as the copy's key.
			copiedDataProvider.rptprovidernum = 0L;
			// GenerateUniqueName starts from the source name and tests candidates with isNameInUse
			// against the set built above. The copy's owner becomes the calling user, and both
			// timestamps take the data source's current time.
			copiedDataProvider.rptdataprovidername = Utilities.GenerateUniqueName(originalDataProvider.rptdataprovidername, isNameInUse, 60, null);
			copiedDataProvider.createdate = DataSource.GetDataSourceTime(args.Session.DataSourceName);
			copiedDataProvider.lastmodified = copiedDataProvider.createdate;
			copiedDataProvider.usernum = args.Session.User.ID;
			// The copy starts with no blob reference and without the Deleted flag, even if the
			// source had that flag set.
			copiedDataProvider.obblobnum = 0L;
			copiedDataProvider.flags = copiedDataProvider.flags.SetFlag(DataProviderFlags.Deleted, false);
			args.DataAccess.Insert<global::FenteLor.rptdataprovider>(copiedDataProvider);
			DataProviderLogAuditEntry.Log(args.Session, new DataProviderCreatedArgs(copiedDataProvider.rptprovidernum, copiedDataProvider.rptdataprovidername), args.Context);
			global::Meldanix.Data.DynamicQuery.Where userQuery = global::Meldanix.Data.DynamicQuery.Where.Column(rptdataproviderxuser.Columns.RPTPROVIDERNUM).Equals.ConstantValue(this._originalDataProviderID).End;
			// The source's user rows are re-pointed to the copy and inserted. The copy's usernum
			// is now the caller, so an owner row for the caller is added when none of the source's
			// rows matches them.
			CreateDataProviderCommand.AddDataProviderUsers(args.DataAccess, copiedDataProvider, args.DataAccess.GetAll_New<global::FenteLor.rptdataproviderxuser>(global::Meldanix.EnumerableUtils.AsEnumerable<global::Meldanix.Data.DynamicQuery.Where>(userQuery)));
			IDataProviderProvider dataProviderProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
			IDataProviderDataAccess dataProviderDataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
			ICoreAbsBlobAccess blobAccess = ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
			string reportingDataSource = Module.GetReportingDataSource(args.Session);
			// Both providers are built from their data objects. The source one is used to read the
			// configuration, display columns and input columns; the copy one receives them.
			IDataProvider copiedProvider = dataProviderProvider.CreateDataProvider(args.DataSourceName, copiedDataProvider);
			IDataProvider originalProvider = dataProviderProvider.CreateDataProvider(args.DataSourceName, originalDataProvider);
			IConfigurationPropertyBag originalConfiguration = originalProvider.GetConfiguration(dataProviderDataAccess, blobAccess);
			// ToList materializes the columns, so the copy gets a snapshot of the source's columns
			// taken at this point.
			DataProviderConfigurationEx copiedConfiguration = new DataProviderConfigurationEx(reportingDataSource, copiedProvider, originalConfiguration)
			{
				DisplayColumns = new global::System.Collections.ObjectModel.ReadOnlyCollection<IDataProviderDisplayColumn>(originalProvider.GetDisplayColumns(dataProviderDataAccess).ToList<IDataProviderDisplayColumn>()),
				InputColumns = new global::System.Collections.ObjectModel.ReadOnlyCollection<IDataProviderInputColumn>(originalProvider.GetInputColumns(dataProviderDataAccess).ToList<IDataProviderInputColumn>())
			};
			// Saves the copied configuration for the new provider with MayUse and MayConfigure
			// query engine access.
			SaveConfigurationCommand.UpdateConfiguration(args.Session, copiedDataProvider, copiedConfiguration, new QueryEngineUserAccess?(QueryEngineUserAccess.MayUse | QueryEngineUserAccess.MayConfigure));
			// The whole data object is then written back to its row, so the stored row matches the
			// object as it stands after the configuration step.
			global::Meldanix.Data.IModifierQuery updateQuery = Update<global::FenteLor.rptdataprovider>.Set.DataObject(copiedDataProvider).Where.Column(global::FenteLor.rptdataprovider.Columns.RPTPROVIDERNUM).Equals.ConstantValue(copiedDataProvider.rptprovidernum).EndQuery;
			args.DataAccess.Update_New(updateQuery, new object[0]);
			// The response carries the new provider serialized from its own row, its user rows and
			// its column rows.
			args.Result.SetResponse(this, ConfigurationSerializer.SerializeDataProvider(args.Session, args.DataAccess, copiedDataProvider.rptprovidernum, new string[]
			{
				"rptdataprovider",
				"rptdataproviderxuser",
				"rptdataproviderxcols"
			}));
		}

		private readonly long _originalDataProviderID;
	}
}
