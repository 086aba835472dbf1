/*
 * Maps rows of the catfiletypetexcl table, each pairing an hscatalognum with a filetypenum, onto
 * an object. Setters forward each change and its column name to setFieldIfDifferent. A static
 * TableDefinition from initTableDef places both the table and its index in DbSpace.cat and is
 * returned by GetTableDefinition. The nested Columns class builds typed columns from it for
 * InitializeColumns to bind to the fields. Neither column is marked primary.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Database object representation for the catfiletypetexcl table
    /// </summary>
    [System.Serializable()]
    public sealed partial class catfiletypetexcl : DataObject
    {
        #region Fields
        /// <summary>
        /// First column and the only one in the catfiletypetexcl1 index.
        /// </summary>
        long _hscatalognum;
        /// <summary>
        /// The index is not marked unique and covers only hscatalognum, so nothing in this
        /// definition rejects a repeated pair.
        /// </summary>
        long _filetypenum;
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
        /// (Maps to hscatalognum in database table [catfiletypetexcl])
        /// </summary>
        public long hscatalognum
        {
            get
            {
                return _hscatalognum;
            }

            set
            {
                // Any long is passed on with the column name, which matches
                // ColumnNames.HSCATALOGNUM.
                setFieldIfDifferent(ref _hscatalognum, value, "hscatalognum");
            }
        }

        /// <summary>
        /// (Maps to filetypenum in database table [catfiletypetexcl])
        /// </summary>
        public long filetypenum
        {
            get
            {
                return _filetypenum;
            }

            set
            {
                setFieldIfDifferent(ref _filetypenum, value, "filetypenum");
            }
        }

        #endregion

        #region Table and Column Names
        
        public static class Columns
        {
            /// <summary>
            /// Names must match initTableDef, because each column is created by name against
            /// _tableDef.
            /// </summary>
            public static readonly IntegerColumn HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>("hscatalognum", _tableDef);
            public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(HSCATALOGNUM, FILETYPENUM);
        }

        public static class ColumnNames
        {
            public const string HSCATALOGNUM = "hscatalognum";
            public const string FILETYPENUM = "filetypenum";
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
                    // Taken lazily from the class name, which matches the "catfiletypetexcl"
                    // literal only while both are spelled alike.
                    _tableName = typeof(catfiletypetexcl).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both fields go to MapColumn by ref, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hscatalognum, Columns.HSCATALOGNUM);
                objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
            });
        }
        
        /// <summary>
        /// The body is empty; neither column sets MaxNumKey above 0.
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
        public catfiletypetexcl() : base()
        {
        }

        internal static TableDefinition initTableDef()
        {
            var cols = new ColumnDefinition[] {
                    new ColumnDefinition("hscatalognum", DataType.Integer) { Property = "_hscatalognum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("filetypenum", DataType.Integer) { Property = "_filetypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }            };

            // The index covers only cols[0]. Like the table, it uses DbSpace.cat instead of
            // DbSpace.Unspecified.
            var idxs = new IndexDefinition[] {
                new IndexDefinition("catfiletypetexcl1", new ColumnDefinition[] { cols[0] }, DbSpace.cat)
            };

            return new TableDefinition("catfiletypetexcl", cols, idxs, DbSpace.cat, typeof(catfiletypetexcl), "dranerel");
        }
        #endregion
    }
}
