using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DatabaseTableFactory;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.Common.Core;
using Meldanix.Common.Core.WorkView;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Core.Data;
using Meldanix.WorkView.Core.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WorkViewAttribute = Meldanix.WorkView.IAttribute;
using WorkViewClass = Meldanix.WorkView.IClassProperties;
using Meldanix.WorkView.Providers;
using Guard = Meldanix.Common.Guard;
using AttributeType = Meldanix.WorkView.AttributeType;

namespace Meldanix.Core.Workview
{
	/// <exclude/> 
    /// <summary>
	///  Do not use, this class is for unity code generation only.
	/// </summary>
	/// <exclude/>
	/// <remarks>Contains routines used to create, drop, and manipulate database
	///		objects (tables and views) used to support WorkView Objects.</remarks>
    public class WorkViewTableFactory : IWorkViewTableFactory
    {
        #region Structures

        private sealed class ObjectInstanceTable : IDynamicTable
        {
            private TableDefinition _tableDef;
            private bool _isLinkedExternal;
            private ColumnDefinition _linkedserverExternalObjectIdColumn;

            /// <summary>Create a Table definition for an object instance table.</summary>
            /// <param name="dataSourceName">The DataSource to use</param>
            /// <remarks>
            ///		The generated table is suitable for the CREATE TABLE command.
            /// 	We aren't responsible for the Indexes
            /// </remarks>
            public ObjectInstanceTable(
                string dataSourceName,
                WorkViewClass wvClass,
                IEnumerable<WorkViewAttribute> attributes,
                dyn_rmobjectinstance.IncludeStockAttributes includeStockAttributes,
                IInstitutionService institutionService)
            {
                Guard.VerifyArgumentNotNull(wvClass, "wvClass");
                Guard.VerifyArgumentNotNull(attributes, "attributes");

                // The level 3 check decides how dyn_rmobjectinstance builds the table definition
                // for this data source.
                bool IsL3 = false; // Is the request an L3?
                if (institutionService.IsInstitutionalLevel3(dataSourceName)) 
                {
                    IsL3 = true;
                }

                dyn_rmobjectinstance anObjectInstance =
                    new dyn_rmobjectinstance(dataSourceName, wvClass.GetDataObjectCopy(), attributes.Select(x => x.DataObject), includeStockAttributes, IsL3);

                _tableDef = anObjectInstance.TableDefinition;
                _isLinkedExternal = anObjectInstance.IsLinkedExternal;
                _linkedserverExternalObjectIdColumn = anObjectInstance.LinkedServerExternalObjectIdColumn;
            }
            #region IDynamicTable implementation

            public String TableName { get { return _tableDef.TableName; } }
            public ColumnDefinition[] Columns { get { return _tableDef.Columns; } }
            public ColumnDefinition LinkedserverExternalObjectIdColumn { get { return _linkedserverExternalObjectIdColumn; } }

            public IndexDefinition[] Indexes { get { return _tableDef.Indexes; } }

            public TableDefinition TableDefinition
            {
                get { return _tableDef; }
            }
            internal bool LinkedExternal { get { return _isLinkedExternal; } }

            #endregion

            public enum InstitutionLevel : long
            {
                Level1 = 1,
                Level2 = 2,
                Level3 = 3
            }

            public enum SystemFlags : long
            {
                /// <summary>
                /// Bit 3, which has the value 8.
                /// </summary>
                InstitutionalQueries = 1L << 3,
            }
        }
        #endregion
        private readonly IInstitutionService _institutionService;
        public WorkViewTableFactory(IInstitutionService institutionService)
        {
            _institutionService = institutionService;
        }

        #region Table and View methods
        /// <exclude/> 
        /// <summary>
        ///  Do not use, this method is for unity code generation only.
        /// </summary>
        /// <exclude/>
        /// <remarks>
        ///		Creates an object instance table. The table will use the base class
        ///		for rows existing within that class only. Instance classes will use
        ///		a view to see objects classified as the instance.
        ///
        ///		Dynamically create a table based on attributes in the WorkView attribute
        ///		list. Include the master attributes (name, description, etc) by calling
        ///		this method.
        /// </remarks>
        public void CreateWorkViewObjectInstanceTable(
            string dataSourceName,
            WorkViewClass wvClass,
            IEnumerable<WorkViewAttribute> attributes)
        {
            // The table, its grants, its indexes and the objectid constraint are all committed
            // together in one transaction.
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (var tran = context.BeginTransaction())
            {
                ObjectInstanceTable anObjectInstance =
                    new ObjectInstanceTable(dataSourceName, wvClass, attributes, 0, _institutionService);
                TableFactory.CreateTable(context, anObjectInstance.TableDefinition);
                TableFactory.GrantRights(context, anObjectInstance.TableDefinition);

                foreach (var indexDef in anObjectInstance.Indexes)
                {
                    TableFactory.CreateIndex(context, indexDef);
                }

                // add multiple constraints
                ColumnDefinition[] constraints =
                {
                    Array.Find(anObjectInstance.Columns, cd => cd.ColumnName.Equals("objectid"))
                };

                // The only column constraint added is the one on objectid. Array.Find gives null
                // when no column is named exactly "objectid".
                TableFactory.AddColumnConstraint(context, anObjectInstance.TableDefinition, constraints);
                tran.Commit();
            }
        }
        /// <exclude/> 
        /// <summary>
        ///  Do not use, this method is for unity code generation only.
        /// </summary>
		/// <exclude/> 
        /// <remarks>Drops the object instance table associated with WorkView a class.
        ///		Use only on system where the setting is already turned on.</remarks>
        public void DropWorkViewObjectInstanceTable(string dataSourceName, WorkViewClass wvClass)
        {
            // A drop needs only the table name, so no attributes are passed.
            WorkViewAttribute[] emptyAttrList = new WorkViewAttribute[0]; // Not used during drop.
            DatabaseContext context = new DatabaseContext(dataSourceName);

            ObjectInstanceTable anObjectInstance =
                new ObjectInstanceTable(dataSourceName, wvClass, emptyAttrList, 0, _institutionService);

            // The drop is skipped when the table does not exist, so calling this twice does no
            // harm.
            if (TableFactory.DoesTableExist(context, anObjectInstance.TableDefinition))
            {
                TableFactory.DropDynamicTable(context, anObjectInstance.TableDefinition);
            }
        }

        /// <summary>
        ///  Do not use, this method is for unity code generation only.
        /// </summary>
		/// <exclude/> 
        /// <remarks>
        /// Creates the _keys table for the extensions. This contains all the composite keys for
        /// the class, which may include multiple ObjectIDs (one per composite key)
        ///
        /// The structure of this table mimics rmobjectinstanceN, with the addition of objectid and
        /// composite keyids
        /// </remarks>
        public void CreateExternalClassKeysTable(string dataSourceName, rmclass externalClass, IEnumerable<rmattribute> componentKeys)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (var tran = context.BeginTransaction())
            {
                CreateExternalClassKeysTable(context, externalClass, componentKeys);
                tran.Commit();
            }
        }

        private static void CreateExternalClassKeysTable(DatabaseContext context, rmclass externalClass, IEnumerable<rmattribute> componentKeys)
        {
            // With no component keys there is nothing to map, so no table, index or rmkey row is
            // created.
            if (!componentKeys.HasAtLeast(1))
            {
                return;
            }
            var keyTableDef = new dyn_rmexternalkeys(context.DataSourceName, externalClass, componentKeys.ToArray()).TableDefinition;
            var dataAccess = new GenericDataAccess(context.DataSourceName);
            var dOp = dataAccess.NewDataOperation();
            bool tableExists = TableFactory.DoesTableExist(context, keyTableDef);

            if (tableExists)
            {
                var where = new WhereClause();
                // A keys table that already has rows is left as it is, so its existing
                // key-to-objectid mappings are kept. An empty existing table is dropped and
                // rebuilt with the current key columns.
                if (dOp.SelectCount(keyTableDef, where) > 0)
                {
                    // Table already exists with keys populated in it, no need to do anything here
                    return;
                }
            }

            // The rmkey counter row is ensured before the table is recreated, and it is also
            // ensured on every rebuild.
            Workview.WorkViewTableFactory.EnsureKeysTableExists(externalClass.classid, dOp);

            // If the table already exists, drop it out, we are about to recreate it
            if (tableExists)
            {
                TableFactory.DropDynamicTable(context, keyTableDef);
            }

            // create the table that will hold the composite keyids for this class
            TableFactory.CreateTable(context, keyTableDef);
            TableFactory.GrantRights(context, keyTableDef);

            // add corresponding indexes (1 on objectid, 1 on composite key)
            string appendToIndexName = externalClass.classid.ToString();
            // Column 0 of the keys table holds the objectid and the remaining columns hold the key
            // attributes. For class 42 this gives a unique index i_objectid42 on objectid and a
            // unique index i_externalref42 over all the key columns together.
            var objectIdIndexDef = new IndexDefinition($"i_objectid{appendToIndexName}", new ColumnDefinition[] { keyTableDef.Columns[0] })
            {
                IsUnique = true,
                ParentTable = keyTableDef
            };
            TableFactory.CreateIndex(context, objectIdIndexDef);

            var extRefIndexList = new List<ColumnDefinition>();
            for (int idx = 1; idx < keyTableDef.Columns.Length; idx++)
            {
                extRefIndexList.Add(keyTableDef.Columns[idx]);
            }
            var extRefIndexDef = new IndexDefinition($"i_externalref{appendToIndexName}", extRefIndexList.ToArray());
            extRefIndexDef.IsUnique = true;
            extRefIndexDef.ParentTable = keyTableDef;
            TableFactory.CreateIndex(context, extRefIndexDef);
        }

        /// <summary>
        /// Seeds a counter row named rmkey_{classId} with the value 1000 when none exists, and does
        /// nothing when a row already exists. Example: class 42 gives the row "rmkey_42" = 1000.
        /// </summary>
        private static void EnsureKeysTableExists(long classId, DataOperation dOp)
        {
            var tableName = $"rmkey_{classId}";
            var keySearch = Select.Columns(FunctionExtensions.SQLCountOf(rmkey.Columns.KEYNAME)).From<rmkey>()
                .Where.Column(rmkey.Columns.KEYNAME).Equals.Value.EndQuery;
            var count = keySearch.Execute(dOp, tableName).GetSqlCount(rmkey.Columns.KEYNAME);
            if (!(count > 0))
            {
                var defaultValueQuery = new rmkey
                {
                    keyname = tableName,
                    keyvalue = 1000
                };
                dOp.Insert(defaultValueQuery);
            }
        }

        /// <summary>
        /// Looks for the attribute on the external extension class that has flag 4 set and relates
        /// back to baseClass. Returns 0 when the class is not extended or when no such attribute
        /// exists.
        /// </summary>
        private static long getFKAttributeIDIfExtended(string dataSourceName, WorkViewClass baseClass)
        {
            long externalExtensionClassID = baseClass.ExternalExtensionClassID;
            if (externalExtensionClassID == 0)
            {
                return 0;
            }

            IQuery findFkAttrIdQuery = Select.Columns(rmattribute.Columns.ATTRIBUTEID).From<rmattribute>()
                .InnerJoin<rmclassattributes>().On.Column(rmclassattributes.Columns.ATTRIBUTEID).Equals.Column(rmattribute.Columns.ATTRIBUTEID)
                .Where.Column(rmclassattributes.Columns.CLASSID).Equals.Value.And.Column(rmattribute.Columns.FLAGS).HasFlagSet.ConstantValue(4L)
                .And.Column(rmattribute.Columns.RELATEDCLASSID).Equals.Value.EndQuery;
            // The parameters bind in order: the extension class id to CLASSID, then baseClass.ID
            // to RELATEDCLASSID.
            var queryResult = findFkAttrIdQuery.Execute(new GenericDataAccess(dataSourceName).NewDataOperation(), externalExtensionClassID, baseClass.ID);
            return queryResult?.GetDataObject<rmattribute>().attributeid ?? 0;
        }

        /// <exclude/> 
        /// <summary>
        ///  Do not use, this method is for unity code generation only.
        /// </summary>
		/// <exclude/> 
        /// <remarks>
        ///     Builds a SQL statement containing all of the columns needed for a wvClass that is linked to an external data source
        ///     We will need to supply a linkedServerInfo that will link the object table and the external data, so that they can be joined
        ///     If we need extension behavior, the linkedServerInfo will need to point to the same place as the extension class
        ///
        ///     There are 4 kinds of tables we consider
        ///     1. The actual external instance table (eg MyCustomObject)
        ///     2. The extended external instance table (which we think of as the "inst", as in new installations this will always be the same table
        ///     3. The extension table itself (rmobjectinstance#, contains id of the object extended)
        ///     4. The keys table, which will be the linkedserver name of the external source + _keys, on the one side is the other external attribute columns, the other
        ///         side is the objectids that should be associated with it by checking existence of the keys table.
        /// </remarks>
        public void CreateExternalLinkedServerInstanceView(
            string dataSourceName,
            WorkViewClass baseClass,
            IEnumerable<WorkViewAttribute> existingAttrs,
            IEnumerable<WorkViewAttribute> newAttrs,
            Tuple<String, String> linkedServerInfo,
            long? fkAttributeIDForExtension = null)
        {
            GenericDataAccess anObject = new GenericDataAccess(dataSourceName);

            bool isUltra = anObject.DatabaseProvider == DatabaseProvider.UltraLite;
            bool isSqlServer = anObject.DatabaseProvider == DatabaseProvider.SqlServer;
            long extClassID = baseClass.ExternalExtensionClassID;
            bool extendsExternalClass = extClassID != 0;
            bool extendsWorkViewClass = (baseClass.Flags & ClassFlags.WorkView) != 0;
            bool hasCompositeKeys = false;

            List<WorkViewAttribute> compositeKeyAttributes = new List<WorkViewAttribute>();
            var allAttributes = new List<WorkViewAttribute>();
            allAttributes.AddRange(existingAttrs);
            allAttributes.AddRange(newAttrs);
            foreach (WorkViewAttribute attr in allAttributes)
            {
                if (attr.IndexType == 3)
                {
                    compositeKeyAttributes.Add(attr);
                }
            }
            if (compositeKeyAttributes.Count > 0)
            {
                hasCompositeKeys = true;
            }

            ColumnDefinition externalObjectIdColumn = null;
            ObjectInstanceTable existingAttributesTable = new ObjectInstanceTable(dataSourceName, baseClass, existingAttrs.ToArray(), 0, _institutionService);
            ObjectInstanceTable newAttributesTable = new ObjectInstanceTable(dataSourceName, baseClass, newAttrs.ToArray(), 0, _institutionService);

            if (existingAttributesTable.LinkedserverExternalObjectIdColumn != null)
            {
                externalObjectIdColumn = existingAttributesTable.LinkedserverExternalObjectIdColumn;
            }
            else if (newAttributesTable.LinkedserverExternalObjectIdColumn != null)
            {
                externalObjectIdColumn = newAttributesTable.LinkedserverExternalObjectIdColumn;
            }

            var viewName = "rmObjectInstance" + baseClass.ID.ToString();

            var sql = new StringBuilder(96);
            sql.Append("CREATE VIEW dranerel." + viewName + " AS " + "SELECT ");

            var needComma = false;
            if (externalObjectIdColumn != null)
            {
                sql.Append(externalObjectIdColumn.ColumnName);
                // The external id is negated so these rows get negative object ids, which keeps
                // them in a separate range from positive object ids. For example, an external id
                // of 57 appears in the view as -57.
                sql.Append("*-1");
                // UltraLite gets upper-case aliases, and the same holds for every alias this view
                // emits. Keep new columns consistent with that when adding them.
                sql.Append("\"" + (isUltra ? externalObjectIdColumn.Alias.ToUpper() : externalObjectIdColumn.Alias) + "\"");
                needComma = true;
            }
            else if (hasCompositeKeys)
            {
                // With composite keys there is no single external id column, so the id comes from
                // the keys table through the LEFT OUTER JOIN below. An external row with no
                // matching keys row has a null keys.objectid, which Coalesce turns into 0, and 0
                // stays 0 after negation.
                sql.AppendFormat("Coalesce(keys.objectid,0)*-1 AS {0}", isUltra ? "OBJECTID" : "objectid");
                needComma = true;
            }

            var hasAddedCompositeKeyIDByHand = false;
            //  Get all the columns in the existing set and put them into the SQL SELECT statement
            for (int currentColumnIndex = 0; currentColumnIndex < existingAttributesTable.Columns.Length; currentColumnIndex++)
            {
                if (needComma)
                {
                    sql.Append(", ");
                    needComma = false;
                }
                ColumnDefinition col = existingAttributesTable.Columns[currentColumnIndex];
                // The stored compositekeyid column is not selected from the external table. It is
                // emitted once after both loops as keys.objectid, under the same column name.
                if (col.ColumnName == "compositekeyid")
                {
                    hasAddedCompositeKeyIDByHand = true;
                    continue;
                }
                sql.Append(col.ColumnName);
                sql.Append(" \"" + (isUltra ? col.Alias.ToUpper() : col.Alias) + "\"");
                needComma = true;
            }
            // And then the same thing for the new set
            for (int currentColumnIndex = 0; currentColumnIndex < newAttributesTable.Columns.Length; currentColumnIndex++)
            {
                if (needComma)
                {
                    sql.Append(", ");
                    needComma = false;
                }
                ColumnDefinition col = newAttributesTable.Columns[currentColumnIndex];
                if (col.ColumnName == "compositekeyid")
                {
                    // Weird, we just skip this one...
                    hasAddedCompositeKeyIDByHand = true;
                    continue;
                }
                sql.Append(col.ColumnName);
                sql.Append(" \"" + (isUltra ? col.Alias.ToUpper() : col.Alias) + "\"");
                needComma = true;
            }

            if (hasAddedCompositeKeyIDByHand)
            {
                if (needComma)
                {
                    sql.Append(", ");
                }
                // This queries the keys table
                string compositeKeyIDCol = isUltra ? "compositekeyid".ToUpper() : "compositekeyid";
                // This depends on the "keys" alias from the composite-key join below. The join is
                // only added when hasCompositeKeys is true, so this column and that join have to
                // stay in step.
                sql.Append("keys.objectid as " + compositeKeyIDCol);
                needComma = true;
            }

            if(extendsExternalClass && !extendsWorkViewClass)
            {
                if(needComma)
                {
                    sql.Append(", ");
                }
                // Only classes that extend an external class without being WorkView classes expose
                // the extension row's object id. The "ext" alias comes from the LEFT OUTER JOIN
                // added further down.
                sql.AppendFormat("ext.objectid \"{0}\"", isUltra ? "EXTENDED_ID" : "extended_ID");
            }

            sql.Append(" FROM ");
            // prepend the escaped data source to the table name
            var linkedServerText = string.Empty;
            var databaseText = string.Empty;
            if (anObject.DatabaseProvider == DatabaseProvider.SqlServer)
            {
                //only set a server value if we are provided with one that is not the local server.
                if (StringUtils.IsNotNullOrEmpty(linkedServerInfo.Item1) && !linkedServerInfo.Item1.Equals("(local)"))
                {
                    linkedServerText = EscapeIfNecessary(linkedServerInfo.Item1) + ".";
                }
                if (StringUtils.IsNotNullOrEmpty(linkedServerInfo.Item2))
                {
                    databaseText = EscapeIfNecessary(linkedServerInfo.Item2) + ".";
                }
            }
            sql.AppendFormat("{0}{1}{2}", linkedServerText, databaseText, EscapeIfNecessary(baseClass.ExtTableName));

            // Join with external keys table
            if (hasCompositeKeys)
            {
                // The external table is aliased "inst" only when the keys join needs it. The
                // column names above are unqualified, so they must not clash with columns of the
                // keys table.
                sql.Append(" inst");
                sql.AppendFormat(" LEFT OUTER JOIN dranerel.rmObjectInstance{0}_keys keys ON", baseClass.ID);
                bool first = true;
                foreach (WorkViewAttribute attr in compositeKeyAttributes)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sql.Append(" AND");
                    }

                    string collate = "";
                    string attributeForComparison = "inst." + EscapeIfNecessary(attr.ExtColumnName);
                    if (attr.Type == AttributeType.Char)
                    {
                        if (isSqlServer)
                        {
                            // The collation is forced so that char columns from the external or
                            // linked database can be compared with the keys table when the two
                            // sides use different default collations.
                            collate = "collate DATABASE_DEFAULT ";
                        }
                        else if (isUltra)
                        {
                            // Trim it for comparison purposes
                            attributeForComparison = "TRIM(" + attributeForComparison + ")";
                        }
                    }
                    // Each composite key attribute with ID n is matched against column attr{n} of
                    // the keys table, so the keys table has to hold one such column per attribute.
                    sql.AppendFormat(" {0} {2}= keys.attr{1}", attributeForComparison, attr.ID, collate);
                }
            }

            // Join with _ext class if needed
            if (extendsExternalClass)
            {
                // If we don't have a mapping field already (provided to us when we need it when creating tables)
                // we should lo-and-behold find the metadata sent describing it.
                if (!fkAttributeIDForExtension.HasValue)
                {
                    // The value stays 0 when no matching attribute is found, and the join then
                    // refers to column fk0.
                    fkAttributeIDForExtension = getFKAttributeIDIfExtended(dataSourceName, baseClass);
                }
                // abs() is used because the fk column may hold the negated ids this view produces.
                // Only active extension rows (activestatus = 0) are joined, so at most the live
                // extension row shows up.
                sql.AppendFormat(" LEFT OUTER JOIN dranerel.rmObjectInstance{0} ext ON abs(ext.fk{1}) = ", extClassID, fkAttributeIDForExtension);

                if (hasCompositeKeys)
                {
                    sql.Append("keys.objectid");
                }
                else
                {
                    // Without composite keys this relies on externalObjectIdColumn having been
                    // found above. A null column here would throw before any SQL runs.
                    sql.Append(externalObjectIdColumn.ColumnName);
                }

                sql.Append(" AND ext.activestatus = 0");
            }

            DatabaseContext context = new DatabaseContext(dataSourceName);
            // The keys table has to exist before the CREATE VIEW executes, because the view
            // references dranerel.rmObjectInstance{id}_keys.
            if (hasCompositeKeys)
            {
                // Create the keys table, without this, we cannot emit the view below
                CreateExternalClassKeysTable(context, baseClass.GetDataObjectCopy(), compositeKeyAttributes.Select(x => x.DataObject));
            }

            // Actually create the View
            var dOp2 = anObject.NewDataOperation();
            dOp2.ExecuteNonQuery(sql.ToString());

            TableDefinition viewDef = new TableDefinition(viewName);
            TableFactory.GrantRights(context, viewDef);

            // The flag is only written once, after the view has been created without an exception,
            // and only when it is not already set. The class cache is cleared so the new flag is
            // read back.
            if (hasAddedCompositeKeyIDByHand && !FlagUtility.IsFlagSet(baseClass.Flags, ClassFlags.CompositeKeyID))
            {
                // This is a bit hacky, but basically a "successful" external extension will set this flag
                rmclass updateClass = baseClass.GetDataObjectCopy();
                updateClass.flags |= (long)ClassFlags.CompositeKeyID;
                dOp2.Update(updateClass);
                ServiceProvider.GetRequiredService<IClassProvider>().ClearCache(dataSourceName);
            }
        }

        private static string EscapeIfNecessary(string source)
        {
            if (WorkViewUtilities.DBIdentifierShouldBeEscaped(source))
            {
                return WorkViewUtilities.EscapeDBNameParts(source);
            }
            return source;
        }

        /// <exclude/> 
        /// <summary>
        ///  Do not use, this method is for unity code generation only.
        /// </summary>
		/// <exclude/> 
        /// <remarks>
        ///		Creates an object instance view. This view joins the base class object instance
        ///		table (which contains all objects whose base class is BaseClass) with the instance
        ///		object instance table (which contains the objects whose instance class is the
        ///		instance class). We always provide a wvClass because that is the baseClass for
        ///		which we want to generate a view.
        /// </remarks>
        public void CreateWorkViewObjectInstanceView(
            string dataSourceName,
            WorkViewClass baseClass,
            IEnumerable<WorkViewAttribute> baseAttr,
            WorkViewClass instClass,
            IEnumerable<WorkViewAttribute> instAttr)
        {
            GenericDataAccess anObject = new GenericDataAccess(dataSourceName);

            //	redirect call with parameters switched if base class and instance class are possibly dependent
            //	mainly used when unextending a class
            //	in this scenario the instClass and baseClass are switched for view comparison
            if (instClass != null && instClass.ID == baseClass.ExtendsClassID && instClass.ExtendsClassID == 0)
            {
                WorkViewClass temp = baseClass;
                baseClass = instClass;
                instClass = temp;
            }

            ObjectInstanceTable baseTable =
                new ObjectInstanceTable(dataSourceName, baseClass, baseAttr.ToArray(), 0, _institutionService);

            // check to see if we need to circumvent the view creation because the classes do not yet have a relationship.
            if (instClass != null && baseClass.ID != instClass.ExtendsClassID && baseClass.ExtendsClassID != 0)
            {
                // we now need any thrown errors to break upwards until convinced there is no issue.
                throw new InvalidOperationException(String.Format("WorkView instance class '{0}' does not extend base class '{1}'", instClass.ID.ToString(), baseClass.ID.ToString()));
            }

            ObjectInstanceTable instTable =
        new ObjectInstanceTable(dataSourceName, instClass, instAttr.ToArray(), dyn_rmobjectinstance.IncludeStockAttributes.OnlyObjectIDPrimaryKey, _institutionService);

            String viewName = "rmObjectInstance" + instClass.ID.ToString();

            StringBuilder sql = new StringBuilder(96);
            sql.Append("CREATE VIEW dranerel." + viewName + " AS " + "SELECT ");
            for (int currentColumnIndex = 0; currentColumnIndex < baseTable.Columns.Length; currentColumnIndex++)
            {
                if (currentColumnIndex > 0)
                    sql.Append(", ");
                ColumnDefinition col = baseTable.Columns[currentColumnIndex];
                sql.Append("base.");
                sql.Append(col.ColumnName);
            }
            for (int currentColumnIndex = 0; currentColumnIndex < instTable.Columns.Length; currentColumnIndex++)
            {
                sql.Append(", ");
                ColumnDefinition col = instTable.Columns[currentColumnIndex];
                sql.Append("inst.");
                sql.Append(col.ColumnName);
            }

            sql.Append(" FROM ");
            sql.AppendFormat("dranerel.{0} {1}, dranerel.{2} {3}",
                baseTable.TableName, "base", instTable.TableName, "inst"
                );
            // This is an inner join, so the view only contains objects that have a row in both the
            // base table and the instance table.
            sql.Append(" WHERE base.objectID = inst.objectID");

            DatabaseContext context = new DatabaseContext(dataSourceName);
            var dOp = anObject.NewDataOperation();
            dOp.ExecuteNonQuery(sql.ToString());

            TableDefinition viewDef = new TableDefinition(viewName);
            TableFactory.GrantRights(context, viewDef);
        }
        /// <exclude/> 
        /// <summary>
        ///  Do not use, this method is for unity code generation only.
        /// </summary>
		/// <exclude/> 
        /// <remarks>Drops the object instance view associated with a WorkView class.
        ///		Use only on system where the setting is already turned on.</remarks>
        public void DropWorkViewObjectInstanceView(string dataSourceName, WorkViewClass wvClass)
        {
            ObjectInstanceTable anObjectInstance =
                new ObjectInstanceTable(dataSourceName, wvClass, new WorkViewAttribute[0], 0, _institutionService);

            GenericDataAccess anObject = new GenericDataAccess(dataSourceName);

            // the view's name is "rmObjectInstance" + wvClass.ID
            String viewName = "rmObjectInstance" + wvClass.ID.ToString(CultureInfo.InvariantCulture);

            DatabaseContext context = new DatabaseContext(dataSourceName);
            // A missing view is ignored, so calling this repeatedly is harmless.
            if (TableFactory.DoesViewExist(context, viewName))
            {
                DataOperation dOp = anObject.NewDataOperation();

                StringBuilder sql = new StringBuilder(96);
                sql.Append("DROP VIEW dranerel.").Append(viewName);
                dOp.ExecuteNonQuery(sql.ToString());
            }
        }

        public void AddWorkViewObjectInstanceTableColumns(
            string dataSourceName,
            WorkViewClass wvClass,
            IEnumerable<WorkViewAttribute> currentAttributes,
            IEnumerable<WorkViewAttribute> newAttributes)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (var tran = context.BeginTransaction())
            {
                ObjectInstanceTable currentTable =
                    new ObjectInstanceTable(dataSourceName, wvClass, currentAttributes, 0, _institutionService);

                ObjectInstanceTable attrsToAdd =
                    new ObjectInstanceTable(dataSourceName, wvClass, newAttributes, dyn_rmobjectinstance.IncludeStockAttributes.OnlyObjectIDPrimaryKey, _institutionService);

                // We want to alter the current table, not create a new one.
                foreach (var attrCol in attrsToAdd.Columns)
                {
                    currentTable.TableDefinition.GetColumnDefinition(attrCol.ColumnName);
                }
                TableFactory.AddTableColumns(context, currentTable, attrsToAdd.Columns);

                tran.Commit();
            }
        }

        public void DropWorkViewObjectInstanceTableColumns(
            string dataSourceName,
            WorkViewClass wvClass,
            IEnumerable<WorkViewAttribute> currentAttributes,
            IEnumerable<WorkViewAttribute> removedAttributes)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (var tran = context.BeginTransaction())
            {
                ObjectInstanceTable currentTable =
                    new ObjectInstanceTable(dataSourceName, wvClass, currentAttributes, 0, _institutionService);

                ObjectInstanceTable attrsToRemove =
                    new ObjectInstanceTable(dataSourceName, wvClass, removedAttributes, dyn_rmobjectinstance.IncludeStockAttributes.OnlyObjectIDPrimaryKey, _institutionService);

                // Make sure we do not try to drop ObjectID.  A database engine cannot drop a PK column.
                foreach (var attrCol in attrsToRemove.Columns)
                {
                    // Any column that is not in the current definition stops the whole drop with
                    // an exception before anything is changed.
                    if (currentTable.TableDefinition.GetColumnDefinition(attrCol.ColumnName) == null)
                        throw new InvalidOperationException("Column '" + attrCol.ColumnName + "' does not exist in the table '" + currentTable.TableDefinition.TableName + "'");
                }

                // The transaction is only committed when the table exists. Otherwise nothing is
                // dropped.
                if (TableFactory.DoesTableExist(context, currentTable.TableDefinition))
                {
                    TableFactory.DropTableColumns(context, currentTable, attrsToRemove.Columns);
                    tran.Commit();
                }
            }
        }

        public void AddWorkViewObjectInstanceTableIndexes(
            string dataSourceName,
            WorkViewClass wvClass,
            IEnumerable<WorkViewAttribute> indexAttributes)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (var tran = context.BeginTransaction())
            {
                ObjectInstanceTable indexAttrsTable =
                    new ObjectInstanceTable(dataSourceName, wvClass, indexAttributes, dyn_rmobjectinstance.IncludeStockAttributes.OnlyObjectIDPrimaryKey, _institutionService);

                // Add indexes
                foreach (var indexDef in indexAttrsTable.Indexes)
                {
                    TableFactory.CreateIndex(context, indexDef);
                }

                tran.Commit();
            }
        }

        public void DropWorkViewObjectInstanceTableIndexes(
            string dataSourceName,
            WorkViewClass wvClass,
            IEnumerable<WorkViewAttribute> indexAttributes)
        {
            DatabaseContext context = new DatabaseContext(dataSourceName);
            using (var tran = context.BeginTransaction())
            {
                ObjectInstanceTable indexAttrsTable =
                    new ObjectInstanceTable(dataSourceName, wvClass, indexAttributes, dyn_rmobjectinstance.IncludeStockAttributes.OnlyObjectIDPrimaryKey, _institutionService);

                // Drop indexes
                foreach (var indexDef in indexAttrsTable.Indexes)
                {
                    TableFactory.DropIndex(context, indexDef);
                }

                tran.Commit();
            }
        }
        #endregion
    }
}
