namespace FenteLor 
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// Provides a strong-typed representation of the medholdingtime table in the database
    /// </summary>
    [Serializable]
    public sealed class medholdingtime : DataObject
    {
        /// <summary>
        /// Every column in this table is an integer and none is marked primary, so nothing in this
        /// record singles out one row. Facility and admission type are the natural lookup pair, but
        /// the database enforces no uniqueness on them.
        /// </summary>
        private Int64 _facilitynum;
        private Int64 _admittypenum;
        private Int64 _holdingtime;
        private Int64 _codingholdtime;

        /// <summary>
        /// Gets the definition of this DataObject's table.
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the facilitynum.
        /// </summary>
        /// <value>The facilitynum.</value>
        public Int64 facilitynum
        {
            get { return _facilitynum;}
            // setFieldIfDifferent takes the column name as a string. It must match the name used
            // in initTableDef and ColumnNames, or a change will be recorded against a column that
            // does not exist.
            set { setFieldIfDifferent<Int64>(ref _facilitynum, value, "facilitynum"); }
        }
        
        /// <summary>
        /// Gets or sets the admittypenum.
        /// </summary>
        /// <value>The admittypenum.</value>
        public Int64 admittypenum
        {
            get { return _admittypenum;}
            set { setFieldIfDifferent<Int64>(ref _admittypenum, value, "admittypenum"); }
        }
        
        /// <summary>
        /// Gets or sets the holdingtime.
        /// </summary>
        /// <value>The holdingtime.</value>
        public Int64 holdingtime
        {
            get { return _holdingtime;}
            set { setFieldIfDifferent<Int64>(ref _holdingtime, value, "holdingtime"); }
        }
        
        /// <summary>
        /// Gets or sets the codingholdtime.
        /// </summary>
        /// <value>The codingholdtime.</value>
        public Int64 codingholdtime
        {
            get { return _codingholdtime;}
            set { setFieldIfDifferent<Int64>(ref _codingholdtime, value, "codingholdtime"); }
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
                    // The name is taken from the class name and cached on first use. It equals the
                    // table name in initTableDef only because the two are spelled the same, so
                    // renaming the class changes this value but not the definition.
                    _tableName = typeof(medholdingtime).Name;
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
            // The map action binds each backing field by reference to its column, so loads and
            // saves read and write these fields directly and skip the property setters. The
            // mapping follows the same order as the column array in initTableDef.
            builder.SetMapAction(objectMapper =>
                {
                   objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM); 
                   objectMapper.MapColumn(ref _admittypenum, Columns.ADMITTYPENUM); 
                   objectMapper.MapColumn(ref _holdingtime, Columns.HOLDINGTIME); 
                   objectMapper.MapColumn(ref _codingholdtime, Columns.CODINGHOLDTIME); 
                   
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
             // The array size must equal the number of entries filled in below. A larger size
             // leaves null slots, and a smaller one throws IndexOutOfRangeException.
             var columns = new ColumnDefinition[4];
             columns[0] = new ColumnDefinition("facilitynum", DataType.Int);
             // Property names the private backing field, not the public property. It has to match
             // the field declared above exactly.
             columns[0].Property = "_facilitynum";
             columns[0].IsPrimary = false;
             columns[0].IsIdentity = false;
             // A MaxNumKey of zero appears on every column here, which matches the empty
             // SetMaxnumKey above.
             columns[0].MaxNumKey = 0;
             columns[1] = new ColumnDefinition("admittypenum", DataType.Int);
             columns[1].Property = "_admittypenum";
             columns[1].IsPrimary = false;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             columns[2] = new ColumnDefinition("holdingtime", DataType.Int);
             columns[2].Property = "_holdingtime";
             columns[2].IsPrimary = false;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             columns[3] = new ColumnDefinition("codingholdtime", DataType.Int);
             columns[3].Property = "_codingholdtime";
             columns[3].IsPrimary = false;
             columns[3].IsIdentity = false;
             columns[3].MaxNumKey = 0;
             // An empty index array means the table is created with no indexes of its own.
             var indexes = new IndexDefinition[0];
             return new TableDefinition("medholdingtime", columns, indexes, DbSpace.Index, typeof(medholdingtime), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="medholdingtime"/> class.
        /// </summary>
        public medholdingtime()
        {   
        }


        /// <summary>
        /// Useful when you want to reference a column on the database table without an instance of the
        /// object.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each column object is tied to _tableDef by name. The string must equal a name given
            /// to a ColumnDefinition in initTableDef.
            /// </summary>
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn ADMITTYPENUM = DatabaseColumn.Create<IntegerColumn>("admittypenum", _tableDef);
            public static readonly IntegerColumn HOLDINGTIME = DatabaseColumn.Create<IntegerColumn>("holdingtime", _tableDef);
            public static readonly IntegerColumn CODINGHOLDTIME = DatabaseColumn.Create<IntegerColumn>("codingholdtime", _tableDef);
            /// <summary>
            /// All lists the columns in the same order as the definition array. Adding a column
            /// means updating the array, the map action, this list and ColumnNames together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { FACILITYNUM, ADMITTYPENUM, HOLDINGTIME, CODINGHOLDTIME });
        }

        /// <summary>
        /// Useful when you want to reference a column name
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These constants match the strings passed to ColumnDefinition and setFieldIfDifferent
            /// and must stay in step with them.
            /// </summary>
            public const String FACILITYNUM = "facilitynum";
            public const String ADMITTYPENUM = "admittypenum";
            public const String HOLDINGTIME = "holdingtime";
            public const String CODINGHOLDTIME = "codingholdtime";
        }
    }
}
