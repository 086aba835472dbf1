namespace FenteLor
{
    #region using directives

    using System;

    using Meldanix.Data;

    #endregion using directives

    /// <summary>
    /// This object represents a record in the table xmluserconfigblob
    /// </summary>
    [Serializable]
    public sealed class xmluserconfigblob : Meldanix.Data.DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a record with obblobnum and seqnum at 0 and the data at the shared default
        /// string.
        /// </summary>
        public xmluserconfigblob()
            : base()
        {
            // Default constructor
        }

        #endregion Constructors

        #region GetTableDefinition overrides

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        #endregion GetTableDefinition overrides

        #region Table Properties

        /// <summary>
        ///  The value for the _obblobnum property.
        ///  This property retrieves or sets a value from the obblobnum field.
        /// </summary>
        /// <value>obblobnum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long obblobnum
        {
            get
            {
                return _obblobnum;
            }

            set
            {
                // The property is a long, but the column is a 32-bit INTEGER. Values must stay
                // between -2147483648 and 2147483647.
                setFieldIfDifferent ( ref _obblobnum, value, "obblobnum" );
            }
        }

        /// <summary>
        ///  The value for the _seqnum property.
        ///  This property retrieves or sets a value from the seqnum field.
        /// </summary>
        /// <value>seqnum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long seqnum
        {
            get
            {
                return _seqnum;
            }

            set
            {
                // Numbers the pieces that share one obblobnum. Read them in seqnum order to put
                // the data back together.
                setFieldIfDifferent ( ref _seqnum, value, "seqnum" );
            }
        }

        /// <summary>
        ///  The value for the _obblobdata property.
        ///  This property retrieves or sets a value from the obblobdata field.
        /// </summary>
        /// <value>obblobdata is a varchar or long varchar - length 64000 and can not be null</value>
        public string obblobdata
        {
            get
            {
                return _obblobdata;
            }

            set
            {
                // Each row holds at most 64000 characters. Longer data has to be split across rows
                // with increasing seqnum.
                setFieldIfDifferent ( ref _obblobdata, value, "obblobdata" );
            }
        }

        #endregion Table Properties

        /// <summary>
        /// Binds the backing fields to their columns by reference. The order follows colDefs.
        /// </summary>
        protected override void InitializeColumns ( DatabaseColumnBuilder builder )
        {
            builder.SetMapAction ( ( objectMapper ) =>
            {
                objectMapper.MapColumn ( ref _obblobnum, Columns.OBBLOBNUM );
                objectMapper.MapColumn ( ref _seqnum, Columns.SEQNUM );
                objectMapper.MapColumn ( ref _obblobdata, Columns.OBBLOBDATA );
            } );
        }

        #region DataObject overrides

        /// <summary>
        /// Left empty because no column has a key counter or identity. The caller must assign both
        /// obblobnum and seqnum.
        /// </summary>
        public override void SetMaxnumKey ( string dataSourceName )
        {
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// No column is marked primary. The data column is VARCHAR, unlike the CHAR text columns in
        /// the other two tables.
        /// </summary>
        internal static TableDefinition initTableDef ( )
        {
            ColumnDefinition[] colDefs =
            {
                new ColumnDefinition("obblobnum", DataType.INTEGER) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 0
                new ColumnDefinition("seqnum", DataType.INTEGER) { Property = "_seqnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 1
                new ColumnDefinition("obblobdata", DataType.VARCHAR, 64000) { Property = "_obblobdata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 2
            };

            // Indexes obblobnum alone, which finds all pieces of one item. The index does not
            // include seqnum.
            IndexDefinition[] indexDefs =
            {
                new IndexDefinition("xmluserconfigblob1", new ColumnDefinition[] { colDefs[0] }, DbSpace.NotSpecified),
            };

            return new TableDefinition ( "xmluserconfigblob", colDefs, indexDefs, DbSpace.NotSpecified, typeof ( xmluserconfigblob ), "dranerel" );
        }

        #endregion DataObject overrides

        #region TableDef

        [NonSerialized ( )]
        private static TableDefinition _tableDef = initTableDef ();

        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(xmluserconfigblob).Name;
                return _tableName;
            }
        }

        #endregion TableDef

        private static string _tableName = null;

        #region Columns class

        public static class Columns
        {
            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);

            public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);

            /// <summary>
            /// This is a VarcharColumn, which matches the VARCHAR type in colDefs.
            /// </summary>
            public static readonly VarcharColumn OBBLOBDATA = DatabaseColumn.Create<VarcharColumn>("obblobdata", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { OBBLOBNUM, SEQNUM, OBBLOBDATA });
        }

        public static class ColumnNames
        {
            public const string OBBLOBNUM = "obblobnum";

            public const string SEQNUM = "seqnum";

            public const string OBBLOBDATA = "obblobdata";
        }
        #endregion Columns class member data and properties

        #region Column Var Data

        // __backing_fields
        private long _obblobnum;

        private long _seqnum;

        private string _obblobdata = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion Column Var Data
    }
}
