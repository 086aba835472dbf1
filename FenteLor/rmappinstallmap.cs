using System;
using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// This class is used for interacting with the onbase table rmappinstallmap 
    /// </summary>
    [Serializable()]
    public sealed class rmappinstallmap : DataObject
    {
        /// <summary>
        /// The four ids have no default, so a new instance starts with every column at zero until
        /// it is loaded or set.
        /// </summary>
        Int64 _applicationid;
        Int64 _objecttype;
        Int64 _sourceid;
        Int64 _localid;

        /// <summary>
        /// Returns the table definition associated with this instance.
        /// </summary>
        /// <returns>Returns the table definition associated with this instance.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the value for the applicationid column in the rmappinstallmap table.
        /// </summary>
        public Int64 applicationid
        {
            get { return _applicationid; }
            set
            {
                // The column name passed here must equal ColumnNames.APPLICATIONID, so that a
                // change is recorded against the right column.
                setFieldIfDifferent(ref _applicationid, value, @"applicationid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the objecttype column in the rmappinstallmap table.
        /// </summary>
        public Int64 objecttype
        {
            get { return _objecttype; }
            set
            {
                setFieldIfDifferent(ref _objecttype, value, @"objecttype");
            }
        }

        /// <summary>
        /// Gets or sets the value for the sourceid column in the rmappinstallmap table.
        /// </summary>
        public Int64 sourceid
        {
            get { return _sourceid; }
            set
            {
                setFieldIfDifferent(ref _sourceid, value, @"sourceid");
            }
        }

        /// <summary>
        /// Gets or sets the value for the localid column in the rmappinstallmap table.
        /// </summary>
        public Int64 localid
        {
            get { return _localid; }
            set
            {
                setFieldIfDifferent(ref _localid, value, @"localid");
            }
        }

        /// <summary>
        /// Stays null until TableName is first read.
        /// </summary>
        static string _tableName = default(string);

        /// <summary>
        /// Gets the name of the underlying table this object represents.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazy fill. Two threads may race here, but both store the same type name, so the
                // result is the same.
                if (_tableName == null)
                {
                    // The table name comes from the class name, which must therefore stay spelled
                    // exactly as the database table, rmappinstallmap.
                    _tableName = typeof(rmappinstallmap).Name;
                }

                return _tableName;
            }
        }

        /// <summary>
        /// Initializes the set of columns defining this object.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to be configured with this object's columns.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is bound by reference to its column. Reading a row writes straight into
            // these fields and does not pass through the property setters.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _applicationid, Columns.APPLICATIONID);
                objectMapper.MapColumn(ref _objecttype, Columns.OBJECTTYPE);
                objectMapper.MapColumn(ref _sourceid, Columns.SOURCEID);
                objectMapper.MapColumn(ref _localid, Columns.LOCALID);
            });
        }

        /// <summary>
        /// Retrieves and sets any MAXNUM key fields for this specific table on the specific data source.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source to retrieve keys.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns whether standard key will be used for this table. 
        /// </summary>
        public override bool UseNonStandardKeyGeneration => true;

        /// <summary>
        /// The static table definition is built once per type, before any nested Columns field
        /// reads it. Columns is a separate nested class, so its fields are set up only on first
        /// access, after this field already holds the definition. Statics are never part of an
        /// instance's serialized state, so the attribute changes nothing for instances.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Provides definitions for columns present in the rmappinstallmap table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Represents the applicationid column in the rmappinstallmap table.
            /// </summary>
            public static readonly IntegerColumn APPLICATIONID = DatabaseColumn.Create<IntegerColumn>("applicationid", _tableDef);
            /// <summary>
            /// Represents the objecttype column in the rmappinstallmap table.
            /// </summary>
            public static readonly IntegerColumn OBJECTTYPE = DatabaseColumn.Create<IntegerColumn>("objecttype", _tableDef);
            /// <summary>
            /// Represents the sourceid column in the rmappinstallmap table.
            /// </summary>
            public static readonly IntegerColumn SOURCEID = DatabaseColumn.Create<IntegerColumn>("sourceid", _tableDef);
            /// <summary>
            /// Represents the localid column in the rmappinstallmap table.
            /// </summary>
            public static readonly IntegerColumn LOCALID = DatabaseColumn.Create<IntegerColumn>("localid", _tableDef);
            /// <summary>
            /// Represents all columns within the rmappinstallmap table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(APPLICATIONID, OBJECTTYPE, SOURCEID, LOCALID);
        }

        /// <summary>
        /// Provides the property names of columns present in the rmappinstallmap table.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// The name of the applicationid column in the rmappinstallmap table.
            /// </summary>
            public const string APPLICATIONID = @"applicationid";
            /// <summary>
            /// The name of the objecttype column in the rmappinstallmap table.
            /// </summary>
            public const string OBJECTTYPE = @"objecttype";
            /// <summary>
            /// The name of the sourceid column in the rmappinstallmap table.
            /// </summary>
            public const string SOURCEID = @"sourceid";
            /// <summary>
            /// The name of the localid column in the rmappinstallmap table.
            /// </summary>
            public const string LOCALID = @"localid";
        }
        /// <summary>
        /// Builds the schema for rmappinstallmap. Every column is a plain Int with no primary,
        /// identity or MAXNUM flag, so the table has no key column of its own.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The array order here matches the field order, the mapping order in InitializeColumns
            // and the order in Columns.All. Keep all four in step when a column is added or
            // removed.
            ColumnDefinition[] p = new ColumnDefinition[4];
            p[0] = new ColumnDefinition(@"applicationid", DataType.Int);
            // Each Property string names a private field of this class and must match it exactly,
            // leading underscore included.
            p[0].Property = @"_applicationid";
            p[0].IsPrimary = false;
            p[0].IsIdentity = false;
            p[0].MaxNumKey = 0;
            p[1] = new ColumnDefinition(@"objecttype", DataType.Int);
            p[1].Property = @"_objecttype";
            p[1].IsPrimary = false;
            p[1].IsIdentity = false;
            p[1].MaxNumKey = 0;
            p[2] = new ColumnDefinition(@"sourceid", DataType.Int);
            p[2].Property = @"_sourceid";
            p[2].IsPrimary = false;
            p[2].IsIdentity = false;
            p[2].MaxNumKey = 0;
            p[3] = new ColumnDefinition(@"localid", DataType.Int);
            p[3].Property = @"_localid";
            p[3].IsPrimary = false;
            p[3].IsIdentity = false;
            p[3].MaxNumKey = 0;
            // The only index covers applicationid and objecttype together, in that order. It is
            // not marked unique, so one application can hold many rows of the same object type,
            // one for each source id.
            IndexDefinition[] s = new IndexDefinition[1];
            s[0] = new IndexDefinition(@"rmappinstallmap1", new ColumnDefinition[] {p[0], p[1]}, DbSpace.DataSpace8);
 
            // The table is created in DataSpace8, the same space as its index, with the owner dranerel.
            return new TableDefinition(@"rmappinstallmap", p, s, DbSpace.DataSpace8, typeof(rmappinstallmap), @"dranerel");
        }
    }
}
