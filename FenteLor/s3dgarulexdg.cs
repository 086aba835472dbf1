/*
 * Maps rows of the s3dgarulexdg table onto a DataObject. Each row pairs an s3dgarulenum with a
 * diskgroupnum. The schema from initTableDef is built once, during static initialization, and is
 * shared by the Columns fields, GetTableDefinition and the mapper set up in InitializeColumns. No
 * column is primary and SetMaxnumKey does nothing, so both values stay at 0 until a caller sets
 * them.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    
    [Serializable]
    public sealed class s3dgarulexdg : DataObject
    {
        #region Columns
        public static class Columns
        {
            /// <summary>
            /// Reading _tableDef here forces the outer class's static initializer to run first, so
            /// initTableDef has built the schema before any column object is created.
            /// </summary>
            public static readonly IntegerColumn S3DGARULENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("s3dgarulenum", _tableDef);
            public static readonly IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] { S3DGARULENUM, DISKGROUPNUM });
        }
        #endregion
        
        #region Column Names
        public static class ColumnNames
        {
            public const string S3DGARULENUM = "s3dgarulenum";
            public const string DISKGROUPNUM = "diskgroupnum";
        }
        #endregion

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Both numbers start at 0, and nothing in this class replaces them, because no key is
        /// generated for this table.
        /// </summary>
        private long _s3dgarulenum = 0;
        private long _diskgroupnum = 0;
        private static String _tableName;

        /// <summary>
        /// Returns the schema built once at type initialization rather than building a new one on
        /// each call.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        public long s3dgarulenum
        {
            get
            {
                return _s3dgarulenum;
            }
            set
            {
                // Passes the backing field by reference to the base helper, together with the
                // column name used in initTableDef.
                setFieldIfDifferent(ref _s3dgarulenum, value, "s3dgarulenum");
            }
        }

        public long diskgroupnum
        {
            get
            {
                return _diskgroupnum;
            }
            set
            {
                setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
            }
        }

        public static string TableName
        {
            get
            {
                // Two threads may both run this assignment; each stores the same type name, which
                // matches the table name given in initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(s3dgarulexdg).Name;
                }
                return _tableName;
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                // Binds each backing field by reference to its column; the two calls cover every
                // column in Columns.All.
                objectMapper.MapColumn(ref _s3dgarulenum, Columns.S3DGARULENUM);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
            });
        }

        /// <summary>
        /// Left empty because neither column is primary or has a nonzero MaxNumKey, so there is no
        /// generated key to fill in.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        internal static TableDefinition initTableDef()
        {
            // The array length must match the number of column blocks below.
            ColumnDefinition[] cols = new ColumnDefinition[2];
            { // Init s3dgarulenum Column Definition
                ColumnDefinition col = new ColumnDefinition("s3dgarulenum", DataType.Integer);
                col.Property = "_s3dgarulenum";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[0] = col;
            }
            { // Init diskgroupnum Column Definition
                ColumnDefinition col = new ColumnDefinition("diskgroupnum", DataType.Integer);
                col.Property = "_diskgroupnum";
                col.IsPrimary = false;
                col.IsIdentity = false;
                col.MaxNumKey = 0;
                cols[1] = col;
            }
            IndexDefinition[] indexes = new IndexDefinition[1];
            { // Init s3dgarulexdg1 Index Definition
                // This unique index spans both columns and is the table's only constraint. For
                // example, rows (7, 2) and (7, 3) can both exist, but a second (7, 2) is refused.
                IndexDefinition index = new IndexDefinition("s3dgarulexdg1", new ColumnDefinition[] {cols[0],cols[1]}, DbSpace.Indexes);
                index.IsUnique = true;
                indexes[0] = index;
            }
            // The table and its index are both placed in DbSpace.Indexes.
            return new TableDefinition("s3dgarulexdg", cols, indexes, DbSpace.Indexes, typeof(s3dgarulexdg), "dranerel");
        }
    }
    
}
