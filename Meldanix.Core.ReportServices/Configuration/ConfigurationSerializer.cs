/*
 * Builds element trees describing reporting configuration for a session: gallery packages,
 * single-item snapshots, audit and execution histories, and the query-engine catalog. It also
 * filters user lists down to those lacking entitlement and tests product-privilege flags. Public
 * entry points create or receive a configuration data-access object, run one of the
 * GuardVerifyUserCanAccess overloads before reading item data, and copy each table's rows into an
 * ElementList stored under the table's name. Nothing is kept between calls: caches such as user
 * lookups live only for one method invocation or one enumeration.
 */
namespace Meldanix.Core.ReportServices.Configuration
{
  using Meldanix.Common;
  using Meldanix.Common.Canvas;
  using Meldanix.Common.Core;
  using Meldanix.Common.Core.ReportServices;
  using Meldanix.Core.ReportServices.CoreAbstractions.Meldanix.Core;
  using Meldanix.Core.ReportServices.Data;
  using Meldanix.Core.ReportServices.ServiceErrors;
  using Meldanix.Data.Legacy;
  using Meldanix.Localization;
  using Meldanix.ReportingDashboards;
  using Meldanix.ReportingDashboards.Services;
  using Meldanix.ReportingDashboards.Shared.Enumerations;
  using FenteLor;
  using Meldanix.Types;
  using Microsoft.Extensions.Logging;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Operator = Meldanix.Data.Operator;
  using Guard = Meldanix.Common.Guard;

  /// <summary>
  /// A stateless static class. Every method takes the session explicitly and uses either a
  /// data-access instance passed in by the caller or one it creates for that call.
  /// </summary>
  public static class ConfigurationSerializer
  {
    /// <summary>
    /// Gets the configuration package visible to the current user.
    /// </summary>
    /// <param name="session">Current, authenticated ISession - must align with an existing, configured ReportingDataSource</param>
    public static Element GetConfigurationPackage(ISession session)
    {
      // A null session is rejected before any trace context is opened or privilege flags are read.
      Guard.VerifyArgumentNotNull(session, "Session");
      using (Module.Trace.BeginTraceContext("Get configuration package", LogLevel.Trace, session))
      {
        // The privilege flags are read once and then decide which of the four branches below
        // produces the package.
        var sqpFlags = Module.GetProductPrivilege(session);
        // Without a configured reporting data source, an empty "Package" element comes back and no
        // database access is attempted.
        if (!Module.IsReportingDataSourceSet(session))
        {
          return new Element("Package");
        }
        else if (sqpFlags.IsFlagSet(Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.ManageUsers))
        {
          // ManageUsers is tested before CanSeeGallery, so a user holding both flags gets the
          // unfiltered admin package rather than the user-scoped one.
          Meldanix.Core.ReportServices.Data.ConfigDataAccess da = new ConfigDataAccess(session);
          // The handle returned here is disposed when the block exits, including when an exception
          // is thrown. All of the package's queries therefore run inside a single
          // sustained-connection scope.
          using (da.ObtainSustainedConnection())
          {
            return GetAdminConfigPackage(session, da);
          }
        }
        else if (sqpFlags.IsFlagSet(Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.CanSeeGallery))
        {
          Meldanix.Core.ReportServices.Data.ConfigDataAccess da = new ConfigDataAccess(session);
          using (da.ObtainSustainedConnection())
          {
            return GetNormalConfigPackage(session, da);
          }
        }
        else
        {
          // With neither flag set, the result is the same empty "Package" as when no data source
          // is configured, so callers cannot tell the two cases apart from the result.
          return new Element("Package");
        }
      }
    }

    /// <summary>
    /// Gets a package containing all of the dashboard, category, and provider configuration data.
    /// </summary>
    /// <param name="session">The current, authenticated ISession</param>
    /// <param name="da">The configuration data access instance</param>
    private static Element GetAdminConfigPackage(ISession session, ConfigDataAccess da)
    {
      // Reads every configuration table without a filter. The two comma-joined gallery strings are
      // the only user-specific parts. Each section is assigned even when it has no rows, so
      // consumers always find an ElementList under every key.
      Module.Trace.Write(LogLevel.Trace, session);
      Element package = new Element("Package");

      // Dashboard Info
      ElementList dashboardInfoList = new ElementList("dashboardinfo");
      // The dashboardinfo table holds both dashboards and reports. Object type 0 rows form the
      // "dashboardinfo" section, and object type 1 rows form "reportinfo" below.
      foreach (dashboardinfo dashboardInfo in da.GetAllItemsByObjectType(0))
        dashboardInfoList.AddFast(dashboardInfo.ToElement());
      package["dashboardinfo"] = dashboardInfoList;

      // Report Info
      ElementList reportInfoList = new ElementList("reportinfo");
      // After the report list, "_gallerydashboards" lists the numbers of the items this user can
      // access. For example, items 4, 7 and 9 become "4,7,9", and no items give an empty string.
      foreach (dashboardinfo reportInfo in da.GetAllItemsByObjectType(1))
        reportInfoList.AddFast(reportInfo.ToElement());
      package["reportinfo"] = reportInfoList;

      // Dashboard user access
      var dashboardNums = da.GetAllItemsForUser(session.User.ID).Select(o => o.dashboardnum);
      package["_gallerydashboards"] = string.Join(",", dashboardNums);

      // Dashboard Category
      ElementList dashboardCategoryList = new ElementList("dashboardcategory");
      // GetAll with no WhereClause loads every row of the table. The same holds for the cross
      // tables that follow, which are not restricted to the current user.
      foreach (dashboardcategory dcr in da.GetAll<DataObjectList<dashboardcategory>>())
        dashboardCategoryList.AddFast(dcr.ToElement());
      package["dashboardcategory"] = dashboardCategoryList;

      // Dashboard Category user access
      var categoryNums = da.GetAllCategoriesForUser(session.User.ID).Select(o => o.categorynum);
      package["_gallerycategories"] = string.Join(",", categoryNums);

      // Report Data Provider
      ElementList dataProviderList = new ElementList("rptdataprovider");
      foreach (rptdataprovider dpr in da.GetAll<DataObjectList<rptdataprovider>>())
        dataProviderList.AddFast(dpr.ToElement());
      package["rptdataprovider"] = dataProviderList;

      // Dashboard X Category
      ElementList dashboardXCategoryList = new ElementList("dashboardxcategory");
      foreach (dashboardxcategory dxc in da.GetAll<DataObjectList<dashboardxcategory>>())
        dashboardXCategoryList.AddFast(dxc.ToElement());
      package["dashboardxcategory"] = dashboardXCategoryList;

      // Report Data Provider X Dashboard
      ElementList rptdashboardxproviderList = new ElementList("rptdashboardxprovider");
      foreach (rptdashboardxprovider rdxp in da.GetAll<DataObjectList<rptdashboardxprovider>>())
        rptdashboardxproviderList.AddFast(rdxp.ToElement());
      package["rptdashboardxprovider"] = rptdashboardxproviderList;

      // Dashboard X User
      ElementList dashboardXUserList = new ElementList("dashboardxuser");
      foreach (dashboardxuser dxu in da.GetAll<DataObjectList<dashboardxuser>>())
        dashboardXUserList.AddFast(dxu.ToElement());
      package["dashboardxuser"] = dashboardXUserList;

      // Dashboard Category X User
      ElementList dashboardCategoryXUserList = new ElementList("dashboardcategoryxuser");
      foreach (dashboardcategoryxuser dcxu in da.GetAll<DataObjectList<dashboardcategoryxuser>>())
        dashboardCategoryXUserList.AddFast(dcxu.ToElement());
      package["dashboardcategoryxuser"] = dashboardCategoryXUserList;

      // Report Data Provider X User
      ElementList rptdataproviderXUserList = new ElementList("rptdataproviderxuser");
      foreach (rptdataproviderxuser rdpxu in da.GetAll<DataObjectList<rptdataproviderxuser>>())
        rptdataproviderXUserList.AddFast(rdpxu.ToElement());
      package["rptdataproviderxuser"] = rptdataproviderXUserList;

      // The package always holds the same eleven keys: nine table lists and two gallery strings.
      return package;
    }

    /// <summary>
    /// Gets a package containing the dashboard, category, and provider configuration data the user can access.
    /// </summary>
    /// <param name="session">The current, authenticated ISession</param>
    /// <param name="da">The configuration data access instance</param>
    private static Element GetNormalConfigPackage(ISession session, ConfigDataAccess da)
    {
      // Builds the same eleven keys as the admin package, but every query is scoped to the current
      // user's ID, so only items, categories and providers reachable by that user appear.
      Module.Trace.Write(LogLevel.Trace, session);

      Element package = new Element("Package");
      // Materialized with ToList because the rows are walked twice: once to split them into the
      // two lists, and again for the gallery string. The list avoids a second query.
      var dashboards = da.GetAllItemsForUser(session.User.ID).ToList();

      ElementList dashboardInfoList = new ElementList("dashboardinfo");
      ElementList reportInfoList = new ElementList("reportinfo");

      foreach (dashboardinfo dashboardInfo in dashboards)
      {
        // Rows with an object type other than 0 or 1 go into neither list. They still contribute
        // to "_gallerydashboards", because that string is built from the full list.
        if (dashboardInfo.objecttype == 0)
        {
          dashboardInfoList.AddFast(dashboardInfo.ToElement());
        }
        else if (dashboardInfo.objecttype == 1)
        {
          reportInfoList.AddFast(dashboardInfo.ToElement());
        }
      }

      package["dashboardinfo"] = dashboardInfoList;
      package["reportinfo"] = reportInfoList;

      // Uses the same user-scoped rows as the lists above. For example, accessible dashboard 3 and
      // report 8 give "3,8".
      var dashboardNums = dashboards.Select(o => o.dashboardnum);
      package["_gallerydashboards"] = string.Join(",", dashboardNums);

      // Materialized for the same reason as the dashboards: it feeds both the category list and
      // the "_gallerycategories" string.
      var categories = da.GetAllCategoriesForUser(session.User.ID).ToList();

      ElementList dashboardCategoryList = new ElementList("dashboardcategory");
      foreach (dashboardcategory dcr in categories)
        dashboardCategoryList.AddFast(dcr.ToElement());
      package["dashboardcategory"] = dashboardCategoryList;

      var categoryNums = categories.Select(o => o.categorynum);
      package["_gallerycategories"] = string.Join(",", categoryNums);

      ElementList dataProviderList = new ElementList("rptdataprovider");
      // Each remaining section uses a per-user data-access method keyed by the session user's ID
      // in place of the unfiltered GetAll used by the admin package.
      foreach (rptdataprovider dpr in da.GetAllDataProvidersForUser(session.User.ID))
        dataProviderList.AddFast(dpr.ToElement());
      package["rptdataprovider"] = dataProviderList;
      ElementList dashboardXCategoryList = new ElementList("dashboardxcategory");
      foreach (dashboardxcategory dxc in da.GetAllDashboardXAllCategoryForUser(session.User.ID))
        dashboardXCategoryList.AddFast(dxc.ToElement());
      package["dashboardxcategory"] = dashboardXCategoryList;
      ElementList rptdashboardxproviderList = new ElementList("rptdashboardxprovider");
      foreach (rptdashboardxprovider rdxp in da.GetAllDashboardXAllDataProvidersForUser(session.User.ID))
        rptdashboardxproviderList.AddFast(rdxp.ToElement());
      package["rptdashboardxprovider"] = rptdashboardxproviderList;
      ElementList dashboardXUserList = new ElementList("dashboardxuser");
      // The three access cross tables are fetched per user here, whereas the admin package returns
      // every row of them.
      foreach (dashboardxuser dxu in da.GetAllUserAccessForAllItems(session.User.ID))
        dashboardXUserList.AddFast(dxu.ToElement());
      package["dashboardxuser"] = dashboardXUserList;
      ElementList dashboardCategoryXUserList = new ElementList("dashboardcategoryxuser");
      foreach (dashboardcategoryxuser dcxu in da.GetAllUserAccessForAllCategories(session.User.ID))
        dashboardCategoryXUserList.AddFast(dcxu.ToElement());
      package["dashboardcategoryxuser"] = dashboardCategoryXUserList;
      ElementList rptdataproviderXUserList = new ElementList("rptdataproviderxuser");
      foreach (rptdataproviderxuser rdpxu in da.GetAllUserAccessForAllDataProviders(session.User.ID))
        rptdataproviderXUserList.AddFast(rdpxu.ToElement());
      package["rptdataproviderxuser"] = rptdataproviderXUserList;

      return package;
    }

    /// <summary>
    /// Snapshots one dashboard or report. The access check runs first, and then only the requested
    /// tables are loaded, each filtered by the item number. Passing no table names loads every
    /// section.
    /// </summary>
    internal static Element SerializeItem(ISession session, IConfigDataAccessLegacy da, long itemID, ConfigLockType itemType, params string[] dbTables)
    {
      Guard.VerifyArgumentNotNull(session, "Session");
      Guard.VerifyArgumentNotNull(da, "ConfigDataAccess");

      // The root element is named after the enum value via ToString, so a dashboard snapshot and a
      // report snapshot differ in their root name.
      Element package = new Element(itemType.ToString());

      // The given data-access instance is used for both the access check and every query, all
      // under one sustained-connection scope.
      using (da.ObtainSustainedConnection())
      {
        using (Module.Trace.BeginTraceContext("Serialize configuration", LogLevel.Trace))
        {
          dashboardxuser userAccess;
          // Throws ItemNotFoundError or InsufficientPrivilegeError before any data is read. On
          // success, userAccess holds the caller's own access row. It may be null for a
          // ManageUsers holder who has no row.
          GuardVerifyUserCanAccess(session, itemID, itemType, out userAccess, da);

          // The section filter used throughout: an empty dbTables array means every section, and
          // otherwise the name must appear exactly in the array under default string equality. For
          // example, {"dashboardxuser"} yields only that list.
          if (dbTables.Length == 0 || dbTables.Contains("dashboardinfo"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardinfo"));
            WhereClause where = new WhereClause();
            where.Add(dashboardinfo.Columns.DASHBOARDNUM, itemID);
            // A single-row lookup. When no row matches, neither "dashboardinfo" nor "_useraccess"
            // is written.
            var info = da.Get<dashboardinfo>(where);
            if (info != null)
            {
              package["dashboardinfo"] = info.ToElement();
              // "_useraccess" is attached only alongside the info row, and only when the caller
              // has a direct access row.
              if (userAccess != null)
                package["_useraccess"] = userAccess.ToElement();
            }
          }

          if (dbTables.Length == 0 || dbTables.Contains("dashboardxuser"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardxuser"));
            ElementList dashboardXUserList = new ElementList("dashboardxuser");
            WhereClause where = new WhereClause();
            where.Add(dashboardxuser.Columns.DASHBOARDNUM, itemID);
            // All access rows for this item, for every user, not only the caller's.
            foreach (dashboardxuser dxu in da.GetAll<DataObjectList<dashboardxuser>>(where))
              dashboardXUserList.AddFast(dxu.ToElement());
            package["dashboardxuser"] = dashboardXUserList;
          }

          if (dbTables.Length == 0 || dbTables.Contains("dashboardxcategory"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardxcategory"));
            ElementList dashboardXCategoryList = new ElementList("dashboardxcategory");
            WhereClause where = new WhereClause();
            where.Add(dashboardxcategory.Columns.DASHBOARDNUM, itemID);
            foreach (dashboardxcategory dxc in da.GetAll<DataObjectList<dashboardxcategory>>(where))
              dashboardXCategoryList.AddFast(dxc.ToElement());
            package["dashboardxcategory"] = dashboardXCategoryList;
          }

          if (dbTables.Length == 0 || dbTables.Contains("rptdashboardxprovider"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.rptdashboardxprovider"));
            ElementList rptdashboardxproviderList = new ElementList("rptdashboardxprovider");
            WhereClause where = new WhereClause();
            where.Add(rptdashboardxprovider.Columns.DASHBOARDNUM, itemID);
            foreach (rptdashboardxprovider rdxp in da.GetAll<DataObjectList<rptdashboardxprovider>>(where))
              rptdashboardxproviderList.AddFast(rdxp.ToElement());
            package["rptdashboardxprovider"] = rptdashboardxproviderList;
          }

          // Requesting either "dashboardaction" or "dashboardactiondatamap" loads both. The data
          // maps can only be found through the action numbers gathered from the action query.
          if (dbTables.Length == 0 || dbTables.Contains("dashboardaction") || dbTables.Contains("dashboardactiondatamap"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardaction & dranerel.dashboardactiondatamap"));
            List<long> dashboardactnumList = new List<long>();
            ElementList dashboardActionList = new ElementList("dashboardaction");
            WhereClause where = new WhereClause();
            where.Add(dashboardaction.Columns.DASHBOARDNUM, itemID);
            foreach (dashboardaction ddm in da.GetAll<DataObjectList<dashboardaction>>(where))
            {
              dashboardActionList.AddFast(ddm.ToElement());
              // The action numbers are collected in the same pass that builds the action list.
              // They become the key set for the data-map query below.
              dashboardactnumList.Add(ddm.dashboardactnum);
            }
            package["dashboardaction"] = dashboardActionList;

            // The variable is reused for the second list. The first list has already been stored
            // in the package, so reassigning the variable does not affect it.
            dashboardActionList = new ElementList("dashboardactiondatamap");
            foreach (dashboardactiondatamap ddm in da.GetAll_dashboardactiondatamap(dashboardactnumList))
              dashboardActionList.AddFast(ddm.ToElement());
            package["dashboardactiondatamap"] = dashboardActionList;
          }
        }
      }

      return package;
    }

    /// <summary>
    /// Thin wrapper that fixes the item type to Dashboard. The guard then looks the item up with
    /// object type 0.
    /// </summary>
    internal static Element SerializeDashboard(ISession session, IConfigDataAccessLegacy da, long dashboardID, params string[] dbTables) => SerializeItem(session, da, dashboardID, ConfigLockType.Dashboard, dbTables);

    /// <summary>
    /// Thin wrapper that fixes the item type to Report. The guard then looks the item up with
    /// object type 1.
    /// </summary>
    internal static Element SerializeReport(ISession session, IConfigDataAccessLegacy da, long reportID, params string[] dbTables) => SerializeItem(session, da, reportID, ConfigLockType.Report, dbTables);

    /// <summary>
    /// Category counterpart of SerializeItem. The same ordering applies: the access check first,
    /// then each requested section, with an empty dbTables array meaning all sections.
    /// </summary>
    internal static Element SerializeCategory(ISession session, IConfigDataAccessLegacy da, long categoryID, params string[] dbTables)
    {
      Guard.VerifyArgumentNotNull(session, "Session");
      Guard.VerifyArgumentNotNull(da, "ConfigDataAccess");

      // The root name is the fixed string "Category", not derived from an enum value.
      Element package = new Element("Category");

      using (da.ObtainSustainedConnection())
      {
        using (Module.Trace.BeginTraceContext("Serialize configuration", LogLevel.Trace))
        {
          dashboardcategoryxuser userAccess;
          // Resolves to the category overload because no ConfigLockType argument is passed. It
          // throws when the category is missing or the caller lacks access and ManageUsers.
          GuardVerifyUserCanAccess(session, categoryID, out userAccess, da);

          if (dbTables.Length == 0 || dbTables.Contains("dashboardcategory"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardcategory"));
            WhereClause where = new WhereClause();
            where.Add(dashboardcategory.Columns.CATEGORYNUM, categoryID);
            // When no category row exists, the "dashboardcategory" and "_useraccess" keys are
            // omitted. The other sections are still built.
            var info = da.Get<dashboardcategory>(where);
            if (info != null)
            {
              package["dashboardcategory"] = info.ToElement();
              if (userAccess != null)
                package["_useraccess"] = userAccess.ToElement();
            }
          }

          if (dbTables.Length == 0 || dbTables.Contains("dashboardcategoryxuser"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardcategoryxuser"));
            ElementList dashboardCategoryXUserList = new ElementList("dashboardcategoryxuser");
            WhereClause where = new WhereClause();
            where.Add(dashboardcategory.Columns.CATEGORYNUM, categoryID);
            // Every user and group access row for the category, not just the caller's.
            foreach (dashboardcategoryxuser dcxu in da.GetAll<DataObjectList<dashboardcategoryxuser>>(where))
              dashboardCategoryXUserList.AddFast(dcxu.ToElement());
            package["dashboardcategoryxuser"] = dashboardCategoryXUserList;
          }

          if (dbTables.Length == 0 || dbTables.Contains("dashboardxcategory"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.dashboardxcategory"));
            ElementList dashboardXCategoryList = new ElementList("dashboardxcategory");
            WhereClause where = new WhereClause();
            where.Add(dashboardxcategory.Columns.CATEGORYNUM, categoryID);
            // The dashboard-to-category links where this category is the target, so it lists the
            // dashboards filed under it.
            foreach (dashboardxcategory dxc in da.GetAll<DataObjectList<dashboardxcategory>>(where))
              dashboardXCategoryList.AddFast(dxc.ToElement());
            package["dashboardxcategory"] = dashboardXCategoryList;
          }
        }
      }

      return package;
    }

    /// <summary>
    /// Data-provider counterpart of SerializeItem. It yields up to five keys: the provider row, the
    /// caller's access, per-user access, dashboard links and column rows.
    /// </summary>
    internal static Element SerializeDataProvider(ISession session, IConfigDataAccessLegacy da, long dataProviderID, params string[] dbTables)
    {
      Guard.VerifyArgumentNotNull(session, "Session");
      Guard.VerifyArgumentNotNull(da, "ConfigDataAccess");

      // The root name is the fixed string "DataProvider".
      Element package = new Element("DataProvider");

      using (da.ObtainSustainedConnection())
      {
        using (Module.Trace.BeginTraceContext("Serialize configuration", LogLevel.Trace))
        {
          rptdataproviderxuser userAccess;
          // Resolves to the data-provider overload through the out parameter's type,
          // rptdataproviderxuser.
          GuardVerifyUserCanAccess(session, dataProviderID, out userAccess, da);

          if (dbTables.Length == 0 || dbTables.Contains("rptdataprovider"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.rptdataprovider"));
            WhereClause where = new WhereClause();
            where.Add(rptdataprovider.Columns.RPTPROVIDERNUM, dataProviderID);
            // When no provider row exists, the "rptdataprovider" and "_useraccess" keys are left
            // out.
            var info = da.Get<rptdataprovider>(where);
            if (info != null)
            {
              package["rptdataprovider"] = info.ToElement();
              if (userAccess != null)
                package["_useraccess"] = userAccess.ToElement();
            }
          }

          if (dbTables.Length == 0 || dbTables.Contains("rptdataproviderxuser"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.rptdataproviderxuser"));
            ElementList rptdataproviderXUserList = new ElementList("rptdataproviderxuser");
            WhereClause where = new WhereClause();
            where.Add(rptdataproviderxuser.Columns.RPTPROVIDERNUM, dataProviderID);
            foreach (rptdataproviderxuser rdpxu in da.GetAll<DataObjectList<rptdataproviderxuser>>(where))
              rptdataproviderXUserList.AddFast(rdpxu.ToElement());
            package["rptdataproviderxuser"] = rptdataproviderXUserList;
          }

          if (dbTables.Length == 0 || dbTables.Contains("rptdashboardxprovider"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.rptdashboardxprovider"));
            ElementList rptdashboardxproviderList = new ElementList("rptdashboardxprovider");
            WhereClause where = new WhereClause();
            where.Add(rptdashboardxprovider.Columns.RPTPROVIDERNUM, dataProviderID);
            // The dashboards that use this provider, found by matching the provider number in the
            // link table.
            foreach (rptdashboardxprovider rdxp in da.GetAll<DataObjectList<rptdashboardxprovider>>(where))
              rptdashboardxproviderList.AddFast(rdxp.ToElement());
            package["rptdashboardxprovider"] = rptdashboardxproviderList;
          }

          // default parameters
          if (dbTables.Length == 0 || dbTables.Contains("rptdataproviderxcols"))
          {
            Module.Trace.Write(LogLevel.Trace, new LazyTraceMsg("loading dranerel.rptdataproviderxcols"));
            ElementList rptParameterList = new ElementList("rptdataproviderxcols");
            WhereClause where = new WhereClause();
            where.Add(rptdataproviderxcols.Columns.RPTPROVIDERNUM, dataProviderID);
            where.Add(rptdataproviderxcols.Columns.COLUMNMODE, 0L);
            foreach (rptdataproviderxcols rpx in da.GetAll<DataObjectList<rptdataproviderxcols>>(where))
              rptParameterList.AddFast(rpx.ToElement());
            package["rptdataproviderxcols"] = rptParameterList;
          }
        }
      }

      return package;
    }

    /// <summary>
    /// Dispatches on the item type to the matching overload and discards the access row. Each
    /// overload then creates its own data access through Module.GetConfigDataAccess.
    /// </summary>
    internal static void GuardVerifyUserCanAccess(ISession session, long itemId, ConfigLockType itemType)
    {
      switch (itemType)
      {
        case ConfigLockType.Dashboard:
          dashboardxuser _;
          // Dashboard and Report share the item overload. The type argument picks object type 0 or
          // 1 inside it.
          GuardVerifyUserCanAccess(session, itemId, ConfigLockType.Dashboard, out _);
          return;
        case ConfigLockType.Category:
          dashboardcategoryxuser __;
          GuardVerifyUserCanAccess(session, itemId, out __);
          return;
        case ConfigLockType.DataProvider:
          rptdataproviderxuser ___;
          GuardVerifyUserCanAccess(session, itemId, out ___);
          return;
        case ConfigLockType.Report:
          dashboardxuser ____;
          GuardVerifyUserCanAccess(session, itemId, ConfigLockType.Report, out ____);
          return;
      }

      // Reached only for enum values outside the four handled cases.
      throw new ArgumentException(string.Format("Unknown item type: {0}", itemType));
    }

    /// <summary>
    /// Looks up the caller's own access row for a dashboard or report. A missing row is accepted
    /// only when the item exists and the caller holds ManageUsers.
    /// </summary>
    internal static void GuardVerifyUserCanAccess(ISession session, long itemID, ConfigLockType itemType, out dashboardxuser userAccess, IConfigDataAccessLegacy dataAccess = null)
    {
      // Dashboard maps to 0, and every other type, Report included, maps to 1. These match the
      // objecttype values that split the gallery lists.
      long type = (itemType == ConfigLockType.Dashboard) ? 0L : 1L;
      // A caller-supplied instance is reused. Otherwise a new one is obtained for the session.
      IConfigDataAccessLegacy da = dataAccess ?? Module.GetConfigDataAccess(session);

      using (da.ObtainSustainedConnection())
      {
        // userAccess is assigned before any throw, so the out value is set even on the paths that
        // throw afterwards.
        userAccess = da.GetUserAccessForItem(itemID, session.User.ID, type);
        if (userAccess == null)
        {
          WhereClause where = new WhereClause();
          where.Add(dashboardinfo.Columns.DASHBOARDNUM, itemID);
          where.Add(ConfigDataAccess.GetWhereClauseForObjectType(type));
          // The existence check also filters by object type. For example, a report with number 5
          // checked as a Dashboard counts 0 rows and throws ItemNotFoundError.
          if (da.GetCount<dashboardinfo>(where) < 1)
          {
            // Missing items throw even for ManageUsers holders, because this check precedes the
            // privilege test.
            throw new ItemNotFoundError(itemType, itemID);
          }
        }
        // ManageUsers lets a caller without a direct access row through. Everyone else needs a
        // row.
        if (userAccess == null && !Module.GetProductPrivilege(session).IsFlagSet(Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.ManageUsers))
        {
          throw new InsufficientPrivilegeError(itemType, itemID);
        }
      }
    }

    /// <summary>
    /// Category version of the check, with the same order: access lookup, then an existence count,
    /// then the ManageUsers fallback.
    /// </summary>
    internal static void GuardVerifyUserCanAccess(ISession session, long categoryID, out dashboardcategoryxuser userAccess, IConfigDataAccessLegacy dataAccess = null)
    {
      IConfigDataAccessLegacy da = dataAccess ?? Module.GetConfigDataAccess(session);

      using (da.ObtainSustainedConnection())
      {
        userAccess = da.GetUserAccessForCategory(categoryID, session.User.ID);
        if (userAccess == null)
        {
          WhereClause where = new WhereClause();
          where.Add(dashboardcategory.Columns.CATEGORYNUM, categoryID);
          // No object-type filter is needed here, because categories live in their own table.
          if (da.GetCount<dashboardcategory>(where) < 1)
          {
            throw new ItemNotFoundError(ConfigLockType.Category, categoryID);
          }
        }
        if (userAccess == null && !Module.GetProductPrivilege(session).IsFlagSet(Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.ManageUsers))
        {
          // Thrown only when the category exists, the caller has no row, and ManageUsers is
          // absent.
          throw new InsufficientPrivilegeError(ConfigLockType.Category, categoryID);
        }
      }
    }

    /// <summary>
    /// Data-provider version of the check, with the same three-step order as the other overloads.
    /// </summary>
    internal static void GuardVerifyUserCanAccess(ISession session, long dataProviderID, out rptdataproviderxuser userAccess, IConfigDataAccessLegacy dataAccess = null)
    {
      IConfigDataAccessLegacy da = dataAccess ?? Module.GetConfigDataAccess(session);

      using (da.ObtainSustainedConnection())
      {
        userAccess = da.GetUserAccessForDataProvider(dataProviderID, session.User.ID);
        if (userAccess == null)
        {
          WhereClause where = new WhereClause();
          where.Add(rptdataprovider.Columns.RPTPROVIDERNUM, dataProviderID);
          // A count below 1 means the provider number is unknown, which is reported as
          // ItemNotFoundError rather than as a privilege failure.
          if (da.GetCount<rptdataprovider>(where) < 1)
          {
            throw new ItemNotFoundError(ConfigLockType.DataProvider, dataProviderID);
          }
        }
        if (userAccess == null && !Module.GetProductPrivilege(session).IsFlagSet(Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.ManageUsers))
        {
          throw new InsufficientPrivilegeError(ConfigLockType.DataProvider, dataProviderID);
        }
      }
    }

    /// <summary>
    /// Get the configuration save package for the specified item and config keys.
    /// </summary>
    /// <param name="session">The current session context.</param>
    /// <param name="itemId">The item ID to save.</param>
    /// <param name="itemType">The item type: Dashboard, Report, Category, Provider.</param>
    /// <param name="configkeys">The configuration keys to include.</param>
    /// <returns>The item's configuration package.</returns>
    /// <exception cref="ArgumentException">Thrown if item type is unknown.</exception>
    public static Element GetItemConfiguration(ISession session, long itemId, ConfigLockType itemType, string[] configkeys)
    {
      // Each branch creates a fresh ConfigDataAccess and passes the config keys as the section
      // filter. An empty array returns every section.
      switch (itemType)
      {
        case ConfigLockType.Dashboard:
          return SerializeDashboard(session, new ConfigDataAccess(session), itemId, configkeys);
        case ConfigLockType.Category:
          return SerializeCategory(session, new ConfigDataAccess(session), itemId, configkeys);
        case ConfigLockType.DataProvider:
          return SerializeDataProvider(session, new ConfigDataAccess(session), itemId, configkeys);
        case ConfigLockType.Report:
          return SerializeReport(session, new ConfigDataAccess(session), itemId, configkeys);
      }

      throw new ArgumentException(string.Format("Unknown item type: {0}", itemType));
    }

    /// <summary>
    /// Returns only the caller's own access row for the item, or null when there is none. No guard
    /// runs, so a missing item also yields null rather than an exception.
    /// </summary>
    public static Element GetUserAccess(ISession session, long itemId, ConfigLockType itemType)
    {
      IConfigDataAccessLegacy dataAccess = Module.GetConfigDataAccess(session);

      switch (itemType)
      {
        case ConfigLockType.Dashboard:
        case ConfigLockType.Report:
          {
            // Dashboard and Report share one lookup, and the ConfigLockType value itself is passed
            // as the type argument.
            var userAccess = dataAccess.GetUserAccessForItem(itemId, session.User.ID, itemType);
            if (userAccess != null)
            {
              return userAccess.ToElement();
            }
          }

          break;
        case ConfigLockType.Category:
          {
            // Categories and data providers use their own lookups, each keyed by item number and
            // user ID.
            var userAccess = dataAccess.GetUserAccessForCategory_New(itemId, session.User.ID);
            if (userAccess != null)
            {
              return userAccess.ToElement();
            }
          }

          break;
        case ConfigLockType.DataProvider:
          {
            var userAccess = dataAccess.GetUserAccessForDataProvider_New(itemId, session.User.ID);
            if (userAccess != null)
            {
              return userAccess.ToElement();
            }
          }

          break;
        default:
          // Unhandled enum values throw here instead of returning null.
          throw new ArgumentException(string.Format("Unknown configuration lock type: {0}", itemType));
      }

      // Reached when a known type has no access row for this user.
      return null;
    }

    public static ElementList GetDashboardAuditHistory(ISession session, long dashboardID, out DisplayColumnList displayColumns, DateTime? fromDate = null, DateTime? toDate = null)
    {
      // The access check runs first, so an unknown dashboard or an unauthorized caller fails
      // before any log row is read.
      GuardVerifyUserCanAccess(session, dashboardID, ConfigLockType.Dashboard);

      // Caches user lookups by user number for this call only, so each distinct user is looked up
      // once however many log rows they own.
      Dictionary<long, UserInfo> userInfos = new Dictionary<long, UserInfo>();
      ElementList resultList = new ElementList("dashboardlog");
      ConfigDataAccess da = new ConfigDataAccess(session);
      foreach (var log in da.GetAuditLogForDashboard(dashboardID, fromDate, toDate))
      {
        if (!userInfos.ContainsKey(log.usernum))
        {
          // The Find result is stored even if it is a miss, so a later row for the same user does
          // not repeat the lookup.
          userInfos.Add(log.usernum, CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(log.usernum));
        }

        var result = log.ToElement();
        UserInfo userInfo;
        if (userInfos.TryGetValue(log.usernum, out userInfo))
        {
          // Adds a display-name field that the log row itself lacks.
          result["username"] = userInfo.DisplayName;
        }

        // Turns the numeric action and subaction into text through the dashboard-log audit entry,
        // using the session's data source.
        result["actionstring"] = Meldanix.Core.ReportServices.Audit.DashboardLogAuditEntry.GetActionString(session.DataSourceName, log.actionnum, log.subactionnum);

        resultList.AddFast(result);
      }

      // Describes how to render the list. Only "logdate" is marked sortable in the argument order
      // given by the comment above the first column.
      displayColumns = new DisplayColumnList();

      // AddFast(name, display text, width, visible, sortable, groupable, fitContent)
      displayColumns.AddFast(new DisplayColumn("logdate", Strings.GetString("STR_RS_LOG_DATE"), 150, false, true, false, true));
      // "username" and the other text columns wrap, while the numeric object-ID column does not.
      displayColumns.AddFast(new DisplayColumn("username", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("extrainfo1", Strings.GetString("STR_RS_OBJECT_ID"), 50, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("actionstring", Strings.GetString("STR_RS_ACTION"), 150, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("dblogmessagetext", Strings.GetString("STR_RS_MESSAGE"), 450, false, false, false, true) { TextWrapping = true });

      return resultList;
    }

    public static ElementList GetReportAuditHistory(ISession session, long reportID, out DisplayColumnList displayColumns, DateTime? fromDate = null, DateTime? toDate = null)
    {
      // Report counterpart of the dashboard audit history. The guard maps Report to object type 1.
      GuardVerifyUserCanAccess(session, reportID, ConfigLockType.Report);

      Dictionary<long, UserInfo> userInfos = new Dictionary<long, UserInfo>();
      ElementList resultList = new ElementList("reportlog");
      ConfigDataAccess da = new ConfigDataAccess(session);
      foreach (var log in da.GetAuditLogForReport(reportID, fromDate, toDate))
      {
        if (!userInfos.ContainsKey(log.usernum))
        {
          userInfos.Add(log.usernum, CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(log.usernum));
        }

        var result = log.ToElement();
        UserInfo userInfo;
        if (userInfos.TryGetValue(log.usernum, out userInfo))
        {
          result["username"] = userInfo.DisplayName;
        }

        // Report actions are described through the report-log audit entry rather than the
        // dashboard one.
        result["actionstring"] = Meldanix.Core.ReportServices.Audit.ReportLogAuditEntry.GetActionString(session.DataSourceName, log.actionnum, log.subactionnum);

        resultList.AddFast(result);
      }

      displayColumns = new DisplayColumnList();

      // AddFast(name, display text, width, visible, sortable, groupable, fitContent)
      displayColumns.AddFast(new DisplayColumn("logdate", Strings.GetString("STR_RS_LOG_DATE"), 150, false, true, false, true));
      displayColumns.AddFast(new DisplayColumn("username", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("extrainfo1", Strings.GetString("STR_RS_OBJECT_ID"), 50, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("actionstring", Strings.GetString("STR_RS_ACTION"), 150, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("dblogmessagetext", Strings.GetString("STR_RS_MESSAGE"), 450, false, false, false, true) { TextWrapping = true });

      return resultList;
    }

    public static ElementList GetItemExecutionHistory(ISession session, long itemID, ConfigLockType itemType, out DisplayColumnList displayColumns, DateTime? fromDate = null, DateTime? toDate = null)
    {
      // Uses the dispatching guard, so any of the four item types is accepted. Unknown types throw
      // ArgumentException.
      GuardVerifyUserCanAccess(session, itemID, itemType);

      Dictionary<long, UserInfo> userInfos = new Dictionary<long, UserInfo>();
      ElementList resultList = new ElementList("rptdptransactionlog");
      ConfigDataAccess da = new ConfigDataAccess(session.DataSourceName);
      WhereClause where = new WhereClause();
      where.Add(rptdptransactionlog.Columns.EXTRAINFO2, itemID);
      if (fromDate.HasValue)
      {
        where.Add(rptdptransactionlog.Columns.LOGDATE, fromDate.Value, Operator.GreaterThanOrEqual);
      }

      if (toDate.HasValue)
      {
        // The upper bound moves forward one day with a strict less-than. For example, a toDate at
        // midnight of day D becomes "before midnight of D+1", so every entry logged on D is kept.
        var toDateAdjusted = toDate.Value.AddDays(1);
        where.Add(rptdptransactionlog.Columns.LOGDATE, toDateAdjusted, Operator.LessThan);
      }

      foreach (var log in da.GetExecutionLog<DataObjectList<rptdptransactionlog>>(where))
      {
        if (!userInfos.ContainsKey(log.usernum))
        {
          userInfos.Add(log.usernum, CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(log.usernum));
        }

        var result = log.ToElement();
        UserInfo userInfo;
        if (userInfos.TryGetValue(log.usernum, out userInfo))
        {
          result["username"] = userInfo.DisplayName;
        }

        result["actionstring"] = Meldanix.Core.ReportServices.Audit.ExecutionLogEntry.GetActionString(session.DataSourceName, log.actionnum, log.subactionnum);

        resultList.AddFast(result);
      }

      displayColumns = new DisplayColumnList();

      // AddFast(name, display text, width, visible, sortable, groupable, fitContent)
      displayColumns.AddFast(new DisplayColumn("logdate", Strings.GetString("STR_RS_LOG_DATE"), 125, false, true, false, true));
      displayColumns.AddFast(new DisplayColumn("username", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      // The column header comes from the item type's AsString text, so the same history serves
      // every item type.
      displayColumns.AddFast(new DisplayColumn("extrainfo2", itemType.AsString(), 75, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("extrainfo1", Strings.GetString("STR_RS_DATAPROVIDER"), 75, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("extrainfo3", Strings.GetString("STR_RS_SEQUENCE"), 75, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("actionstring", Strings.GetString("STR_RS_ACTION"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("extrainfostr1", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("rptdataprovlogtext", Strings.GetString("STR_RS_VALUE"), 150, false, false, false, true) { TextWrapping = true });

      return resultList;
    }

    public static ElementList GetDataProviderAuditHistory(ISession session, long dataProviderID, out DisplayColumnList displayColumns, DateTime? fromDate = null, DateTime? toDate = null)
    {
      // Data-provider audit history. It has the same shape as the dashboard one, but the message
      // column reads rptdataprovlogtext.
      GuardVerifyUserCanAccess(session, dataProviderID, ConfigLockType.DataProvider);

      Dictionary<long, UserInfo> userInfos = new Dictionary<long, UserInfo>();
      ElementList resultList = new ElementList("rptdataproviderlog");
      ConfigDataAccess da = new ConfigDataAccess(session.DataSourceName);
      foreach (var log in da.GetAuditLogForDataProvider(dataProviderID, fromDate, toDate))
      {
        if (!userInfos.ContainsKey(log.usernum))
        {
          userInfos.Add(log.usernum, CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(log.usernum));
        }

        var result = log.ToElement();
        UserInfo userInfo;
        if (userInfos.TryGetValue(log.usernum, out userInfo))
        {
          result["username"] = userInfo.DisplayName;
        }

        result["actionstring"] = Meldanix.Core.ReportServices.Audit.DataProviderLogAuditEntry.GetActionString(session.DataSourceName, log.actionnum, log.subactionnum);

        resultList.AddFast(result);
      }

      displayColumns = new DisplayColumnList();

      // AddFast(name, display text, width, visible, sortable, groupable, fitContent)
      displayColumns.AddFast(new DisplayColumn("logdate", Strings.GetString("STR_RS_LOG_DATE"), 150, false, true, false, true));
      displayColumns.AddFast(new DisplayColumn("username", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("extrainfo1", Strings.GetString("STR_RS_OBJECT_ID"), 50, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("actionstring", Strings.GetString("STR_RS_ACTION"), 150, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("rptdataprovlogtext", Strings.GetString("STR_RS_MESSAGE"), 450, false, false, false, true) { TextWrapping = true });

      return resultList;
    }

    public static ElementList GetDataProviderExecutionHistory(ISession session, long dataProviderID, out DisplayColumnList displayColumns, DateTime? fromDate = null, DateTime? toDate = null)
    {
      // The guard dispatches with the DataProvider type, so an unknown provider throws
      // ItemNotFoundError.
      GuardVerifyUserCanAccess(session, dataProviderID, ConfigLockType.DataProvider);

      Dictionary<long, UserInfo> userInfos = new Dictionary<long, UserInfo>();
      ElementList resultList = new ElementList("rptdptransactionlog");
      ConfigDataAccess da = new ConfigDataAccess(session.DataSourceName);
      WhereClause where = new WhereClause();
      where.Add(rptdptransactionlog.Columns.EXTRAINFO1, dataProviderID);
      if (fromDate.HasValue)
      {
        where.Add(rptdptransactionlog.Columns.LOGDATE, fromDate.Value, Operator.GreaterThanOrEqual);
      }

      if (toDate.HasValue)
      {
        // The same end-of-day adjustment as the item execution history: rows from the whole toDate
        // day are included.
        var toDateAdjusted = toDate.Value.AddDays(1);
        where.Add(rptdptransactionlog.Columns.LOGDATE, toDateAdjusted, Operator.LessThan);
      }

      foreach (var log in da.GetExecutionLog<DataObjectList<rptdptransactionlog>>(where))
      {
        if (!userInfos.ContainsKey(log.usernum))
        {
          userInfos.Add(log.usernum, CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(log.usernum));
        }

        var result = log.ToElement();
        UserInfo userInfo;
        if (userInfos.TryGetValue(log.usernum, out userInfo))
        {
          result["username"] = userInfo.DisplayName;
        }

        result["actionstring"] = Meldanix.Core.ReportServices.Audit.ExecutionLogEntry.GetActionString(session.DataSourceName, log.actionnum, log.subactionnum);

        resultList.AddFast(result);
      }

      displayColumns = new DisplayColumnList();

      // AddFast(name, display text, width, visible, sortable, groupable, fitContent)
      displayColumns.AddFast(new DisplayColumn("logdate", Strings.GetString("STR_RS_LOG_DATE"), 125, false, true, false, true));
      displayColumns.AddFast(new DisplayColumn("username", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      // This header is fixed to the dashboard string, because here EXTRAINFO2 is shown rather than
      // filtered.
      displayColumns.AddFast(new DisplayColumn("extrainfo2", Strings.GetString("STR_RS_DASHBOARD"), 75, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("extrainfo1", Strings.GetString("STR_RS_DATAPROVIDER"), 75, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("extrainfo3", Strings.GetString("STR_RS_SEQUENCE"), 75, false, false, false, true));
      displayColumns.AddFast(new DisplayColumn("actionstring", Strings.GetString("STR_RS_ACTION"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("extrainfostr1", Strings.GetString("STR_RS_NAME"), 100, false, false, false, true) { TextWrapping = true });
      displayColumns.AddFast(new DisplayColumn("rptdataprovlogtext", Strings.GetString("STR_RS_VALUE"), 150, false, false, false, true) { TextWrapping = true });

      return resultList;
    }

    /// <summary>
    /// Lists query engines grouped by catalog, with per-engine licensing and configure-permission
    /// results for the session.
    /// </summary>
    public static ElementList GetQueryEngineCatalog(ISession session)
    {
      Guard.VerifyArgumentNotNull(session, "Session");

      ElementList catalogList = new ElementList("catalog");
      ProductPrivilegeFlags sqpFlags = Module.GetProductPrivilege(session);
      bool hasGalleryFlag = (sqpFlags & Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.ManageUsers) == Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.ManageUsers;
      bool hasManageUsers = (sqpFlags & Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.EditExportedDashboards) == Meldanix.ReportingDashboards.Shared.Enumerations.ProductPrivilegeFlags.EditExportedDashboards;

      // An empty catalog list is returned unless the flags include ManageUsers or
      // EditExportedDashboards.
      if (!hasGalleryFlag && !hasManageUsers)
      {
        return catalogList;
      }

      // ToLookup groups engines by their Catalog object. Catalogs appear in the order their first
      // engine was enumerated.
      var engineLookup = Module.GetQueryEngineManager(session).ToLookup(o => o.Catalog);
      foreach (var catalog in engineLookup)
      {
        Element catalogElement = new Element("catalog");
        catalogElement["ID"] = catalog.Key.ID.ToString();
        catalogElement["Name"] = catalog.Key.Name;

        ElementList engineList = new ElementList("engine");
        // Within a catalog, engines are sorted by Name.
        foreach (var engine in catalog.OrderBy(o => o.Name))
        {
          Element engineElement = new Element("engine");
          engineElement["ID"] = engine.ID.ToString();
          engineElement["Name"] = engine.Name;
          engineElement["HelpText"] = engine.HelpText;

          string reason;
          // The reason variable is shared. It is stored right after each call, before the
          // configure check overwrites it.
          bool isLicensed = engine.IsLicensed(session.DataSourceName, out reason);
          engineElement["IsLicensed"] = isLicensed;
          engineElement["IsLicensedMessage"] = reason;

          // Records whether the session's user may configure this engine, with its own explanatory
          // message.
          bool canConfigure = engine.CheckUserAccess(session, session.DataSourceName, Meldanix.ReportingDashboards.QueryEngines.QueryEngineUserAccess.CanConfigure, out reason);
          engineElement["CanConfigure"] = canConfigure;
          engineElement["CanConfigureMessage"] = reason;

          engineList.AddFast(engineElement);
        }

        // A catalog is added only when it has at least one engine element.
        if (engineList.Count > 0)
        {
          catalogElement["QueryEngine"] = engineList;
          catalogList.AddFast(catalogElement);
        }
      }

      return catalogList;
    }

    /// <summary>
    /// Given a collection of users, this will return a collection of users that are not entitled to access the specified item
    /// In order for a user to be entitled to an item, he/she must have an entry in the users-x-item table of simply matching userid and itemid
    /// or the user can be entitled to the item if he/she is a member of a user group that has an aforementioned entry in the users-x-item table
    /// </summary>
    public static IEnumerable<dashboardxuser> CheckUserWithoutAccessForItems(ISession session, IEnumerable<dashboardxuser> users)
    {
      // An iterator: nothing runs, including obtaining data access, until the caller starts
      // enumerating. Each enumeration repeats all of the work.
      IConfigDataAccessLegacy da = Module.GetConfigDataAccess(session);

      // Per-enumeration caches of user info and group lists keyed by user number. A user appearing
      // under several items is resolved only once.
      Dictionary<long, CoreAbsUserInfo> userMap = new Dictionary<long, CoreAbsUserInfo>();
      Dictionary<long, UserGroupInfoList> userxUserGroupMap = new Dictionary<long, UserGroupInfoList>();
      long previousItemID = 0;
      HashSet<ItemXUser> itemUsers = null;

      // Sorting by item number groups rows for the same item, so the entitlement set is reloaded
      // only when the number changes from the previous row's.
      foreach (var user in users.OrderBy(u => u.dashboardnum))
      {
        if (previousItemID != user.dashboardnum)
        {
          itemUsers = new HashSet<ItemXUser>(da.GetAllUsersForItemInsecure(user.dashboardnum));
          previousItemID = user.dashboardnum;
        }

        bool isMemeberOfEntitledUserGroup = false;
        // A direct entitlement needs a row with the same user ID and the same member type,
        // compared as integers. For example, user 12 as a User does not match group 12.
        bool isEntitledIndividualUser = itemUsers.Any(dxu => dxu.UserID == user.usernum && (int)dxu.UserType == (int)user.usertype);
        if (!isEntitledIndividualUser)
        {
          // Only members of type User get the group check. Any other member type without a direct
          // row is yielded as lacking access.
          if ((int)user.usertype == (int)Meldanix.ReportingDashboards.Shared.Enumerations.MemberTypes.User)
          {
            CoreAbsUserInfo info;
            if (!userMap.TryGetValue(user.usernum, out info))
            {
              info = new CoreAbsUserInfo(CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(user.usernum));
              userMap.Add(user.usernum, info);
            }

            UserGroupInfoList userGroupList;
            if (!userxUserGroupMap.TryGetValue(user.usernum, out userGroupList))
            {
              userGroupList = info.GetUserGroupInfos(session);
              userxUserGroupMap.Add(user.usernum, userGroupList);
            }

            // Entitlement through any of the user's groups is enough. The loop sets the flag but
            // keeps checking the remaining groups.
            foreach (var entitledUserGroup in userGroupList)
            {
              if (itemUsers.Any(ixu => ixu.UserID == entitledUserGroup.ID && ixu.UserType == Meldanix.ReportingDashboards.Shared.Enumerations.MemberTypes.UserGroup))
              {
                isMemeberOfEntitledUserGroup = true;
              }
            }
          }

          if (!isMemeberOfEntitledUserGroup)
          {
            // Yielded rows are the input objects themselves, in item-number order rather than
            // input order.
            yield return user;
          }
        }
      }
    }

    /// <summary>
    /// Given a collection of users, this will return a collection of users that are not entitled to access the specified item
    /// In order for a user to be entitled to an item, he/she must have an entry in the users-x-item table of simply matching userid and itemid
    /// or the user can be entitled to the item if he/she is a member of a user group that has an aforementioned entry in the users-x-item table
    /// </summary>
    public static IEnumerable<rptdataproviderxuser> CheckUserWithoutAccessForDataProviders(ISession session, IEnumerable<rptdataproviderxuser> users)
    {
      // Provider counterpart of the item check. It is also a lazy iterator, so the work happens
      // during enumeration.
      IConfigDataAccessLegacy da = Module.GetConfigDataAccess(session);

      Dictionary<long, CoreAbsUserInfo> userMap = new Dictionary<long, CoreAbsUserInfo>();
      Dictionary<long, UserGroupInfoList> userxUserGroupMap = new Dictionary<long, UserGroupInfoList>();
      HashSet<DataProviderXUser> dataproviderUsers = null;
      long previousDataProviderID = 0;

      // Ordering by provider number keeps rows for one provider together, so its user set is
      // fetched once per run of equal numbers.
      foreach (var user in users.OrderBy(u => u.rptprovidernum))
      {
        if (previousDataProviderID != user.rptprovidernum)
        {
          dataproviderUsers = new HashSet<DataProviderXUser>(da.GetAllUsersForDataProviderInsecure(user.rptprovidernum));
          previousDataProviderID = user.rptprovidernum;
        }

        bool isMemeberOfEntitledUserGroup = false;
        // A direct entitlement requires a matching user ID and member type in the provider's user
        // set.
        bool isEntitledIndividualUser = dataproviderUsers.Any(dxu => dxu.UserID == user.usernum && (int)dxu.UserType == (int)user.usertype);
        if (!isEntitledIndividualUser)
        {
          if ((int)user.usertype == (int)Meldanix.ReportingDashboards.Shared.Enumerations.MemberTypes.User)
          {
            CoreAbsUserInfo info;
            if (!userMap.TryGetValue(user.usernum, out info))
            {
              info = new CoreAbsUserInfo(CachedUserInfoProvider.GetCachedUserInfo(session.DataSourceName).Find(user.usernum));
              userMap.Add(user.usernum, info);
            }

            UserGroupInfoList userGroupList;
            if (!userxUserGroupMap.TryGetValue(user.usernum, out userGroupList))
            {
              userGroupList = info.GetUserGroupInfos(session);
              userxUserGroupMap.Add(user.usernum, userGroupList);
            }

            foreach (var entitledUserGroup in userGroupList)
            {
              // A group counts only when the provider set has a UserGroup row with that group's
              // ID.
              if (dataproviderUsers.Any(dxu => dxu.UserID == entitledUserGroup.ID && dxu.UserType == Meldanix.ReportingDashboards.Shared.Enumerations.MemberTypes.UserGroup))
              {
                isMemeberOfEntitledUserGroup = true;
              }
            }
          }

          if (!isMemeberOfEntitledUserGroup)
          {
            // Yielded when neither a direct row nor any group row grants access.
            yield return user;
          }
        }
      }
    }

    /// <summary>
    /// Checks the user's permission. The SQP must be in sync with app permissions.
    /// Therefore, check SQP permissions for when using config jobs.
    /// </summary>
    /// <param name="session">The current, authenticated ISession.</param>
    /// <param name="permission">The permission to check.</param>
    /// <returns>True if user has permission, otherwise false.</returns>
    public static bool CheckUserPermission(ISession session, ProductPrivilegeFlags permission)
    {
      // ManageUsers acts as an override; otherwise every requested bit must be present.
      var flags = Module.GetProductPrivilege(session);
      if (flags.IsFlagSet(ProductPrivilegeFlags.ManageUsers))
      {
        // For ManageUsers holders, any non-zero permission returns true and a zero permission
        // returns false.
        return (uint)permission != 0;
      }

      // Every bit must be present. For example, asking for A|B with only A set returns false. A
      // zero permission returns true here, because flags AND 0 equals 0.
      return (flags & permission) == permission;
    }
  }
}
