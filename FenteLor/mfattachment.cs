/*
 * Maps a row of the mfattachment table to a serializable object holding itemnum, foldernum, a
 * name, a flag and a type number. initTableDef builds the shared definition once,
 * GetTableDefinition returns it, and the nested Columns class reads it to create its typed
 * columns. InitializeColumns hands each field to the mapper by reference. No column is primary or
 * has a nonzero MaxNumKey, so SetMaxnumKey does nothing, and every value, itemnum included, must
 * come from the caller.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
#pragma warning disable 1591

namespace FenteLor
{
    [Serializable]
    public sealed class mfattachment : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        private long _itemnum;
        private long _foldernum;
        /// <summary>
        /// Starts at the shared default from FenteLor.Common.Default rather than the string default
        /// of null.
        /// </summary>
        private string _mfattachmentname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _mfflag;
        private long _itemtypenum;
        
        /// <summary>
        /// Setters pass the column name, equal to the ColumnNames constant, to setFieldIfDifferent
        /// rather than assigning the field directly.
        /// </summary>
        public long itemnum
        {
            get
            {
                return _itemnum;
            }
            set
            {
                setFieldIfDifferent(ref _itemnum,value,"itemnum");
            }
        }
        public long foldernum
        {
            get
            {
                return _foldernum;
            }
            set
            {
                setFieldIfDifferent(ref _foldernum,value,"foldernum");
            }
        }
        public string mfattachmentname
        {
            get
            {
                return _mfattachmentname;
            }
            set
            {
                setFieldIfDifferent(ref _mfattachmentname,value,"mfattachmentname");
            }
        }
        public long mfflag
        {
            get
            {
                return _mfflag;
            }
            set
            {
                setFieldIfDifferent(ref _mfflag,value,"mfflag");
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

        /// <summary>
        /// Set on first read to the type name, which matches the "mfattachment" string given to
        /// TableDefinition.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(mfattachment).Name;
                }
                return _tableName;
            }
        }
        public static class ColumnNames
        {
            public const string ITEMNUM = "itemnum"; 
            public const string FOLDERNUM = "foldernum"; 
            public const string MFATTACHMENTNAME = "mfattachmentname"; 
            public const string MFFLAG = "mfflag"; 
            public const string ITEMTYPENUM = "itemtypenum"; 
        }
        /// <summary>
        /// Creating these columns reads mfattachment._tableDef and so runs initTableDef first.
        /// MFATTACHMENTNAME is a CharColumn to match its CHAR definition.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", mfattachment._tableDef);
            public readonly static IntegerColumn FOLDERNUM = DatabaseColumn.Create<IntegerColumn>("foldernum", mfattachment._tableDef);
            public readonly static CharColumn MFATTACHMENTNAME = DatabaseColumn.Create<CharColumn>("mfattachmentname", mfattachment._tableDef);
            public readonly static IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", mfattachment._tableDef);
            public readonly static IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", mfattachment._tableDef);
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                ITEMNUM,
                FOLDERNUM,
                MFATTACHMENTNAME,
                MFFLAG,
                ITEMTYPENUM,
            });
        }
        /// <summary>
        /// Each field is passed by ref in the order of Columns.All; a new column must be added
        /// here, in Columns and in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._foldernum, Columns.FOLDERNUM);
                objectMapper.MapColumn(ref this._mfattachmentname, Columns.MFATTACHMENTNAME);
                objectMapper.MapColumn(ref this._mfflag, Columns.MFFLAG);
                objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
            });
        }
        /// <summary>
        /// Left empty because the table defines no primary key and no column has a nonzero
        /// MaxNumKey, so there is no key to generate and itemnum is never filled here.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            
        }


        public override bool UseNonStandardKeyGeneration { get { return false; } }



        /// <summary>
        /// Static, so it is not serialized with instances; each process rebuilds it through
        /// initTableDef.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = mfattachment.initTableDef();
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tableCols = new ColumnDefinition[5];
            // Every column in this table has IsPrimary false and MaxNumKey 0, so itemnum is an
            // ordinary column, not a generated key.
            tableCols[0] = new ColumnDefinition("itemnum", DataType.INTEGER);
            tableCols[0].Property = "_itemnum";
            tableCols[0].IsPrimary = false;
            tableCols[0].IsIdentity = false;
            tableCols[0].MaxNumKey = 0;
            
            tableCols[1] = new ColumnDefinition("foldernum", DataType.INTEGER);
            tableCols[1].Property = "_foldernum";
            tableCols[1].IsPrimary = false;
            tableCols[1].IsIdentity = false;
            tableCols[1].MaxNumKey = 0;
            
            // The name is a CHAR column with a size argument of 255.
            tableCols[2] = new ColumnDefinition("mfattachmentname", DataType.CHAR, 255);
            tableCols[2].Property = "_mfattachmentname";
            tableCols[2].IsPrimary = false;
            tableCols[2].IsIdentity = false;
            tableCols[2].MaxNumKey = 0;
            
            tableCols[3] = new ColumnDefinition("mfflag", DataType.INTEGER);
            tableCols[3].Property = "_mfflag";
            tableCols[3].IsPrimary = false;
            tableCols[3].IsIdentity = false;
            tableCols[3].MaxNumKey = 0;
            
            tableCols[4] = new ColumnDefinition("itemtypenum", DataType.INTEGER);
            tableCols[4].Property = "_itemtypenum";
            tableCols[4].IsPrimary = false;
            tableCols[4].IsIdentity = false;
            tableCols[4].MaxNumKey = 0;
            
            // There are two indexes, on itemnum and on foldernum, and neither sets IsUnique. Both
            // use DbSpace.ADMIN like the table.
            IndexDefinition[] indexCols = new IndexDefinition[2];
indexCols[0] = new IndexDefinition("mfattachment1", new ColumnDefinition[] {tableCols[0]}, DbSpace.ADMIN);

indexCols[1] = new IndexDefinition("mfattachment2", new ColumnDefinition[] {tableCols[1]}, DbSpace.ADMIN);


            return new TableDefinition("mfattachment", tableCols, indexCols, DbSpace.ADMIN, typeof(mfattachment), "dranerel");
        }
        
        public mfattachment()
        {
        }
        

    }
}
#pragma warning restore 1591
