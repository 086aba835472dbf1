/*
 * Runs document searches for reports and turns each matching document into a report row. The
 * constructor registers the built-in columns in two handlers, a base list and a geolocation list,
 * and the geolocation columns need a product license. Configuration is kept in a property bag
 * (document type ids, runtime doc type selection, security keyword handling) plus an XML list of
 * custom fields that drives the input definitions, the display attributes and the keyword
 * criteria. At run time CreateQuery builds a DocumentQuery and GenerateResults maps its display
 * items to column indices. GetDataRow fills one row per document; geolocation cells are filled
 * afterwards by FillInGeoLocations, which can clone rows. The configuration commands and the
 * import/export members resolve document type and keyword ids and remap them.
 */
namespace Meldanix.Core.ReportServices.QueryEngines.Internal
{
	#region Using Directives

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;
	using Meldanix;
	using Meldanix.Common;
	using Meldanix.Common.Core;
	using Meldanix.Common.Core.ChangeControl;
	using Meldanix.Common.Core.ReportServices;
	using Meldanix.Common.Core.ReportServices.Enumerations;
	using Meldanix.Common.Core.ReportServices.XmlConfig;
	using Meldanix.Core.License;
	using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
	using Meldanix.Core.ReportServices.QueryEngines.Implementations;
	using Meldanix.Data;
	using Meldanix.Data.Legacy;
	using Meldanix.Data.StaticQuery;
	using Meldanix.Localization;
	using Meldanix.ReportingDashboards;
	using Meldanix.ReportingDashboards.Configuration;
	using Meldanix.ReportingDashboards.Data;
	using Meldanix.ReportingDashboards.QueryEngines;
	using Meldanix.ReportingDashboards.Shared;
	using Meldanix.ReportingDashboards.Shared.ConfigurationPropertyBag;
	using Meldanix.ReportingDashboards.Shared.Data;
	using Meldanix.ReportingDashboards.Shared.Enumerations;
	using Meldanix.ReportingDashboards.Shared.Interfaces;
	using Meldanix.ReportingDashboards.Shared.Services;
	using Meldanix.ReportingDashboards.Shared.Structs;
	using FenteLor;
	using Meldanix.Types;
	using Docs = global::Meldanix.Core;
	using Document = global::Meldanix.Core.Document;
	using Query = Meldanix.Data.StaticQuery.IQuery;
	using Select = Meldanix.Data.StaticQuery.Select;
	using Schema = FenteLor;
	using KeywordType = Meldanix.Common.Core.Keywords.KeywordType;

	#endregion Using Directives

	/// <summary>
	/// In-memory query engine over documents; it also implements configuration import/export so
	/// document type and keyword ids held in a configuration can be remapped between systems.
	/// </summary>
	public class DocumentQueryEngine : InMemoryQueryEngine, ISupportConfigurationImportExport
	{
		/// <summary>
		/// Registers every column this engine can return. Geolocation columns go into a separate
		/// handler so that GetAllColumnInfos can leave them out when no selected document type has
		/// geolocation enabled.
		/// </summary>
		public DocumentQueryEngine()
			: base(QueryEngineCatalog.ReportServices, QUERY_ENGINE_ID)
		{
			// Each call takes the input type, the column id (also used as the row column name),
			// the string key for the display name, two flags, and the document display attribute
			// that feeds the column.
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.AuthorID, "STR_RS_AUTHOR_ID", false, DisplayItemAttribute.AuthorID, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.AuthorName, "STR_RS_AUTHOR_NAME", false, DisplayItemAttribute.AuthorName, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.Batch, "STR_RS_BATCH_NUMBER", false, DisplayItemAttribute.Batch, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Date, ColumnIds.DocumentDate, "STR_RS_DOCUMENT_DATE", true, DisplayItemAttribute.DocumentDate, true);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.DocumentID, "STR_RS_DOCUMENT_ID", true, DisplayItemAttribute.DocumentID, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.DocumentName, "STR_RS_DOCUMENT_NAME", true, DisplayItemAttribute.DocumentName, false);

			// Mapped to Unused because GetQueryEngineDisplayItemAttributes never requests a
			// stored-date attribute; GetDataRow reads document.DateStored directly instead.
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, ColumnIds.DocumentStoredDate, "STR_RS_DOCUMENT_STORED_DATE", false, DisplayItemAttribute.Unused, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.DocumentTypeName, "STR_RS_DOCUMENT_TYPE_NAME", true, DisplayItemAttribute.DocumentTypeName, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, ColumnIds.EntryTime, "STR_RS_ARRIVAL_DATE", false, DisplayItemAttribute.EntryTime, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.NoteCount, "STR_RS_NOTE_COUNT", false, DisplayItemAttribute.NoteCount, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.NotesContent, "STR_RS_NOTE_CONTENTS", false, DisplayItemAttribute.NotesContent, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.NoteTypeName, "STR_RS_NOTE_TYPE_NAME", false, DisplayItemAttribute.NoteTypeName, false);

			// The queue column takes its value from the State attribute, with StateNum also
			// requested so GetDataRow can look up a localized queue name.
			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.QueueName, "STR_RS_QUEUE_NAME", false, DisplayItemAttribute.State, false);

			_columnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.DocumentTypeID, "STR_RS_DOCUMENT_TYPE_ID", false, DisplayItemAttribute.DocumentTypeId, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.GeoAltitude, "STR_RS_GEOALTITUDE", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.GeoBearing, "STR_RS_GEOBEARING", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.GeoHorizontalAccuracy, "STR_RS_GEOHORIZONTAL_ACC", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.Float, ColumnIds.GeoLatitude, "STR_RS_GEOLATITUDE", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.Float, ColumnIds.GeoLongitude, "STR_RS_GEOLONGITUDE", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.DateTime, ColumnIds.GeoTimestamp, "STR_RS_GEOTIMESTAMP", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.Long, ColumnIds.GeoVerticalAccuracy, "STR_RS_GEOVERTICAL_ACC", false, DisplayItemAttribute.Unused, false);

			_geoColumnInfoHandler.AddColumnUnlocalized(InputDataType.String, ColumnIds.GeoLocItemDataSource, "STR_RS_GEOITEMDATASOURCE", false, DisplayItemAttribute.Unused, false);

			// Every geolocation column is marked as needing the same product license, so
			// IsLicensed on those columns filters them out of field lists and new configurations
			// where that license is missing.
			foreach(var columnInfo in _geoColumnInfoHandler)
			{
				columnInfo.RequiredLicenses = EnumerableUtils.AsEnumerable(Meldanix.ProductType.Brainware);
			}
		}

		public override string Name
		{
			get
			{
				return Strings.GetString("STR_RS_DOCUMENT_QUERY_CAPTION");
			}
		}

		public override string HelpText
		{
			get
			{
				return Strings.GetString("STR_RS_DOCUMENT_QUERY_HELPTEXT");
			}
		}

		/// <summary>
		/// Consolidation is opt-in per configuration: it reads the ConsolidateProperties flag from
		/// the property bag.
		/// </summary>
		public override bool ShouldTryToConsolidateParameters(DataProviderConfiguration config)
		{
			return ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.ConsolidateProperties);
		}

		/// <summary>
		/// No license check applies to this engine: it reports every data source as licensed and
		/// returns no message.
		/// </summary>
		public override bool IsLicensed(string dataSource, out string message) {
			message = null;

			return true;
		}

		/// <summary>
		/// Denies the request only when FlagUtility reports the All flag set in the requested
		/// access; any other access value is allowed, and message is always null.
		/// </summary>
		public override bool CheckUserAccess(ISession session, string dataSource
			, QueryEngineUserAccess access, out string message)
		{
			message = null;

			if (FlagUtility.IsFlagSet(access, QueryEngineUserAccess.All))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Caching is downgraded from Enabled to Value as soon as one custom field is a Report
		/// parameter, since results then depend on a value supplied at run time. Example: a
		/// configuration with one keyword field marked as a report parameter returns Value; one
		/// with only configuration parameters returns Enabled.
		/// </summary>
		public override DataProviderCachingOption GetCachingOption(ISession session, DataProviderConfiguration config)
		{
			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(config.Configuration.GetXmlDocument());
			foreach (CustomFieldInfo field in xmlConfig)
			{
				if (field.ParameterType == ParameterType.Report)
					return DataProviderCachingOption.Value;
			}

			return DataProviderCachingOption.Enabled;
		}

		/// <summary>
		/// With runtime doc type selection, the document type group and document type inputs come
		/// first, ahead of the inputs built from the custom fields. GetParameterDocTypes and
		/// TryGetColumn read those same inputs back.
		/// </summary>
		public override IEnumerable<InputDefinition> GetInputDefinitions(ISession session, DataProviderConfiguration config)
		{
			List<InputDefinition> defs = new List<InputDefinition>();
			if (ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectDocTypesAtRuntime))
			{
				IDocumentQueryHelperService documentQueryHelperService = ReportingDashboardsProvider.GetRequiredService<IDocumentQueryHelperService>();
				defs.Add(documentQueryHelperService.CreateDocumentTypeGroupInputDefinition(session));
				defs.Add(DocumentQueryHelper.CreateDocumentTypeInputDefinition());
			}

			defs.AddRange(CreateInputDefinitions(session, config.Configuration));

			return defs;
		}

		/// <summary>
		/// Same field scan as GetInputDefinitions, but in configuration mode, so Configuration-type
		/// parameters are included as well and a Report parameter is never marked required.
		/// </summary>
		public override IEnumerable<InputDefinition> GetConfigurationInputDefinitions(ISession session, DataProviderConfiguration config)
		{
			return CreateInputDefinitions(session, config.Configuration, true);
		}

		/// <summary>
		/// Walks the custom fields in XML order. Of the filter fields, only the document date
		/// becomes an input. Keyword fields are converted by UtilityMethods, and fields that fail
		/// to convert are dropped. A non-null columnId limits the scan to the one field with that
		/// ID; keyword field IDs are bare numbers without the "keyword" prefix.
		/// </summary>
		private List<InputDefinition> CreateInputDefinitions(ISession session, IConfigurationPropertyBag config,
			bool configuration = false, string columnId = null)
		{
			List<InputDefinition> defs = new List<InputDefinition>();
			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(config.GetXmlDocument());

			foreach (CustomFieldInfo field in xmlConfig)
			{
				if (columnId != null && field.ID != columnId)
				{
					continue;
				}
				if (field.Source == FieldSource.Filter)
				{
					// A date input is built for a Report parameter in either mode, and for a
					// Configuration parameter only in configuration mode. Example: a
					// Configuration-type date field produces an input when editing the
					// configuration but none when the report runs.
					if ((field.ParameterType == ParameterType.Report ||
						(field.ParameterType == ParameterType.Configuration &&
						configuration)) && field.ID == ColumnIds.DocumentDate)
					{
						// A configuration XML at version "13.1" also makes the stored default
						// value become the input's default.
						defs.Add(CreateDocumentDateInputDefinition(session, field, configuration, xmlConfig.Version == "13.1"));
					}
				}
				else if (field.Source == FieldSource.Keyword)
				{
					InputDefinition def;
					if (configuration)
					{
						if (UtilityMethods.TryConvertToConfigurationInputDefinition(field, session, out def, xmlConfig.Version == "13.1"))
						{
							defs.Add(def);
						}
					}
					else if (UtilityMethods.TryConvertToInputDefinition(field, session, out def, xmlConfig.Version == "13.1"))
					{
						defs.Add(def);
					}
				}
			}

			return defs;
		}

		/// <summary>
		/// Builds the single-valued date input. The logical operator cannot be chosen, and multiple
		/// instances follow the field's AllowMultiples setting.
		/// </summary>
		private static InputDefinition CreateDocumentDateInputDefinition(ISession session, CustomFieldInfo field,
			bool configuration, bool useDefaultValue)
		{
			bool inputRequired = field.IsParameterRequired;

			// In configuration mode a Report parameter is not marked required, so a value that the
			// report will supply later does not have to be entered while the configuration is
			// being edited.
			if (configuration && field.ParameterType == ParameterType.Report)
			{
				inputRequired = false;
			}

			InputDefinition def = new InputDefinition(ColumnIds.DocumentDate, InputDataType.Date)
			{
				AllowSelectibleLogicalOperator = false,
				AllowMultipleInstanceBinaryOp = false,
				EnableMultipleInstances = field.AllowMultiples,
				Caption = Strings.GetString("STR_RS_DOCUMENT_DATE"),
				HelpText = Strings.GetString("STR_RS_DOCUMENT_DATE"),
				InputRequired = inputRequired
			};

			if (useDefaultValue)
			{
				def.DefaultValue.Value = field.DefaultValue;
			}

			return def;
		}

		/// <summary>
		/// Supplies the document type choices for the runtime document type input, narrowed to one
		/// group. Only the first dynamic parameter is checked: it must be the group column and its
		/// value must parse as a long. Example: a group parameter of "12" returns the types of
		/// group 12, while a missing or non-numeric value returns an empty list.
		/// </summary>
		public override IEnumerable<LabeledValue> GetColumnDomainValues(ISession session, GetColumnParams args)
		{
			if (args.ColumnID == Schema.doctype.Columns.ITEMTYPENUM)
			{
				var parameter = args.DynamicParameters.FirstOrDefault();
				long itemTypeGroupFilterValue;
				if(parameter != null
					&& parameter.ID == Schema.itemtypegroup.Columns.ITEMTYPEGROUPNUM
					&& long.TryParse(Convert.ToString(parameter.Value), out itemTypeGroupFilterValue))
				{
					IDocumentQueryHelperService docHelper = ReportingDashboardsProvider.GetRequiredService<IDocumentQueryHelperService>();
					return docHelper.CreateDocTypeValuesDomainForDocTypeGroup(session, itemTypeGroupFilterValue);
				}
			}

			return Enumerable.Empty<LabeledValue>();
		}

		/// <summary>
		/// Copies every property, then rewrites the document type list so it keeps only ids that
		/// still resolve to a document type the copying session can view. Unknown or hidden ids are
		/// dropped, and a non-numeric id makes Convert.ToInt64 throw a FormatException.
		/// </summary>
		public override void CopyConfiguration(ISession session, DataProviderConfiguration oldConfig, DataProviderConfiguration newConfig)
		{
			oldConfig.Configuration.CopyTo(newConfig.Configuration);

			List<string> newDocTypes = new List<string>();
			if (newConfig.Configuration.ContainsKey(ConfigPropName.DocumentTypes))
			{
				Session sess = session.SafelyCastToSession();

				foreach (string id in ConfigurationPropertyBagService.GetList<string>(newConfig.Configuration, ConfigPropName.DocumentTypes))
				{
					DocumentType dt = DocumentType.FromID(sess, Convert.ToInt64(id));
					if (dt != null
						&& dt.GetDocumentTypePrivilege(sess, DocumentPrivilege.View))
					{
						newDocTypes.Add(id);
					}
				}

				ConfigurationPropertyBagService.SetList<string>(newConfig.Configuration, ConfigPropName.DocumentTypes, newDocTypes);
			}
		}

		/// <summary>
		/// Seeds a new configuration with the licensed filter columns flagged for initial
		/// inclusion, geolocation ones included, each shown with a "&gt;&gt; " prefix. It then
		/// turns off runtime doc type selection and turns on security keyword handling, so
		/// CreateQuery respects security keywords for new configurations.
		/// </summary>
		public override void OnInitNewConfiguration(ISession session, DataProviderConfiguration config)
		{
			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig();
			var columns = GetAllColumnInfos(true);
			foreach (var column in columns)
			{
				if (column.FieldSource == FieldSource.Filter
					&& column.AddToXmlConfigOnInitNew
					&& column.IsLicensed(session.DataSourceName))
				{
					xmlConfig.Add(column.ColumnID, ">> " + column.DisplayName, column.FieldSource, column.InputDataType);
				}
			}

			config.Configuration.Xml = xmlConfig.Xml;
			ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.SelectDocTypesAtRuntime, false);
			ConfigurationPropertyBagService.Set<bool>(config.Configuration, ConfigPropName.RespectSecurityKeywords, true);
		}

		public override void OnSavingConfiguration(ISession session, DataProviderConfigurationEx config)
		{
			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(config.Configuration.GetXmlDocument());
			xmlConfig.Version = "14.1";
		}

		/// <summary>
		/// Dispatches the configuration editor's commands by the "Command" value. Any other value
		/// throws an ArgumentException that names the command.
		/// </summary>
		public override void HandleConfigurationCommand(ISession session, Element commandData
			, DataProviderConfiguration config, out Element response)
		{
			response = new Element();

			var command = Convert.ToString(commandData["Command"]);
			switch (command)
			{
				case "GetDocTypes":
					// Stays null when no document type list is configured. Otherwise it is a lazy
					// sequence of the configured ids that still resolve, with unresolved ids
					// skipped.
					IEnumerable<DocumentType> docTypes = null;
					IEnumerable<string> configuredDocTypes = ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.DocumentTypes);
					if(configuredDocTypes != null)
					{
						docTypes = configuredDocTypes
							.Select(str => new { str, dt = DocumentType.FromID(session.DataSourceName, Convert.ToInt64(str)) })
							.Where(a => a.dt != null)
							.Select(a => a.dt);
					}

					response["doctypes"] = DocumentQueryHelper.GetAvailableDocumentTypes(session.SafelyCastToSession(), config, docTypes);
					break;

				case "GetKeywords":
					response["fields"] = GetKeywordsForDocTypes(session, config);
					break;

				case "CheckUserAccess":
					response["errors"] = GetConfiguredUserWithNoAccessToDocTypes(session, commandData, config);
					break;

				default:
					throw new ArgumentException(string.Format("Unknown configuration command: {0}", commandData["Command"]));
			}
		}

		/// <summary>
		/// Builds the field list offered in the configuration editor, keyword fields first and then
		/// the licensed built-in columns. Geolocation columns are offered only when runtime
		/// selection is on or a selected document type has geolocation enabled.
		/// </summary>
		private ElementList GetKeywordsForDocTypes(ISession session, DataProviderConfiguration config)
		{
			ElementList fields = new ElementList();

			bool geolocationRequired = false;

			bool selectTypesAtRuntime = ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectDocTypesAtRuntime);
			if (selectTypesAtRuntime)
			{
				geolocationRequired = true;

				// With runtime selection every keyword type in the data source is offered, except
				// the one with ID 0.
				var keywordTypes = KeywordType.GetKeywordTypes(session.DataSourceName).ToList<KeywordType>();
				foreach (KeywordType keywordType in keywordTypes)
				{
					if (keywordType.ID != 0)
					{
						fields.AddFast(DocumentQueryHelper.ToFieldConfigurationElement(keywordType));
					}
				}
			}
			else
			{
				// Keywords are merged across the configured document types and deduplicated by
				// keyword type ID. Example: type A with keywords 1 and 2 (no geolocation) and type
				// B with keywords 2 and 3 (geolocation on) give fields 1, 2, 3 followed by the
				// base and geolocation columns.
				IEnumerable<long> docTypes = ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.DocumentTypes).Select(id => Convert.ToInt64(id));
				HashSet<long> addedKeywords = new HashSet<long>();
				foreach (long docType in docTypes)
				{
					DocumentType dt = DocumentType.FromID(session.DataSourceName, docType);
					if (dt != null)
					{
						geolocationRequired |= dt.GeoLocationEnabled;

						foreach (KeywordType keywordType in dt.KeywordTypes)
						{
							if (!addedKeywords.Contains(keywordType.ID))
							{
								fields.AddFast(DocumentQueryHelper.ToFieldConfigurationElement(keywordType));
								addedKeywords.Add(keywordType.ID);
							}
						}
					}
				}
			}

			var columns = GetAllColumnInfos(geolocationRequired);
			foreach (var col in columns)
			{
				if (col.IsLicensed(session.DataSourceName))
					fields.AddFast(DocumentQueryHelper.ToFieldConfigurationElement(col.ColumnID, col.DisplayName, ">> ", col.FieldSource, col.InputDataType, 0, col.AllowToBeParameter));

			}

			return fields;
		}

		/// <summary>
		/// For each user and user group in the request, lists the configured document types they
		/// cannot reach. With runtime selection, or with no configured types, it returns an empty
		/// list. A user's access counts only through the groups it belongs to that are configured
		/// for a type. Example: types {10, 20} and user 5, whose only group 7 is configured for 10,
		/// gives one entry for user 5 with type 20.
		/// </summary>
		private ElementList GetConfiguredUserWithNoAccessToDocTypes(ISession session, Element commandData, DataProviderConfiguration config)
		{
			ElementList ret = new ElementList();

			IList<long> docTypeIds = new List<long>();
			bool hasSelectDocTypesAtRuntime = ConfigurationPropertyBagService.Get<bool>(config.Configuration, ConfigPropName.SelectDocTypesAtRuntime);
			if (!hasSelectDocTypesAtRuntime)
			{
				docTypeIds.AddRange(ConfigurationPropertyBagService.GetList<string>(config.Configuration, ConfigPropName.DocumentTypes).Select(id => Convert.ToInt64(id)));
			}

			if (!docTypeIds.HasItems())
			{
				return ret;
			}

			// Each element of the "users" list becomes a user record; usertype 0 is a user and 1
			// is a group. ToDictionary throws if the same usernum appears twice with the same
			// type.
			List<rptdataproviderxuser> rptDataProviderUsers = ((ElementList)commandData["users"])
				.Select(e => e.ToDataObject<rptdataproviderxuser>())
				.ToList();

			Dictionary<long, List<long>> users = rptDataProviderUsers.Where(u => u.usertype == 0)   // users
				.ToDictionary(u => u.usernum, u => new List<long>());
			Dictionary<long, List<long>> userGroups = rptDataProviderUsers.Where(ug => ug.usertype == 1)   // user groups
				.ToDictionary(ug => ug.usernum, ug => new List<long>());

			Dictionary<long, string> docTypeNames = new Dictionary<long, string>();
			using (IDisposableResults result = ExecuteDocTypeAccessQuery(ReportingDashboardsProvider.GetRequiredService<IDataProviderExecutionDataAccess>(),
					session.DataSourceName, docTypeIds, users.Keys, userGroups.Keys))
			{
				// Only the two query variants that join group membership return user numbers, so
				// user rows are read only when users were requested.
				bool trackingUsers = users.HasItems();
				foreach (AggregateDataObject data in result)
				{
					usergroupconfig ugc = data.GetDataObject<usergroupconfig>();
					List<long> docTypes = null;
					// A row counts toward a group only when that group was in the request; the
					// Contains check stops a type from being added twice when several members
					// bring back the same group row.
					if (userGroups.TryGetValue(ugc.usergroupnum, out docTypes)
						&& !docTypes.Contains(ugc.itemtypenum))
					{
						docTypes.Add(ugc.itemtypenum);
					}

					if (trackingUsers)
					{
						userxusergroup uxug = data.GetDataObject<userxusergroup>();
						List<long> docTypesForUser = null;
						if (users.TryGetValue(uxug.usernum, out docTypesForUser)
							&& !docTypesForUser.Contains(ugc.itemtypenum))
						{
							docTypesForUser.Add(ugc.itemtypenum);
						}
					}

					// Names are cached here while reading results, so the reporting loops below
					// rarely need their own lookups.
					if (!docTypeNames.ContainsKey(ugc.itemtypenum))
					{
						DocumentType dt = DocumentType.FromID(session.DataSourceName, ugc.itemtypenum);
						if (dt != null)
						{
							docTypeNames.Add(ugc.itemtypenum, dt.NameLocalized);
						}
					}
				}
			}

			foreach (var user in users)
			{
				// Lazy: it is evaluated once for HasItems and again for the loop, both times
				// against the finished access lists.
				var docTypesNotAccessed = docTypeIds.Where(dt => !user.Value.Contains(dt));
				if (!docTypesNotAccessed.HasItems())
				{
					continue;
				}

				foreach (var dt in docTypesNotAccessed)
				{
					string dtName = string.Empty;
					// A type missing from the cache is looked up once and cached; a type that no
					// longer exists is skipped silently instead of being reported.
					if (!docTypeNames.TryGetValue(dt, out dtName))
					{
						DocumentType realDt = DocumentType.FromID(session.DataSourceName, dt);
						if (realDt == null)
						{
							continue;
						}

						docTypeNames.Add(dt, realDt.NameLocalized);
						dtName = realDt.NameLocalized;
					}

					Element e = new Element();
					e["usernum"] = user.Key;
					e["usertype"] = 0;
					e["id"] = dt;
					e["doctype"] = dtName;
					ret.AddFast(e);
				}
			}

			// Same reporting as for users, but entries carry usertype 1 and the group number.
			foreach (var userGroup in userGroups)
			{
				var docTypesNotAccessed = docTypeIds.Where(dt => !userGroup.Value.Contains(dt));
				if (!docTypesNotAccessed.HasItems())
				{
					continue;
				}

				foreach (var dt in docTypesNotAccessed)
				{
					string dtName = string.Empty;
					if (!docTypeNames.TryGetValue(dt, out dtName))
					{
						DocumentType realDt = DocumentType.FromID(session.DataSourceName, dt);
						if (realDt == null)
						{
							continue;
						}

						docTypeNames.Add(dt, realDt.NameLocalized);
						dtName = realDt.NameLocalized;
					}

					Element e = new Element();
					e["usernum"] = userGroup.Key;
					e["usertype"] = 1;
					e["id"] = dt;
					e["doctype"] = dtName;
					ret.AddFast(e);
				}
			}

			return ret;
		}

		/// <summary>
		/// Used when both users and groups are requested. The left outer join keeps group
		/// configuration rows for groups without members, so groups are matched on their own. The
		/// three IN lists bind in order: document types, user numbers, group numbers.
		/// </summary>
		private static readonly Query _getDocumentTypeAccessQuery = Select
			.Columns(usergroupconfig.Columns.USERGROUPNUM, usergroupconfig.Columns.ITEMTYPENUM, userxusergroup.Columns.USERNUM)
			.From<usergroupconfig>()
			.LeftOuterJoin<userxusergroup>().On
				.Column(userxusergroup.Columns.USERGROUPNUM)
				.Equals
				.Column(usergroupconfig.Columns.USERGROUPNUM)
			.Where
				.Column(usergroupconfig.Columns.ITEMTYPENUM).In.Values
			.And
			.BeginScope
				.Column(userxusergroup.Columns.USERNUM).In.Values
			.Or
				.Column(usergroupconfig.Columns.USERGROUPNUM).In.Values
			.EndScope
			.EndQuery;

		/// <summary>
		/// Used when only users are requested. The inner join keeps only groups that have members
		/// in the user list; the lists bind as document types, then user numbers.
		/// </summary>
		private static readonly Query _getDocumentTypeUserAccessQuery = Select
			.Columns(usergroupconfig.Columns.USERGROUPNUM, usergroupconfig.Columns.ITEMTYPENUM, userxusergroup.Columns.USERNUM)
			.From<usergroupconfig>()
			.InnerJoin<userxusergroup>().On
				.Column(userxusergroup.Columns.USERGROUPNUM)
				.Equals
				.Column(usergroupconfig.Columns.USERGROUPNUM)
			.Where
				.Column(usergroupconfig.Columns.ITEMTYPENUM).In.Values
			.And
				.Column(userxusergroup.Columns.USERNUM).In.Values
			.EndQuery;

		/// <summary>
		/// Used when only groups are requested. There is no membership join, so rows carry no user
		/// number; the lists bind as document types, then group numbers.
		/// </summary>
		private static readonly Query _getDocumentTypeUserGroupAccessQuery = Select
			.Columns(usergroupconfig.Columns.USERGROUPNUM, usergroupconfig.Columns.ITEMTYPENUM)
			.From<usergroupconfig>()
			.Where
				.Column(usergroupconfig.Columns.ITEMTYPENUM).In.Values
			.And
				.Column(usergroupconfig.Columns.USERGROUPNUM).In.Values
			.EndQuery;

		/// <summary>
		/// Picks the query from which lists are non-empty. The argument order has to match the IN
		/// placeholders of the chosen query.
		/// </summary>
		private static IDisposableResults ExecuteDocTypeAccessQuery(IDataProviderExecutionDataAccess da, string dataSourceName
			, IEnumerable<long> docTypes, IEnumerable<long> userAccess, IEnumerable<long> userGroupAccess)
		{
			if (userAccess.HasItems() && userGroupAccess.HasItems())
			{
				return da.ExecuteReader(dataSourceName, _getDocumentTypeAccessQuery, new InClauseList(docTypes), new InClauseList(userAccess), new InClauseList(userGroupAccess));
			}
			else if (userAccess.HasItems())
			{
				return da.ExecuteReader(dataSourceName, _getDocumentTypeUserAccessQuery, new InClauseList(docTypes), new InClauseList(userAccess));
			}
			else
			{
				return da.ExecuteReader(dataSourceName, _getDocumentTypeUserGroupAccessQuery, new InClauseList(docTypes), new InClauseList(userGroupAccess));
			}
		}

		/// <summary>
		/// Base columns come first, then geolocation columns when asked for; both ColumnInfoHandler
		/// fields are set once in the constructor.
		/// </summary>
		private ColumnInfoHandler GetAllColumnInfos(bool includeGeolocation)
		{
			if (includeGeolocation)
			{
				return _columnInfoHandler.Concat(_geoColumnInfoHandler);
			}

			return _columnInfoHandler;
		}

		/// <summary>
		/// The ids here serve both as custom field IDs in the XML configuration and as row column
		/// names. Keyword columns instead use "keyword" followed by the keyword type number.
		/// </summary>
		private static class ColumnIds
		{
			public const string DocumentID = "itemnum";
			public const string DocumentName = "itemname";
			public const string DocumentDate = "itemdate";
			public const string DocumentTypeName = "itemtypename";
			public const string DocumentTypeID = "itemtypenum";
			public const string DocumentStoredDate = "datestored";
			public const string AuthorID = "usernum";
			public const string AuthorName = "username";
			public const string QueueName = "statename";
			public const string EntryTime = "entrytime";
			public const string Batch = "batchnum";
			public const string NotesContent = "notetext";
			public const string NoteCount = "notecount";
			public const string NoteTypeName = "notetypename";
			public const string GeoAltitude = "altitude";
			public const string GeoBearing = "bearing";
			public const string GeoHorizontalAccuracy = "accuracy";
			public const string GeoLatitude = "geolatitude";
			public const string GeoLongitude = "geolongitude";
			public const string GeoTimestamp = "timestamp";
			public const string GeoVerticalAccuracy = "verticalaccuracy";
			public const string GeoLocItemDataSource = "geolocitemdatasource";
		}

		/// <summary>
		/// Passed to the base constructor to identify this engine within the ReportServices
		/// catalog.
		/// </summary>
		public static readonly Guid QUERY_ENGINE_ID = new Guid("3D851D82-AD37-48F5-9A28-7320C9E09576");

		#region Query Columns

		/// <summary>
		/// Query column whose name is either given directly or looked up lazily from a string key,
		/// and which carries an optional input definition for filter columns.
		/// </summary>
		internal class QueryColumnImpl : QueryColumn
		{
			/// <summary>
			/// Falls back to the unique id as the name when no column name is given. TryGetColumn
			/// relies on this for built-in filter columns, where it passes a null name.
			/// </summary>
			public QueryColumnImpl(ReportDataTypeCode type, string uniqueId, string columnName
				, InputDefinition inputDefinition = null)
				: base(type, uniqueId)
			{
				_inputDefinition = inputDefinition;
				_nameLocalized = columnName ?? uniqueId;
			}

			public QueryColumnImpl(string nameKey, ReportDataTypeCode type, string uniqueId
				, InputDefinition inputDefinition = null)
				: base(type, uniqueId)
			{
				_inputDefinition = inputDefinition;
				_nameKey = nameKey;
			}

			/// <summary>
			/// A name given explicitly takes precedence; otherwise the string key is localized on
			/// each read.
			/// </summary>
			public override string NameLocalized
			{
				get
				{
					return _nameLocalized ?? Strings.GetString(_nameKey);
				}
			}

			/// <summary>
			/// Help text comes only from the input definition, so it is null for a column without
			/// one.
			/// </summary>
			public override string HelpText
			{
				get { return _inputDefinition?.HelpText; }
			}

			public override InputDefinition GetInputDefinition()
			{
				return _inputDefinition;
			}

			private string _nameLocalized;
			private string _nameKey;
			private InputDefinition _inputDefinition;
		}

		#endregion Query Columns

		/// <summary>
		/// Base and geolocation column registries; the constructor fills both, and after that they
		/// are only read.
		/// </summary>
		private ColumnInfoHandler _columnInfoHandler = new ColumnInfoHandler(false);
		private ColumnInfoHandler _geoColumnInfoHandler = new ColumnInfoHandler(false);

		/// <summary>
		/// Resolves a column id to a query column. The runtime doc type group and doc type filters
		/// come first, then keyword columns ("keyword" plus a number), then built-in columns
		/// including the geolocation ones. In filter mode the result is rebuilt with the configured
		/// input definition where there is one. Returns false for an unknown keyword type or column
		/// id.
		/// </summary>
		public override bool TryGetColumn(ISession session, GetColumnParams args, out
			QueryColumn column)
		{
			column = null;

			if (args.ColumnMode == DataProviderColumnMode.Filter
				&& ConfigurationPropertyBagService.Get<bool>(args.Configuration, ConfigPropName.SelectDocTypesAtRuntime)
				&& (args.ColumnID == Schema.itemtypegroup.Columns.ITEMTYPEGROUPNUM || args.ColumnID == Schema.doctype.Columns.ITEMTYPENUM))
			{
				InputDefinition def;
				if (args.ColumnID == Schema.itemtypegroup.Columns.ITEMTYPEGROUPNUM)
				{
					IDocumentQueryHelperService docHelper = ReportingDashboardsProvider.GetRequiredService<IDocumentQueryHelperService>();
					def = docHelper.CreateDocumentTypeGroupInputDefinition(session);
				}
				else //DocType
				{
					def = DocumentQueryHelper.CreateDocumentTypeInputDefinition();
				}

				column = new QueryColumnImpl(ReportDataTypeCode.LabeledString, args.ColumnID, def.Caption, def);
			}
			else
			{
				if (args.ColumnID.StartsWith("keyword"))
				{
					// Drops the 7-character "keyword" prefix: "keyword42" gives 42. A non-numeric
					// remainder makes Convert.ToInt64 throw.
					long keywordTypeNum = Convert.ToInt64(args.ColumnID.Substring(7));
					var keywordType = KeywordType.FromID(args.ReportingDataSource, keywordTypeNum);
					if (keywordType == null)
					{
						return false;
					}

					column = new QueryColumnImpl(ReportDataTypeCodeService.GetReportDataTypeCode(keywordType.DataType, false), args.ColumnID, keywordType.NameLocalized);
				}
				else
				{
					ColumnInfo colInfo;
					var allColumns = GetAllColumnInfos(true);
					if (!allColumns.TryGetColumn(args.ColumnID, out colInfo))
					{
						return false;
					}

					column = colInfo.QueryColumn;
				}
			}

			// This parsed configuration is not used below; the input definitions are rebuilt from
			// args.Configuration itself.
			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());
			if (args.ColumnMode == DataProviderColumnMode.Filter)
			{
				// The field scan filters on bare keyword numbers, while the returned definitions
				// are matched against the full column id. Example: "keyword42" scans field "42"
				// and keeps the definition whose ID is "keyword42".
				string id = args.ColumnID.StartsWith("keyword")
					? args.ColumnID.Substring("keyword".Length)
					: args.ColumnID;
				var inputDef = CreateInputDefinitions(session, args.Configuration, true, id).FirstOrDefault(def => def.ID == args.ColumnID);

				if (inputDef != null)
				{
					string nameLocalized = null;
					if (args.ColumnID.StartsWith("keyword"))
					{
						nameLocalized = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(id))?.NameLocalized;
					}
					// The data type code is kept from the column resolved above. Built-in columns
					// pass a null name, so their name falls back to the column id.
					column = new QueryColumnImpl(column.ReportDataTypeCode, args.ColumnID, nameLocalized, inputDef);
				}
			}

			return column != null;
		}

		/// <summary>
		/// Display columns follow the XML field configuration, checked against all columns
		/// including geolocation for the session's data source.
		/// </summary>
		public override IEnumerable<QueryColumn> GetAllDisplayColumns(ISession session, DataProviderConfiguration config)
		{
			return UtilityMethods.GetDisplayColumns(new CustomFieldXmlConfig(config.Configuration.GetXmlDocument()), GetAllColumnInfos(true), session.DataSourceName);
		}

		/// <summary>
		/// Returns 0 without searching when no usable document type remains; otherwise it counts
		/// with the same query that GenerateResults runs.
		/// </summary>
		protected override long ExecuteQueryCountImpl(ISession session, ExecuteQueryParams args)
		{
			Session sess = session.SafelyCastToSession();

			DocumentQuery docQuery = null;
			if (!CreateQuery(sess, args, out docQuery))
			{
				return 0;
			}

			return docQuery.ExecuteCount();
		}

		/// <summary>
		/// Execution and preview produce the same rows; GenerateResults itself applies no preview
		/// limit.
		/// </summary>
		protected override IEnumerable<IRDDataRow> GenerateExecuteResults(ISession session, ExecuteQueryParams args)
		{
			return GenerateResults(session, args);
		}

		protected override IEnumerable<IRDDataRow> GeneratePreviewResults(ISession session, ExecuteQueryParams args)
		{
			return GenerateResults(session, args);
		}

		/// <summary>
		/// Iterator, so the search runs only when the caller starts enumerating. Rows stream one by
		/// one unless geolocation columns are requested and licensed. In that case all rows are
		/// buffered so locations can be added, and duplicate rows inserted, before any row is
		/// returned.
		/// </summary>
		private IEnumerable<IRDDataRow> GenerateResults(ISession session, ExecuteQueryParams args)
		{
			Session sess = session.SafelyCastToSession();

			DocumentQuery docQuery = null;
			if (!CreateQuery(sess, args, out docQuery))
			{
				yield break;
			}

			var columns = args.GetRDColumns(session, this);
			bool hasGeoData = false;
			if (LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.Brainware))
			{
				hasGeoData = columns.Any(col => geoLocationColumnNames.Contains(col.Name));
			}

			DocumentResults results = docQuery.Execute();
			// Row-level security is switched off on the results, and the security keyword setting
			// is copied from the query.
			results.Secure = false;
			results.IgnoreSecurityKeywords = docQuery.IgnoreSecurityKeywords;

			Dictionary<DisplayItemAttribute, int> attributeMap = new Dictionary<DisplayItemAttribute, int>();
			Dictionary<long, int> keywordMap = new Dictionary<long, int>();
			Dictionary<long, string> localizedQueueNames = new Dictionary<long, string>();
			// Records where each requested attribute and keyword sits within a document's display
			// items, so GetDataRow can index into them directly. A display item type that is
			// neither an attribute nor a keyword is not mapped.
			foreach (QueryDisplayItem item in results.DisplayItems)
			{
				if (item.Type == DisplayItemTokenType.Attribute)
				{
					attributeMap.Add((DisplayItemAttribute)item.TokenValue, (int)item.DisplayIndex);
				}
				else if (item.Type == DisplayItemTokenType.Keyword)
				{
					keywordMap.Add(item.KeywordType.ID, (int)item.DisplayIndex);
				}
			}

			// Shared with GetDataRow, which records which rows need a location for which document
			// id. Only the buffered path reads it afterwards.
			Dictionary<long, List<IRDDataRow>> geolocatedToQuery = new Dictionary<long, List<IRDDataRow>>();

			if (hasGeoData)
			{
				// Generate new result list in order to fill in location information after the fact
				List<IRDDataRow> rowResults = new List<IRDDataRow>();

				// A limit of 0 or less means no limit. Example: a limit of 100 stops after 100
				// documents, but the row count can then grow when FillInGeoLocations inserts extra
				// rows for documents with several locations.
				long rows = args.QueryRowLimit > 0 ? args.QueryRowLimit : long.MaxValue;

				foreach (Document document in results)
				{
					rowResults.Add(GetDataRow(sess, args, document, attributeMap, keywordMap, localizedQueueNames, geolocatedToQuery));

					if (--rows <= 0)
					{
						break;
					}
				}

				if (geolocatedToQuery.Any())
				{
					FillInGeoLocations(columns, rowResults, geolocatedToQuery, sess.DataSourceName);
				}

				foreach (IRDDataRow row in rowResults)
				{
					yield return row;
				}
			}
			else
			{
				foreach (Document document in results)
				{
					yield return GetDataRow(sess, args, document, attributeMap, keywordMap, localizedQueueNames, geolocatedToQuery);
				}
			}
		}

		/// <summary>
		/// Fills one new row by looking at each of its column names. Attribute columns index into
		/// the document's display items through attributeMap, which only holds attributes that
		/// GetQueryEngineDisplayItemAttributes requested from the configured fields.
		/// </summary>
		private IRDDataRow GetDataRow(Session sess, ExecuteQueryParams args, Document document,
			Dictionary<DisplayItemAttribute, int> attributeMap, Dictionary<long, int> keywordMap,
			Dictionary<long, string> localizedQueueNames,
			Dictionary<long, List<IRDDataRow>> geolocatedToQuery)
		{
			var dataRow = NewDataRow(sess, args);

			bool dataRowRestrictedCalled = false;

			foreach (IRDColumn column in dataRow.Columns)
			{
				switch (column.Name)
				{
					case ColumnIds.DocumentID:
						var itemId = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.DocumentID]]);
						dataRow.TrySetColumnValue(column.Name, itemId.Value);
						break;

					// The date and the other attribute-backed cases below fail with a missing-key
					// error if their attribute was not requested for this query.
					case ColumnIds.DocumentDate:
						var itemDate = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.DocumentDate]]);
						dataRow.TrySetColumnValue(column.Name, itemDate.Value);
						break;

					case ColumnIds.DocumentName:
						dataRow.TrySetColumnValue(column.Name, document.NameLocalized);
						break;

					case ColumnIds.DocumentStoredDate:
						dataRow.TrySetColumnValue(column.Name, document.DateStored);
						break;

					case ColumnIds.DocumentTypeName:
						var docTypeName = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.DocumentTypeName]]);
						dataRow.TrySetColumnValue(column.Name, docTypeName.Value);
						break;

					case ColumnIds.DocumentTypeID:
						var docType = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.DocumentTypeId]]);
						dataRow.TrySetColumnValue(column.Name, docType.Value);
						break;

					case ColumnIds.EntryTime:
						var entryTime = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.EntryTime]]);
						dataRow.TrySetColumnValue(column.Name, entryTime.Value);
						break;

					case ColumnIds.AuthorID:
						var userNum = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.AuthorID]]);
						dataRow.TrySetColumnValue(column.Name, userNum.Value);
						break;

					case ColumnIds.AuthorName:
						var userName = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.AuthorName]]);
						dataRow.TrySetColumnValue(column.Name, userName.Value);
						break;

					case ColumnIds.Batch:
						var batch = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.Batch]]);
						dataRow.TrySetColumnValue(column.Name, batch.Value);
						break;

					case ColumnIds.NotesContent:
						var notes = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.NotesContent]]);
						dataRow.TrySetColumnValue(column.Name, notes.Value);
						break;

					case ColumnIds.NoteCount:
						var noteCount = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.NoteCount]]);
						dataRow.TrySetColumnValue(column.Name, noteCount.Value);
						break;

					case ColumnIds.NoteTypeName:
						var noteTypeName = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.NoteTypeName]]);
						dataRow.TrySetColumnValue(column.Name, noteTypeName.Value);
						break;

					case ColumnIds.QueueName:
						string queueName = null;
						long? queueNum = null;
						// The queue name comes in two tiers. A localized queue name is looked up
						// through the StateNum value when there is one; otherwise the raw State
						// text is used.
						if (attributeMap.ContainsKey(DisplayItemAttribute.StateNum))
						{
							decimal? value = ((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.StateNum]]).GetValue<decimal?>();
							if (value != null)
							{
								queueNum = (long)value;
								// save some hits to LocalizedConfigItem
								if (!localizedQueueNames.TryGetValue(queueNum.Value, out queueName))
								{
									// The name is cached per queue number in localizedQueueNames,
									// so each queue is looked up at most once per result set.
									LocalizedConfigItem queue = LocalizedConfigItem.GetLocalizedName(sess.DataSourceName, Meldanix.ConfigurationItemType.DocumentQueue, queueNum.Value);
									if (queue != null)
									{
										queueName = queue.TranslatedValue;
										localizedQueueNames.Add(queueNum.Value, queueName);
									}
								}
							}
						}

						// The raw State text is cached too, under the queue number when one was
						// read. Example: queue 4 with no localized entry stores its State text
						// under 4, and later rows with queue 4 reuse it from the cache.
						if (queueName == null)
						{
							queueName = (((Docs.DocumentDisplayItem)document.DisplayItems[attributeMap[DisplayItemAttribute.State]])).Value;
							if (queueNum != null)
							{
								localizedQueueNames.Add(queueNum.Value, queueName);
							}
						}

						dataRow.TrySetColumnValue(column.Name, queueName);
						break;

					case ColumnIds.GeoTimestamp:
					case ColumnIds.GeoAltitude:
					case ColumnIds.GeoBearing:
					case ColumnIds.GeoHorizontalAccuracy:
					case ColumnIds.GeoLatitude:
					case ColumnIds.GeoLongitude:
					case ColumnIds.GeoVerticalAccuracy:
					case ColumnIds.GeoLocItemDataSource:
						// A row is registered only once per document, however many geolocation
						// columns it has; the values themselves are written later by
						// FillInGeoLocations.
						if (!dataRowRestrictedCalled)
						{
							List<IRDDataRow> rows;
							if (!geolocatedToQuery.TryGetValue(document.ID, out rows))
							{
								rows = new List<IRDDataRow>();
								geolocatedToQuery.Add(document.ID, rows);
							}

							rows.Add(dataRow);

							dataRowRestrictedCalled = true;
						}

						break;

					// Every other column name is treated as "keyword" plus a keyword type number.
					// That number has to be in keywordMap, meaning the query requested the keyword
					// as a display item.
					default:
						// Handle Keyword columns
						var keywordNumber = Convert.ToInt64(column.Name.Substring(7));
						var display = ((Docs.DocumentDisplayItem)document.DisplayItems[keywordMap[keywordNumber]]);
						var currencyFormat = CurrencyFormatUtility.GetDefault();
						DocumentQueryHelper.SetKeywordColumnValue(dataRow, sess, keywordNumber, currencyFormat, display);

						break;
				}
			}

			return dataRow;
		}

		/// <summary>
		/// Fetches every location for the registered documents in one call and writes them into the
		/// rows. A document with several locations gets its row repeated once per location.
		/// Example: document 9 at position 4 with three locations fills the original and inserts
		/// clones at positions 5 and 6. Documents without locations keep empty geolocation cells.
		/// </summary>
		private void FillInGeoLocations(IEnumerable<IRDColumn> columns,
			IList<IRDDataRow> rowResults,
			Dictionary<long, List<IRDDataRow>> geolocatedToQuery,
			string dataSourceName)
		{
			GeoLocationList geoLocations = GeoLocation.GetGeoLocationFromDocIDs(dataSourceName, geolocatedToQuery.Keys);
			// With no location list returned, all geolocation cells stay unset.
			if (geoLocations == null)
			{
				return;
			}

			IEnumerable<string> geoColumnNames =
				columns.Where(column => geoLocationColumnNames.Contains(column.Name)).Select(column => column.Name);

			foreach (var group in geoLocations.GroupBy(loc => loc.DocumentID))
			{
				List<IRDDataRow> rows;
				if (geolocatedToQuery.TryGetValue(group.Key, out rows))
				{
					foreach (IRDDataRow row in rows)
					{
						if (group.Count() == 1)
						{
							this.FillInGeoLocation(group.First(), row, geoColumnNames);
						}
						else
						{
							// The row is found by searching the list, which is linear, and the
							// clones are inserted right after it so they stay next to the
							// original.
							int rowIndex = rowResults.IndexOf(row);

							List<Tuple<GeoLocation, IRDDataRow>> rowsToFill = new List<Tuple<GeoLocation, IRDDataRow>>();
							rowsToFill.Add(new Tuple<GeoLocation, IRDDataRow>(group.First(), row));
							foreach (GeoLocation additionalLocation in group.Skip(1))
							{
								// Clones are taken before the original is filled, so each copy
								// starts with the document's other values and then gets only its
								// own location.
								IRDDataRow newRow = (IRDDataRow)row.Clone();
								rowResults.Insert(++rowIndex, newRow);

								rowsToFill.Add(new Tuple<GeoLocation, IRDDataRow>(additionalLocation, newRow));
							}

							foreach (var rowToFill in rowsToFill)
							{
								this.FillInGeoLocation(rowToFill.Item1, rowToFill.Item2, geoColumnNames);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Writes only the geolocation columns the report asked for. The source enum becomes
		/// localized text, and a source value not listed below leaves that cell unset.
		/// </summary>
		private void FillInGeoLocation(GeoLocation geoLocation, IRDDataRow dataRow, IEnumerable<string> geoColumnNames)
		{
			foreach (string geoColumnName in geoColumnNames)
			{
				switch (geoColumnName)
				{
					case ColumnIds.GeoAltitude:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.Altitude);
						break;
					case ColumnIds.GeoBearing:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.Bearing);
						break;
					case ColumnIds.GeoHorizontalAccuracy:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.HorizontalAccuracy);
						break;
					case ColumnIds.GeoLatitude:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.Latitude);
						break;
					case ColumnIds.GeoLongitude:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.Longitude);
						break;
					case ColumnIds.GeoTimestamp:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.Timestamp);
						break;
					case ColumnIds.GeoVerticalAccuracy:
						dataRow.TrySetColumnValue(geoColumnName, geoLocation.VerticalAccuracy);
						break;
					case ColumnIds.GeoLocItemDataSource:
						switch (geoLocation.Source)
						{
							case GeoLocation.LocationSource.None:
								dataRow.TrySetColumnValue(geoColumnName, Strings.GetString("STR_RS_GEOLOCATION_SOURCE_NONE"));
								break;
							case GeoLocation.LocationSource.Device:
								dataRow.TrySetColumnValue(geoColumnName, Strings.GetString("STR_RS_GEOLOCATION_SOURCE_DEVICE"));
								break;
							case GeoLocation.LocationSource.Geocoder:
								dataRow.TrySetColumnValue(geoColumnName, Strings.GetString("STR_RS_GEOLOCATION_SOURCE_GEOCODER"));
								break;
							case GeoLocation.LocationSource.Processor:
								dataRow.TrySetColumnValue(geoColumnName, Strings.GetString("STR_RS_GEOLOCATION_SOURCE_PROCESSOR"));
								break;
							case GeoLocation.LocationSource.EmbeddedImageMetaData:
								dataRow.TrySetColumnValue(geoColumnName, Strings.GetString("STR_RS_GEOLOCATION_SOURCE_IMAGEMETADATA"));
								break;
							case GeoLocation.LocationSource.CoordinateKeyword:
								dataRow.TrySetColumnValue(geoColumnName, Strings.GetString("STR_RS_GEOLOCATION_SOURCE_COORDINATEKEYWORD"));
								break;
						}
						break;
				}
			}
		}

		/// <summary>
		/// Turns the configured filter fields into the display attributes the search must return.
		/// Geolocation fields request nothing useful because their values come from the separate
		/// location lookup. Keyword fields are not handled here and unknown ids yield nothing.
		/// </summary>
		private static IEnumerable<DisplayItemAttribute> GetQueryEngineDisplayItemAttributes(CustomFieldXmlConfig xmlConfig)
		{
			foreach (var field in xmlConfig.Where(f => f.Source == FieldSource.Filter))
			{
				switch (field.ID)
				{
					case ColumnIds.DocumentID:
						yield return DisplayItemAttribute.DocumentID;
						break;
					case ColumnIds.DocumentName:
						yield return DisplayItemAttribute.DocumentName;
						break;
					case ColumnIds.DocumentDate:
						yield return DisplayItemAttribute.DocumentDate;
						break;
					case ColumnIds.DocumentTypeName:
						yield return DisplayItemAttribute.DocumentTypeName;
						break;
					case ColumnIds.DocumentTypeID:
						yield return DisplayItemAttribute.DocumentTypeId;
						break;
					case ColumnIds.AuthorID:
						yield return DisplayItemAttribute.AuthorID;
						break;
					case ColumnIds.AuthorName:
						yield return DisplayItemAttribute.AuthorName;
						break;
					// Both values are needed because GetDataRow prefers the localized queue name
					// found through StateNum and falls back to State.
					case ColumnIds.QueueName:
						yield return DisplayItemAttribute.State;
						yield return DisplayItemAttribute.StateNum;
						break;
					case ColumnIds.EntryTime:
						yield return DisplayItemAttribute.EntryTime;
						break;
					case ColumnIds.Batch:
						yield return DisplayItemAttribute.Batch;
						break;
					case ColumnIds.NotesContent:
						yield return DisplayItemAttribute.NotesContent;
						break;
					case ColumnIds.NoteCount:
						yield return DisplayItemAttribute.NoteCount;
						break;
					case ColumnIds.NoteTypeName:
						yield return DisplayItemAttribute.NoteTypeName;
						break;
					case ColumnIds.GeoAltitude:
					case ColumnIds.GeoBearing:
					case ColumnIds.GeoHorizontalAccuracy:
					case ColumnIds.GeoLatitude:
					case ColumnIds.GeoLongitude:
					case ColumnIds.GeoTimestamp:
					case ColumnIds.GeoVerticalAccuracy:
					case ColumnIds.GeoLocItemDataSource:
						yield return DisplayItemAttribute.Unused;
						break;
					case ColumnIds.DocumentStoredDate:
						// Intentionally not yielding DateStored enum value here as adding
						// this attribute to the AttribValueList causes search results retrieval
						// to fail with a "Nonrecoverable RM error."
						break;
				}
			}
		}

		/// <summary>
		/// The same strings as the geolocation ColumnIds constants; they are used to tell whether a
		/// requested column is a geolocation one, so the two lists must stay the same.
		/// </summary>
		private static readonly string[] geoLocationColumnNames = new string[]
		{
			"altitude",
			"bearing",
			"accuracy",
			"geolatitude",
			"geolongitude",
			"timestamp",
			"verticalaccuracy",
			"geolocitemdatasource"
		};

		#region Query Creation Helpers
		/// <summary>
		/// Builds the document search, or returns false when no document type is left to search.
		/// Runtime-selected types are filtered by the session's View privilege; configured types
		/// are not filtered here. The search is built inside a security override so that keywords
		/// and attributes the user lacks rights to can still be criteria or display items.
		/// </summary>
		private static bool CreateQuery(Session session, ExecuteQueryParams args, out DocumentQuery docQuery)
		{
			docQuery = null;

			// In the configured-types path this stays a lazy sequence, so Any() and
			// AddKeywordsToQuery each resolve the ids again.
			var docTypes = GetParameterDocTypes(args);
			if (ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>().Get<bool>(args.Configuration, ConfigPropName.SelectDocTypesAtRuntime))
			{
				docTypes = docTypes
					.Where(dt => dt.GetDocumentTypePrivilege(session, DocumentPrivilege.View))
					.ToList();
			}

			if (!docTypes.Any())
			{
				return false;
			}

			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(args.Configuration.GetXmlDocument());

			// Let the user run a search for keywords or attributes that they don't
			// have the necessary rights for.
			using (session.Security.OverrideDocumentQuerySecurityChecks())
			{
				docQuery = new DocumentQuery(session);
				// Consuming and both kinds of sorting are turned off on the search.
				docQuery.ConsumeQuery = false;
				docQuery.AllowSort = false;
				docQuery.AllowDefaultSort = false;

				CustomFieldInfo dateField;
				// A date range is added only when the document date is configured as a filter
				// field.
				if (xmlConfig.TryGetField(ColumnIds.DocumentDate, FieldSource.Filter, out dateField))
				{
					DocumentQueryHelper.AddDateRangeToDocumentQuery(dateField, docQuery, args, xmlConfig.Converted);
				}

				DocumentQueryHelper.AddKeywordsToQuery(session, docQuery, args, xmlConfig, docTypes);

				// Attributes
				foreach (DisplayItemAttribute attribute in GetQueryEngineDisplayItemAttributes(xmlConfig))
				{
					docQuery.AddDisplayAttribute(attribute);
				}

				// When the key is missing, security keywords are ignored; OnInitNewConfiguration
				// writes the key as true, so new configurations respect them.
				bool ignoreSecurityKeywords = true;
				if (args.Configuration.ContainsKey(ConfigPropName.RespectSecurityKeywords))
				{
					ignoreSecurityKeywords = !ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>().Get<bool>(args.Configuration, ConfigPropName.RespectSecurityKeywords);
				}

				docQuery.IgnoreSecurityKeywords = ignoreSecurityKeywords;

				return true;
			}
		}

		/// <summary>
		/// Gets the document types to search, either from runtime parameters with the document type
		/// ID (several are allowed) or from the configured id list. In both cases ids that no
		/// longer resolve are dropped, and a non-numeric id makes Convert.ToInt64 throw.
		/// </summary>
		private static IEnumerable<DocumentType> GetParameterDocTypes(ExecuteQueryParams args)
		{
			var config = ReportingDashboardsProvider.GetRequiredService<IConfigurationPropertyBagService>();
			IEnumerable<DocumentType> docTypes;
			if (config.Get<bool>(args.Configuration, ConfigPropName.SelectDocTypesAtRuntime))
			{
				docTypes = args.DynamicParameters
					.Where(ip => ip.ID == ColumnIds.DocumentTypeID)
					.Select(ip => new { ip, dt = DocumentType.FromID(args.ReportingDataSource, Convert.ToInt64(ip.Value)) })
					.Where(a => a.dt != null)
					.Select(a => a.dt);
			}
			else
			{
				var dtStrings = config.GetList<string>(args.Configuration, ConfigPropName.DocumentTypes);
					docTypes = dtStrings
						.Select(strId => new { strId, dt = DocumentType.FromID(args.ReportingDataSource, Convert.ToInt64(strId)) })
						.Where(a => a.dt != null)
						.Select(a => a.dt);
			}

			return docTypes;
		}
		#endregion Query Creation Helpers

		/// <summary>
		/// Reports the external objects this configuration depends on. Configured document types
		/// are reported only when types are not chosen at run time; keyword fields are reported by
		/// their field ID as the keyword type number.
		/// </summary>
		IEnumerable<ObjectIdentifier> ISupportConfigurationImportExport.GetIdentifiersFromConfiguration(DataProviderConfiguration dpConfig)
		{
			if (!ConfigurationPropertyBagService.Get<bool>(dpConfig.Configuration, ConfigPropName.SelectDocTypesAtRuntime))
			{
				foreach (string docTypeNum in ConfigurationPropertyBagService.GetList<string>(dpConfig.Configuration, ConfigPropName.DocumentTypes))
				{
					yield return new ObjectIdentifier("doctype", Schema.doctype.Columns.ITEMTYPENUM, docTypeNum);
				}
			}

			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(dpConfig.Configuration.GetXmlDocument());
			foreach (var field in xmlConfig.Where(f => f.Source == FieldSource.Keyword))
			{
				yield return new ObjectIdentifier("keytypetable", Schema.keytypetable.Columns.KEYTYPENUM, field.ID);
			}
		}

		/// <summary>
		/// Returns a copy of the configuration with the remapped document type and keyword ids
		/// applied, and reports whether any modifier matched. Every document type modifier adds its
		/// new id, even if the old id was not configured. A keyword modifier replaces the field and
		/// renames its display column. Unmatched entries pass through unchanged.
		/// </summary>
		bool ISupportConfigurationImportExport.GetUpdatedConfiguration(ISession session,
			DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList,
			out DataProviderConfigurationEx config)
		{
			bool changed = false;

			IConfigurationPropertyBag configPropertyBag = ConfigurationPropertyBagProvider.CreateConfigurationPropertyBag();
			dpConfig.Configuration.CopyTo(configPropertyBag);

			HashSet<string> docTypes = new HashSet<string>();
			if (!ConfigurationPropertyBagService.Get<bool>(configPropertyBag, ConfigPropName.SelectDocTypesAtRuntime))
			{
				docTypes.AddRange(ConfigurationPropertyBagService.GetList<string>(configPropertyBag, ConfigPropName.DocumentTypes));
			}

			// Parsed from the incoming configuration, not the copy; its edited XML is written into
			// the copy further down.
			CustomFieldXmlConfig xmlConfig = new CustomFieldXmlConfig(dpConfig.Configuration.GetXmlDocument());

			List<string> configuredDocTypes = new List<string>();
			Dictionary<string, IDataProviderDisplayColumn> oldDispCols = new Dictionary<string, IDataProviderDisplayColumn>();
			Dictionary<string, IDataProviderDisplayColumn> newDispCols = new Dictionary<string, IDataProviderDisplayColumn>();
			oldDispCols.AddRange(dpConfig.DisplayColumns.Select(col => new KeyValuePair<string, IDataProviderDisplayColumn>(col.ColumnID, col)));

			foreach (var modObj in modifiedObjectList)
			{
				if (modObj.TableName == "doctype"
					&& modObj.ColumnName == Schema.doctype.Columns.ITEMTYPENUM)
				{
					docTypes.Remove(modObj.ColumnValue);
					configuredDocTypes.Add(modObj.UpdatedColumnValue);

					changed = true;
				}
				else if (modObj.TableName == "keytypetable"
					&& modObj.ColumnName == Schema.keytypetable.Columns.KEYTYPENUM)
				{
					CustomFieldInfo existingField;
					// Modifiers for keyword types that are not configured fields are ignored. If
					// the new keyword type cannot be found, the old field is still removed and the
					// change flag is left as it was.
					if (xmlConfig.TryGetField(modObj.ColumnValue, FieldSource.Keyword, out existingField))
					{
						// The user defines the order of the columns, so just remove the old
						// field and replace it with the new one.
						xmlConfig.Remove(existingField);
						KeywordType newKeyword = KeywordType.FromID(dpConfig.ReportingDataSource, Convert.ToInt64(modObj.UpdatedColumnValue));
						if (newKeyword != null)
						{
							var newField = xmlConfig.Add(modObj.UpdatedColumnValue, newKeyword.NameLocalized, existingField.Source, existingField.DataType);
							// Carries the old field's settings over to the replacement, so only
							// the id and name change.
							DocumentQueryHelper.CopyTo(existingField, newField);

							changed = true;

							// Replace the old display column with the new one. We need to make sure
							// and keep sort order here.
							IDataProviderDisplayColumn oldDisplayColumn;
							// The display column key carries the "keyword" prefix, unlike the
							// field ID. The clone keeps the old column's other settings and gets
							// the new id and keyword name.
							if (oldDispCols.TryGetValue("keyword" + modObj.ColumnValue, out oldDisplayColumn))
							{
								oldDispCols.Remove("keyword" + modObj.ColumnValue);
								IDataProviderDisplayColumn newDisplayColumn = oldDisplayColumn.Clone();
								newDisplayColumn.ColumnID = "keyword" + modObj.UpdatedColumnValue;
								newDisplayColumn.DisplayName = newKeyword.NameLocalized;
								newDispCols.Add(newDisplayColumn.ColumnID, newDisplayColumn);
							}
						}
					}
				}
			}

			// The remapped ids come first, followed by the configured ids that no modifier
			// matched.
			configuredDocTypes.AddRange(docTypes);
			newDispCols.AddRange(oldDispCols);

			ConfigurationPropertyBagService.SetList<string>(configPropertyBag, ConfigPropName.DocumentTypes, configuredDocTypes);
			configPropertyBag.Xml = xmlConfig.Xml;

			// The rebuilt configuration keeps the original data source, data provider and input
			// columns.
			config = new DataProviderConfigurationEx(dpConfig.ReportingDataSource, dpConfig.DataProvider
				, configPropertyBag, newDispCols.Values.ToList().AsReadOnly(), dpConfig.InputColumns);

			return changed;
		}

		/// <summary>
		/// Only keyword column ids can change; every other id is returned as it was.
		/// </summary>
		string ISupportConfigurationImportExport.GetUpdatedColumnID(ISession session,
			DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList,
			string columnID)
		{
			if (columnID.StartsWith("keyword"))
			{
				ObjectModifier modObj;
				return GetUpdatedColumnIDHelper(modifiedObjectList, columnID, out modObj);
			}

			return columnID;
		}

		/// <summary>
		/// Returns null when the column is not a keyword or when no modifier applies, so the caller
		/// keeps its values. Otherwise the new id comes with the new keyword type's name, or the
		/// old display name if the new type cannot be found.
		/// </summary>
		Tuple<string, string> ISupportConfigurationImportExport.GetUpdatedColumnIDAndDisplayName(ISession session,
			DataProviderConfigurationEx dpConfig, List<ObjectModifier> modifiedObjectList,
			string columnID, string displayName)
		{
			if (!columnID.StartsWith("keyword"))
			{
				return null;
			}

			ObjectModifier modObj;
			string newColumnId = GetUpdatedColumnIDHelper(modifiedObjectList, columnID, out modObj);
			if (modObj == null)
			{
				return null;
			}

			string newDisplayName = KeywordType.FromID(session.DataSourceName, Convert.ToInt64(modObj.UpdatedColumnValue))?.NameLocalized ?? displayName;

			return new Tuple<string, string>(newColumnId, newDisplayName);
		}

		/// <summary>
		/// Keys of the values this engine stores in the configuration property bag; DocumentTypes
		/// holds the type ids as strings.
		/// </summary>
		public static class ConfigPropName
		{
			public const string DocumentTypes = "DocumentTypes";
			public const string SelectDocTypesAtRuntime = "SelectDocTypesAtRuntime";
			public const string RespectSecurityKeywords = "RespectSecurityKeywords";
			public const string ConsolidateProperties = "ConsolidateProperties";
		}
	}
}
