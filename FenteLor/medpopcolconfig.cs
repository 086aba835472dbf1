namespace FenteLor 
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// Provides a strong-typed representation of the medpopcolconfig table in the database
    /// </summary>
    [Serializable]
    public sealed class medpopcolconfig : DataObject
    {
        /// <summary>
        /// The primary key is made of three columns: uicontext, fieldnum and iskeyword. One field
        /// can therefore have one row per context and per keyword setting.
        /// </summary>
        private Int64 _uicontext;
        private Int64 _fieldnum;
        private Int64 _seqnum;
        private Int64 _flags;
        private Int64 _medpopcolenabled;
        private Int64 _defsortseqnum;
        private Int64 _defsortdirection;
        private Int64 _iskeyword;

        /// <summary>
        /// Gets the definition of this DataObject's table.
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the uicontext.
        /// </summary>
        /// <value>The uicontext.</value>
        public Int64 uicontext
        {
            get { return _uicontext;}
            // setFieldIfDifferent takes the column name as a string, which must match the
            // ColumnDefinition name.
            set { setFieldIfDifferent<Int64>(ref _uicontext, value, "uicontext"); }
        }
        
        /// <summary>
        /// Gets or sets the fieldnum.
        /// </summary>
        /// <value>The fieldnum.</value>
        public Int64 fieldnum
        {
            get { return _fieldnum;}
            set { setFieldIfDifferent<Int64>(ref _fieldnum, value, "fieldnum"); }
        }
        
        /// <summary>
        /// Gets or sets the seqnum.
        /// </summary>
        /// <value>The seqnum.</value>
        public Int64 seqnum
        {
            get { return _seqnum;}
            set { setFieldIfDifferent<Int64>(ref _seqnum, value, "seqnum"); }
        }
        
        /// <summary>
        /// Gets or sets the flags.
        /// </summary>
        /// <value>The flags.</value>
        public Int64 flags
        {
            get { return _flags;}
            set { setFieldIfDifferent<Int64>(ref _flags, value, "flags"); }
        }
        
        /// <summary>
        /// Gets or sets the medpopcolenabled.
        /// </summary>
        /// <value>The medpopcolenabled.</value>
        public Int64 medpopcolenabled
        {
            get { return _medpopcolenabled;}
            set { setFieldIfDifferent<Int64>(ref _medpopcolenabled, value, "medpopcolenabled"); }
        }
        
        /// <summary>
        /// Gets or sets the defsortseqnum.
        /// </summary>
        /// <value>The defsortseqnum.</value>
        public Int64 defsortseqnum
        {
            get { return _defsortseqnum;}
            set { setFieldIfDifferent<Int64>(ref _defsortseqnum, value, "defsortseqnum"); }
        }
        
        /// <summary>
        /// Gets or sets the defsortdirection.
        /// </summary>
        /// <value>The defsortdirection.</value>
        public Int64 defsortdirection
        {
            get { return _defsortdirection;}
            set { setFieldIfDifferent<Int64>(ref _defsortdirection, value, "defsortdirection"); }
        }
        
        /// <summary>
        /// Gets or sets the iskeyword.
        /// </summary>
        /// <value>The iskeyword.</value>
        public Int64 iskeyword
        {
            get { return _iskeyword;}
            set { setFieldIfDifferent<Int64>(ref _iskeyword, value, "iskeyword"); }
        }

        /// <summary>
        /// Specifies the static name of the database table that corresponds to this DataObject.
        /// </summary>
        private static String _tableName;
        /// <summary>
        /// Gets the TableName of this DataObject.  DataObject.TableName is an instance property and
        /// this will allow you to get the TableName without an instance.
        /// </summary>
        /// <value>The static name of the database table that this DataObject
        /// maps to.</value>
        public static String TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // The name comes from the class name and is cached on first use. It matches
                    // the definition only while both are spelled the same.
                    _tableName = typeof(medpopcolconfig).Name;
                }
                return _tableName;
            }
        }


        /// <summary>
        /// Initializes the columns and map between the DataObject and the
        /// database table.  This establishes the members of the DataObject that
        /// map to the columns of the database table.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder to use to add columns to this
        /// DataObject.</param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Fields are bound by reference in the order of the column array. Any field left out
            // here is neither loaded nor saved.
            builder.SetMapAction(objectMapper =>
                {
                   objectMapper.MapColumn(ref _uicontext, Columns.UICONTEXT); 
                   objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM); 
                   objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM); 
                   objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
                   objectMapper.MapColumn(ref _medpopcolenabled, Columns.MEDPOPCOLENABLED); 
                   objectMapper.MapColumn(ref _defsortseqnum, Columns.DEFSORTSEQNUM); 
                   objectMapper.MapColumn(ref _defsortdirection, Columns.DEFSORTDIRECTION); 
                   objectMapper.MapColumn(ref _iskeyword, Columns.ISKEYWORD); 
                   
                });
        }
        
        /// <summary>
        /// value not applicable to this object
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(String dataSourceName)
        {
            
        }

        /// <summary>
        /// value not applicable to this object
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration
        {
        	get
        	{
        		return false;
        	}
        }

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        internal static TableDefinition initTableDef()
        {
             // There are eight columns. The array size must equal the number filled in below.
             var columns = new ColumnDefinition[8];
             columns[0] = new ColumnDefinition("uicontext", DataType.Int);
             columns[0].Property = "_uicontext";
             // uicontext is the first part of the composite primary key.
             columns[0].IsPrimary = true;
             columns[0].IsIdentity = false;
             columns[0].MaxNumKey = 0;
             columns[1] = new ColumnDefinition("fieldnum", DataType.Int);
             columns[1].Property = "_fieldnum";
             // fieldnum is the second part of the composite primary key.
             columns[1].IsPrimary = true;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             columns[2] = new ColumnDefinition("seqnum", DataType.Int);
             columns[2].Property = "_seqnum";
             columns[2].IsPrimary = false;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             columns[3] = new ColumnDefinition("flags", DataType.Int);
             columns[3].Property = "_flags";
             columns[3].IsPrimary = false;
             columns[3].IsIdentity = false;
             columns[3].MaxNumKey = 0;
             columns[4] = new ColumnDefinition("medpopcolenabled", DataType.Int);
             columns[4].Property = "_medpopcolenabled";
             columns[4].IsPrimary = false;
             columns[4].IsIdentity = false;
             columns[4].MaxNumKey = 0;
             columns[5] = new ColumnDefinition("defsortseqnum", DataType.Int);
             columns[5].Property = "_defsortseqnum";
             columns[5].IsPrimary = false;
             columns[5].IsIdentity = false;
             columns[5].MaxNumKey = 0;
             columns[6] = new ColumnDefinition("defsortdirection", DataType.Int);
             columns[6].Property = "_defsortdirection";
             columns[6].IsPrimary = false;
             columns[6].IsIdentity = false;
             columns[6].MaxNumKey = 0;
             columns[7] = new ColumnDefinition("iskeyword", DataType.Int);
             columns[7].Property = "_iskeyword";
             // iskeyword is marked primary even though it sits last in the array. The composite
             // key is uicontext, fieldnum and iskeyword, taken by flag rather than by position.
             columns[7].IsPrimary = true;
             columns[7].IsIdentity = false;
             columns[7].MaxNumKey = 0;
             // Each index covers a single column and none is marked unique. Several rows may share
             // a context or a field number.
             var indexes = new IndexDefinition[2];
             // This index covers uicontext alone.
             indexes[0] = new IndexDefinition("medpopcolconfig1", new[] { columns[0] }, DbSpace.Index);
             // This index covers fieldnum alone.
             indexes[1] = new IndexDefinition("medpopcolconfig2", new[] { columns[1] },  DbSpace.Index);
             return new TableDefinition("medpopcolconfig", columns, indexes, DbSpace.Index, typeof(medpopcolconfig), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="medpopcolconfig"/> class.
        /// </summary>
        public medpopcolconfig()
        {   
        }


        /// <summary>
        /// Useful when you want to reference a column on the database table without an instance of the
        /// object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// The column name strings must match the names given in initTableDef exactly.
            /// </summary>
            public static readonly IntegerColumn UICONTEXT = DatabaseColumn.Create<IntegerColumn>("uicontext", _tableDef);
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn MEDPOPCOLENABLED = DatabaseColumn.Create<IntegerColumn>("medpopcolenabled", _tableDef);
            public static readonly IntegerColumn DEFSORTSEQNUM = DatabaseColumn.Create<IntegerColumn>("defsortseqnum", _tableDef);
            public static readonly IntegerColumn DEFSORTDIRECTION = DatabaseColumn.Create<IntegerColumn>("defsortdirection", _tableDef);
            public static readonly IntegerColumn ISKEYWORD = DatabaseColumn.Create<IntegerColumn>("iskeyword", _tableDef);
            /// <summary>
            /// All lists all eight columns in definition order. Keep it, the map action and
            /// ColumnNames in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UICONTEXT, FIELDNUM, SEQNUM, FLAGS, MEDPOPCOLENABLED, DEFSORTSEQNUM, DEFSORTDIRECTION, ISKEYWORD });
        }

        /// <summary>
        /// Useful when you want to reference a column name
        /// </summary>
        public static class ColumnNames
        {
            public const String UICONTEXT = "uicontext";
            public const String FIELDNUM = "fieldnum";
            public const String SEQNUM = "seqnum";
            public const String FLAGS = "flags";
            public const String MEDPOPCOLENABLED = "medpopcolenabled";
            public const String DEFSORTSEQNUM = "defsortseqnum";
            public const String DEFSORTDIRECTION = "defsortdirection";
            public const String ISKEYWORD = "iskeyword";
        }
    }
}
