/*
 * Resolves a document placeholder to data from a Reporting Dashboards data provider, either as a
 * table or as a single string. getValue first checks the product license and then the user's
 * access. If either fails, it returns an empty result of the right kind without running a query.
 * Otherwise the cached path looks up the field ID in PlaceholderCache and runs the provider only
 * on a miss. ExecuteQuery builds input parameters from the field's input column mappings, and the
 * table or string path converts the mapped output columns through the report data type service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.Core.License;
using Meldanix.Core.ReportServices;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Core.Modules;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Logging;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.ReportingDashboards.Shared.Services;
using ReportServices = Meldanix.Common.Core.ReportServices.ReportingDashboardsProvider;
using ReportServicesModule = Meldanix.Core.ReportServices.Module;
using Module = Meldanix.DocumentComposition.Core.Modules.Module;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer {
	public class ReportingDashboardsPlaceholderData : PlaceholderData, IReportingDashboardsPlaceholderData {
		/// <summary>
		/// Profile name attached to every log entry written by this class.
		/// </summary>
		private const string LoggingProfile = "Document Composition";

		/// <summary>
		/// Maps a report column's data type code to the input data type that
		/// Utilities.ConvertValueToString uses to format the value.
		/// </summary>
		private readonly IReportDataTypeCodeService _reportCodeDataTypeService;

		/// <summary>
		/// Public entry point; it looks up the license manager for the session's data source and
		/// hands off to the internal constructor.
		/// </summary>
		public ReportingDashboardsPlaceholderData(ISession session) : this(session, Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName)) { }

		/// <summary>
		/// Takes the license manager as an argument instead of looking it up from the session's
		/// data source.
		/// </summary>
		internal ReportingDashboardsPlaceholderData(ISession session, ILicenseManager licenseManager) {
			Session = session;
			LicenseManager = licenseManager;
			_reportCodeDataTypeService = ReportServices.GetRequiredService<IReportDataTypeCodeService>();
		}

		public override PlaceholderContents PlaceholderContents => PlaceholderContents.DataSelection;

		private ILicenseManager LicenseManager { get; }

		/// <summary>
		/// An unlicensed product is reported before access is checked, so each call logs at most
		/// one of the two errors. A denied result is not stored in the cache, so both checks run
		/// again on every call.
		/// </summary>
		protected override object getValue() {
			var hasAccess = true;
			if (!LicenseManager.IsProductLicensed(ProductType.ReportingDashboards)) {
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': Reporting Dashboards is not licensed.", Field.Name);
				hasAccess = false;
			} else if (!Module.HasReportingDashboardsAccess(Session)) {
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': User does not have access to Reporting Dashboards.",
					Field.Name);
				hasAccess = false;
			}

			// IsTable chooses between the two cached paths; the string path reads only one cell.
			if (IsTable) {
				return !hasAccess ? new TableData() : GetTableValueUsingCache();
			}

			return !hasAccess ? string.Empty : GetStringValueUsingCache();
		}

		/// <summary>
		/// Returns the provider's results, or null when the parameter definitions are missing or
		/// the provider call fails; both cases are logged. Example: with input mappings for IDs X
		/// and Y but a definition only for X, only X becomes a parameter and Y is dropped without a
		/// log entry.
		/// </summary>
		private IDataProviderResults ExecuteQuery(IDataProvider dp, ConfigDataAccess dataAccess) {
			var parametersDef = ReportServicesModule.GetParametersDefinition(Session, dp, 0);
			if (parametersDef == null) {
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile,
					"Placeholder '{FieldName}': Input definitions for data provider '{DataProviderName}' not found.", Field.Name,
					dp.Name);
				return null;
			}
			var inputDefinitionsLookup = parametersDef.ToDictionary(def => def.ID);
			var rptMappingCols =
				dataAccess.GetRptColumnMappings(Field.ID, DataProviderColumnMode.Input);
			var inputParameters = new List<IInputParameter>();

			// With no mappings or no definitions the provider still runs, with an empty parameter
			// list.
			if ( rptMappingCols != null && rptMappingCols.Count > 0 && inputDefinitionsLookup.Count > 0 ) {
				foreach (var item in rptMappingCols) {
					InputDefinition inputDefinition;
					if (inputDefinitionsLookup.TryGetValue(item.RptColumnID, out inputDefinition)) {
						// The definition's data type decides how the mapped value is typed as a
						// parameter.
						inputParameters.Add(item.ToInputParameter(inputDefinition.DataType));
					}
				}
			}

			IDataProviderResults queryResult;
			DataProviderInputDefinitions inputDefinitions;

			// A false return means required parameters were not found; the out values are not used
			// then.
			if (!ReportServicesModule.GetDataProviderResultAndLog(Session, dp, 0, out queryResult, out inputDefinitions, inputParameters)) {
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': Required parameters for data provider '{DataProviderName}' not found.", Field.Name, dp.Name);
				return null;
			}

			return queryResult;
		}

		#region Table
		/// <summary>
		/// A cache hit returns the stored table. Only successful runs and empty result sets are
		/// stored, so failed runs are retried on the next call.
		/// </summary>
		private TableData GetTableValueUsingCache() {
			return PlaceholderCache.ReportingDashboardsTableValues.TryGetValue(Field.ID, out var tableData) ? tableData : GetTableValue();
		}
		/// <summary>
		/// Executes the data provider using the input from the mappings and converts it to TableData.
		/// </summary>
		private TableData GetTableValue() {
			// Returned as-is on every early exit, so callers get an empty table rather than null.
			var result = new TableData();
			var dataProviderProvider = ReportServices.GetRequiredService<IDataProviderProvider>();

			try {
				if (Field == null) {
					return result;
				}

				IDataProvider dp = null;
				// An ID of zero or below means no provider is configured, and the call goes
				// straight to the not-found log.
				if (Field.DataProviderID > 0) {
					dp = dataProviderProvider.FromID(Session, Field.DataProviderID);
				}

				if (dp == null) {
					Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': " +
				                                   "Data provider with ID {DataProviderId} was not found or user does not have " +
				                                   "access.", Field.Name, Field.DataProviderID);
					return result;
				}

				// The table path reads its mappings from the session's data source.
				var dataAccess = new ConfigDataAccess(Session.DataSourceName);
				var rptMappingCols =
					dataAccess.GetRptColumnMappings(Field.ID, DataProviderColumnMode.Output);
				var dataProviderResults = ExecuteQuery(dp, dataAccess);
				if (dataProviderResults == null) {
					return result;
				}
				// An empty result set is cached as an empty table, unlike a failed query.
				if (dataProviderResults.Count == 0) {
					PlaceholderCache.ReportingDashboardsTableValues.Add(Field.ID, result);
					return result;
				}

				// Data types are resolved once per mapped column before any row is read. A
				// duplicate mapped column ID makes Add throw, and the catch below then returns an
				// empty table.
				var datatypes = new Dictionary<string, InputDataType>(rptMappingCols.Count);
				// Keyed by column name, which the mappings refer to as RptColumnID.
				var columnLu = dataProviderResults.Columns.ToDictionary(col => col.Name);
				foreach (var rptProvider in rptMappingCols) {
					var column = columnLu[rptProvider.RptColumnID];
					if (column == null) {
						Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': column '{RptColumnId}' was not found.", Field.Name, rptProvider.RptColumnID);
						return result;
					}
					datatypes.Add(rptProvider.RptColumnID, _reportCodeDataTypeService.GetInputDataTypeCode(column.ReportDataTypeCode));
				}

				// Each result row becomes one table row whose cells follow the order of the output
				// mappings. Example: 2 mappings and 3 result rows give 3 rows of 2 strings each.
				foreach (var dataRow in dataProviderResults) {
					var meldanixRow = new MeldanixTableRow();
					foreach (var item in rptMappingCols) {
						object columnValue;
						// A single missing cell discards every row built so far and returns a new
						// empty table, which is not cached.
						if (!dataRow.TryGetValue(item.RptColumnID, out columnValue)) {
							Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': column '{RptColumnId}' was not found.", Field.Name, item.RptColumnID);
							return new TableData();
						}

						meldanixRow.Add(Utilities.ConvertValueToString(datatypes[item.RptColumnID], columnValue));
					}
					result.AddRow(meldanixRow);
				}

				// Stored only after every row has converted, so a partial table is never cached.
				PlaceholderCache.ReportingDashboardsTableValues.Add(Field.ID, result);
				return result;

			}
			catch (Exception ex) {
				// Any exception, including one from ExecuteQuery or a conversion, ends in an empty
				// table that is not cached; the exception itself is logged as a second entry.
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "There was an error while rendering placeholder '{FieldName}'.", Field.Name);
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, ex, null);
				return new TableData();
			}
		}
		#endregion Table

		#region String
		/// <summary>
		/// Same cache pattern as the table path, in a separate dictionary keyed by field ID.
		/// </summary>
		private string GetStringValueUsingCache() {
			return PlaceholderCache.ReportingDashboardsStringValues.TryGetValue(Field.ID, out var value) ? value :
				GetStringValue();
		}
		private string GetStringValue() {
			var dataProviderProvider = ReportServices.GetRequiredService<IDataProviderProvider>();

			try {
				if (Field == null) {
					return string.Empty;
				}
				IDataProvider dp = null;
				if (Field.DataProviderID > 0) {
					dp = dataProviderProvider.FromID(Session, Field.DataProviderID);
				}

				if (dp == null) {
					Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': " +
				                                   "Data provider with ID {DataProviderId} was not found or user does not have" +
				                                   " access", Field.Name, Field.DataProviderID);
					return string.Empty;
				}

				// The string path reads its mappings from the provider's data source.
				var dataAccess = new ConfigDataAccess(dp.DataSourceName);
				var rptMappingCols = 
					dataAccess.GetRptColumnMappings(Field.ID, DataProviderColumnMode.Output);

				// Mappings are checked before the query, so a field with no output column never
				// runs the provider.
				if (rptMappingCols == null || rptMappingCols.Count < 1) {
					Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "Placeholder '{FieldName}': " +
				                                   "No output columns found.", Field.Name);
					return string.Empty;
				}

				var result = ExecuteQuery(dp, dataAccess);
				// Null covers a failed query. An empty result set returns an empty string that is
				// not cached.
				if (result == null || result.Count < 1) {
					return string.Empty;
				}

				// Only the first output mapping is shown. Example: with mappings [A, B], column A
				// of the first result row is used, and B and all later rows are ignored.
				var displayColumnId = rptMappingCols[0].RptColumnID;
				var displayColumn = result.Columns.ToDictionary(col => col.Name)[displayColumnId];

				if (displayColumn == null) {
					Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile,
						"Placeholder '{FieldName}': Output column '{DisplayColumnId}' not found.", Field.Name, displayColumnId);
					return string.Empty;
				}

				var value = result.First()[displayColumn];
				// The value is converted using the column's own data type code.
				var strValue =
					Utilities.ConvertValueToString(_reportCodeDataTypeService.GetInputDataTypeCode(displayColumn.ReportDataTypeCode), value);
				PlaceholderCache.ReportingDashboardsStringValues.Add(Field.ID, strValue);
				return strValue;
			}
			catch (Exception ex) {
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, "There was an error while rendering placeholder '{FieldName}'.", Field.Name);
				Logger.ILogger.LogWithProfile(LogLevel.Error, LoggingProfile, ex, null);
				return string.Empty;
			}
		}
		#endregion String
	}
}
