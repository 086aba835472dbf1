using System;
using System.Xml.Serialization;
using Meldanix.Data;

namespace FenteLor
{
    /// <summary>
    /// Link table between disk groups and cloud caches. A row holds one diskgroupnum and one
    /// lclcloudcachenum, and no column is a primary key.
    /// </summary>
    [Serializable]
    public sealed class diskgroupxcloudcache : Meldanix.Data.DataObject
    {
        /// <summary>
        /// Defines column names for the diskgroupxcloudcache table.
        /// </summary>
        /// <remarks>
        /// This class is generated, and any changes will be lost. 
        /// Please do not make manual modifications.
        /// </remarks>
        public static class ColumnNames
        {
            /// <summary>
            /// Represents the diskgroupnum column's name.
            /// </summary>
            public const string DISKGROUPNUM = "diskgroupnum";

            /// <summary>
            /// Represents the lclcloudcachenum column's name.
            /// </summary>
            public const string LCLCLOUDCACHENUM = "lclcloudcachenum";

        }

        /// <summary>
        /// Defines column objects for the diskgroupxcloudcache table.
        /// </summary>
        /// <remarks>
        /// This class is generated, and any changes will be lost. 
        /// Please do not make manual modifications.
        /// </remarks>
        public static class Columns
        {
            /// <summary>
            /// Represents the diskgroupnum column.
            /// </summary>
            public static readonly IntegerColumn DISKGROUPNUM = DatabaseColumn.Create<IntegerColumn>("diskgroupnum", _tableDef);
            /// <summary>
            /// Represents the lclcloudcachenum column.
            /// </summary>
            public static readonly IntegerColumn LCLCLOUDCACHENUM = DatabaseColumn.Create<IntegerColumn>("lclcloudcachenum", _tableDef);
            
            /// <summary>
            /// Represents all columns in the diskgroupxcloudcache table.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{
                DISKGROUPNUM,
                LCLCLOUDCACHENUM
            });
        };
        

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        private long _diskgroupnum;
        public long diskgroupnum
        {
            get { return _diskgroupnum; }
            set { setFieldIfDifferent(ref _diskgroupnum, value, ColumnNames.DISKGROUPNUM); }
        }

        private long _lclcloudcachenum;
        public long lclcloudcachenum
        {
            get { return _lclcloudcachenum; }
            set { setFieldIfDifferent(ref _lclcloudcachenum, value, ColumnNames.LCLCLOUDCACHENUM); }
        }

        private static string _tableName;
        /// <summary>
        /// Gets the name of the table represented by this class.
        /// </summary>
        public static string TableName
        {
            get 
            {
                if (_tableName == null)
                {
                    _tableName = nameof(diskgroupxcloudcache);
                }
                return _tableName; 
            }
        }

	
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _lclcloudcachenum, Columns.LCLCLOUDCACHENUM);
            });
        }
        /// <summary>
        /// Left empty because neither column draws a generated key. Both numbers must be set by the
        /// caller before saving, and a field left unset stays 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        /// <summary>
        /// Built when the class is first used, and read by the Columns fields, so it must be
        /// created before any column object is.
        /// </summary>
        [NonSerialized]private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

        internal static TableDefinition initTableDef()
        {
            ColumnDefinition diskgroupnumDef = new ColumnDefinition("diskgroupnum", DataType.INTEGER){Property = "_diskgroupnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition lclcloudcachenumDef = new ColumnDefinition("lclcloudcachenum", DataType.INTEGER){Property = "_lclcloudcachenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};            
            // A non-unique index on diskgroupnum. A disk group can therefore appear in many rows,
            // one for each cloud cache, and duplicate pairs are not rejected by this definition.
            IndexDefinition indexDef1 = new IndexDefinition("diskgroupxcloudcache1", new ColumnDefinition[]{diskgroupnumDef}, DbSpace.HASPACE);
            return new TableDefinition("diskgroupxcloudcache",
                new ColumnDefinition[]{
                    diskgroupnumDef, 
                    lclcloudcachenumDef, 
                    }, 
                new IndexDefinition[]{
                    indexDef1
                }, 
                DbSpace.HASPACE, 
                typeof(diskgroupxcloudcache),"dranerel");
        }
    }
}
