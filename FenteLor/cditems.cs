/*
 * Maps rows of the cditems table onto an object holding an item number, an item type number and a
 * revision number. Setters forward each change and its column name to setFieldIfDifferent. A
 * static TableDefinition from initTableDef, placed in DbSpace.cat, marks only itemnum as primary
 * and adds a unique index over itemnum and itemtypenum. GetTableDefinition returns that
 * definition, the nested Columns class builds typed columns from it, and InitializeColumns binds
 * each field to its column.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Database object representation for the cditems table
    /// </summary>
    [System.Serializable()]
    public sealed partial class cditems : DataObject
    {
        #region Fields
        /// <summary>
        /// The only column flagged IsPrimary, so here the key is this single column.
        /// </summary>
        long _itemnum;
        /// <summary>
        /// Not part of the primary key, but the second column of the unique cditems1 index.
        /// </summary>
        long _itemtypenum;
        /// <summary>
        /// Not indexed; this class applies no range or ordering rule to it.
        /// </summary>
        long _docrevnum;
        #endregion

        #region TableDef

        /// <summary>
        /// Shared by every instance and set during type initialization, before Columns reads it.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef= initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Item Identifier - Unique with TYPENUM
        /// (Maps to itemnum in database table [cditems])
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }

            set
            {
                // Any long is passed on with the column name, matching ColumnNames.ITEMNUM.
                setFieldIfDifferent(ref _itemnum, value, "itemnum");
            }
        }

        /// <summary>
        /// Item Type Identifier - Unique with NUM. Is foreign key to BASETYPE
        /// (Maps to itemtypenum in database table [cditems])
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// (Maps to docrevnum in database table [cditems])
        /// </summary>
        public long docrevnum
        {
            get
            {
                return _docrevnum;
            }

            set
            {
                setFieldIfDifferent(ref _docrevnum, value, "docrevnum");
            }
        }

        #endregion

        #region Table and Column Names
        
        public static class Columns
        {
            public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
            /// <summary>
            /// All lists the three columns in definition order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMNUM, ITEMTYPENUM, DOCREVNUM);
        }

        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string DOCREVNUM = "docrevnum";
        }
        #endregion

        #region Methods

        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Taken lazily from the class name, which equals the "cditems" literal only
                    // while both are spelled alike.
                    _tableName = typeof(cditems).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field goes to MapColumn by ref, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _docrevnum, Columns.DOCREVNUM);
            });
        }
        
        /// <summary>
        /// The body is empty; itemnum is primary but not an identity column, and its MaxNumKey is
        /// 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// A default constructor. 
        /// </summary>
        public cditems() : base()
        {
        }

        internal static TableDefinition initTableDef()
        {
            // IsPrimary is true only for itemnum; the other two columns are plain data.
            var cols = new ColumnDefinition[] {
                    new ColumnDefinition("itemnum", DataType.Integer) { Property = "_itemnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("docrevnum", DataType.Integer) { Property = "_docrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }            };

            // IsUnique is set here, so two rows with the same itemnum and itemtypenum, say 5 and
            // 2, cannot both be stored under this index.
            var idxs = new IndexDefinition[] {
                new IndexDefinition("cditems1", new ColumnDefinition[] { cols[0], cols[1] }, DbSpace.cat) { IsUnique = true }
            };

            return new TableDefinition("cditems", cols, idxs, DbSpace.cat, typeof(cditems), "dranerel");
        }
        #endregion
    }
}
