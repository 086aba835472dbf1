/*
 * Creates a new data provider from a command payload. The payload holds the provider row, a
 * serialized configuration, user assignments, display columns and input parameters. The
 * constructor parses all of these into fields, and PreExecute checks the caller's right, the name
 * and the display columns. Execute inserts the row, adds user rows, saves the configuration built
 * from the parsed parts, rewrites the row and returns the serialized provider.
 * AddDataProviderUsers is shared with the copy command, which passes in the source provider's user
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.Enumerations;
using Meldanix.Common.Core.ReportServices.Flags;
using static Meldanix.Core.Audit.LogAdminItem;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Configuration.Commands.QueryEngines;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.ServiceErrors;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration.Commands.DataProviders
{
	[CommandHandler(CommandType.CreateDataProvider)]
	internal class CreateDataProviderCommand : CommandHandler
	{
		public CreateDataProviderCommand(global::Meldanix.Types.Element cmdData) : base(cmdData)
		{
			this.RequireLockScope = false;
			this._dbObject = ((global::Meldanix.Types.Element)cmdData["dbObject"]).ToDataObject<global::FenteLor.rptdataprovider>();
			// Only trailing whitespace is removed, and a null name stays null. For example, "Sales
			// " becomes "Sales", while "   " becomes empty and is then rejected in PreExecute.
			this._dbObject.rptdataprovidername = this._dbObject.rptdataprovidername?.TrimEnd();
			string configurationXml = Convert.ToString(cmdData["configuration"]);
			IConfigurationPropertyBagService propertyBagService = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
			// The configuration arrives as an XML string. It is deserialized into a property bag
			// using the shared default reader settings.
			this._configProp = propertyBagService.Deserialize(configurationXml, Utilities.GetDefaultXmlReaderSettings());
			ElementList elements = (ElementList)cmdData["rptdataproviderxuser"];
			this._dataproviderxuser = new List<global::FenteLor.rptdataproviderxuser>(from o in elements
			select o.ToDataObject<global::FenteLor.rptdataproviderxuser>());
			elements = (ElementList)cmdData["rptdataproviderxcols"];
			// Only Element entries are taken from the column list, and each is wrapped as a
			// display column. Input parameters below are filtered the same way.
			this._displayColumns = new List<IDataProviderDisplayColumn>(from o in elements.OfType<global::Meldanix.Types.Element>()
			let col = o.ToDataObject<global::FenteLor.rptdataproviderxcols>()
			select new DataProviderDisplayColumn(col));
			elements = (ElementList)cmdData["inputparameters"];
			this._inputParameters = new List<InputParameter>(from o in elements.OfType<global::Meldanix.Types.Element>()
			select new InputParameter(o));
		}

		internal override void PreExecute(ExecuteCommandArgs args)
		{
			global::Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags productPrivilege = Module.GetProductPrivilege(args.Session);
			// CreateDataProviders or FullControl is enough. The checks run in order, so a caller
			// without either right gets the privilege error even if the name is also empty.
			if (!productPrivilege.IsFlagSet(global::Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.CreateDataProviders) && !productPrivilege.IsFlagSet(global::Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.FullControl))
			{
				throw new global::Meldanix.Types.MeldanixException(global::Meldanix.Localization.Strings.GetString("STR_RS_USER_CAN_NOT_CREATE_DATA_PROVIDER", new object[0]), "NO_DATA_PROVIDER_CREATE_RIGHT", 0L);
			}
			if (global::Meldanix.StringUtils.IsNullOrEmpty(this._dbObject.rptdataprovidername))
			{
				throw new DataProviderConfigurationError(Strings.GetString("STR_RS_DATAPROVIDER_NAME_CANNOT_BE_EMPTY", new object[0]), null);
			}
			// A name already used by another provider raises ItemNameInUseError. Unlike the copy
			// command, no alternative name is generated.
			if (args.DataAccess.IsDataProviderNameInUse(this._dbObject.rptdataprovidername, 0L))
			{
				throw new ItemNameInUseError(ConfigLockType.DataProvider, this._dbObject.rptdataprovidername);
			}
			// Display columns are validated here, before anything is written.
			SaveConfigurationCommand.ValidateColumns(this._displayColumns);
		}

		internal override void Execute(ExecuteCommandArgs args)
		{
			// Both timestamps take the data source's current time, not a value from the payload.
			// Any blob reference sent in the payload is cleared, and the Deleted flag is removed
			// before the insert.
			this._dbObject.createdate = DataSource.GetDataSourceTime(args.Session.DataSourceName);
			this._dbObject.lastmodified = this._dbObject.createdate;
			this._dbObject.obblobnum = 0L;
			this._dbObject.flags = this._dbObject.flags.SetFlag(DataProviderFlags.Deleted, false);
			args.DataAccess.Insert<global::FenteLor.rptdataprovider>(this._dbObject);
			// The audit entry and the user rows use rptprovidernum as it stands after Insert.
			DataProviderLogAuditEntry.Log(args.Session, new DataProviderCreatedArgs(this._dbObject.rptprovidernum, this._dbObject.rptdataprovidername), args.Context);
			CreateDataProviderCommand.AddDataProviderUsers(args.DataAccess, this._dbObject, this._dataproviderxuser);
			IDataProviderProvider dataProviderProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
			string reportingDataSource = Module.GetReportingDataSource(args.Session);
			// Input parameters become input columns keyed by the ID of the provider object built
			// here from the inserted row.
			IDataProvider dataProvider = dataProviderProvider.CreateDataProvider(args.DataSourceName, this._dbObject);
			DataProviderConfigurationEx configuration = new DataProviderConfigurationEx(reportingDataSource, dataProvider, this._configProp)
			{
				DisplayColumns = new global::System.Collections.ObjectModel.ReadOnlyCollection<IDataProviderDisplayColumn>(this._displayColumns),
				InputColumns = new global::System.Collections.ObjectModel.ReadOnlyCollection<IDataProviderInputColumn>(UtilityMethods.ConvertToDataProviderInputColumn(this._inputParameters, dataProvider.ID))
			};
			// Saves the configuration with MayUse and MayConfigure query engine access. The row is
			// then written back so it matches the data object after this step.
			SaveConfigurationCommand.UpdateConfiguration(args.Session, this._dbObject, configuration, new QueryEngineUserAccess?(QueryEngineUserAccess.MayUse | QueryEngineUserAccess.MayConfigure));
			global::Meldanix.Data.IModifierQuery updateQuery = Update<global::FenteLor.rptdataprovider>.Set.DataObject(this._dbObject).Where.Column(global::FenteLor.rptdataprovider.Columns.RPTPROVIDERNUM).Equals.ConstantValue(this._dbObject.rptprovidernum).EndQuery;
			args.DataAccess.Update_New(updateQuery, new object[0]);
			args.Result.SetResponse(this, ConfigurationSerializer.SerializeDataProvider(args.Session, args.DataAccess, this._dbObject.rptprovidernum, new string[]
			{
				"rptdataprovider",
				"rptdataproviderxuser",
				"rptdataproviderxcols"
			}));
		}

		/// <summary>
		/// Each given user row is changed in place to carry the provider's number and then
		/// inserted, even if it held another provider's number. ownerAdded records whether any row
		/// has usertype 0 and the provider's own usernum; if none does, such a row is inserted with
		/// flags 256. For example, users [(type 0, user 7), (type 1, user 9)] insert two rows for a
		/// provider owned by user 7, and three rows for one owned by user 5.
		/// </summary>
		internal static void AddDataProviderUsers(IConfigDataAccessLegacy dataAccess, global::FenteLor.rptdataprovider dataObject, IEnumerable<global::FenteLor.rptdataproviderxuser> users)
		{
			bool ownerAdded = false;
			foreach (global::FenteLor.rptdataproviderxuser user in users)
			{
				user.rptprovidernum = dataObject.rptprovidernum;
				dataAccess.Insert<global::FenteLor.rptdataproviderxuser>(user);
				ownerAdded |= (user.usertype == 0L && user.usernum == dataObject.usernum);
			}
			if (!ownerAdded)
			{
				global::FenteLor.rptdataproviderxuser dataToInsert = new global::FenteLor.rptdataproviderxuser
				{
					rptprovidernum = dataObject.rptprovidernum,
					usernum = dataObject.usernum,
					usertype = 0L,
					flags = 256L
				};
				dataAccess.Insert<global::FenteLor.rptdataproviderxuser>(dataToInsert);
			}
		}

		private readonly List<global::FenteLor.rptdataproviderxuser> _dataproviderxuser;

		/// <summary>
		/// Parsed in the constructor, then changed and inserted by Execute. Its number after the
		/// insert keys every later step.
		/// </summary>
		private readonly global::FenteLor.rptdataprovider _dbObject;

		private readonly IConfigurationPropertyBag _configProp;

		private readonly List<InputParameter> _inputParameters;

		private readonly List<IDataProviderDisplayColumn> _displayColumns;
	}
}
