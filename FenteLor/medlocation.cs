namespace FenteLor 
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// Provides a strong-typed representation of the medlocation table in the database
    /// </summary>
    [Serializable]
    public sealed class medlocation : DataObject
    {
        /// <summary>
        /// medlocationnum is the single primary key. The facility, department and unit numbers are
        /// plain integer columns with no index in this record.
        /// </summary>
        private Int64 _medlocationnum;
        private Int64 _facilitynum;
        private Int64 _dptnum;
        private Int64 _unitnum;

        /// <summary>
        /// Gets the definition of this DataObject's table.
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the medlocationnum.
        /// </summary>
        /// <value>The medlocationnum.</value>
        public Int64 medlocationnum
        {
            get { return _medlocationnum;}
            // Assigning the key by hand marks the field changed like any other column. A nonzero
            // value also stops SetMaxnumKey from replacing it.
            set { setFieldIfDifferent<Int64>(ref _medlocationnum, value, "medlocationnum"); }
        }
        
        /// <summary>
        /// Gets or sets the facilitynum.
        /// </summary>
        /// <value>The facilitynum.</value>
        public Int64 facilitynum
        {
            get { return _facilitynum;}
            set { setFieldIfDifferent<Int64>(ref _facilitynum, value, "facilitynum"); }
        }
        
        /// <summary>
        /// Gets or sets the dptnum.
        /// </summary>
        /// <value>The dptnum.</value>
        public Int64 dptnum
        {
            get { return _dptnum;}
            set { setFieldIfDifferent<Int64>(ref _dptnum, value, "dptnum"); }
        }
        
        /// <summary>
        /// Gets or sets the unitnum.
        /// </summary>
        /// <value>The unitnum.</value>
        public Int64 unitnum
        {
            get { return _unitnum;}
            set { setFieldIfDifferent<Int64>(ref _unitnum, value, "unitnum"); }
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
                    // initTableDef only while both are spelled the same.
                    _tableName = typeof(medlocation).Name;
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
            // Fields are bound by reference here, so mapping reads and writes them without going
            // through the setters. The order mirrors the column array.
            builder.SetMapAction(objectMapper =>
                {
                   objectMapper.MapColumn(ref _medlocationnum, Columns.MEDLOCATIONNUM); 
                   objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM); 
                   objectMapper.MapColumn(ref _dptnum, Columns.DPTNUM); 
                   objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM); 
                   
                });
        }
        
        /// <summary>
        /// Generates a unique, numeric, primary key value for this object, if one does not already exist.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(String dataSourceName)
        {
            // Zero means no key has been assigned yet. A key that is already set is kept, so
            // calling this twice on the same object draws only one key.
            if (medlocationnum == 0)
            {
                // The key comes from the shared legacy key source for this data source, not from
                // the database identity. That is why IsIdentity is false on this column.
                medlocationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedLocationNum);
            }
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
             var columns = new ColumnDefinition[4];
             columns[0] = new ColumnDefinition("medlocationnum", DataType.Int);
             columns[0].Property = "_medlocationnum";
             // This is the only primary column, and its key comes from SetMaxnumKey rather than
             // from the database.
             columns[0].IsPrimary = true;
             columns[0].IsIdentity = false;
             // This is the only nonzero MaxNumKey in the table, and it sits on the column that
             // SetMaxnumKey fills.
             columns[0].MaxNumKey = 195;
             columns[1] = new ColumnDefinition("facilitynum", DataType.Int);
             columns[1].Property = "_facilitynum";
             columns[1].IsPrimary = false;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             columns[2] = new ColumnDefinition("dptnum", DataType.Int);
             columns[2].Property = "_dptnum";
             columns[2].IsPrimary = false;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             columns[3] = new ColumnDefinition("unitnum", DataType.Int);
             columns[3].Property = "_unitnum";
             columns[3].IsPrimary = false;
             columns[3].IsIdentity = false;
             columns[3].MaxNumKey = 0;
             // There are no secondary indexes. Lookups by facility, department or unit are not
             // backed by an index defined here.
             var indexes = new IndexDefinition[0];
             return new TableDefinition("medlocation", columns, indexes, DbSpace.Index, typeof(medlocation), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="medlocation"/> class.
        /// </summary>
        public medlocation()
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
            public static readonly IntegerColumn MEDLOCATIONNUM = DatabaseColumn.Create<IntegerColumn>("medlocationnum", _tableDef);
            public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>("facilitynum", _tableDef);
            public static readonly IntegerColumn DPTNUM = DatabaseColumn.Create<IntegerColumn>("dptnum", _tableDef);
            public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>("unitnum", _tableDef);
            /// <summary>
            /// All follows the order of the definition array. Keep it, the map action and
            /// ColumnNames in step when adding a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { MEDLOCATIONNUM, FACILITYNUM, DPTNUM, UNITNUM });
        }

        /// <summary>
        /// Useful when you want to reference a column name
        /// </summary>
        public static class ColumnNames
        {
            public const String MEDLOCATIONNUM = "medlocationnum";
            public const String FACILITYNUM = "facilitynum";
            public const String DPTNUM = "dptnum";
            public const String UNITNUM = "unitnum";
        }
    }
}
