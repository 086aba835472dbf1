/*
 * Maps a row of the mfattachdoctype table, four integer columns with mfattachdoctypnum as primary
 * key, to a serializable object. initTableDef builds the static _tableDef, which
 * GetTableDefinition returns and the nested Columns class reads to create its typed columns.
 * InitializeColumns hands each field to the mapper by reference. SetMaxnumKey fills the key from
 * KeyGenerator while it is still zero. Unlike the other tables in this set, this table and its
 * indexes are placed in DbSpace.EXTERN.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
#pragma warning disable 1591

namespace FenteLor
{
    [Serializable]
    public sealed class mfattachdoctype : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key; the long default of 0 marks it as unassigned for SetMaxnumKey.
        /// </summary>
        private long _mfattachdoctypnum;
        private long _mftemplatenum;
        private long _itemtypenum;
        private long _mfincidenttypenum;
        
        /// <summary>
        /// Setters pass the column name, equal to the ColumnNames constant, to setFieldIfDifferent
        /// rather than assigning the field directly.
        /// </summary>
        public long mfattachdoctypnum
        {
            get
            {
                return _mfattachdoctypnum;
            }
            set
            {
                setFieldIfDifferent(ref _mfattachdoctypnum,value,"mfattachdoctypnum");
            }
        }
        public long mftemplatenum
        {
            get
            {
                return _mftemplatenum;
            }
            set
            {
                setFieldIfDifferent(ref _mftemplatenum,value,"mftemplatenum");
            }
        }
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }
            set
            {
                setFieldIfDifferent(ref _itemtypenum,value,"itemtypenum");
            }
        }
        public long mfincidenttypenum
        {
            get
            {
                return _mfincidenttypenum;
            }
            set
            {
                setFieldIfDifferent(ref _mfincidenttypenum,value,"mfincidenttypenum");
            }
        }

        /// <summary>
        /// Set on first read to the type name, which matches the "mfattachdoctype" string given to
        /// TableDefinition.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(mfattachdoctype).Name;
                }
                return _tableName;
            }
        }
        public static class ColumnNames
        {
            public const string MFATTACHDOCTYPNUM = "mfattachdoctypnum"; 
            public const string MFTEMPLATENUM = "mftemplatenum"; 
            public const string ITEMTYPENUM = "itemtypenum"; 
            public const string MFINCIDENTTYPENUM = "mfincidenttypenum"; 
        }
        /// <summary>
        /// Building these columns reads _tableDef, which forces mfattachdoctype's static
        /// initializer to run initTableDef first, so initTableDef must not touch Columns.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn MFATTACHDOCTYPNUM = DatabaseColumn.Create<IntegerColumn>("mfattachdoctypnum", mfattachdoctype._tableDef);
            public readonly static IntegerColumn MFTEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("mftemplatenum", mfattachdoctype._tableDef);
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", mfattachdoctype._tableDef);
            public readonly static IntegerColumn MFINCIDENTTYPENUM = DatabaseColumn.Create<IntegerColumn>("mfincidenttypenum", mfattachdoctype._tableDef);
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MFATTACHDOCTYPNUM,
                MFTEMPLATENUM,
                ITEMTYPENUM,
                MFINCIDENTTYPENUM,
            });
        }
        /// <summary>
        /// Each field is passed by ref in the same order as Columns.All; a new column must be added
        /// here, in Columns and in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._mfattachdoctypnum, Columns.MFATTACHDOCTYPNUM);
                objectMapper.MapColumn(ref this._mftemplatenum, Columns.MFTEMPLATENUM);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._mfincidenttypenum, Columns.MFINCIDENTTYPENUM);
            });
        }
        /// <summary>
        /// Replaces the key only while it is 0. For example, a new object gets the value
        /// GenerateLegacyKey returns for LegacyKeys.MFAttachDoctypNum, while an object already
        /// holding 12 keeps 12. The new value goes through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            

            if (0 == this.mfattachdoctypnum)
            {
                this.mfattachdoctypnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFAttachDoctypNum);
            }
            
        }


        public override bool UseNonStandardKeyGeneration { get { return false; } }



        /// <summary>
        /// Static, so it is not serialized with instances; each process rebuilds it through
        /// initTableDef.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = mfattachdoctype.initTableDef();
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tableCols = new ColumnDefinition[4];
            // Only this primary key column has a nonzero MaxNumKey. Property holds the backing
            // field's identifier as text and must follow any rename of that field.
            tableCols[0] = new ColumnDefinition("mfattachdoctypnum", DataType.INTEGER);
            tableCols[0].Property = "_mfattachdoctypnum";
            tableCols[0].IsPrimary = true;
            tableCols[0].IsIdentity = false;
            tableCols[0].MaxNumKey = 321;
            
            tableCols[1] = new ColumnDefinition("mftemplatenum", DataType.INTEGER);
            tableCols[1].Property = "_mftemplatenum";
            tableCols[1].IsPrimary = false;
            tableCols[1].IsIdentity = false;
            tableCols[1].MaxNumKey = 0;
            
            tableCols[2] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
            tableCols[2].Property = "_itemtypenum";
            tableCols[2].IsPrimary = false;
            tableCols[2].IsIdentity = false;
            tableCols[2].MaxNumKey = 0;
            
            tableCols[3] = new ColumnDefinition("mfincidenttypenum", DataType.INTEGER);
            tableCols[3].Property = "_mfincidenttypenum";
            tableCols[3].IsPrimary = false;
            tableCols[3].IsIdentity = false;
            tableCols[3].MaxNumKey = 0;
            
            // There are three indexes: a unique one on the key, and indexes without IsUnique on
            // mftemplatenum and on mfincidenttypenum (tableCols[3]). itemtypenum has no index of
            // its own.
            IndexDefinition[] indexCols = new IndexDefinition[3];
indexCols[0] = new IndexDefinition("mfattachdoctype1", new ColumnDefinition[] {tableCols[0]}, DbSpace.EXTERN);
indexCols[0].IsUnique = true;

indexCols[1] = new IndexDefinition("mfattachdoctype2", new ColumnDefinition[] {tableCols[1]}, DbSpace.EXTERN);

indexCols[2] = new IndexDefinition("mfattachdoctype3", new ColumnDefinition[] {tableCols[3]}, DbSpace.EXTERN);


            return new TableDefinition("mfattachdoctype", tableCols, indexCols, DbSpace.EXTERN, typeof(mfattachdoctype), "dranerel");
        }
        
        /// <summary>
        /// Fields start at 0, and the key is drawn later by SetMaxnumKey.
        /// </summary>
        public mfattachdoctype()
        {
        }
        

    }
}
#pragma warning restore 1591
