namespace FenteLor 
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// Provides a strong-typed representation of the medpopfilterconfig table in the database
    /// </summary>
    [Serializable]
    public sealed class medpopfilterconfig : DataObject
    {
        /// <summary>
        /// The primary key is fieldnum plus iskeyword, so each field can have at most one filter
        /// row per keyword setting.
        /// </summary>
        private Int64 _fieldnum;
        private Int64 _seqnum;
        private Int64 _medpopfilterenabled;
        private Int64 _flags;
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
        /// Gets or sets the fieldnum.
        /// </summary>
        /// <value>The fieldnum.</value>
        public Int64 fieldnum
        {
            get { return _fieldnum;}
            // setFieldIfDifferent takes the column name as a string, which must match the
            // ColumnDefinition name.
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
        /// Gets or sets the medpopfilterenabled.
        /// </summary>
        /// <value>The medpopfilterenabled.</value>
        public Int64 medpopfilterenabled
        {
            get { return _medpopfilterenabled;}
            set { setFieldIfDifferent<Int64>(ref _medpopfilterenabled, value, "medpopfilterenabled"); }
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
                    _tableName = typeof(medpopfilterconfig).Name;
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
            // Fields are bound by reference in the order of the column array, so loads bypass the
            // setters.
            builder.SetMapAction(objectMapper =>
                {
                   objectMapper.MapColumn(ref _fieldnum, Columns.FIELDNUM); 
                   objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM); 
                   objectMapper.MapColumn(ref _medpopfilterenabled, Columns.MEDPOPFILTERENABLED); 
                   objectMapper.MapColumn(ref _flags, Columns.FLAGS); 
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
             // There are five columns. The array size must equal the number filled in below.
             var columns = new ColumnDefinition[5];
             columns[0] = new ColumnDefinition("fieldnum", DataType.Int);
             columns[0].Property = "_fieldnum";
             // fieldnum is the first part of the composite primary key.
             columns[0].IsPrimary = true;
             columns[0].IsIdentity = false;
             columns[0].MaxNumKey = 0;
             columns[1] = new ColumnDefinition("seqnum", DataType.Int);
             columns[1].Property = "_seqnum";
             columns[1].IsPrimary = false;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             columns[2] = new ColumnDefinition("medpopfilterenabled", DataType.Int);
             columns[2].Property = "_medpopfilterenabled";
             columns[2].IsPrimary = false;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             columns[3] = new ColumnDefinition("flags", DataType.Int);
             columns[3].Property = "_flags";
             columns[3].IsPrimary = false;
             columns[3].IsIdentity = false;
             columns[3].MaxNumKey = 0;
             columns[4] = new ColumnDefinition("iskeyword", DataType.Int);
             columns[4].Property = "_iskeyword";
             // iskeyword is the second part of the composite primary key, although it sits last in
             // the array.
             columns[4].IsPrimary = true;
             columns[4].IsIdentity = false;
             columns[4].MaxNumKey = 0;
             // There is one index, and it is not unique.
             var indexes = new IndexDefinition[1];
             // This index covers fieldnum alone.
             indexes[0] = new IndexDefinition("medpopfilterconfig1", new[] { columns[0] }, DbSpace.Index);
             return new TableDefinition("medpopfilterconfig", columns, indexes, DbSpace.Index, typeof(medpopfilterconfig), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="medpopfilterconfig"/> class.
        /// </summary>
        public medpopfilterconfig()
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
            public static readonly IntegerColumn FIELDNUM = DatabaseColumn.Create<IntegerColumn>("fieldnum", _tableDef);
            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
            public static readonly IntegerColumn MEDPOPFILTERENABLED = DatabaseColumn.Create<IntegerColumn>("medpopfilterenabled", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly IntegerColumn ISKEYWORD = DatabaseColumn.Create<IntegerColumn>("iskeyword", _tableDef);
            /// <summary>
            /// All lists all five columns in definition order. Keep it, the map action and
            /// ColumnNames in step.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FIELDNUM, SEQNUM, MEDPOPFILTERENABLED, FLAGS, ISKEYWORD });
        }

        /// <summary>
        /// Useful when you want to reference a column name
        /// </summary>
        public static class ColumnNames
        {
            public const String FIELDNUM = "fieldnum";
            public const String SEQNUM = "seqnum";
            public const String MEDPOPFILTERENABLED = "medpopfilterenabled";
            public const String FLAGS = "flags";
            public const String ISKEYWORD = "iskeyword";
        }
    }
}
