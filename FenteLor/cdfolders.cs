/*
 * Maps rows of the cdfolders table onto an object holding a folder number and a folder type
 * number, with setters forwarding each change and its column name to setFieldIfDifferent. A static
 * TableDefinition from initTableDef marks both columns as primary, so the key is the pair. It also
 * adds an index over the same two columns, with the table and index both in DbSpace.cat.
 * GetTableDefinition returns that shared definition, the nested Columns class builds typed columns
 * from it, and InitializeColumns binds each field to its column.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Database object representation for the cdfolders table
    /// </summary>
    [System.Serializable()]
    public sealed partial class cdfolders : DataObject
    {
        #region Fields
        /// <summary>
        /// One half of the two-column key; on its own this value need not be unique.
        /// </summary>
        long _foldernum;
        /// <summary>
        /// The other half of the key, paired with _foldernum in both IsPrimary flags and the
        /// cdfolders1 index.
        /// </summary>
        long _foldertypenum;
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
        /// Folder Identifier - Unique with TYPENUM
        /// (Maps to foldernum in database table [cdfolders])
        /// </summary>
        public long foldernum
        {
            get
            {
                return _foldernum;
            }

            set
            {
                // Any long is passed on with the column name, matching ColumnNames.FOLDERNUM.
                setFieldIfDifferent(ref _foldernum, value, "foldernum");
            }
        }

        /// <summary>
        /// Folder Type Identifier - Unique with NUM. Is foreign key to BASETYPE
        /// (Maps to foldertypenum in database table [cdfolders])
        /// </summary>
        public long foldertypenum
        {
            get
            {
                return _foldertypenum;
            }

            set
            {
                setFieldIfDifferent(ref _foldertypenum, value, "foldertypenum");
            }
        }

        #endregion

        #region Table and Column Names
        
        public static class Columns
        {
            public static readonly IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", _tableDef);
            public static readonly IntegerColumn FOLDERTYPENUM = DatabaseColumn.Create<IntegerColumn>("foldertypenum", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(FOLDERNUM, FOLDERTYPENUM);
        }

        public static class ColumnNames
        {
            public const string FOLDERNUM = "foldernum";
            public const string FOLDERTYPENUM = "foldertypenum";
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
                    // Taken lazily from the class name, which equals the "cdfolders" literal only
                    // while both are spelled alike.
                    _tableName = typeof(cdfolders).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Both key fields go to MapColumn by ref, in definition order.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref _foldertypenum, Columns.FOLDERTYPENUM);
            });
        }
        
        /// <summary>
        /// The body is empty; neither key column sets MaxNumKey above 0, and neither is an identity
        /// column.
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
        public cdfolders() : base()
        {
        }

        internal static TableDefinition initTableDef()
        {
            // IsPrimary is true on both definitions, so the primary key is the pair of foldernum
            // and foldertypenum.
            var cols = new ColumnDefinition[] {
                    new ColumnDefinition("foldernum", DataType.Integer) { Property = "_foldernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("foldertypenum", DataType.Integer) { Property = "_foldertypenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 0 }            };

            // The index lists the key columns in key order and does not set IsUnique.
            var idxs = new IndexDefinition[] {
                new IndexDefinition("cdfolders1", new ColumnDefinition[] { cols[0], cols[1] }, DbSpace.cat)
            };

            return new TableDefinition("cdfolders", cols, idxs, DbSpace.cat, typeof(cdfolders), "dranerel");
        }
        #endregion
    }
}
