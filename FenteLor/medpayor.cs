namespace FenteLor 
{
    using System;
    using System.Collections.Generic;
    using Meldanix.Data;

    /// <summary>
    /// Provides a strong-typed representation of the medpayor table in the database
    /// </summary>
    [Serializable]
    public sealed class medpayor : DataObject
    {
        private Int64 _medpayornum;
        /// <summary>
        /// Both string fields start at the shared default string instead of null, so a new object
        /// written before either field is set stores that default.
        /// </summary>
        private String _medpayorcodehl7 = Common.Default.ONBASE_DEFAULT_STRING;
        private String _medpayordesc = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Gets the definition of this DataObject's table.
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Gets or sets the medpayornum.
        /// </summary>
        /// <value>The medpayornum.</value>
        public Int64 medpayornum
        {
            get { return _medpayornum;}
            // A value set here survives SetMaxnumKey only when it is nonzero.
            set { setFieldIfDifferent<Int64>(ref _medpayornum, value, "medpayornum"); }
        }
        
        /// <summary>
        /// Gets or sets the medpayorcodehl7.
        /// </summary>
        /// <value>The medpayorcodehl7.</value>
        public String medpayorcodehl7
        {
            get { return _medpayorcodehl7;}
            set { setFieldIfDifferent<String>(ref _medpayorcodehl7, value, "medpayorcodehl7"); }
        }
        
        /// <summary>
        /// Gets or sets the medpayordesc.
        /// </summary>
        /// <value>The medpayordesc.</value>
        public String medpayordesc
        {
            get { return _medpayordesc;}
            set { setFieldIfDifferent<String>(ref _medpayordesc, value, "medpayordesc"); }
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
                    _tableName = typeof(medpayor).Name;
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
            // Fields are bound by reference in the same order as the column array, so loads bypass
            // setFieldIfDifferent.
            builder.SetMapAction(objectMapper =>
                {
                   objectMapper.MapColumn(ref _medpayornum, Columns.MEDPAYORNUM); 
                   objectMapper.MapColumn(ref _medpayorcodehl7, Columns.MEDPAYORCODEHL7); 
                   objectMapper.MapColumn(ref _medpayordesc, Columns.MEDPAYORDESC); 
                   
                });
        }
        
        /// <summary>
        /// Generates a unique, numeric, primary key value for this object, if one does not already exist.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        public override void SetMaxnumKey(String dataSourceName)
        {
            // Zero marks an unassigned key. Any nonzero value, whether set by hand or loaded, is
            // left unchanged.
            if (medpayornum == 0)
            {
                // A key is drawn from the legacy key source only when none exists, so a new payor
                // needs this call before insert to get a key.
                medpayornum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MedPayorNum);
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
             var columns = new ColumnDefinition[3];
             columns[0] = new ColumnDefinition("medpayornum", DataType.Int);
             columns[0].Property = "_medpayornum";
             columns[0].IsPrimary = true;
             columns[0].IsIdentity = false;
             columns[0].MaxNumKey = 476;
             // The HL7 code column holds at most 20 characters. The length check happens in the
             // database, not in the setter.
             columns[1] = new ColumnDefinition("medpayorcodehl7", DataType.Char, 20);
             columns[1].Property = "_medpayorcodehl7";
             columns[1].IsPrimary = false;
             columns[1].IsIdentity = false;
             columns[1].MaxNumKey = 0;
             // The description column holds at most 50 characters.
             columns[2] = new ColumnDefinition("medpayordesc", DataType.Char, 50);
             columns[2].Property = "_medpayordesc";
             columns[2].IsPrimary = false;
             columns[2].IsIdentity = false;
             columns[2].MaxNumKey = 0;
             var indexes = new IndexDefinition[2];
             // The unique index on the key repeats the uniqueness the primary key already implies.
             indexes[0] = new IndexDefinition("medpayor1", new[] { columns[0] }, DbSpace.Index);
             indexes[0].IsUnique = true;
             // The unique index on the HL7 code means no two payors can share the same code. A
             // second insert with a duplicate code fails at the database.
             indexes[1] = new IndexDefinition("medpayor2", new[] { columns[1] }, DbSpace.Index);
             indexes[1].IsUnique = true;
             return new TableDefinition("medpayor", columns, indexes, DbSpace.Index, typeof(medpayor), "dranerel");
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="medpayor"/> class.
        /// </summary>
        public medpayor()
        {   
        }


        /// <summary>
        /// Useful when you want to reference a column on the database table without an instance of the
        /// object.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn MEDPAYORNUM = DatabaseColumn.Create<IntegerColumn>("medpayornum", _tableDef);
            /// <summary>
            /// The string columns are typed as CharColumn to match DataType.Char in the definition.
            /// </summary>
            public static readonly CharColumn MEDPAYORCODEHL7 = DatabaseColumn.Create<CharColumn>("medpayorcodehl7", _tableDef);
            public static readonly CharColumn MEDPAYORDESC = DatabaseColumn.Create<CharColumn>("medpayordesc", _tableDef);
            /// <summary>
            /// All follows the order of the definition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { MEDPAYORNUM, MEDPAYORCODEHL7, MEDPAYORDESC });
        }

        /// <summary>
        /// Useful when you want to reference a column name
        /// </summary>
        public static class ColumnNames
        {
            public const String MEDPAYORNUM = "medpayornum";
            public const String MEDPAYORCODEHL7 = "medpayorcodehl7";
            public const String MEDPAYORDESC = "medpayordesc";
        }
    }
}
