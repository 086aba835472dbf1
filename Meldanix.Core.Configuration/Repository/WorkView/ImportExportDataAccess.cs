using System;
using System.Collections.Generic;
using System.Data;

using System.Linq;

using Meldanix.Core.Workview;
using Meldanix.Core.Workview.Data;
using Meldanix.Data;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;

using Acc = Meldanix.Data.Legacy;

namespace Meldanix.Core.Configuration.Repository.WorkView
{
    /// <summary>
    /// Class defining the data access for import/export tasks
    /// </summary>
    internal class ImportExportDataAccess : Acc.DataAccessBase
    {
        private Acc.DataOperation _dop;

        #region Queries

        /// <summary>
        /// The joins reach rmapplication through rmapplicationclasses, and the WHERE clause filters
        /// on rmapplication.RMAPPLICATIONID. Classes with no link to the application therefore drop
        /// out, even though the joins are outer joins.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _allClassesForTheApplication =
            Meldanix.Data.StaticQuery.Select
                .From<rmclass>()
                .LeftOuterJoin<rmapplicationclasses>()
                .On.Column(rmapplicationclasses.Columns.CLASSID)
                .Equals.Column(rmclass.Columns.CLASSID)
                .LeftOuterJoin<rmapplication>()
                .On.Column(rmapplication.Columns.RMAPPLICATIONID)
                .Equals.Column(rmapplicationclasses.Columns.RMAPPLICATIONID)
                .Where
                 .Column(rmapplication.Columns.RMAPPLICATIONID)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// The WHERE clause filters on rmclass.CLASSID, so only attributes linked to the given
        /// class through rmclassattributes are returned.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _allAttributesOfAClass =
           Meldanix.Data.StaticQuery.Select
                .From<rmattribute>()
                .LeftOuterJoin<rmclassattributes>()
                .On.Column(rmclassattributes.Columns.ATTRIBUTEID)
                .Equals.Column(rmattribute.Columns.ATTRIBUTEID)
                .LeftOuterJoin<rmclass>()
                .On.Column(rmclass.Columns.CLASSID)
                .Equals.Column(rmclassattributes.Columns.CLASSID)
                .Where
                 .Column(rmclass.Columns.CLASSID)
                .Equals.Value
                .EndQuery;

        /// <summary>
        /// The WHERE clause filters on the link table's ATTRIBUTEID, so only classes linked to the
        /// given attribute are returned.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _classOfAttribute =
          Meldanix.Data.StaticQuery.Select
               .From<rmclass>()
               .LeftOuterJoin<rmclassattributes>()
               .On.Column(rmclassattributes.Columns.CLASSID)
               .Equals.Column(rmclass.Columns.CLASSID)
               .LeftOuterJoin<rmattribute>()
               .On.Column(rmattribute.Columns.ATTRIBUTEID)
               .Equals.Column(rmclassattributes.Columns.ATTRIBUTEID)
               .Where
                .Column(rmclassattributes.Columns.ATTRIBUTEID)
               .Equals.Value
               .EndQuery;


        private static Meldanix.Data.StaticQuery.IQuery _filterQuery = Meldanix.Data.StaticQuery.Select
               .From<rmfilter>()
               .Where
                .Column(rmfilter.Columns.FILTERID)
               .Equals.Value
               .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _filtersForClass = Meldanix.Data.StaticQuery.Select
               .From<rmfilter>()
               .Where
                .Column(rmfilter.Columns.CLASSID)
               .Equals.Value
               .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _filterViewQuery = Meldanix.Data.StaticQuery.Select
               .From<rmfilterviewattribute>()
               .Where
                .Column(rmfilterviewattribute.Columns.FILTERID)
               .Equals.Value
               .EndQuery;


        private static Meldanix.Data.StaticQuery.IQuery _filterEntryQuery = Meldanix.Data.StaticQuery.Select
               .From<rmfilterentryattribute>()
               .Where
                .Column(rmfilterentryattribute.Columns.FILTERID)
               .Equals.Value
               .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _filterFixedQuery = Meldanix.Data.StaticQuery.Select
               .From<rmfilterconstraint>()
               .Where
                .Column(rmfilterconstraint.Columns.FILTERID)
               .Equals.Value
               .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _filterSortQuery = Meldanix.Data.StaticQuery.Select
               .From<rmfiltersort>()
               .Where
                .Column(rmfiltersort.Columns.FILTERID)
               .Equals.Value
               .EndQuery;

        #endregion  // Queries

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="dataSourceName"> Name of the data source</param>
        public ImportExportDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            this._dop = this.NewDataOperation();
        }
        /// <summary>
        /// Gets the data operation used by this instance
        /// </summary>
        public Acc.DataOperation DataOperation => _dop;

        /// <summary>
        /// Get a WorkView configuration object by ID
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="primaryKeyName">Name of the column</param>
        /// <param name="value">Value to query</param>
        /// <returns>A WorkView configuration object</returns>
        internal T GetWVConfigurationObjectByID<T>(string primaryKeyName, object value)
            where T : DataObject, new()
        {
            using (ObtainSustainedConnection())
            {
                Acc.WhereClause whereClause = new Acc.WhereClause();
                whereClause.Add(primaryKeyName, value);

                // Returns a single object for the given key column and value. The whole lookup
                // runs under a sustained connection.
                return this._dop.Select<T>(whereClause);
            }
        }

        /// <summary>
        /// Get a list of WorkView configuration object by ID
        /// </summary>
        /// <typeparam name="T">Type of the object</typeparam>
        /// <param name="columnaName">Name of the column</param>
        /// <param name="value">Value to query</param>
        /// <returns>A list of WorkView configuration object</returns>
        internal Acc.DataObjectList<T> GetWVConfigurationObjectByIDList<T>(string columnaName, object value)
           where T : DataObject, new()
        {
            // Unlike the other lookups, this one uses a new data operation and does not take a
            // sustained connection.
            Acc.DataOperation dop = this.NewDataOperation();
            Acc.WhereClause whereClause = new Acc.WhereClause();
            whereClause.Add(columnaName, value);
            return dop.SelectList<Acc.DataObjectList<T>>(whereClause);
        }

        /// <summary>
        /// Get a WorkView configuration list by column name and column value
        /// </summary>
        /// <typeparam name="T">Type of objects</typeparam>
        /// <param name="columName">Name of the column</param>
        /// <param name="columnValue">Value to query</param>
        /// <param name="op">Operator</param>
        /// <returns>List of WorkView configuration objects</returns>
        internal Acc.DataObjectList<T> GetWVConfigurationObjects<T>(string columName, object columnValue, Operator op = default(Operator))
            where T : DataObject, new()
        {
            using (this.ObtainSustainedConnection())
            {
                Acc.WhereClause whereClause = new Acc.WhereClause();
                // The default Operator value is passed through to the where clause as it is.
                whereClause.Add(columName, columnValue, op);
                return this._dop.SelectList<Acc.DataObjectList<T>>(whereClause);
            }
        }

        /// <summary>
        /// Get all classes in the application
        /// </summary>
        /// <param name="applicationId"></param>
        /// <returns>List of class objects</returns>
        internal IEnumerable<rmclass> GetAllClassesForTheApplication(long applicationId)
        {
            List<rmclass> classes = new List<rmclass>();

            using (this.ObtainSustainedConnection())
            {

                // The application id fills the query's single value placeholder, which is its
                // WHERE condition.
                foreach (var item in Acc.StaticQueryExt.ExecuteList(_allClassesForTheApplication, this._dop, applicationId))
                {
                    rmclass rmclass = item.GetDataObject<rmclass>();
                    classes.Add(rmclass);
                }
            }

            return classes;
        }

        /// <summary>
        /// Get all Meldanix classes
        /// </summary>
        /// <returns>List of class objects</returns>
        internal IEnumerable<rmclass> GetAllClasses()
        {
            Acc.DataObjectList<rmclass> _allClasses = null;

            using (this.ObtainSustainedConnection())
            {
                // With no where clause, every class row is returned.
                _allClasses = this._dop.SelectList<Acc.DataObjectList<rmclass>>();

            }

            return _allClasses;

        }

        /// <summary>
        /// Get all Meldanix key types in the class
        /// </summary>
        /// <param name="classID">Meldanix class id</param>
        /// <returns>List of key type objects</returns>
        internal IEnumerable<rmattributekeytypemap> GetAllKeyTypeMapsForClass(long classID)
        {
            Acc.DataObjectList<rmattributekeytypemap> _allKeyTypes = null;

            using (this.ObtainSustainedConnection())
            {
                Acc.WhereClause where = new Acc.WhereClause();

                where.Add(rmattributekeytypemap.Columns.CLASSID, classID);

                _allKeyTypes = this._dop.SelectList<Acc.DataObjectList<rmattributekeytypemap>>(whereClause: where);
            }

            return _allKeyTypes;

        }

        /// <summary>
        /// Get all Meldanix folders in the class
        /// </summary>
        /// <param name="classID">Class ID</param>
        /// <returns>List of folder objects</returns>
        internal IEnumerable<rmdocfolder> GetAllFoldersForClass(long classID)
        {
            Acc.DataObjectList<rmdocfolder> _allFolders = null;

            using (this.ObtainSustainedConnection())
            {
                Acc.WhereClause where = new Acc.WhereClause();

                where.Add(rmdocfolder.Columns.CLASSID, classID);

                _allFolders = this._dop.SelectList<Acc.DataObjectList<rmdocfolder>>(whereClause: where);
            }

            return _allFolders;

        }

        /// <summary>
        /// Get all Meldanix folder doc types in the folder
        /// </summary>
        /// <param name="docFolderID">Meldanix doc folder id</param>
        /// <returns>List of folder doc type objects</returns>
        internal IEnumerable<rmdocfolderdoctype> GetAllDocFolderDocTypesForDocFolder(long docFolderID)
        {
            Acc.DataObjectList<rmdocfolderdoctype> _allDocFolderDocTypes = null;

            using (this.ObtainSustainedConnection())
            {
                Acc.WhereClause where = new Acc.WhereClause();

                where.Add(rmdocfolderdoctype.Columns.DOCFOLDERID, docFolderID);

                _allDocFolderDocTypes = this._dop.SelectList<Acc.DataObjectList<rmdocfolderdoctype>>(whereClause: where);
            }

            return _allDocFolderDocTypes;

        }


        /// <summary>
        /// Get all Meldanix filters
        /// </summary>
        /// <returns>List of filter objects</returns>
        internal IEnumerable<rmfilter> GetAllFilters()
        {
            Acc.DataObjectList<rmfilter> _allFilters = null;

            using (this.ObtainSustainedConnection())
            {
                // With no where clause, every filter row from all classes is returned.
                _allFilters = this._dop.SelectList<Acc.DataObjectList<rmfilter>>();

            }

            return _allFilters;

        }


        /// <summary>
        /// Get all Attributes in the class
        /// </summary>
        /// <param name="classId">class id</param>
        /// <returns>List of attribute objects</returns>
        internal IEnumerable<rmattribute> GetAllAttributesForTheClass(long classId)
        {
            List<rmattribute> attributes = new List<rmattribute>();

            using (this.ObtainSustainedConnection())
            {

                foreach (var item in Acc.StaticQueryExt.ExecuteList(_allAttributesOfAClass, this._dop, classId))
                {
                    rmattribute at = item.GetDataObject<rmattribute>();
                    attributes.Add(at);
                }
            }

            return attributes;

        }

        /// <summary>
        /// Get all Meldanix attributes for a class
        /// </summary>
        /// <param name="classID">class id</param>
        /// <returns>Meldanix attributes</returns>
        internal Meldanix.WorkView.IAttribute[] GetAllWVAttributesForClass(long classID)
        {
            // Uses a new data operation without a sustained connection. Each attribute is wrapped
            // as a WorkView attribute bound to this instance's data source name.
            var dataHelper = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.IDataObjectHelper>();
            var dop = NewDataOperation();
            List<Meldanix.WorkView.IAttribute> attributes = new List<Meldanix.WorkView.IAttribute>();

            foreach (var item in Acc.StaticQueryExt.ExecuteList(_allAttributesOfAClass, dop, classID))
            {
                rmattribute at = item.GetDataObject<rmattribute>();
                attributes.Add(new Meldanix.WorkView.Core.Attribute(DataSourceName, at, dataHelper));
            }

            return attributes.ToArray();
        }

        /// <summary>
        ///  Get a class for the specified attribute
        /// </summary>
        /// <param name="attributeID">attribute id</param>
        /// <returns>Class object</returns>
        internal rmclass GetClassForTheAttribute(long attributeID)
        {
            rmclass rmclass = null;
            using (this.ObtainSustainedConnection())
            {
                // Execute returns a single row. If an attribute is linked to several classes,
                // which class comes back is decided by the query execution, not by this code.
                rmclass = Acc.StaticQueryExt.Execute(_classOfAttribute, this._dop, attributeID).GetDataObject<rmclass>();
            }

            return rmclass;
        }

        #region Filter Views

        /// <summary>
        /// Create a new data operation
        /// </summary>
        /// <returns></returns>
        internal Acc.DataOperation NewDataOperation() => base.NewDataOperation();

        /// <summary>
        /// Regnerate filter for a class
        /// </summary>
        /// <param name="classId">class id</param>
        /// <param name="session">Meldanix session</param>
        public void RegenerateFilterViewsForClass(long classId, ISession session)
        {
            // Only filters with a non-empty friendly name get a view, because that name becomes
            // the view name. Filters without one are skipped silently. Each view is created in
            // turn, so an exception stops the loop and leaves the later filters of the class
            // without views.
            foreach (var filter in Acc.StaticQueryExt.ExecuteList(_filtersForClass, NewDataOperation(), classId).Select(ado => ado.GetDataObject<rmfilter>()).Where(f => StringUtils.IsNotNullOrEmpty(f.friendlyname)))
            {
                CreateFilterView(filter.friendlyname, filter.filterid, session);
            }

        }

        /// <summary>
        /// Builds the filter's SQL from its stored definition, creates a database view from it and
        /// grants rights on that view. Each call uses its own new data operation.
        /// </summary>
        private void CreateFilterView(string viewName, long filterID, ISession session)
        {
            Acc.DataOperation dataOperation = this.NewDataOperation();
            WVAdminOperationsDataAccess WVAdminOperationsDataAccess = new WVAdminOperationsDataAccess(this.DataSourceName);


            // This repeats the caller's non-empty check, so CreateFilterView does nothing for an
            // empty name if it is called from somewhere else.
            if (StringUtils.IsNotNullOrEmpty(viewName))
            {
                #region Check if SQL is okay to hit the database

                //Will throw an exception if found.
                Common.Core.WorkView.WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(viewName, Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));

                #endregion Check if SQL is okay to hit the database

                // The view is created in the dranerel schema with an "rm_" prefix, so a filter named
                // "Open" becomes the view dranerel.rm_Open. The name check above runs on the raw
                // friendly name before the prefix is added.
                viewName = string.Format("rm_{0}", viewName);

                // All five filter parts are read with the same data operation and the same
                // filterID. A filter with no view, entry, constraint or sort rows still gets empty
                // arrays, never null.
                var filterInfo = Acc.StaticQueryExt.Execute<rmfilter>(_filterQuery, dataOperation, filterID);
                var filterAttributeViewFields = Acc.StaticQueryExt.ExecuteList<rmfilterviewattribute>(_filterViewQuery, dataOperation, filterID);
                var filterAttributeEntryFields = Acc.StaticQueryExt.ExecuteList<rmfilterentryattribute>(_filterEntryQuery, dataOperation, filterID);
                var filterConstraints = Acc.StaticQueryExt.ExecuteList<rmfilterconstraint>(_filterFixedQuery, dataOperation, filterID);
                var filterSortFields = Acc.StaticQueryExt.ExecuteList<rmfiltersort>(_filterSortQuery, dataOperation, filterID);

                var filter = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().CreateFilter(session, filterInfo, filterAttributeViewFields.ToArray(), filterSortFields.ToArray(),
                    filterConstraints.ToArray(), filterAttributeEntryFields.ToArray());

                // A filter built without a resolved class causes the class cache for the session's
                // data source to be cleared. This happens before the filter SQL is generated,
                // which lets the SQL step look the class up again.
                if (filter.Class == null)
                {
                    Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IClassProvider>().ClearCache(session.DataSourceName);
                }

                // The four boolean flags are passed in a fixed order to GetFilterSQLByID. Their
                // meaning is defined by IWorkViewUtility, so keep the order exactly as it is.
                var filterSQL = Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.IWorkViewUtility>().GetFilterSQLByID(session, filter, dataOperation, false, true, true, false);

                // The view name and the generated filter SQL are spliced into the statement text
                // rather than passed as parameters. That is why the name must pass the
                // illegal-character test first. No existing view is dropped here, so the outcome
                // when the view already exists depends on the database.
                var createViewSQL = string.Format("Create View dranerel.{0} as {1}", viewName, filterSQL);
                // The view is created and granted through a separate admin data access object, not
                // through this instance's data operation. Rights are granted only after creation
                // succeeds; if ExecuteSqlAsAdmin throws, GrantRights is never reached.
                WVAdminOperationsDataAccess.ExecuteSqlAsAdmin(createViewSQL);

                WVAdminOperationsDataAccess.GrantRights(viewName);

            }
        }


        #endregion // Filter Views
    }
}
