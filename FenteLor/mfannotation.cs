/*
 * Maps one row of the mfannotation table to a serializable object whose twelve columns live in
 * private fields and are exposed as properties. initTableDef builds the table layout once into the
 * static _tableDef. GetTableDefinition returns that layout, and the nested Columns class needs it
 * to create its typed column objects. InitializeColumns registers a delegate that pairs each
 * field, by reference, with its Columns entry. SetMaxnumKey fills the primary key from
 * KeyGenerator only while the key is still zero, and every property setter goes through
 * setFieldIfDifferent with the column's name.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;
#pragma warning disable 1591

namespace FenteLor
{
    [Serializable]
    public sealed class mfannotation : DataObject
    {
        /// <summary>
        /// Every instance returns the same static definition built by initTableDef, so the layout
        /// is shared rather than rebuilt for each object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        
        /// <summary>
        /// Primary key; it stays at the long default of 0 until it is set or drawn, and 0 is
        /// exactly the value SetMaxnumKey checks for.
        /// </summary>
        private long _mfannotationnum;
        private long _itemnum;
        private long _xpos1;
        private long _ypos1;
        private long _xpos2;
        private long _ypos2;
        private long _pagenum;
        /// <summary>
        /// The string and date fields start at the shared defaults from FenteLor.Common.Default
        /// rather than null or the DateTime default, and a fresh object holds those values until
        /// they are set.
        /// </summary>
        private string _notehtml = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private long _mfannotationtype;
        private DateTime _createdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private long _usernum;
        private long _mfflag;
        
        /// <summary>
        /// Each setter passes setFieldIfDifferent a name string equal to the matching ColumnNames
        /// constant instead of assigning the field. Apart from the setters, only the mapper
        /// delegate in InitializeColumns receives these fields by reference.
        /// </summary>
        public long mfannotationnum
        {
            get
            {
                return _mfannotationnum;
            }
            set
            {
                setFieldIfDifferent(ref _mfannotationnum,value,"mfannotationnum");
            }
        }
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
        public long xpos1
        {
            get
            {
                return _xpos1;
            }
            set
            {
                setFieldIfDifferent(ref _xpos1,value,"xpos1");
            }
        }
        public long ypos1
        {
            get
            {
                return _ypos1;
            }
            set
            {
                setFieldIfDifferent(ref _ypos1,value,"ypos1");
            }
        }
        public long xpos2
        {
            get
            {
                return _xpos2;
            }
            set
            {
                setFieldIfDifferent(ref _xpos2,value,"xpos2");
            }
        }
        public long ypos2
        {
            get
            {
                return _ypos2;
            }
            set
            {
                setFieldIfDifferent(ref _ypos2,value,"ypos2");
            }
        }
        public long pagenum
        {
            get
            {
                return _pagenum;
            }
            set
            {
                setFieldIfDifferent(ref _pagenum,value,"pagenum");
            }
        }
        public string notehtml
        {
            get
            {
                return _notehtml;
            }
            set
            {
                setFieldIfDifferent(ref _notehtml,value,"notehtml");
            }
        }
        public long mfannotationtype
        {
            get
            {
                return _mfannotationtype;
            }
            set
            {
                setFieldIfDifferent(ref _mfannotationtype,value,"mfannotationtype");
            }
        }
        public DateTime createdate
        {
            get
            {
                return _createdate;
            }
            set
            {
                setFieldIfDifferent(ref _createdate, value , "createdate" );
            }
        }
        public long usernum
        {
            get
            {
                return _usernum;
            }
            set
            {
                setFieldIfDifferent(ref _usernum,value,"usernum");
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
        /// Filled on first read from the type name, so it yields "mfannotation", the same text
        /// passed to TableDefinition in initTableDef; renaming the class changes this value but not
        /// that string.
        /// </summary>
        private static string _tableName;
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    _tableName = typeof(mfannotation).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Each constant must equal the name given to the matching ColumnDefinition in initTableDef
        /// and the string the property setter passes.
        /// </summary>
        public static class ColumnNames
        {
            public const string MFANNOTATIONNUM = "mfannotationnum"; 
            public const string ITEMNUM = "itemnum"; 
            public const string XPOS1 = "xpos1"; 
            public const string YPOS1 = "ypos1"; 
            public const string XPOS2 = "xpos2"; 
            public const string YPOS2 = "ypos2"; 
            public const string PAGENUM = "pagenum"; 
            public const string NOTEHTML = "notehtml"; 
            public const string MFANNOTATIONTYPE = "mfannotationtype"; 
            public const string CREATEDATE = "createdate"; 
            public const string USERNUM = "usernum"; 
            public const string MFFLAG = "mfflag"; 
        }
        /// <summary>
        /// Creating these typed columns reads mfannotation._tableDef, so the first use of Columns
        /// forces mfannotation's static initializer to run initTableDef. For that reason
        /// initTableDef must not reference Columns, or one of the two types would be seen
        /// half-initialized.
        /// </summary>
        public static class Columns
        {
            public readonly static IntegerColumn MFANNOTATIONNUM = DatabaseColumn.Create<IntegerColumn>("mfannotationnum", mfannotation._tableDef);
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", mfannotation._tableDef);
            public readonly static IntegerColumn XPOS1 = DatabaseColumn.Create<IntegerColumn>("xpos1", mfannotation._tableDef);
            public readonly static IntegerColumn YPOS1 = DatabaseColumn.Create<IntegerColumn>("ypos1", mfannotation._tableDef);
            public readonly static IntegerColumn XPOS2 = DatabaseColumn.Create<IntegerColumn>("xpos2", mfannotation._tableDef);
            public readonly static IntegerColumn YPOS2 = DatabaseColumn.Create<IntegerColumn>("ypos2", mfannotation._tableDef);
            public readonly static IntegerColumn PAGENUM = DatabaseColumn.Create<IntegerColumn>("pagenum", mfannotation._tableDef);
            public readonly static VarcharColumn NOTEHTML = DatabaseColumn.Create<VarcharColumn>("notehtml", mfannotation._tableDef);
            public readonly static IntegerColumn MFANNOTATIONTYPE = DatabaseColumn.Create<IntegerColumn>("mfannotationtype", mfannotation._tableDef);
            public readonly static DateTimeColumn CREATEDATE = DatabaseColumn.Create<DateTimeColumn>("createdate", mfannotation._tableDef);
            public readonly static IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", mfannotation._tableDef);
            public readonly static IntegerColumn MFFLAG = DatabaseColumn.Create<IntegerColumn>("mfflag", mfannotation._tableDef);
            /// <summary>
            /// All gathers the twelve columns in the same order as tableCols in initTableDef.
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                MFANNOTATIONNUM,
                ITEMNUM,
                XPOS1,
                YPOS1,
                XPOS2,
                YPOS2,
                PAGENUM,
                NOTEHTML,
                MFANNOTATIONTYPE,
                CREATEDATE,
                USERNUM,
                MFFLAG,
            });
        }
        /// <summary>
        /// Each MapColumn call takes a field by ref, so the mapper can read or fill that field on
        /// this very instance. The list covers every entry of Columns.All, and a new column needs a
        /// line here as well as in Columns and initTableDef.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
            {
                objectMapper.MapColumn(ref this._mfannotationnum, Columns.MFANNOTATIONNUM);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
                objectMapper.MapColumn(ref this._xpos1, Columns.XPOS1);
                objectMapper.MapColumn(ref this._ypos1, Columns.YPOS1);
                objectMapper.MapColumn(ref this._xpos2, Columns.XPOS2);
                objectMapper.MapColumn(ref this._ypos2, Columns.YPOS2);
                objectMapper.MapColumn(ref this._pagenum, Columns.PAGENUM);
                objectMapper.MapColumn(ref this._notehtml, Columns.NOTEHTML);
                objectMapper.MapColumn(ref this._mfannotationtype, Columns.MFANNOTATIONTYPE);
                objectMapper.MapColumn(ref this._createdate, Columns.CREATEDATE);
                objectMapper.MapColumn(ref this._usernum, Columns.USERNUM);
                objectMapper.MapColumn(ref this._mfflag, Columns.MFFLAG);
            });
        }
        /// <summary>
        /// Only a key still at 0 is replaced, so a key assigned beforehand is kept and a second
        /// call draws no new key. For example, an object with mfannotationnum 0 takes the value
        /// GenerateLegacyKey returns for LegacyKeys.MFAnnotationNum, while one holding 57 keeps 57.
        /// The assignment goes through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            

            if (0 == this.mfannotationnum)
            {
                this.mfannotationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MFAnnotationNum);
            }
            
        }


        public override bool UseNonStandardKeyGeneration { get { return false; } }



        /// <summary>
        /// Static fields are not part of instance serialization, so each process builds its own
        /// definition through initTableDef during type initialization.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = mfannotation.initTableDef();
        
        /// <summary>
        /// Builds the twelve column definitions in field order, then two indexes, and wraps them in
        /// the table definition the class shares.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] tableCols = new ColumnDefinition[12];
            // Only this key column is primary and carries a nonzero MaxNumKey. Property holds the
            // backing field's identifier as text, so renaming the field means changing this string
            // with it.
            tableCols[0] = new ColumnDefinition("mfannotationnum", DataType.INTEGER);
            tableCols[0].Property = "_mfannotationnum";
            tableCols[0].IsPrimary = true;
            tableCols[0].IsIdentity = false;
            tableCols[0].MaxNumKey = 340;
            
            tableCols[1] = new ColumnDefinition("itemnum", DataType.INTEGER);
            tableCols[1].Property = "_itemnum";
            tableCols[1].IsPrimary = false;
            tableCols[1].IsIdentity = false;
            tableCols[1].MaxNumKey = 0;
            
            tableCols[2] = new ColumnDefinition("xpos1", DataType.INTEGER);
            tableCols[2].Property = "_xpos1";
            tableCols[2].IsPrimary = false;
            tableCols[2].IsIdentity = false;
            tableCols[2].MaxNumKey = 0;
            
            tableCols[3] = new ColumnDefinition("ypos1", DataType.INTEGER);
            tableCols[3].Property = "_ypos1";
            tableCols[3].IsPrimary = false;
            tableCols[3].IsIdentity = false;
            tableCols[3].MaxNumKey = 0;
            
            tableCols[4] = new ColumnDefinition("xpos2", DataType.INTEGER);
            tableCols[4].Property = "_xpos2";
            tableCols[4].IsPrimary = false;
            tableCols[4].IsIdentity = false;
            tableCols[4].MaxNumKey = 0;
            
            tableCols[5] = new ColumnDefinition("ypos2", DataType.INTEGER);
            tableCols[5].Property = "_ypos2";
            tableCols[5].IsPrimary = false;
            tableCols[5].IsIdentity = false;
            tableCols[5].MaxNumKey = 0;
            
            tableCols[6] = new ColumnDefinition("pagenum", DataType.INTEGER);
            tableCols[6].Property = "_pagenum";
            tableCols[6].IsPrimary = false;
            tableCols[6].IsIdentity = false;
            tableCols[6].MaxNumKey = 0;
            
            // The note is the only VARCHAR column and passes a size argument of 64000;
            // Columns.NOTEHTML is a VarcharColumn to match.
            tableCols[7] = new ColumnDefinition("notehtml", DataType.VARCHAR, 64000);
            tableCols[7].Property = "_notehtml";
            tableCols[7].IsPrimary = false;
            tableCols[7].IsIdentity = false;
            tableCols[7].MaxNumKey = 0;
            
            tableCols[8] = new ColumnDefinition("mfannotationtype", DataType.INTEGER);
            tableCols[8].Property = "_mfannotationtype";
            tableCols[8].IsPrimary = false;
            tableCols[8].IsIdentity = false;
            tableCols[8].MaxNumKey = 0;
            
            // createdate is a TIMESTAMP column, paired with the DateTime field and with the
            // DateTimeColumn in Columns.
            tableCols[9] = new ColumnDefinition("createdate", DataType.TIMESTAMP);
            tableCols[9].Property = "_createdate";
            tableCols[9].IsPrimary = false;
            tableCols[9].IsIdentity = false;
            tableCols[9].MaxNumKey = 0;
            
            tableCols[10] = new ColumnDefinition("usernum", DataType.INTEGER);
            tableCols[10].Property = "_usernum";
            tableCols[10].IsPrimary = false;
            tableCols[10].IsIdentity = false;
            tableCols[10].MaxNumKey = 0;
            
            tableCols[11] = new ColumnDefinition("mfflag", DataType.INTEGER);
            tableCols[11].Property = "_mfflag";
            tableCols[11].IsPrimary = false;
            tableCols[11].IsIdentity = false;
            tableCols[11].MaxNumKey = 0;
            
            // mfannotation1 indexes the primary key and is marked unique; mfannotation2 indexes
            // itemnum and sets no IsUnique.
            IndexDefinition[] indexCols = new IndexDefinition[2];
indexCols[0] = new IndexDefinition("mfannotation1", new ColumnDefinition[] {tableCols[0]}, DbSpace.ADMIN);
indexCols[0].IsUnique = true;

indexCols[1] = new IndexDefinition("mfannotation2", new ColumnDefinition[] {tableCols[1]}, DbSpace.ADMIN);


            // The table and both indexes all use DbSpace.ADMIN.
            return new TableDefinition("mfannotation", tableCols, indexCols, DbSpace.ADMIN, typeof(mfannotation), "dranerel");
        }
        
        /// <summary>
        /// Fields keep their initializer values here, and no key is drawn; that is left to
        /// SetMaxnumKey.
        /// </summary>
        public mfannotation()
        {
        }
        

    }
}
#pragma warning restore 1591
