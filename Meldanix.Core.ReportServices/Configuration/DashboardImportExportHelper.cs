/*
 * Runs the follow-up work that the configuration export and import process hands off for each
 * object type: data providers, dashboards, reports, categories, document compositions and
 * scheduler tasks. After import, rows carry new key values, so these hooks reset owners, clear
 * per-user dashboard layouts on Replace, and rewrite data provider IDs and column IDs stored in
 * XML layouts and link tables. Column remapping follows one path: TryGetDataProviderConfiguration
 * loads a provider's configuration, TryGetQueryEngineImportExportHandle finds its query engine's
 * import/export interface, the engine lists the objects the configuration refers to,
 * GetModifiedItems pairs each with its imported row, and the engine turns those pairs into a new
 * configuration or new column IDs. The class keeps no state of its own beyond the static prebuilt
 * modifier queries, and the methods that write open their own ConfigDataAccess.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Meldanix.Common.Core.ChangeControl;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Enumerations;
using Meldanix.Common.Core.ReportServices;
using Meldanix.Common.Core.ReportServices.XmlLayout;
using Meldanix.Core.ReportServices.Audit;
using Meldanix.Core.ReportServices.Data;
using Meldanix.Core.ReportServices.QueryEngines;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.ReportingDashboards;
using Meldanix.ReportingDashboards.Configuration;
using Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core;
using Meldanix.ReportingDashboards.Data;
using Meldanix.ReportingDashboards.Providers;
using Meldanix.ReportingDashboards.Services;
using Meldanix.ReportingDashboards.Shared;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Interfaces;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.ReportServices.Configuration
{
	/// <summary>
	/// The static modifier queries above are built once and take their values by position, in
	/// Set-then-Where order; for example _setDashboardxuserRoleType is called with role type,
	/// dashboard number, user number and user type, and the blob delete takes a single InClauseList
	/// for its IN list.
	/// </summary>
	public static class DashboardImportExportHelper
	{
		// dbo.dashboardinfo write operations
        private static IModifierQuery _setDashboardinfoUsernumByDashboardnum = Update<dashboardinfo>
            .Set.Column(dashboardinfo.Columns.USERNUM).Equals.Value
            .Where.Column(dashboardinfo.Columns.DASHBOARDNUM).Equals.Value
            .EndQuery;

        // dbo.rptdataprovider write operations
        private static IModifierQuery _setRptdataproviderUsernumByDataProviderId = Update<rptdataprovider>
			.Set.Column(rptdataprovider.Columns.USERNUM).Equals.Value
			.Where.Column(rptdataprovider.Columns.RPTPROVIDERNUM).Equals.Value
			.EndQuery;
		// dbo.dashboardxuser write operations
		private static IModifierQuery _setDashboardxuserRoleType = Update<dashboardxuser>
			.Set.Column(dashboardxuser.Columns.ROLETYPE).Equals.Value
			.Where.Column(dashboardxuser.Columns.DASHBOARDNUM).Equals.Value
			.And.Column(dashboardxuser.Columns.USERNUM).Equals.Value
			.And.Column(dashboardxuser.Columns.USERTYPE).Equals.Value
			.EndQuery;

        // dbo.userdashboardlayoutblob write operations
        private static IModifierQuery _deleteUserdashboardlayoutblobByObblobnum = Delete<userdashboardlayoutblob>
            .Where.Column(userdashboardlayoutblob.Columns.OBBLOBNUM).In.Values
            .EndQuery;

        // dbo.userdashboardlayout write operations
        private static IModifierQuery _deleteUserDashboardLayoutByDashboardnum = Delete<userdashboardlayout>
            .Where.Column(userdashboardlayout.Columns.DASHBOARDNUM).Equals.Value
            .EndQuery;

        // dbo.dashboardcategory write operations
        private static IModifierQuery _setDashboardcategoryUsernumByCategorynum = Update<dashboardcategory>
            .Set.Column(dashboardcategory.Columns.USERNUM).Equals.Value
            .Where.Column(dashboardcategory.Columns.CATEGORYNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Resolves the query engine a data provider uses and checks whether it supports
        /// configuration import/export. An engine ID that QueryEngineManager does not know is
        /// treated as an error and throws with a localized message. An engine that exists but does
        /// not implement ISupportConfigurationImportExport returns false with a null handle, which
        /// callers treat as nothing to remap.
        /// </summary>
        private static Boolean TryGetQueryEngineImportExportHandle(Guid queryEngineId, out ISupportConfigurationImportExport ieHandle)
		{
            QueryEngine qeHandle = QueryEngineManager.Get(queryEngineId);
            if (qeHandle == null)
            {
                // The engine ID is formatted with braces ("B") in the message.
                throw new Exception(Strings.GetString("STR_RS_QUERY_ENGINE_NOT_FOUND_ON_SERVER", queryEngineId.ToString("B")));
            }

            ieHandle = qeHandle as ISupportConfigurationImportExport;
            return ieHandle != null;
        }

        /// <summary>
        /// Builds an in-memory DataProviderConfigurationEx for a stored provider, or returns false
        /// with a null config when FromIDInsecure finds no provider for that ID. The configuration,
        /// display columns and input columns are read through the resolved data-access and blob
        /// services. The column lists are materialized with ToList, so the read-only collections
        /// hold a snapshot rather than a deferred query.
        /// </summary>
        private static bool TryGetDataProviderConfiguration(string dataSourceName, long dataProviderId, out DataProviderConfigurationEx dpConfig)
        {
            IDataProviderProvider provider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>();
            var dataProviderDataAccess = ReportingDashboardsProvider.GetRequiredService<IDataProviderDataAccess>();
            var blobAccess = ReportingDashboardsProvider.GetRequiredService<ICoreAbsBlobAccess>();
            IDataProvider iFullDP = provider.FromIDInsecure(dataSourceName, dataProviderId);

            if (iFullDP == null)
            {
                dpConfig = null;
                return false;
            }

            dpConfig = new DataProviderConfigurationEx(dataSourceName, iFullDP, iFullDP.GetConfiguration(dataProviderDataAccess, blobAccess))
            {
                DisplayColumns = new ReadOnlyCollection<IDataProviderDisplayColumn>(iFullDP.GetDisplayColumns(dataProviderDataAccess).ToList()),
                InputColumns = new ReadOnlyCollection<IDataProviderInputColumn>(iFullDP.GetInputColumns(dataProviderDataAccess).ToList())
            };
            return true;
        }

        /// <summary>
        /// Rewrites the column IDs in document-composition field links after an import. For each
        /// dcrptproviderxcols row, it asks the engine for the new ID of the row's RPTCOLUMNID,
        /// given the provider's pairs of original and imported objects, mapped ones included. When
        /// the ID has changed, the same old-to-new rename is applied to that dcrptproviderxcols
        /// row, keyed by its DCTEMPLATEFLDNUM, and to the rptdataproviderxcols rows of the
        /// post-import provider, so both tables name the column the same way.
        /// </summary>
        private static void UpdateDocCompDataProviderColumns(
            ISession session, IEnumerable<ObjectIdentifier> originalItems, IEnumerable<ImportRow> importedObjects, IEnumerable<ImportRow> dcrptproviderxcolsRows, long postImportDataProviderID,
            ISupportConfigurationImportExport ieHandle, DataProviderConfigurationEx dpConfig)
        {
            var dataAccess = new ConfigDataAccess(session.DataSourceName);
            // Materialized once so that the lazy GetModifiedItems scan is not repeated for every
            // link row.
            var modifiedItems = GetModifiedItems(originalItems, importedObjects, true).ToList();
            foreach (var row in dcrptproviderxcolsRows)
            {
                String currentString = row.ImportedDataObject.GetColumnAsString(dcrptproviderxcols.Columns.RPTCOLUMNID);
                var currentRptColumnID = ieHandle.GetUpdatedColumnID(session, dpConfig, modifiedItems, currentString);
                // An unchanged ID means the engine found nothing to remap, and no write is made.
                if (currentRptColumnID != currentString)
                {
                    dataAccess.UpdateDcrptproviderxcolsRptColumnID(currentRptColumnID, currentString, row.ImportedDataObject.GetColumnAsLong(dcrptproviderxcols.Columns.DCTEMPLATEFLDNUM));
                    dataAccess.UpdateRptdataproviderxcolsRptColumnID(currentRptColumnID, currentString, postImportDataProviderID);
                }
            }
        }

		/// <summary>
		/// Lazily pairs each identifier the engine found in the original configuration with the
		/// object it became after import. A direct match is an imported row on the same table
		/// (case-insensitive) whose exported value in the identifier's column equals the
		/// identifier's value; the first such row's ImportedDataObject becomes the target. For
		/// example, an identifier on column C with value "12" pairs with a row whose exported C is
		/// 12 and whose imported object may hold 47. Identifiers with no match are dropped, unless
		/// includeMappedObjects lets a Map row stand in for them.
		/// </summary>
		private static IEnumerable<ObjectModifier> GetModifiedItems(IEnumerable<ObjectIdentifier> originalObjects, IEnumerable<ImportRow> importedObjects, bool includeMappedObjects = false)
		{
			foreach (ObjectIdentifier identifier in originalObjects)
			{
				// The row's value is turned into text before comparing, because identifiers carry
				// their values as strings; the comparison is culture-sensitive.
				var importedRows = importedObjects.Where(imported =>
												identifier.TableName.Equals(imported.DataObject.TableName, StringComparison.OrdinalIgnoreCase) &&
												identifier.ColumnValue.Equals(imported.DataObject[identifier.ColumnName].ToString(), StringComparison.CurrentCulture))
											 .Select(imported => imported.ImportedDataObject);

				if (importedRows.Any())
				{
					yield return new ObjectModifier(identifier, importedRows.First());
				}
				else if (includeMappedObjects)
				{
					// A Map row matches when its action is Map, its table agrees, and its
					// MapTarget holds the identifier's value.
					var mapped = importedObjects.FirstOrDefault(i => i.Action == ImportAction.Map &&
															identifier.TableName.Equals(i.DataObject.TableName, StringComparison.OrdinalIgnoreCase) &&
															identifier.ColumnValue.Equals(i.MapTarget.ColumnValue));
					if (mapped != null)
					{
						// The new identifier takes its value from the Map row's exported data, and
						// the target is the MapTarget value, so the engine is given an
						// exported-value-to-existing-value pair.
						var mappedModifier = new ObjectModifier(new ObjectIdentifier(identifier.TableName,
														identifier.ColumnName,
														mapped.DataObject[identifier.ColumnName].ToString()),
											mapped.MapTarget.ColumnValue);

						yield return mappedModifier;
					}
				}
			}
		}

        /// <summary>
        /// Protypes used by DataProviderService and ReportService to retrieve conditional references
        /// </summary>
        public static IEnumerable<ConditionalReference> GetDataProviderConditionalReferences(long dataProviderId)
        {
            // Yields nothing; dataProviderId is not read.
            yield break;
        }

        /// <summary>
        /// Protypes used by DataProviderService and ReportService to retrieve conditional references
        /// </summary>
        public static IEnumerable<ConditionalReference> GetDashboardConditionalReferences(long dashboardId)
        {
            // Yields nothing; dashboardId is not read.
            yield break;
        }

        /// <summary>
        /// Protypes used by DataProviderService and ReportService to retrieve conditional references
        /// </summary>
        public static IEnumerable<ConditionalReference> GetReportConditionalReferences(long reportId)
        {
            // Yields nothing; reportId is not read.
            yield break;
        }

        /// <summary>
        /// Returns, for export, the identifiers of the objects a data provider's configuration
        /// refers to, as listed by its query engine. A missing provider, or an engine without
        /// import/export support, gives an empty sequence. An engine ID not known on the server
        /// throws.
        /// </summary>
        public static IEnumerable<ObjectIdentifier> OnDataProviderPostExport(string dataSourceName, long dataProviderId)
        {
            ISupportConfigurationImportExport ieHandle;
            DataProviderConfigurationEx dpConfig;
            // The || short-circuits, so dpConfig is dereferenced only after the first call has
            // succeeded.
            if (!TryGetDataProviderConfiguration(dataSourceName, dataProviderId, out dpConfig) ||
                !TryGetQueryEngineImportExportHandle(dpConfig.DataProvider.QueryEngineID, out ieHandle ))
            {
                return Enumerable.Empty<ObjectIdentifier>();
            }

            return ieHandle.GetIdentifiersFromConfiguration(dpConfig);
        }

        /// <summary>
        /// Contributes no extra identifiers to a dashboard export.
        /// </summary>
        public static IEnumerable<ObjectIdentifier> OnDashboardPostExport(long dashboardId)
        {
            yield break;
        }

        /// <summary>
        /// Contributes no extra identifiers to a report export.
        /// </summary>
        public static IEnumerable<ObjectIdentifier> OnReportPostExport(ISession session, long reportId)
        {
            yield break;
        }

        /// <summary>
        /// Finishes a data provider import: it resets the provider's owner, remaps object
        /// references inside its configuration to the imported objects, saves the configuration and
        /// writes an audit entry. It returns before any write when the provider cannot be loaded or
        /// its engine has no import/export support.
        /// </summary>
        public static void OnDataProviderPostImport(ISession session, long dataProviderId, ImportAction action, IEnumerable<ImportRow> importedObjects)
        {
            var dataAccess = new ConfigDataAccess(session.DataSourceName);
            ISupportConfigurationImportExport ieHandle;
            DataProviderConfigurationEx currentConfig;
            if (!TryGetDataProviderConfiguration(session.DataSourceName, dataProviderId, out currentConfig) ||
                !TryGetQueryEngineImportExportHandle(currentConfig.DataProvider.QueryEngineID, out ieHandle ))
            {
                return;
            }
            // Loaded again, separately from currentConfig; it supplies the ID for the owner reset
            // and the ID and name for the audit entry.
            IDataProvider dataProvider = ReportingDashboardsProvider.GetRequiredService<IDataProviderProvider>().FromIDInsecure(session.DataSourceName, dataProviderId);

            // Import and Replace give the provider SpecialUserID.Nobody as owner; other actions
            // leave the owner unchanged.
            if (action == ImportAction.Import || action == ImportAction.Replace)
            {
                dataAccess.Update_New(_setRptdataproviderUsernumByDataProviderId, Convert.ToInt64(SpecialUserID.Nobody), dataProvider.ID);
            }

            IEnumerable<ObjectIdentifier> originalItems = ieHandle.GetIdentifiersFromConfiguration(currentConfig);
            if (originalItems.Any())
            {
                // Only direct matches are used here (the default false flag), so Map rows do not
                // stand in for unmatched identifiers.
                var modifiedItems = GetModifiedItems(originalItems, importedObjects).ToList();
                DataProviderConfigurationEx newConfig;
                // The engine's return value says whether it produced a new configuration; when it
                // returns false, or nothing matched, the loaded configuration is kept.
                if (modifiedItems.Any() && ieHandle.GetUpdatedConfiguration(session, currentConfig, modifiedItems, out newConfig))
                {
                    currentConfig = newConfig;
                }
            }

            // The configuration is saved even when nothing was remapped.
            ReportingDashboardsProvider.GetRequiredService<IDataProviderService>().UpdateConfiguration(session, currentConfig);
            DataProviderLogAuditEntry.Log(session, new DataProviderImportedArgs(dataProvider.ID, dataProvider.Name), new DatabaseContext(dataAccess.DataSourceName));
        }

        /// <summary>
        /// Finishes a dashboard import. It applies the shared owner and layout handling, then
        /// rewrites the dashboard's XML layout in three passes, and saves the layout only when some
        /// pass changed it. A dashboard that cannot be loaded is skipped without an audit entry.
        /// </summary>
        public static void OnDashboardPostImport(ISession session, long dashboardId, ImportAction action, IEnumerable<ImportRow> importedObjects)
        {
            Dashboard dashboard = Dashboard.FromIDInsecure(session.DataSourceName, dashboardId);

            if (dashboard == null)
            {
                return;
            }

            ConfigDataAccess dataAccess = new ConfigDataAccess(session.DataSourceName);
            // The owner written on Import or Replace is the literal 3 here, whereas reports use
            // the importing user's ID.
            OnItemPostImport(dataAccess, dashboard, action, 3);

            bool xmlLayoutChanged = false;
            // Read with no user ID, unlike the report path, which passes the importing user.
            Meldanix.Common.Core.ReportServices.XmlLayout.Dashboard.DashboardXml dashboardXml = dashboard.GetXml(
                dataAccess,
                DevExpressVersion.Latest,
                userid: null
            );

            // Pass one points provider elements at the imported providers. An element whose ID
            // equals a row's exported RPTPROVIDERNUM takes the imported RPTPROVIDERNUM; for
            // example, "15" becomes "102" if provider 15 was imported as 102. This pass must come
            // before passes two and three, which load each provider's configuration by the
            // element's ID and so need the post-import one.
            foreach (var row in importedObjects.Where(obj => obj.TableName == rptdataprovider.TableName))
            {
                // Skipped rows leave the element's ID as it is.
                if (row.Action != ImportAction.Skip)
                {
                    object importedId;
                    if (row.DataObject.TryGetValue(rptdataprovider.Columns.RPTPROVIDERNUM, out importedId) && dashboardXml.MeldanixData.Providers.TryGetDataProviderItem(importedId.ToString(), out DataProviderXmlElement d))
                    {
                        if (row.ImportedDataObject.TryGetValue(rptdataprovider.Columns.RPTPROVIDERNUM, out object importedDataProviderId))
                        {
                            d.ID = Convert.ToString(importedDataProviderId);
                            xmlLayoutChanged = true;
                        }
                    }
                }
            }

            // Pass two renames the data members of dashboard items. Each item with data items
            // finds its provider element by name, and each data member is matched to a provider
            // column by display name; the engine's new display name then replaces the data member.
            // This pass runs before pass three, which renames those provider columns; after that,
            // the old display names used for matching would be gone.
            foreach (var dashboardItem in dashboardXml.Layout)
            {
                // If any step in this chain fails (no data items, no element with that name, no
                // stored provider, or an engine without import/export support), the item is
                // skipped; an engine unknown on the server throws instead.
                if (dashboardItem.DataItems.Any() && dashboardXml.MeldanixData.Providers.TryGetDataProviderItemByName(dashboardItem.DataProvider.Name, out DataProviderXmlElement dataProviderXml) && TryGetDataProviderConfiguration(session.DataSourceName, Convert.ToInt64(dataProviderXml.ID), out DataProviderConfigurationEx configuration) && TryGetQueryEngineImportExportHandle(configuration.DataProvider.QueryEngineID, out ISupportConfigurationImportExport ieHandle))
                {
                    IEnumerable<ObjectIdentifier> originalItems = ieHandle.GetIdentifiersFromConfiguration(configuration);
                    if (originalItems.Any())
                    {
                        var modifiedItems = GetModifiedItems(originalItems, importedObjects, true).ToList();
                        foreach (var dataItem in dashboardItem.DataItems)
                        {
                            // Data members not found among the provider's column display names are
                            // left as they are.
                            var dataProviderColumn = dataProviderXml.FirstOrDefault(column => column.DisplayName == dataItem.DataMember);
                            if (dataProviderColumn != null)
                            {
                                var udpatedColumnIDAndName = ieHandle.GetUpdatedColumnIDAndDisplayName(session, configuration, modifiedItems, dataProviderColumn.UniqueID, dataProviderColumn.DisplayName);
                                // A null result means the engine has no change for this column.
                                if (udpatedColumnIDAndName != null)
                                {
                                    // Item2 is the new display name; data members refer to columns
                                    // by display name, so the new ID in Item1 is not used here.
                                    dataItem.DataMember = udpatedColumnIDAndName.Item2;
                                    xmlLayoutChanged = true;
                                }
                            }
                        }
                    }
                }
            }

            // Pass three updates every provider element's columns in place with the engine's new
            // ID and display name, with Map rows accepted as in pass two.
            foreach (var dataProvider in dashboardXml.MeldanixData.Providers)
            {
                if (TryGetDataProviderConfiguration(session.DataSourceName, Convert.ToInt64(dataProvider.ID), out DataProviderConfigurationEx configuration) && TryGetQueryEngineImportExportHandle(configuration.DataProvider.QueryEngineID, out ISupportConfigurationImportExport ieHandle))
                {
                    IEnumerable<ObjectIdentifier> originalItems = ieHandle.GetIdentifiersFromConfiguration(configuration);
                    if (originalItems.Any())
                    {
                        var modifiedItems = GetModifiedItems(originalItems, importedObjects, true).ToList();
                        foreach (var column in dataProvider)
                        {
                            var udpatedColumnIDAndName = ieHandle.GetUpdatedColumnIDAndDisplayName(session, configuration, modifiedItems, column.UniqueID, column.DisplayName);
                            if (udpatedColumnIDAndName != null)
                            {
                                column.UniqueID = udpatedColumnIDAndName.Item1;
                                column.DisplayName = udpatedColumnIDAndName.Item2;
                                xmlLayoutChanged = true;
                            }
                        }
                    }
                }
            }

            // Saved only when a pass changed something; the audit entry below is written either
            // way.
            if (xmlLayoutChanged)
            {
                dashboard.SaveXmlLayout(dataAccess, dashboardXml.FullXml);
            }

            Audit.DashboardLogAuditEntry.Log(session, new Audit.DashboardImportedArgs(dashboard.ID, dashboard.Name), new DatabaseContext(session.DataSourceName));
        }
		
        /// <summary>
        /// Finishes a report import. It applies the shared owner and layout handling with the
        /// importing user as owner, rewrites the report's data provider ID and keyword column names
        /// in its XML layout, and makes sure the importing user holds an admin assignment on the
        /// report. A report that cannot be loaded is skipped without any of this.
        /// </summary>
        public static void OnReportPostImport(ISession session, long reportId, ImportAction action, IEnumerable<ImportRow> importedObjects)
        {
            Report report = Report.FromIDInsecure(session.DataSourceName, reportId);

            if (report == null)
            {
                return;
            }

            ConfigDataAccess dataAccess = new ConfigDataAccess(session.DataSourceName);

            OnItemPostImport(dataAccess, report, action, session.User.ID);
            bool xmlLayoutChanged = false;

            // The layout read is the importing user's own one where there is one, else the report's.
            var reportXml = report.GetXml(
                dataAccess,
                DevExpressVersion.Latest,
                userid: session.User.ID
            );

            // The report layout holds one data provider element, so a provider row counts only
            // when its exported RPTPROVIDERNUM equals that element's ID. Skip rows are ignored for
            // both provider rows and keyword rows.
            foreach (var row in importedObjects)
            {
                if (row.Action != ImportAction.Skip)
                {
                    if (row.TableName == rptdataprovider.TableName)
                    {
                        if (row.DataObject.TryGetValue(rptdataprovider.Columns.RPTPROVIDERNUM, out object importedId))
                        {
                            if (reportXml.DataProvider.ID == importedId.ToString() &&
                                row.ImportedDataObject.TryGetValue(rptdataprovider.Columns.RPTPROVIDERNUM, out object importedDataProviderId))
                            {
                                reportXml.DataProvider.ID = Convert.ToString(importedDataProviderId);
                                xmlLayoutChanged = true;
                            }
                        }
                    }

                    // Layout columns for keywords are named "keyword" plus the keyword type
                    // number, so a keyword type exported as 12 and imported as 47 renames column
                    // "keyword12" to "keyword47". Equal numbers leave the layout untouched.
                    if (row.TableName == keytypetable.TableName)
                    {
                        string orgKeywordID = row.DataObject.GetColumnAsString("keytypenum");
                        string newKeywordID = row.ImportedDataObject["keytypenum"].ToString();
                        if (orgKeywordID != newKeywordID)
                        {
                            reportXml.ReportLayout.ChangeColumnName("keyword" + orgKeywordID, "keyword" + newKeywordID);
                            xmlLayoutChanged = true;
                        }
                    }
                }
			}

            // Looks up the importing user's dashboardxuser row for this report; the report's ID is
            // stored in the DASHBOARDNUM column, and only user-type assignments are considered.
            var whereCond = new Tuple<Where, Connector>[]
            {
                new Tuple<Where, Connector>(
                    Where.Column(dashboardxuser.Columns.DASHBOARDNUM)
                    .Equals
                    .ConstantValue(report.ID)
                    .End,
                    Connector.And),
                new Tuple<Where, Connector>(
                    Where.Column(dashboardxuser.Columns.USERNUM)
                    .Equals
                    .ConstantValue(session.User.ID)
                    .End,
                    Connector.And),
                new Tuple<Where, Connector>(
                    Where.Column(dashboardxuser.Columns.USERTYPE)
                    .Equals
                    .ConstantValue((long)UserType.USER)
                    .End,
                    Connector.And)
            };
            var userAssignment = dataAccess.Get_New<FenteLor.dashboardxuser>(whereCond);

            // When there is no assignment yet, one is inserted with the ADMIN role.
            if (userAssignment == null)
            {
                userAssignment = new dashboardxuser
                {
                    dashboardnum = report.ID,
                    roletype = (long)RoleType.ADMIN,
                    usernum = session.User.ID,
                    usertype = (long)UserType.USER
                };
                dataAccess.Insert(userAssignment);
            }
            else if (userAssignment.roletype != (long)RoleType.ADMIN)
            {
                // An existing assignment with another role is raised to ADMIN; the values follow
                // the query's Set-then-Where order.
                dataAccess.Update_New(_setDashboardxuserRoleType, (long)RoleType.ADMIN, report.ID, session.User.ID, (long)UserType.USER);
            }

            if (xmlLayoutChanged)
            {
                report.SaveXmlLayout(dataAccess, reportXml.FullXml);
            }
            Meldanix.Core.ReportServices.Audit.ReportLogAuditEntry.Log(session, new Meldanix.Core.ReportServices.Audit.ReportImportedArgs(report.ID, report.Name), new DatabaseContext(session.DataSourceName));
        }

        /// <summary>
        /// Shared post-import step for dashboards and reports, which are both tracked in
        /// dashboardinfo by item ID. On Replace, the existing item's per-user layouts are removed
        /// along with their blobs. On Import or Replace, the owner in dashboardinfo becomes
        /// newOwnerId; for other actions nothing is written.
        /// </summary>
        private static void OnItemPostImport(ConfigDataAccess dataAccess, Item item, ImportAction action, long newOwnerId)
        {
            if (action == ImportAction.Replace) // existing configurations must be deleted
            {
                var userDashboardLayoutQueryResult = dataAccess.GetAll_New<userdashboardlayout>(Where.Column(userdashboardlayout.Columns.DASHBOARDNUM).Equals.ConstantValue(item.ID).End.AsEnumerable()).ToList();

                // Handle OB blobs
                var userDashboardLayoutBlobIds = new List<long>();
                // Each layout can reference two blobs, with zero meaning no blob; both kinds are
                // deleted through the query keyed on OBBLOBNUM.
                foreach (var _udl in userDashboardLayoutQueryResult)
                {
                    if (_udl.obblobnum != 0)
                    {
                        userDashboardLayoutBlobIds.Add(_udl.obblobnum);
                    }
                    if (_udl.fullscreenblobnum != 0)
                    {
                        userDashboardLayoutBlobIds.Add(_udl.fullscreenblobnum);
                    }
                }

                // The blob delete is skipped when no layout has a blob, so no query with an empty
                // IN list is issued.
                if (userDashboardLayoutBlobIds.Any())
                {
                    dataAccess.Delete_New(_deleteUserdashboardlayoutblobByObblobnum, new InClauseList(userDashboardLayoutBlobIds));
                }
                // The layout rows themselves are deleted by dashboard number; their blob IDs were
                // already collected from the list read above.
                dataAccess.Delete_New(_deleteUserDashboardLayoutByDashboardnum, item.ID);
            }

            // update ownership
            if (action == ImportAction.Import || action == ImportAction.Replace)
            {
                dataAccess.Update_New(_setDashboardinfoUsernumByDashboardnum, newOwnerId, item.ID);
            }
        }

        /// <summary>
        /// On Import or Replace, the category's owner becomes SpecialUserID.Nobody; other actions
        /// change nothing. The category is loaded only to get its ID.
        /// </summary>
        public static void OnCategoryPostImport(string dataSourceName, long categoryId, ImportAction action, IEnumerable<ImportRow> importedObjects)
        {
            var dataAccess = new ConfigDataAccess(dataSourceName);
            ICategory category = ReportingDashboardsProvider.GetRequiredService<ICategoryProvider>().FromID(dataSourceName, categoryId);

            if (action == ImportAction.Import || action == ImportAction.Replace)
            {
                dataAccess.Update_New(_setDashboardcategoryUsernumByCategorynum, Convert.ToInt64(SpecialUserID.Nobody), category.ID);
            }
        }
        /// <summary>
        /// Finishes a document composition import by remapping the column IDs in its field links
        /// against the post-import data provider. Nothing happens when the provider is missing,
        /// when its engine has no import/export support, or when its configuration refers to no
        /// objects.
        /// </summary>
        public static void OnDocumentCompositionPostImport(ISession session, IEnumerable<ImportRow> importedObjects, long postImportDataProviderID, IEnumerable<ImportRow> dcrptproviderxcolsRows)
        {
            DataProviderConfigurationEx currentConfig;
            ISupportConfigurationImportExport ieHandle;
            if (TryGetDataProviderConfiguration(session.DataSourceName, postImportDataProviderID, out currentConfig) &&
                TryGetQueryEngineImportExportHandle(currentConfig.DataProvider.QueryEngineID, out ieHandle ))
            {
                IEnumerable<ObjectIdentifier> originalItems = ieHandle.GetIdentifiersFromConfiguration(currentConfig);
                if (originalItems.Any())
                {
                    UpdateDocCompDataProviderColumns(session, originalItems, importedObjects, dcrptproviderxcolsRows, postImportDataProviderID, ieHandle, currentConfig);
                }
            }
        }

        /// <summary>
        /// Finishes a scheduler task import by remapping the column IDs stored in the task's
        /// rptschedulerxcols rows. Column rows are grouped by provider, so each provider's
        /// configuration and identifiers are loaded once. Every column whose ID the engine changes
        /// then has its stored row rewritten.
        /// </summary>
        public static void OnSchedulerTaskPostImport(ISession session, long taskID, IEnumerable<ImportRow> columns, IEnumerable<ImportRow> importedObjects)
        {
            ISupportConfigurationImportExport ieHandle;
            DataProviderConfigurationEx dpConfig;


            // Groups by the imported RPTPROVIDERNUM; rows for providers 7, 7 and 9 give {7:
            // [first, second], 9: [third]}.
            Dictionary<long, List<ImportRow>> importColumns = new Dictionary<long, List<ImportRow>>();

            foreach (var column in columns)
            {
                long datasourceId = column.ImportedDataObject.GetColumnAsLong(rptschedulerxcols.Columns.RPTPROVIDERNUM);
                if (importColumns.ContainsKey(datasourceId))
                {
                    importColumns[datasourceId].Add(column);
                }
                else
                {
                    importColumns[datasourceId] = new List<ImportRow>();
                    importColumns[datasourceId].Add(column);
                }
            }

            var dataAccess = new ConfigDataAccess(session.DataSourceName);
            foreach (var datasourceID in importColumns.Keys)
            {
                if (TryGetDataProviderConfiguration(session.DataSourceName, datasourceID, out dpConfig) &&
                    TryGetQueryEngineImportExportHandle(dpConfig.DataProvider.QueryEngineID, out ieHandle ))
                {
                    IEnumerable<ObjectIdentifier> originalItems = ieHandle.GetIdentifiersFromConfiguration(dpConfig);
                    if (originalItems.Any())
                    {
                        // Only direct matches are used here (false), unlike the document
                        // composition and dashboard paths, which also accept Map rows.
                        var modifiedItems = GetModifiedItems(originalItems, importedObjects, false).ToList();

                        foreach (var column in importColumns[datasourceID])
                        {
                            String orgRptColumnID = column.ImportedDataObject.GetColumnAsString(rptschedulerxcols.Columns.RPTCOLUMNID);
                            // The stored row still carries the pre-import ID, so that ID is used
                            // both to find the row and in the update's Where clause.
                            var currentRptColumnID = ieHandle.GetUpdatedColumnID(session, dpConfig, modifiedItems, orgRptColumnID);
                            if (currentRptColumnID != orgRptColumnID)
                            {
                                var colMode = column.ImportedDataObject.GetColumnAsLong(rptschedulerxcols.Columns.COLUMNMODE);
                                var colSequence = column.ImportedDataObject.GetColumnAsLong(rptschedulerxcols.Columns.SEQUENCE);

                                // The row is identified by task, provider, old column ID, column
                                // mode and sequence; the last two are taken from the imported
                                // column row.
                                var whereCond = new Tuple<Where, Connector>[]
                                {
                                    new Tuple<Where, Connector>(
                                        Where.Column(rptschedulerxcols.Columns.SCHEDTASKNUM).Equals.ConstantValue(taskID).End,
                                        Connector.And),
                                    new Tuple<Where, Connector>(
                                        Where.Column(rptschedulerxcols.Columns.RPTPROVIDERNUM).Equals.ConstantValue(datasourceID).End,
                                        Connector.And),
                                    new Tuple<Where, Connector>(
                                        Where.Column(rptschedulerxcols.Columns.RPTCOLUMNID).Equals.ConstantValue(orgRptColumnID).End,
                                        Connector.And),
                                    new Tuple<Where, Connector>(
                                        Where.Column(rptschedulerxcols.Columns.COLUMNMODE).Equals.ConstantValue(colMode).End,
                                        Connector.And),
                                    new Tuple<Where, Connector>(
                                        Where.Column(rptschedulerxcols.Columns.SEQUENCE).Equals.ConstantValue(colSequence).End,
                                        Connector.And),
                                };
                                var schedulerColumn = dataAccess.Get_New<FenteLor.rptschedulerxcols>(whereCond);

                                // If no stored row matches, the column is left as it is.
                                if (schedulerColumn != null)
                                {
                                    schedulerColumn.rptcolumnid = currentRptColumnID;
                                    // The whole row object is written back with the new
                                    // rptcolumnid, selected by the same five values as the lookup,
                                    // including the old column ID.
                                    dataAccess.Update_New(Update<rptschedulerxcols>
                                        .Set.DataObject(schedulerColumn).Where
                                        .Column(rptschedulerxcols.Columns.SCHEDTASKNUM).Equals.ConstantValue(taskID).And
                                        .Column(rptschedulerxcols.Columns.RPTPROVIDERNUM).Equals.ConstantValue(datasourceID).And
                                        .Column(rptschedulerxcols.Columns.RPTCOLUMNID).Equals.ConstantValue(orgRptColumnID).And
                                        .Column(rptschedulerxcols.Columns.COLUMNMODE).Equals.ConstantValue(colMode).And
                                        .Column(rptschedulerxcols.Columns.SEQUENCE).Equals.ConstantValue(colSequence)
                                        .EndQuery
                                        );
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tells the export process whether a data provider's default parameter values should be
        /// kept, and leaves that decision to its query engine. Unlike the other paths, an unknown
        /// engine gives false here instead of throwing, and so does a missing provider.
        /// </summary>
        public static bool ShouldExportParameterValue(string dataSourceName, long dataProviderId)
        {
            DataProviderConfigurationEx currentConfig;
            if (!TryGetDataProviderConfiguration(dataSourceName, dataProviderId, out currentConfig))
            {
                return false;
            }

            QueryEngine qeHandle = QueryEngineManager.Get(currentConfig.DataProvider.QueryEngineID);
            if (qeHandle == null)
            {
                return false;
            }

            return qeHandle.RetainDefaultParametersDuringExport(currentConfig);
        }
	}
}
