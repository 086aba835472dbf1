using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Represents a DataObject acquired from the zoneformxusergroup table.
    /// </summary>
    [Serializable]
    public sealed class zoneformxusergroup : DataObject
    {
        /// <summary/>
        private long _zoneocrformnum;
        /// <summary/>
        private long _usergroupnum;
        /// <summary/>
        private long _flags;

        /// <inheritdoc/>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the single static definition shared by all instances. It is built once when
            // the type is first used.
            return _tableDef;
        }
        public long zoneocrformnum
        {
            get { return _zoneocrformnum; }
            // The string passed here must match ColumnNames.ZONEOCRFORMNUM, because the setter and
            // the mapping are tied only by this literal.
            set { setFieldIfDifferent(ref _zoneocrformnum, value, "zoneocrformnum"); }
        }

        /// <summary>
        /// This column has no index in initTableDef. Lookups by user group alone therefore cannot
        /// use an index defined here.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            // The string passed here must match ColumnNames.USERGROUPNUM.
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Filled the first time it is read, so that initTableDef can use TableName while static
        /// initialization is still running.
        /// </summary>
        static string _tableName;
        /// <summary>
        /// Gets the name of the table corresponding to this class.
        /// </summary>
        public static string TableName
        {
            // The table name comes from the class name, so renaming the class changes which table
            // is used.
            get { return _tableName ?? (_tableName = typeof(zoneformxusergroup).Name); }
        }

        /// <summary>
        /// Initialize the Columns for this object
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field is passed by ref so the mapper can fill it when loading a row and read it
            // when saving. Each field must be paired with its own column.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _zoneocrformnum, Columns.ZONEOCRFORMNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Retrieves the maximum numeric key for different columns in the zoneformxusergroup table and sets them in this object
        /// WARNING: Only does Max(column) + 1 on columns that are not identified as Primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // No non-primary columns identified as maxnumkey that can get it from the database
        }

        /// <summary>
        /// Returns false for zoneformxusergroup because it uses Standard Key Generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // No column is marked IsPrimary, so standard key generation applies and there are no
            // max-number keys to compute.
            get { return false; }
        }

        /// <summary>
        /// Initializes this object's <see cref="TableDefinition"/>
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Entry order matters because the index below selects columnDefinitions[0], which is
            // zoneocrformnum. Moving entries would index a different column.
            var columnDefinitions = new[]
            {
                new ColumnDefinition(ColumnNames.ZONEOCRFORMNUM, DataType.Integer) {Property = "_zoneocrformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.USERGROUPNUM, DataType.Integer) {Property = "_usergroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
                new ColumnDefinition(ColumnNames.FLAGS, DataType.Integer) {Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
            };

            // Only zoneocrformnum is indexed, and not as unique, so the same form and group pair
            // can be stored more than once as far as this definition is concerned.
            var indexDefinitions = new[]
            {
                new IndexDefinition("zoneformxusergroup1", new[] { columnDefinitions[0] }, DbSpace.Index),
            };

            // Placed in DbSpace.Index under the "dranerel" owner, like the other schema tables.
            return new TableDefinition(TableName, columnDefinitions, indexDefinitions, DbSpace.Index, typeof(zoneformxusergroup), "dranerel");
        }


        /// <summary>
        /// <see cref="Serializable"/> table definition
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = zoneformxusergroup.initTableDef();

        /// <summary>
        /// The Columns for this table.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Column ZONEOCRFORMNUM
            /// </summary>
            public static readonly IntegerColumn ZONEOCRFORMNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.ZONEOCRFORMNUM, _tableDef);
            /// <summary>
            /// Column USERGROUPNUM
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
            /// <summary>
            /// Column FLAGS
            /// </summary>
            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
            /// <summary>
            /// Table that represents all columns
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { ZONEOCRFORMNUM, USERGROUPNUM, FLAGS });

        }

        /// <summary>
        /// Contains column names
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These names are the column names used in SQL. They must stay in step with the setter
            /// strings and the column definitions above.
            /// </summary>
            public const string ZONEOCRFORMNUM = "zoneocrformnum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
    }
}
