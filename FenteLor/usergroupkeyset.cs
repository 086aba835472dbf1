using System;
using System.Xml.Serialization;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Link table between KEYSETTAB and USERGROUP to link dataset filters to
    ///  groups.
    /// </summary>
    [Serializable]
    public sealed class usergroupkeyset : DataObject
    {
        #region Columns Class

        /// <summary>
        /// An intuitive, type-safe way to refer to column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Columns are built from _tableDef, which must already exist when this class is first
            /// touched.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, KEYSETTABLENUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string KEYSETTABLENUM = "keysettablenum";
            public const string FLAGS = "flags";
        }
        #endregion

        /// <summary>
        /// Shared, non-serialized table definition used by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _usergroupnum;
        private long _keysettablenum;
        private long _flags;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary Key: Links to USERGROUP.
        /// </summary>
        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent<long>(ref _usergroupnum,value,"usergroupnum"); }
        }
        /// <summary>
        /// Primary Key: Links to KEYSETTAB.
        /// </summary>
        public long keysettablenum
        {
            get { return _keysettablenum; }
            // Forms the composite primary key together with usergroupnum.
            set { setFieldIfDifferent<long>(ref _keysettablenum,value,"keysettablenum"); }
        }
        /// <summary>
        /// Options which limit which objects are available other than the query. A value of 0 indicates no additional options.
        /// </summary>
        public long flags
        {
            // Zero means no options beyond the dataset query itself.
            get { return _flags; }
            set { setFieldIfDifferent<long>(ref _flags,value,"flags"); }
        }

        /// <summary>
        /// Defines the physical name of the table.
        /// </summary>
        public static string TableName
        {
            get
            {
                // The type name stands in for the table name and must stay equal to
                // "usergroupkeyset".
                if (_tableName == null)
                {
                    _tableName = typeof(usergroupkeyset).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Sets up the mapping of object properties to table columns.  Used in conjunction with the auto-generated Columns class
        /// to provide a semantic way of referring to columns that is independent of DB type.
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Fields are bound by ref, so row loading bypasses the setters.
                objectMapper.MapColumn(ref this._usergroupnum, usergroupkeyset.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._keysettablenum, usergroupkeyset.Columns.KEYSETTABLENUM);
                objectMapper.MapColumn(ref this._flags, usergroupkeyset.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Apply maxnum keys on the next maxnum value for primary keys that are zero.  This will not 
        /// overwrite primary keys that are not zero, but will assume that the key has been set
        /// explicity by the calling routine.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Tables that need to use non standard key generation must override this to return true.  This should almost
        /// never be used.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Link table between KEYSETTAB and USERGROUP to link dataset filters to
        ///  groups.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // The pair usergroupnum and keysettablenum is the primary key, so a dataset filter
            // links to a group at most once.
            ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
            {
              Property="_usergroupnum",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition keysettablenum = new ColumnDefinition("keysettablenum", DataType.Integer)
            {
              Property="_keysettablenum",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition flags = new ColumnDefinition("flags", DataType.Integer)
            {
              Property="_flags",
              IsPrimary=false,
              IsIdentity=false,
              MaxNumKey=0
            };

            // Non-unique index on usergroupnum speeds lookups of all filters for a group.
            IndexDefinition usergroupkeyset1 = new IndexDefinition("usergroupkeyset1", new ColumnDefinition[] { usergroupnum}, DbSpace.Security);

            return new TableDefinition("usergroupkeyset", new ColumnDefinition[] { usergroupnum, keysettablenum, flags}, new IndexDefinition[] { usergroupkeyset1}, DbSpace.Security, typeof(usergroupkeyset), "dranerel");
        }
    }
}
