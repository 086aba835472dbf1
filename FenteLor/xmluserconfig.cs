namespace FenteLor
{
    #region using directives

    using System;

    using Meldanix.Data;

    #endregion using directives

    /// <summary>
    /// This object represents a record in the table xmluserconfig
    /// </summary>
    [Serializable]
    public sealed class xmluserconfig : Meldanix.Data.DataObject
    {
        #region Constructors

        /// <summary>
        /// Creates a record with every numeric column at 0 and the checksum at the shared default
        /// string.
        /// </summary>
        public xmluserconfig()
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
        ///  The value for the _usernum property.
        ///  This property retrieves or sets a value from the usernum field.
        /// </summary>
        /// <value>usernum is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long usernum
        {
            get
            {
                return _usernum;
            }

            set
            {
                // The property is a long, but the column is a 32-bit INTEGER. Values must stay
                // between -2147483648 and 2147483647.
                setFieldIfDifferent ( ref _usernum, value, "usernum" );
            }
        }

        /// <summary>
        ///  The value for the _context property.
        ///  This property retrieves or sets a value from the context field.
        /// </summary>
        /// <value>context is an int - min value: -2147483648 max value: 2147483647 and can not be null.</value>
        public long context
        {
            get
            {
                return _context;
            }

            set
            {
                setFieldIfDifferent ( ref _context, value, "context" );
            }
        }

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
                // Has the same column name as obblobnum in xmluserconfigblob, where the stored
                // data is kept in numbered pieces.
                setFieldIfDifferent ( ref _obblobnum, value, "obblobnum" );
            }
        }

        /// <summary>
        ///  The value for the _xmlusercfgchecksum property.
        ///  This property retrieves or sets a value from the xmlusercfgchecksum field.
        /// </summary>
        /// <value>xmlusercfgchecksum is a varchar - length 255 and can not be null</value>
        public string xmlusercfgchecksum
        {
            get
            {
                return _xmlusercfgchecksum;
            }

            set
            {
                // The column holds at most 255 characters.
                setFieldIfDifferent ( ref _xmlusercfgchecksum, value, "xmlusercfgchecksum" );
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
                objectMapper.MapColumn ( ref _usernum, Columns.USERNUM );
                objectMapper.MapColumn ( ref _context, Columns.CONTEXT );
                objectMapper.MapColumn ( ref _obblobnum, Columns.OBBLOBNUM );
                objectMapper.MapColumn ( ref _xmlusercfgchecksum, Columns.XMLUSERCFGCHECKSUM );
            } );
        }

        #region DataObject overrides

        /// <summary>
        /// Left empty because no column has a key counter or identity. The caller must supply every
        /// value.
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
        /// No column is marked primary, so this definition gives the table no primary key.
        /// </summary>
        internal static TableDefinition initTableDef ( )
        {
            ColumnDefinition[] colDefs =
            {
                new ColumnDefinition("usernum", DataType.INTEGER) { Property = "_usernum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 0
                new ColumnDefinition("context", DataType.INTEGER) { Property = "_context", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 1
                new ColumnDefinition("obblobnum", DataType.INTEGER) { Property = "_obblobnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 2
                new ColumnDefinition("xmlusercfgchecksum", DataType.CHAR, 255) { Property = "_xmlusercfgchecksum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }, // 3
            };

            // Indexes usernum only. The index is not declared unique, so one usernum may have
            // several rows, such as one per context.
            IndexDefinition[] indexDefs =
            {
                new IndexDefinition("xmluserconfig1", new ColumnDefinition[] { colDefs[0] }, DbSpace.NotSpecified),
            };

            return new TableDefinition ( "xmluserconfig", colDefs, indexDefs, DbSpace.NotSpecified, typeof ( xmluserconfig ), "dranerel" );
        }

        #endregion DataObject overrides

        #region TableDef

        [NonSerialized ( )]
        private static TableDefinition _tableDef = initTableDef ();

        /// <summary>
        /// Derived from the class name, which matches the table name passed to TableDefinition.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                    _tableName = typeof(xmluserconfig).Name;
                return _tableName;
            }
        }

        #endregion TableDef

        private static string _tableName = null;

        #region Columns class

        /// <summary>
        /// These fields are resolved against _tableDef when the class is first used. Their names
        /// must match colDefs.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>("usernum", _tableDef);

            public static readonly IntegerColumn CONTEXT = DatabaseColumn.Create<IntegerColumn>("context", _tableDef);

            public static readonly IntegerColumn OBBLOBNUM = DatabaseColumn.Create<IntegerColumn>("obblobnum", _tableDef);

            public static readonly CharColumn XMLUSERCFGCHECKSUM = DatabaseColumn.Create<CharColumn>("xmlusercfgchecksum", _tableDef);

            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { USERNUM, CONTEXT, OBBLOBNUM, XMLUSERCFGCHECKSUM });
        }

        public static class ColumnNames
        {
            public const string USERNUM = "usernum";

            public const string CONTEXT = "context";

            public const string OBBLOBNUM = "obblobnum";

            public const string XMLUSERCFGCHECKSUM = "xmlusercfgchecksum";
        }
        #endregion Columns class member data and properties

        #region Column Var Data

        // __backing_fields
        private long _usernum;

        private long _context;

        private long _obblobnum;

        /// <summary>
        /// Starts from the shared default string because the column is declared not null.
        /// </summary>
        private string _xmlusercfgchecksum = Common.Default.ONBASE_DEFAULT_STRING;

        #endregion Column Var Data
    }
}
