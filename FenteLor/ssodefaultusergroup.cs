/*
 * Maps one row of ssodefaultusergroup, a user group number paired with a flag word, in a table
 * with no key column and no index. Static initialisation builds the table definition, Columns
 * binds its two column objects to it, and InitializeColumns maps both private fields by reference.
 * SetMaxnumKey does nothing, so both values stay as the caller sets them, and they are zero by
 * default.
 */
using System;
using Meldanix.Data;
namespace FenteLor
{
    /// <summary>
    /// Row of the ssodefaultusergroup table: a user group number with flags, and no primary key and
    /// no index.
    /// </summary>
    [Serializable()]
    public sealed class ssodefaultusergroup : DataObject
    {
        public static class Columns
        {
            /// <summary>
            /// Both columns are plain integers, and their string names must match those in
            /// initTableDef and ColumnNames.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                USERGROUPNUM, 
                FLAGS);
        }
        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string FLAGS = "flags";
        }
        #region Database Table Definition
        /// <summary>
        /// Made once when the class initialises and shared by all instances through
        /// GetTableDefinition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        /// <summary>
        /// Neither column is primary, so nothing keeps the same usergroupnum from appearing twice.
        /// </summary>
        private long _usergroupnum;
        /// <summary>
        /// A flag word stored as given; this class reads none of its bits.
        /// </summary>
        private long _flags;
        private static string _tableName;

        public long usergroupnum
        {
            get
            {
                return _usergroupnum;
            }
            set
            {
                base.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }
        
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                base.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        public ssodefaultusergroup()
        {
        }

        /// <summary>
        /// Returns the class name, "ssodefaultusergroup", cached after the first read.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(ssodefaultusergroup).Name;
                }
                return _tableName;
            }

        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {   
                    // Maps the two fields in the same order as Columns.All.
                    objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                    objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                });
        }
        /// <summary>
        /// Left empty on purpose: the table has no counter-backed key, so usergroupnum must be set
        /// by the caller before saving.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        /// <summary>
        /// Returns false, as do the other tables here, even though this table has no key to
        /// generate.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition[] columns = new ColumnDefinition[] 
           {
               new ColumnDefinition("usergroupnum", DataType.Integer) {
                    // No column is primary and every MaxNumKey is 0, so nothing in this definition
                    // marks a counter-backed key.
                    Property = "_usergroupnum",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                },
               new ColumnDefinition("flags", DataType.Integer) {
                    Property = "_flags",
                    IsPrimary = false, 
                    IsIdentity = false, 
                    MaxNumKey = 0
                }
           };
           // Empty array rather than null, since the TableDefinition constructor takes an index
           // list for every table.
           IndexDefinition[] indices = new IndexDefinition[] 
           {
           };
           // With an empty index list, no index is declared for either column, and no unique index
           // rejects duplicate rows.
           TableDefinition tableDef = new TableDefinition("ssodefaultusergroup", columns, indices, DbSpace.Table, typeof(ssodefaultusergroup), "dranerel"); ;
           return tableDef;
        }
    }
}
