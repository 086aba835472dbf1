using System;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Sets and maintains the primary key field for this datasource.
    /// </summary>
    [Serializable]
    public sealed class aeusergroupfile : DataObject
    {

        private long _aeconfignum;
        private long _usergroupnum;
        private long _revision;

        /// <summary>
        /// This is the shared static definition for every aeusergroupfile instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// aeconfignum is the column marked primary, but it is unique only together with
        /// usergroupnum per index aeusergroupfile1. One configuration can have many user group
        /// rows.
        /// </summary>
        public long aeconfignum
        {
            get { return _aeconfignum; }
            set { setFieldIfDifferent(ref _aeconfignum, value, "aeconfignum"); }
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum"); }
        }

        /// <summary>
        /// revision is not part of the unique index. A second row for the same configuration and
        /// group is rejected even if its revision differs.
        /// </summary>
        public long revision
        {
            get { return _revision; }
            set { setFieldIfDifferent(ref _revision, value, "revision"); }
        }

        #region Table Definition Support

        /// <summary>
        /// This must be initialized before Columns reads it, so initTableDef must not refer to
        /// Columns.
        /// </summary>
        [NonSerialized]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;
        /// <summary>
        /// This returns the CLR type name, which matches the "aeusergroupfile" table string only
        /// while the two stay the same.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(aeusergroupfile).Name;
                }

                return _tableName;
            }

        }

        /// <summary>
        /// Creates the column definitions for the table and sets mapping actions.
        /// </summary>
        /// <param name="builder">The object to build the columns definitions for the table.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // A field left out of this mapping is not saved or loaded.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _aeconfignum, Columns.AECONFIGNUM);
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _revision, Columns.REVISION);
            });
        }

        /// <summary>
        /// Creates the maximum numeric key value and stores it in the legacy table.
        /// </summary>
        /// <param name="dataSourceName">Name of data source.</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // This object has a compound key; no key generation is available.
        }

        /// <summary>
        /// Gets a value indicating whether or not to use non-standard key generation.
        /// Non-standard key generation is a bit faster, but can't be as easily used in transaction.
        /// This defaults to false for safety.  You can override in your derived classes
        /// if you know it's more appropriate for your use.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        // Define the table.
        internal static TableDefinition initTableDef()
        {
            // Define the columns.
            ColumnDefinition[] cols = new  ColumnDefinition[3];
            cols[0] = new ColumnDefinition("aeconfignum", DataType.Integer);
            cols[0].Property = "_aeconfignum";
            cols[0].IsPrimary = true;
            cols[0].IsIdentity = false;
            cols[0].MaxNumKey = 0;
            cols[1] = new ColumnDefinition("usergroupnum", DataType.Integer);
            cols[1].Property = "_usergroupnum";
            cols[1].IsPrimary = false;
            cols[1].IsIdentity = false;
            cols[1].MaxNumKey = 0;
            cols[2] = new ColumnDefinition("revision", DataType.Integer);
            cols[2].Property = "_revision";
            cols[2].IsPrimary = false;
            cols[2].IsIdentity = false;
            cols[2].MaxNumKey = 0;
        
            // Define the indexes.
            IndexDefinition[] indexes = new IndexDefinition[1];
            // The unique index covers both key columns. Inserting the same (aeconfignum,
            // usergroupnum) pair twice fails.
            indexes[0] = new IndexDefinition("aeusergroupfile1", new ColumnDefinition[] {cols[0], cols[1]}, DbSpace.Data);
            indexes[0].IsUnique = true;

            // Create the table definition.
            return new TableDefinition("aeusergroupfile", cols, indexes, DbSpace.Data, typeof(aeusergroupfile), "dranerel");
        }

        public static class Columns
        {
            public static readonly IntegerColumn AECONFIGNUM = DatabaseColumn.Create<IntegerColumn>("aeconfignum", _tableDef);
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn REVISION = DatabaseColumn.Create<IntegerColumn>("revision", _tableDef);

            /// <summary>
            /// All lists the columns in the same order as cols. Keep both in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { AECONFIGNUM, USERGROUPNUM, REVISION });
        }

        public static class ColumnNames
        {
            /// <summary>
            /// These must equal the names used in initTableDef.
            /// </summary>
            public const string AECONFIGNUM = "aeconfignum";
            public const string USERGROUPNUM = "usergroupnum";
            public const string REVISION = "revision";
        }

        #endregion
    }
}
