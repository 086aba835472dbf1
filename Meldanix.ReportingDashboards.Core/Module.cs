using Meldanix.Common;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.QueryEngines;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Core.ServiceErrors;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.QueryEngines;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using Meldanix.Types;
using Microsoft.Extensions.Logging;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.ReportingDashboards.Core
{
	/// <summary>
	/// This class implements the IModule interface.
	/// </summary>
	public class Module : IModule
	{
		#region Fields

		private const string _sessionUTCKey = "sessionTimeOffset:{0}";

		private readonly IDataSourceCacheService _dataSourceCacheService;
		private readonly ISessionCacheService _sessCacheService;
		private readonly IModuleSettingsProvider _moduleSettingsProvider;
		private readonly ICoreAbsStrings _strings;
		private readonly IDashboardProvider _dashboardProvider;
		private readonly IQueryEngineProvider _queryEngineProvider;
		private readonly IConfigDataAccess _configDataAccess;
		private readonly IDataProviderDataAccess _dataProviderDataAccess;
		private readonly ICoreAbsBlobAccess _blobAccess;
		private readonly IDataProviderProvider _dataProviderProvider;
		private readonly IProductAccessService _productAccessService;
		private readonly ITraceService _traceService;

		#endregion

		#region ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="Module"/> class.
		/// </summary>
		/// <param name="configDataAccess">Instance of <see cref="IConfigDataAccess"/>.</param>
		/// <param name="blobAccess">Instance of <see cref="ICoreAbsBlobAccess"/>.</param>
		/// <param name="strings">Instance of <see cref="ICoreAbsStrings"/>.</param>
		/// <param name="dashboardProvider">Instance of <see cref="IDashboardProvider"/>.</param>
		/// <param name="dataProviderDataAccess">Instance of <see cref="IDataProviderDataAccess"/>.</param>
		/// <param name="dataProviderProvider">Instance of <see cref="IDataProviderProvider"/>.</param>
		/// <param name="cacheService">Instance of <see cref="IDataSourceCacheService"/>.</param>
		/// <param name="moduleSettingsProvider">Instance of <see cref="IModuleSettingsProvider"/>.</param>
		/// <param name="productAccessService">Instance of <see cref="IProductAccessService"/>.</param>
		/// <param name="queryEngineProvider">Instance of <see cref="IQueryEngineProvider"/>.</param>
		/// <param name="sessCacheService">Instance of <see cref="ISessionCacheService"/>.</param>
		/// <param name="traceService">Instance of <see cref="ITraceService"/>.</param>
		public Module(IConfigDataAccess configDataAccess, ICoreAbsBlobAccess blobAccess,
			ICoreAbsStrings strings, IDashboardProvider dashboardProvider, IDataProviderDataAccess dataProviderDataAccess,
			IDataProviderProvider dataProviderProvider, IDataSourceCacheService cacheService,
			IModuleSettingsProvider moduleSettingsProvider, IProductAccessService productAccessService,
			IQueryEngineProvider queryEngineProvider, ISessionCacheService sessCacheService, ITraceService traceService)
		{
			Guard.VerifyArgumentNotNull(cacheService);
			Guard.VerifyArgumentNotNull(sessCacheService);
			Guard.VerifyArgumentNotNull(moduleSettingsProvider);
			Guard.VerifyArgumentNotNull(strings);
			Guard.VerifyArgumentNotNull(dashboardProvider);
			Guard.VerifyArgumentNotNull(queryEngineProvider);
			Guard.VerifyArgumentNotNull(configDataAccess);
			Guard.VerifyArgumentNotNull(dataProviderDataAccess);
			Guard.VerifyArgumentNotNull(blobAccess);
			Guard.VerifyArgumentNotNull(dataProviderProvider);
			Guard.VerifyArgumentNotNull(productAccessService);
			Guard.VerifyArgumentNotNull(traceService);
			_dataSourceCacheService = cacheService;
			_sessCacheService = sessCacheService;
			_moduleSettingsProvider = moduleSettingsProvider;
			_strings = strings;
			_dashboardProvider = dashboardProvider;
			_queryEngineProvider = queryEngineProvider;
			_configDataAccess = configDataAccess;
			_dataProviderDataAccess = dataProviderDataAccess;
			_blobAccess = blobAccess;
			_dataProviderProvider = dataProviderProvider;
			_productAccessService = productAccessService;
			_traceService = traceService;
		}
		#endregion

		#region Module values on cache.

		/// <summary>
		/// Sets the session UserUTC Offset.
		/// </summary>
		public void SetSessionUtcOffset(Meldanix.ISession session, TimeSpan timeSpan)
		{
			// For example, user 42 gets the key "sessionTimeOffset:42".
			string key = String.Format(_sessionUTCKey, session.UserID);
			setValueOnDataSourceCache(session.DataSourceName, key, timeSpan);
		}

		/// <summary>
		/// Question to see if the reporting data source name is set for the data source given.
		/// </summary>
		public bool IsReportingDataSourceSet(string dataSourceName)
		{
			// Returns true only when a reporting data source other than whitespace is set. When
			// this is false, GetReportingDataSource falls back to the session's data source.
			return String.IsNullOrWhiteSpace(_moduleSettingsProvider.GetModuleSettings(dataSourceName).ReportingDataSource) == false;
		}
		#endregion

		#region Parameter and data provider retrieval.

		/// <summary>
		/// Retrieves input definitions.
		/// </summary>
		public IEnumerable<DataProviderInputDefinitions> GetDashboardParametersDefinition(ISession session,
			long dashboardID)
		{
			var dashboard = _dashboardProvider.FromID(session, dashboardID);

			// A missing dashboard is reported as a privilege error, the same as one the user has
			// no right to, so the caller cannot tell the two apart.
			if (dashboard == null)
			{
				throw new InsufficientPrivilegeError(_strings, ConfigLockType.Dashboard, dashboardID);
			}

			return GetItemParametersDefinition(session, dashboard);
		}

		/// <summary>
		///  Gets the Query Engine based on the ID of the Query Engine.
		/// </summary>
		/// <param name="session">Hueron session.</param>
		/// <param name="queryEngineID">GUID representing the query engine.</param>
		/// <param name="ensureAccess">The access the session user should have on the query engine.</param>
		/// <returns>The query engine with the ID specified.</returns>
		/// <exception cref="InsufficientPrivilegeError">Thrown when the session user doesn't have access to the query engine or
		/// the query engine doesn't exist.</exception>
		public IQueryEngine GuardGetQueryEngine(ISession session, Guid queryEngineID,
			QueryEngineUserAccess? ensureAccess = null)
		{
			// Managers, administrators and service accounts get the engine by ID with no session
			// filter. Other users go through Find with their session, which gives null for an
			// engine they cannot see.
			var engine = session.User.IsServiceAccount || session.User.IsManagerOrAdministrator
				? _queryEngineProvider.Get(queryEngineID)
				: _queryEngineProvider.Find(session, queryEngineID);

			if (engine == null)
			{
				throw new InsufficientPrivilegeError(
					_strings.GetString("STR_RS_QUERY_ENGINE_NOT_FOUND", queryEngineID.ToString("B")));
			}

			string reason;
			// Managers, administrators and service accounts skip the access check. When no access
			// level is requested, finding the engine is enough.
			if (ensureAccess != null && !session.User.IsManagerOrAdministrator && !session.User.IsServiceAccount
				&& !engine.CheckUserAccess(session, session.DataSourceName, ensureAccess.Value, out reason))
			{
				throw new InsufficientPrivilegeError(reason);
			}

			return engine;
		}

		/// <summary>
		/// Gets the reporting data source name for the application server.
		/// </summary>
		/// <param name="session">Hueron session object.</param>
		/// <returns>The reporting data source name.</returns>
		public string GetReportingDataSource(ISession session)
		{
			var moduleSettings = _moduleSettingsProvider.GetModuleSettings(session.DataSourceName);

			if (!string.IsNullOrWhiteSpace(moduleSettings.ReportingDataSource))
			{
				return moduleSettings.ReportingDataSource;
			}

			return session.DataSourceName;
		}

		/// <summary>
		/// Gets the parameter definitions for an item and all of its data providers.
		/// </summary>
		/// <param name="session">Hueron session.</param>
		/// <param name="item">The item to retrieve the parameter definitions for.</param>
		/// <returns>Collection of parameter definitions for the given item.</returns>
		public IEnumerable<DataProviderInputDefinitions> GetItemParametersDefinition(ISession session, IItem item)
		{
			if (!CanUserViewItemData(session.DataSourceName, item.ID, session))
			{
				throw new InsufficientPrivilegeError(
					_strings.GetString("STR_RS_NO_PRIV_TO_VIEW_ALL_ITEM_DATA", item.ID));
			}

			// Get all data providers for item and get the parameter definitions from them.
			var inputDefinitions = new Dictionary<IDataProvider, DataProviderInputDefinitions>();
			var dataProviders = _configDataAccess.GetAllDataProvidersForItem(session.DataSourceName, item.ID)
				.Select(dp => _dataProviderProvider.CreateDataProvider(session.DataSourceName, dp));

			var potentialConsolidatedInputDefinitions = new HashSet<IDataProvider>();
			foreach (var dp in dataProviders)
			{
				var dataProviderConfiguration = new DataProviderConfiguration(GetReportingDataSource(session), dp,
						dp.GetConfiguration(_dataProviderDataAccess, _blobAccess));
				var engine = _queryEngineProvider.Get(dp.QueryEngineID);
				if (engine.ShouldTryToConsolidateParameters(dataProviderConfiguration))
				{
					potentialConsolidatedInputDefinitions.Add(dp);
				}

				var defs = GetParametersDefinition(session, dp, item.ID);
				if (defs.Any())
				{
					inputDefinitions.Add(dp, defs);
				}
			}

			// Consolidation only runs when at least two data providers are candidates. Otherwise
			// every provider's definitions are returned as they were built.
			if (potentialConsolidatedInputDefinitions.Count > 1)
			{
				var consolidatedDefs = new List<DataProviderInputDefinitions>();

				// Consolidate the definitions of data providers that share a query engine.
				foreach (var group in potentialConsolidatedInputDefinitions.GroupBy(dp => dp.QueryEngineID))
				{
					if (group.Count() == 1)
					{
						// A query engine group with one candidate is not merged. A provider that
						// returned no definitions is skipped, because only providers with
						// definitions were added to inputDefinitions.
						DataProviderInputDefinitions singleDefs;
						if (inputDefinitions.TryGetValue(group.First(), out singleDefs))
						{
							consolidatedDefs.Add(singleDefs);
						}
						continue;
					}

					// Candidates that returned no definitions are filtered out here so the indexer
					// cannot throw inside a group of more than one.
					var defs = group.Where(dp => inputDefinitions.ContainsKey(dp)).Select(dp => inputDefinitions[dp]);
					consolidatedDefs.AddRange(ConsolidateParameters(defs));
				}

				// Account for DPs that are not potential for consolidation.
				foreach (var dp in inputDefinitions.Keys)
				{
					if (!potentialConsolidatedInputDefinitions.Contains(dp))
					{
						consolidatedDefs.Add(inputDefinitions[dp]);
					}
				}

				return consolidatedDefs;
			}

			return inputDefinitions.Values;
		}

		/// <summary>
		/// Gets the parameter definitions for a specific data provider.
		/// </summary>
		/// <param name="session">Hueron session.</param>
		/// <param name="dataProvider">Data provider to retrieve the parameter definitions for.</param>
		/// <param name="itemID">ID of the item it is for to retrieve default values for.</param>
		/// <returns>Collection of parameter definitions for the given data provider.</returns>
		public DataProviderInputDefinitions GetParametersDefinition(ISession session, IDataProvider dataProvider,
			long itemID)
		{
			var reportingDataSource = GetReportingDataSource(session);
			var engine = GuardGetQueryEngine(session, dataProvider.QueryEngineID,
				QueryEngineUserAccess.ViewInputsAndOutputs);
			var dataProviderConfiguration = new DataProviderConfiguration(reportingDataSource, dataProvider,
				dataProvider.GetConfiguration(_dataProviderDataAccess, _blobAccess));
			var definitions = new List<InputDefinition>(
				engine.GetInputDefinitions(session, dataProviderConfiguration).OrderBy(o => o.DisplayOrder));

			DefaultInputParameters defaults;
			// Default values are only looked up when the engine exposes input definitions. This
			// avoids data access calls for providers that take no input.
			if (definitions.Any())
			{
				defaults = GetDefaultInputParameters(session, engine, dataProviderConfiguration, itemID);
			}
			else
			{
				defaults = new DefaultInputParameters(Enumerable.Empty<IInputParameter>(), false);
			}

			return new DataProviderInputDefinitions(dataProvider.ID, dataProvider.NameLocalized, definitions)
			{
				HelpText = dataProvider.Description,
				Defaults = defaults,
				FromUserParameters = defaults.FromUserParameters
			};
		}

		internal DefaultInputParameters GetDefaultInputParameters(ISession session, IQueryEngine engine,
			DataProviderConfiguration dpConfig, long itemID)
		{
			var columnParams = new GetColumnParams()
			{
				ReportingDataSource = dpConfig.ReportingDataSource,
				DataProviderID = dpConfig.DataProvider.ID,
				Configuration = dpConfig.Configuration,
				ColumnMode = DataProviderColumnMode.Select
			};
			var defaultValues = new List<IInputParameter>();

			// Get the default parameters for the dashboard.
			if (itemID != 0)
			{
				var dashboardDefaultParameters = _configDataAccess.GetDefaultParametersForUser(
					session.DataSourceName, dpConfig.DataProvider.ID, itemID, session.User.ID);

				if (dashboardDefaultParameters != null && dashboardDefaultParameters.HasItems())
				{
					// Set the default values.
					foreach (var defaultParameter in dashboardDefaultParameters)
					{
						// Only rows whose provider number is -1 have their column ID stripped of
						// the consolidation suffix. Other rows keep their column ID as stored.
						if (defaultParameter.rptprovidernum == -1)  // FormatWhere Property
						{
							// Consolidated parameter IDs carry a suffix of the separator and the
							// data provider IDs, for example "Region_:_12_:_15". Cutting at the
							// first separator gives back the plain column ID "Region" that the
							// engine can look up.
							var separatorIndex = defaultParameter.rptcolumnid.IndexOf(ConsolidatedInputDefinitions.ParameterSeparator);

							if (separatorIndex >= 0)
							{
								defaultParameter.rptcolumnid = defaultParameter.rptcolumnid.Substring(0, separatorIndex);
							}
						}

						columnParams.ColumnID = defaultParameter.rptcolumnid;
						IQueryColumn queryColumn;
						if (engine.TryGetColumn(session, columnParams, out queryColumn))
						{
							var inputDefinition = queryColumn.GetInputDefinition();

							if (inputDefinition == null)
							{
								// A column that exists but has no input definition cannot carry a
								// typed default. It is traced as a warning and skipped rather than
								// ending the whole lookup.
								var errorText = new LazyTraceMsg("Could not find InputDefinition for column name [{0}], ID [{1}], query engine [{2}]", queryColumn.NameLocalized, queryColumn.ColumnID, engine.Name);
								_traceService.Write(LogLevel.Warning, session, errorText);
								continue;
							}

							object value = null;
							// String parameters keep the stored text as it is, even when it is
							// empty or null. Other types are used only when the text is not empty
							// and converts to the data type. Text that fails the check is skipped
							// without a trace entry.
							if (inputDefinition.DataType == InputDataType.String)
							{
								value = defaultParameter.columnalias;
							}
							else if (defaultParameter.columnalias.IsNotNullOrEmpty() &&
									 Utilities.IsStringValidValue(inputDefinition.DataType, defaultParameter.columnalias))
							{
								value = Utilities.ConvertStringToValue(inputDefinition.DataType,
									defaultParameter.columnalias);
							}

							if (value != null)
							{
							    // A StringLabel column with an empty value gets no default. Every
							    // other column type keeps its value, even an empty one.
							    if (queryColumn.ReportDataTypeCode != ReportDataTypeCode.StringLabel || !Convert.ToString(value).IsNullOrEmpty())
							    {
							        defaultValues.Add(new InputParameter(inputDefinition.ID,
							                inputDefinition.DataType)
							            {
							                LogicalOperator =
							                    Utilities.GetLogicalOperator(defaultParameter.flags),
							                BinaryOperator =
							                    Utilities.GetBinaryOperator(defaultParameter.flags),
							                Value = value
							            });
							    }
							}
						}
					}

					var defaults = new DefaultInputParameters(defaultValues, true);

					return defaults;
				}
			}

			// Use the defaults set on the data provider column if there are none for the dashboard.
			IInputParameter inputParameter;
			var dataProviderColumns =
				dpConfig.DataProvider.GetInputColumns(_dataProviderDataAccess).OrderBy(o => o.Sequence);

			foreach (var inputColumn in dataProviderColumns)
			{
				columnParams.ColumnID = inputColumn.ColumnID;
				IQueryColumn queryColumn;

				// Each column default needs three things: the engine must know the column, the
				// provider column must produce a parameter for that definition, and the
				// parameter's value must not be null.
				if (engine.TryGetColumn(session, columnParams, out queryColumn) &&
					inputColumn.TryGetValue(queryColumn.GetInputDefinition(), out inputParameter) &&
					inputParameter.Value != null)
				{
				    if (queryColumn.ReportDataTypeCode != ReportDataTypeCode.StringLabel ||
				        !inputParameter.Value.ToString().IsNullOrEmpty())
				    {
				        defaultValues.Add(inputParameter);
				    }
				}
			}

			return new DefaultInputParameters(defaultValues, false);
		}

		#endregion

		#region Private members

		internal T getModuleData<T>(ICoreAbsSession session, string key,
			Func<T> defaultValueInit = null)
		{
			// The per-session dictionary is created on first use and shared afterwards. With no
			// factory, a missing key leaves value null. The cast then gives default(T) for
			// reference types and throws NullReferenceException for value types.
			var cacheItem = _sessCacheService.GetItem<IDisposableConcurrentDictionary<string, object>>(session, CoreAbstractions.Meldanix.Core.Enumerations.CoreAbsCacheKey.ModuleData, DisposableConcurrentDictionary<string, object>.CreateNew());

			object value;
			if (defaultValueInit == null)
			{
				cacheItem.TryGetValue(key, out value);
			}
			else
			{
				// When every default was tried, this path returns the collected list with the
				// from-user flag set, even if the list ended up empty, so the data provider column
				// defaults below are not used.
				value = cacheItem.GetOrAdd(key, k => defaultValueInit());
			}

			return (T)value;
		}

		private void setValueOnDataSourceCache(string dataSource, string key, object value)
		{
			// Module data is kept per data source, not per session, so every session on the same
			// data source shares one dictionary. The key holds the user ID to keep users apart.
			var cacheItem = _dataSourceCacheService.GetItem<IDisposableConcurrentDictionary<string, object>>(dataSource, CoreAbstractions.Meldanix.Core.Enumerations.CoreAbsCacheKey.ModuleData, DisposableConcurrentDictionary<string, object>.CreateNew());

			// The last write wins, and an existing value is replaced without being disposed.
			cacheItem.AddOrUpdate(key, value, (k, old) => value);
		}

		/// <summary>
		/// This method merges definitions that have the same ID across data providers into one
		/// shared entry under ID -1. Definitions that cannot be merged stay with their own
		/// provider. The results are built lazily when the caller enumerates them.
		/// </summary>
		private IEnumerable<DataProviderInputDefinitions> ConsolidateParameters(IEnumerable<DataProviderInputDefinitions> inputDefinitions)
		{
			var hasReverseAutoFill = false;
			var reverseAutoFillDataProviders = new Dictionary<string, HashSet<long>>();
			var consolidatedDefinitions = new Dictionary<string, List<ConsolidatedInputDefinitions>>();
			var dataProviderInformation = new Dictionary<long, string>();
			var dataProviderDefinitions = new Dictionary<long, List<InputDefinition>>();
			var dataProviderDefaultValues = new Dictionary<long, List<IInputParameter>>();
			var dataProviderFromUserParameters = new Dictionary<long, bool>();

			// The ID -1 collects the definitions that are shared between data providers.
			dataProviderInformation.Add(-1, _strings.GetString("STR_RS_CONSOLIDATED_PARAMETERS"));
			dataProviderDefinitions.Add(-1, new List<InputDefinition>());
			dataProviderDefaultValues.Add(-1, new List<IInputParameter>());

			foreach (var dpDefinitions in inputDefinitions)
			{
				// Defaults are grouped by parameter ID, so a parameter with several default values
				// keeps all of them.
				var defaultValueLookup = dpDefinitions.Defaults.ToLookup(ip => ip.ID);
				dataProviderInformation.Add(dpDefinitions.DataProviderID, dpDefinitions.DataProviderName);
				dataProviderDefinitions.Add(dpDefinitions.DataProviderID, new List<InputDefinition>());
				dataProviderDefaultValues.Add(dpDefinitions.DataProviderID, new List<IInputParameter>());

				foreach (var definition in dpDefinitions)
				{
					// Track which data providers use each reverse autofill source.
					foreach (var source in definition.ReverseAutoFillSources)
					{
						hasReverseAutoFill = true;
						HashSet<long> dataProviderIDs;
						if (reverseAutoFillDataProviders.TryGetValue(source, out dataProviderIDs))
						{
							if (!dataProviderIDs.Contains(dpDefinitions.DataProviderID))
							{
								dataProviderIDs.Add(dpDefinitions.DataProviderID);
							}
						}
						else
						{
							dataProviderIDs = new HashSet<long>();
							dataProviderIDs.Add(dpDefinitions.DataProviderID);
							reverseAutoFillDataProviders.Add(source, dataProviderIDs);
						}
					}

					// One ID can hold several consolidated entries when reverse autofill sources
					// differ. A definition joins the first entry that accepts it, or else starts a
					// new one.
					if (consolidatedDefinitions.ContainsKey(definition.ID))
					{
						var added = false;
						foreach (var consolidated in consolidatedDefinitions[definition.ID])
						{
							if (consolidated.TryAddInputDefinition(dpDefinitions.DataProviderID, definition))
							{
								added = true;
								consolidated.AddDefaultValues(dpDefinitions.DataProviderID, defaultValueLookup);
								// Once any merged provider's defaults came from user parameters,
								// the shared entry is marked as from user parameters.
								consolidated.FromUserParameters |= dpDefinitions.FromUserParameters;
								break;
							}
						}

						if (!added)
						{
							var consolidated = new ConsolidatedInputDefinitions(dpDefinitions.DataProviderID, definition);
							consolidated.AddDefaultValues(dpDefinitions.DataProviderID, defaultValueLookup);
							consolidated.FromUserParameters = dpDefinitions.FromUserParameters;
							consolidatedDefinitions[definition.ID].Add(consolidated);
						}
					}
					else
					{
						var consolidatedList = new List<ConsolidatedInputDefinitions>();
						var consolidated = new ConsolidatedInputDefinitions(dpDefinitions.DataProviderID, definition);
						consolidated.AddDefaultValues(dpDefinitions.DataProviderID, defaultValueLookup);
						consolidated.FromUserParameters = dpDefinitions.FromUserParameters;
						consolidatedList.Add(consolidated);
						consolidatedDefinitions.Add(definition.ID, consolidatedList);
					}
				}
			}

			// A reverse autofill source can only be consolidated when it is used by exactly the same data providers.
			if (hasReverseAutoFill)
			{
				foreach (var consolidatedList in consolidatedDefinitions.Values)
				{
					foreach (var consolidated in consolidatedList)
					{
						if (reverseAutoFillDataProviders.ContainsKey(consolidated.ID))
						{
							var dependentDataProviderIDs = reverseAutoFillDataProviders[consolidated.ID];
							var dataProviderIDs = new List<long>(consolidated.DataProviderIDs);
							// For example, if source "A" is used by providers {12, 15} and the
							// entry holds {12, 15}, it stays merged. If the entry holds {12} only,
							// it is split back into per-provider definitions.
							consolidated.CanConsolidate = dependentDataProviderIDs.Count == dataProviderIDs.Count &&
								dataProviderIDs.All(id => dependentDataProviderIDs.Contains(id));
						}
					}
				}
			}

			foreach (var consolidatedList in consolidatedDefinitions.Values)
			{
				foreach (var consolidated in consolidatedList)
				{
					foreach (var definition in consolidated.GetInputDefinitions(_strings, dataProviderInformation))
					{
						dataProviderDefinitions[definition.Item1].Add(definition.Item2);
						dataProviderDefaultValues[definition.Item1].AddRange(consolidated.GetDefaultValues(definition.Item1));
						// A provider's flag is overwritten by each entry it receives, so the last
						// entry processed decides it.
						dataProviderFromUserParameters[definition.Item1] = consolidated.FromUserParameters;
					}
				}
			}

			foreach (var kvp in dataProviderDefinitions)
			{
				// Providers that ended up with no definitions, including an unused -1 bucket, are
				// left out of the result.
				if (kvp.Value.Count != 0)
				{
					yield return new DataProviderInputDefinitions(kvp.Key, dataProviderInformation[kvp.Key], kvp.Value)
					{
						Defaults = dataProviderDefaultValues[kvp.Key],
						FromUserParameters = dataProviderFromUserParameters[kvp.Key]
					};
				}
			}
		}

		private bool CanUserViewItemData(string dataSourceName, long dashboardnum, Meldanix.ISession session)
		{
			if (FlagUtility.IsFlagSet(_productAccessService.GetProductPrivilege(session), ProductPrivilegeFlags.ViewAllItemData))
			{
				return true;
			}

			return _configDataAccess.CanUserViewItemData(dataSourceName, dashboardnum, session.User.ID);
		}

		/// <summary>
		/// ConsolidatedInputDefinitions contains enough information to either create one InputDefinition from many
		/// InputDefinitions, or provide the original InputDefinitions when they can't be combined.
		/// </summary>
		internal class ConsolidatedInputDefinitions
		{
			#region Properties

			private readonly Dictionary<long, InputDefinition> _inputDefinitions = new Dictionary<long, InputDefinition>();
			private readonly Dictionary<long, List<Shared.Interfaces.IInputParameter>> _defaultValues = new Dictionary<long, List<Shared.Interfaces.IInputParameter>>();
			private long _dataProviderID;

			public string ID { get; private set; }
			public long Count { get { return _inputDefinitions.Count; } }

			/// <summary>
			/// This value is still needed in cases where we get a single InputDefinition because that's where the default value
			/// gets the DataProvider ID from.
			/// </summary>
			public long DataProviderID
			{
				get
				{
					// The shared ID -1 is used only when more than one provider is merged. A
					// single definition keeps its own provider so that its defaults stay linked to
					// it.
					if (Count == 1)
					{
						return _dataProviderID;
					}

					// if we're consolidating, no single ID is correct.
					return -1;
				}
			}

			public IEnumerable<string> ReverseAutoFillSources { get; private set; }
			public bool CanConsolidate { get; set; }
			public IEnumerable<long> DataProviderIDs { get { return _inputDefinitions.Keys; } }
			public bool FromUserParameters { get; set; }
			public static string ParameterSeparator { get { return "_:_"; } }

			#endregion

			/// <summary>
			/// Create a new ConsolidatedInputDefinitions object using the given data provider id and InputDefinition.
			/// </summary>
			/// <param name="dataProviderId">The ID of the data provider that contained the given InputDefinition</param>
			/// <param name="definition">A definition to use to create a ConsolidatedInputDefinitions object</param>
			public ConsolidatedInputDefinitions(long dataProviderId, InputDefinition definition)
			{
				_inputDefinitions.Add(dataProviderId, definition);
				_dataProviderID = dataProviderId;
				ID = definition.ID;
				ReverseAutoFillSources = definition.ReverseAutoFillSources;
				CanConsolidate = true;
			}

			/// <summary>
			/// When adding input definitions to a consolidated object, we don't merge every detail.
			/// If definition.ID doesn't equal this.ID or the reverse autofill sources differ we can assume its for a different column.
			/// This method keeps track of that by returning true/false if it couldn't be added.
			/// </summary>
			/// <param name="dataProviderId">The data provider ID that contained the given InputDefinition</param>
			/// <param name="definition">InputDefinition that should be added to the ConsolidatedInputDefinitions</param>
			/// <returns>True if the InputDefinition was added, False otherwise</returns>
			public bool TryAddInputDefinition(long dataProviderId, InputDefinition definition)
			{
				// A provider can add only one definition to each entry, and only when the ID and
				// the ordered reverse autofill sources match exactly.
				if (_inputDefinitions.ContainsKey(dataProviderId) || definition.ID != ID ||
					!definition.ReverseAutoFillSources.SequenceEqual(ReverseAutoFillSources))
				{
					return false;
				}

				// The settings of the first definition that was added are preserved.
				_inputDefinitions.Add(dataProviderId, definition);
				return true;
			}

			/// <summary>
			/// Get the input definitions, modified or unmodified, used for the UI.
			/// </summary>
			/// <param name="coreAbsStrings">A localization interface</param>
			/// <param name="dataProviderLookup">A lookup table of data provider ID to data provider names</param>
			/// <returns>A list of data provider id, input definition tuples to display in the UI.</returns>
			public IEnumerable<Tuple<long, InputDefinition>> GetInputDefinitions(ICoreAbsStrings coreAbsStrings, Dictionary<long, string> dataProviderLookup)
			{
				if (!CanConsolidate)
				{
					return _inputDefinitions.Select(kvp => new Tuple<long, InputDefinition>(kvp.Key, kvp.Value));
				}

				var originalObject = _inputDefinitions.First().Value;
				// The clone gets the provider ID suffix so that merged IDs stay unique. A single
				// definition keeps its ID unchanged.
				var objectToModify = originalObject.Clone(originalObject.ID + GetIDSuffix());

				// We don't want the same source ID on an multi input definition object since it has the data provider IDs appended to its ID.
				if (objectToModify.ReverseAutoFillSources.HasItems())
				{
					// Sources get the same suffix so reverse autofill still points at the renamed
					// merged definitions.
					objectToModify.ReverseAutoFillSources = objectToModify.ReverseAutoFillSources.Select(source => source + GetIDSuffix());
				}

				if (_inputDefinitions.Count > 1)
				{
					var hoverText = new StringBuilder();
					hoverText.AppendLine(coreAbsStrings.GetString("STR_RS_ORIGINATING_DATA_PROVIDERS"));

					foreach (var kvp in _inputDefinitions)
					{
						hoverText.AppendLine(dataProviderLookup[kvp.Key]);

						// Changes the objectToModify so it has the most restrictive values applied to it.
						UtilityMethods.UpdateSettingsMostRestrictive(objectToModify, kvp.Value);
					}

					if (objectToModify.HelpText.IsNullOrEmpty())
					{
						objectToModify.HelpText = hoverText.ToString();
					}
					else
					{
						objectToModify.HelpText = objectToModify.HelpText + Environment.NewLine + Environment.NewLine + hoverText.ToString();
					}
				}

				return new[] { new Tuple<long, InputDefinition>(DataProviderID, objectToModify) };
			}

			public void AddDefaultValues(long dataProviderID, ILookup<string, IInputParameter> defaultValueLookup)
			{
				if (!defaultValueLookup.Contains(ID))
				{
					return;
				}

				List<IInputParameter> inputParameters;
				if (_defaultValues.TryGetValue(dataProviderID, out inputParameters))
				{
					inputParameters.AddRange(defaultValueLookup[ID]);
				}
				else
				{
					inputParameters = new List<IInputParameter>(defaultValueLookup[ID]);
					_defaultValues.Add(dataProviderID, inputParameters);
				}
			}


			public IEnumerable<IInputParameter> GetDefaultValues(long dataProviderID)
			{
				if (dataProviderID == -1)
				{
					// The merged entry takes the defaults of the first provider that had any,
					// renamed with the suffix to match the merged definition ID.
					var defaultValues = _defaultValues.FirstOrDefault().Value;

					if (defaultValues != null)
					{
						foreach (var inputParameter in defaultValues)
						{
							yield return inputParameter.Clone(inputParameter.ID + GetIDSuffix());
						}
					}
				}
				else if (_defaultValues.ContainsKey(dataProviderID))
				{
					foreach (var inputParameter in _defaultValues[dataProviderID])
					{
						yield return inputParameter;
					}
				}
			}

			private string GetIDSuffix()
			{
				if (_inputDefinitions.Count == 1)
				{
					return string.Empty;
				}

				// For providers 12 and 15 this gives "_:_12_:_15".
				return ParameterSeparator + string.Join(ParameterSeparator, _inputDefinitions.Keys.Select(id => id.ToString()));
			}
		}

		public interface IDisposableConcurrentDictionary<K, V> : IDisposable
		{
			V AddOrUpdate(K key, V addValue, Func<K, V, V> updateValueFactory);
			bool TryGetValue(K key, out V value);
			V GetOrAdd(K key, Func<K, V> valueFactory);
		}

		public class DisposableConcurrentDictionary<K, V> : ConcurrentDictionary<K, V>, IDisposableConcurrentDictionary<K, V>
		{
			private bool _isDisposed;

			internal static DisposableConcurrentDictionary<K, V> CreateNew()
			{
				return new DisposableConcurrentDictionary<K, V>();
			}
			~DisposableConcurrentDictionary()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
			}

			private void Dispose(bool disposing)
			{
				if (_isDisposed)
				{
					return;
				}

				_isDisposed = true;

				// The finalizer is suppressed on either path. Keys and values are disposed only on
				// an explicit Dispose, because during finalization they may already have been
				// collected.
				GC.SuppressFinalize(this);

				if (disposing)
				{
					foreach (var keyValue in this)
					{
						(keyValue.Key as IDisposable)?.Dispose();
						(keyValue.Value as IDisposable)?.Dispose();
					}
				}
			}

            #region IDisposableConcurrentDictionary<K, V>

            V IDisposableConcurrentDictionary<K, V>.AddOrUpdate(K key, V addValue, Func<K, V, V> updateValueFactory)
            {
                return base.AddOrUpdate(key, addValue, updateValueFactory);
            }

            V IDisposableConcurrentDictionary<K, V>.GetOrAdd(K key, Func<K, V> valueFactory)
            {
                return base.GetOrAdd(key, valueFactory);
            }

            #endregion
        }

		#endregion
	}
}
