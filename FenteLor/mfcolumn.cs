/*
 * Maps a row of the mfcolumn table (a numeric key, a name and a flag) to a serializable object.
 * initTableDef builds the shared table definition once into _tableDef, which GetTableDefinition
 * returns and the nested Columns class reads to create its typed columns. InitializeColumns gives
 * each field to the mapper by reference. SetMaxnumKey assigns mfcolumnnum from KeyGenerator only
 * while it is still zero.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
#pragma warning disable 1591

namespace FenteLor
{
    [Serializable]
    public sealed class mfcolumn : DataObject
    {
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// 0 is the unassigned state SetMaxnumKey looks for.
        /// </summary>
        private long _mfcolumnnum;
        private string _mfcolumnname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _mfflag;
        
        /// <summary>
        /// Setters pass the column name, equal to the ColumnNames constant, to setFieldIfDifferent
        /// rather than assigning the field directly.
        /// </summary>
        public long mfcolumnnum
        {
            get
            {
                return _mfcolumnnum;
            }
            set
            {
                setFieldIfDifferent(ref _mfcolumnnum,value,"mfcolumnnum");
            }
        }
        public string mfcolumnname
        {
            get
            {
                return _mfcolumnname;
            }
            set
            {
                setFieldIfDifferent(ref _mfcolumnname,value,"mfcolumnname");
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

        /// <summary>
        /// Set on first read to the type name, which matches the "mfcolumn" string given to
        /// TableDefinition.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(mfcolumn).Name;
                }
                return _tableName;
            }
        }
        public static class ColumnNames
        {
            public const string MFCOLUMNNUM = "mfcolumnnum"; 
            public const string MFCOLUMNNAME = "mfcolumnname"; 
            public const string MFFLAG = "mfflag"; 
        }
        /// <summary>
        /// Creating these columns reads mfcolumn._tableDef and so forces initTableDef to run first;
        /// initTableDef must not refer back to Columns.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn MFCOLUMNNUM = DatabaseColumn.Create<IntegerColumn>("mfcolumnnum", mfcolumn._tableDef);
            public readonly static CharColumn MFCOLUMNNAME = DatabaseColumn.Create<CharColumn>("mfcolumnname", mfcolumn._tableDef);
            public readonly static IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", mfcolumn._tableDef);
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MFCOLUMNNUM,
                MFCOLUMNNAME,
                MFFLAG,
            });
        }
        /// <summary>
        /// Fields are passed by ref in the order of Columns.All; a new column must be added here,
        /// in Columns and in initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._mfcolumnnum, Columns.MFCOLUMNNUM);
                objectMapper.MapColumn(ref this._mfcolumnname, Columns.MFCOLUMNNAME);
                objectMapper.MapColumn(ref this._mfflag, Columns.MFFLAG);
            });
        }
        /// <summary>
        /// Replaces the key only while it is 0. For example, a new object gets the value
        /// GenerateLegacyKey returns for LegacyKeys.MFColumnNum, while one holding 8 keeps 8.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            

            if (0 == this.mfcolumnnum)
            {
                this.mfcolumnnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFColumnNum);
            }
            
        }


        public override bool UseNonStandardKeyGeneration { get { return false; } }



        /// <summary>
        /// Static, so it is not serialized with instances; each process rebuilds it through
        /// initTableDef.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = mfcolumn.initTableDef();
        
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tableCols = new ColumnDefinition[3];
            tableCols[0] = new ColumnDefinition("mfcolumnnum", DataType.INTEGER);
            tableCols[0].Property = "_mfcolumnnum";
            tableCols[0].IsPrimary = true;
            tableCols[0].IsIdentity = false;
            tableCols[0].MaxNumKey = 342;
            
            // The name is CHAR with a size argument of 100, and Columns.MFCOLUMNNAME is a
            // CharColumn to match.
            tableCols[1] = new ColumnDefinition("mfcolumnname", DataType.CHAR, 100);
            tableCols[1].Property = "_mfcolumnname";
            tableCols[1].IsPrimary = false;
            tableCols[1].IsIdentity = false;
            tableCols[1].MaxNumKey = 0;
            
            tableCols[2] = new ColumnDefinition("mfflag", DataType.INTEGER);
            tableCols[2].Property = "_mfflag";
            tableCols[2].IsPrimary = false;
            tableCols[2].IsIdentity = false;
            tableCols[2].MaxNumKey = 0;
            
            // The single index covers the key column only; mfcolumnname and mfflag are not
            // indexed.
            IndexDefinition[] indexCols = new IndexDefinition[1];
indexCols[0] = new IndexDefinition("mfcolumn1", new ColumnDefinition[] {tableCols[0]}, DbSpace.ADMIN);


            return new TableDefinition("mfcolumn", tableCols, indexCols, DbSpace.ADMIN, typeof(mfcolumn), "dranerel");
        }
        
        public mfcolumn()
        {
        }
        

    }
}
#pragma warning restore 1591
