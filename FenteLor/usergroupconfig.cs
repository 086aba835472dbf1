using System;
using System.Xml.Serialization;

using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// This is used to restrict groups to certain doc types.  Currently, it is used to
    ///  restrict web users to the types specified in the text of this table.
    /// </summary>
    [Serializable]
    public sealed class usergroupconfig : DataObject
    {
        #region Columns Class

        /// <summary>
        /// An intuitive, type-safe way to refer to column names.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The nested Columns class depends on _tableDef already being built by the outer
            /// static initializer.
            /// </summary>
            public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All follows the column order used in the TableDefinition below.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERGROUPNUM, ITEMTYPENUM, FLAGS });
        }

        public static class ColumnNames
        {
            public const string USERGROUPNUM = "usergroupnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string FLAGS = "flags";
        }
        #endregion

        /// <summary>
        /// Shared, non-serialized table definition used by every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        private long _usergroupnum;
        private long _itemtypenum;
        private long _flags;

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long usergroupnum
        {
            get { return _usergroupnum; }
            set { setFieldIfDifferent<long>(ref _usergroupnum,value,"usergroupnum"); }
        }
        /// <summary>
        /// Forms the composite primary key together with usergroupnum.
        /// </summary>
        public long itemtypenum
        {
            get { return _itemtypenum; }
            set { setFieldIfDifferent<long>(ref _itemtypenum,value,"itemtypenum"); }
        }
        public long flags
        {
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
                // "usergroupconfig".
                if (_tableName == null)
                {
                    _tableName = typeof(usergroupconfig).Name;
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
                // Fields are bound by ref, so row loading bypasses setFieldIfDifferent.
                objectMapper.MapColumn(ref this._usergroupnum, usergroupconfig.Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref this._itemtypenum, usergroupconfig.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._flags, usergroupconfig.Columns.FLAGS);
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
        /// This is used to restrict groups to certain doc types.  Currently, it is used to
        ///  restrict web users to the types specified in the text of this table.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // usergroupnum and itemtypenum together form the primary key, so one group can be tied
            // to many item types but each pair only once.
            ColumnDefinition usergroupnum = new ColumnDefinition("usergroupnum", DataType.Integer)
            {
              Property="_usergroupnum",
              IsPrimary=true,
              IsIdentity=false,
              MaxNumKey=0
            };
            ColumnDefinition itemtypenum = new ColumnDefinition("itemtypenum", DataType.Integer)
            {
              Property="_itemtypenum",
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

            // The unique index also covers flags, so it adds no stricter rule than the primary key
            // pair already gives.
            IndexDefinition usergroupconfig2 = new IndexDefinition("usergroupconfig2", new ColumnDefinition[] { usergroupnum, itemtypenum, flags}, DbSpace.Security)
            {
              IsUnique =true
            };

            return new TableDefinition("usergroupconfig", new ColumnDefinition[] { usergroupnum, itemtypenum, flags}, new IndexDefinition[] { usergroupconfig2}, DbSpace.Security, typeof(usergroupconfig), "dranerel");
        }
    }
}
