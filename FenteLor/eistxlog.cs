/*
 * Maps one row of the eistxlog table onto an object. Eight backing fields are exposed through
 * properties whose setters call the inherited setFieldIfDifferent, and InitializeColumns binds the
 * same fields by reference to the typed handles in Columns. The table definition is built once by
 * initTableDef during type initialization and is shared by every instance and by the Columns
 * handles. SetMaxnumKey fills the key eistxlognum from the legacy key generator, but only while it
 * is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// LOG OF THE TRANSACTIONS BETWEEN DRANEREL USERS AND DRANEREL.
    /// </summary>
    [System.Serializable()]
    public sealed class eistxlog : DataObject
    {
        #region Properties

        /// <summary>
        /// The key starts at zero, like every long field here, and SetMaxnumKey reads zero as "no
        /// key yet". A row built in code therefore gets a generated key, while a row whose key was
        /// already set keeps it.
        /// </summary>
        private long _eistxlognum;
        private long _usernum;
        private long _modulenum;
        private long _actionnum;
        private long _subactionnum;
        private long _severityflag;
        /// <summary>
        /// The date and text fields start from the shared Common.Default values rather than
        /// DateTime.MinValue and null.
        /// </summary>
        private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _txlogtext = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Returns the one static definition created by initTableDef, which all instances share;
        /// nothing here rebuilds it.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}
		
        /// <summary>
        /// Each setter passes the backing field by reference, the new value and the column name to
        /// setFieldIfDifferent. Writes made through properties therefore go through the base class,
        /// while writes made by the mapper in InitializeColumns do not.
        /// </summary>
        public long eistxlognum
        {
            get
            {
                return _eistxlognum;
            }
            set
            {
                setFieldIfDifferent( ref _eistxlognum, value, "eistxlognum" );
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
                setFieldIfDifferent( ref _usernum, value, "usernum" );
            }
        }
        public long modulenum
        {
            get
            {
                return _modulenum;
            }
            set
            {
                setFieldIfDifferent( ref _modulenum, value, "modulenum" );
            }
        }
        public long actionnum
        {
            get
            {
                return _actionnum;
            }
            set
            {
                setFieldIfDifferent( ref _actionnum, value, "actionnum" );
            }
        }
        public long subactionnum
        {
            get
            {
                return _subactionnum;
            }
            set
            {
                setFieldIfDifferent( ref _subactionnum, value, "subactionnum" );
            }
        }
        public long severityflag
        {
            get
            {
                return _severityflag;
            }
            set
            {
                setFieldIfDifferent( ref _severityflag, value, "severityflag" );
            }
        }
        public DateTime logdate
        {
            get
            {
                return _logdate;
            }
            set
            {
                setFieldIfDifferent( ref _logdate, value, "logdate" );
            }
        }
        public string txlogtext
        {
            get
            {
                return _txlogtext;
            }
            set
            {
                setFieldIfDifferent( ref _txlogtext, value, "txlogtext" );
            }
        }

        static string _tableName;
        /// <summary>
        /// The name is computed lazily from the type name, which gives "eistxlog", the same text
        /// passed as the table name in initTableDef. Renaming the class would change this value but
        /// not that string.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof( eistxlog ).Name;
                }

                return _tableName;
            }
        }
        #endregion


        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // This call only registers the delegate. Whenever the mapper invokes it, it binds this
            // instance's eight fields in the same order as initTableDef and Columns.All.
            builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
            {
                // Fields are passed by ref, so the mapper can read or overwrite them directly,
                // bypassing the property setters.
                objectMapper.MapColumn( ref _eistxlognum, Columns.EISTXLOGNUM );
                objectMapper.MapColumn( ref _usernum, Columns.USERNUM );
                objectMapper.MapColumn( ref _modulenum, Columns.MODULENUM );
                objectMapper.MapColumn( ref _actionnum, Columns.ACTIONNUM );
                objectMapper.MapColumn( ref _subactionnum, Columns.SUBACTIONNUM );
                objectMapper.MapColumn( ref _severityflag, Columns.SEVERITYFLAG );
                objectMapper.MapColumn( ref _logdate, Columns.LOGDATE );
                objectMapper.MapColumn( ref _txlogtext, Columns.TXLOGTEXT );
            } );
        }

        /// <summary>
        /// For example, an instance with eistxlognum 0 gets whatever GenerateLegacyKey returns for
        /// the given data source, while one already holding 42 is left unchanged. The assignment
        /// goes through the property setter.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName )
        {
            // Next value = 1011
            if ( eistxlognum == 0 )
            {
                eistxlognum = KeyGenerator.GenerateLegacyKey(
                        dataSourceName,
                        LegacyKeys.EIStxLogNum );
            }
        }

        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }
    
        internal static TableDefinition initTableDef()
        {
            // Every long column is declared with DataType.PrimaryKey as its data type. What makes
            // eistxlognum the key is IsPrimary, which is true only for c1.
            ColumnDefinition c1 = new ColumnDefinition( "eistxlognum", DataType.PrimaryKey );
            // Property holds the backing field's name as text. The compiler does not check it
            // against the field, so a rename has to update it by hand.
            c1.Property = "_eistxlognum";
            c1.IsPrimary = true;
            c1.IsIdentity = false;
            // This is the same 1011 noted in SetMaxnumKey; every other column here has MaxNumKey
            // 0.
            c1.MaxNumKey = 1011;
            ColumnDefinition c2 = new ColumnDefinition( "usernum", DataType.PrimaryKey );
            c2.Property = "_usernum";
            c2.IsPrimary = false;
            c2.IsIdentity = false;
            c2.MaxNumKey = 0;
            ColumnDefinition c3 = new ColumnDefinition( "modulenum", DataType.PrimaryKey );
            c3.Property = "_modulenum";
            c3.IsPrimary = false;
            c3.IsIdentity = false;
            c3.MaxNumKey = 0;
            ColumnDefinition c4 = new ColumnDefinition( "actionnum", DataType.PrimaryKey );
            c4.Property = "_actionnum";
            c4.IsPrimary = false;
            c4.IsIdentity = false;
            c4.MaxNumKey = 0;
            ColumnDefinition c5 = new ColumnDefinition( "subactionnum", DataType.PrimaryKey );
            c5.Property = "_subactionnum";
            c5.IsPrimary = false;
            c5.IsIdentity = false;
            c5.MaxNumKey = 0;
            ColumnDefinition c6 = new ColumnDefinition( "severityflag", DataType.PrimaryKey );
            c6.Property = "_severityflag";
            c6.IsPrimary = false;
            c6.IsIdentity = false;
            c6.MaxNumKey = 0;
            ColumnDefinition c7 = new ColumnDefinition( "logdate", DataType.DateTime );
            c7.Property = "_logdate";
            c7.IsPrimary = false;
            c7.IsIdentity = false;
            c7.MaxNumKey = 0;
            ColumnDefinition c8 = new ColumnDefinition( "txlogtext", DataType.Char, 255 );
            c8.Property = "_txlogtext";
            c8.IsPrimary = false;
            c8.IsIdentity = false;
            c8.MaxNumKey = 0;

            // The only index is unique, covers eistxlognum alone, and is placed in DbSpace.text
            // like the table.
            IndexDefinition index0 = new IndexDefinition( "eistxlog1", new ColumnDefinition[] { c1 }, DbSpace.text );
            index0.IsUnique = true;

            return new TableDefinition( "eistxlog", new ColumnDefinition[] { c1, c2, c3, c4, c5, c6, c7, c8 }, new IndexDefinition[] { index0 }, DbSpace.text, typeof( eistxlog ), "dranerel" );
        }

        /// <summary>
        /// Static initializers run in textual order, and Columns reads _tableDef when it is first
        /// used. If initTableDef touched Columns, those handles would be built against a null
        /// definition.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// One typed handle per column, each created from the shared _tableDef. Long fields become
        /// IntegerColumn, logdate a DateTimeColumn and txlogtext a CharColumn.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn EISTXLOGNUM = DatabaseColumn.Create<IntegerColumn>( "eistxlognum", _tableDef );
            public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>( "usernum", _tableDef );
            public static readonly IntegerColumn MODULENUM = DatabaseColumn.Create<IntegerColumn>( "modulenum", _tableDef );
            public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>( "actionnum", _tableDef );
            public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>( "subactionnum", _tableDef );
            public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>( "severityflag", _tableDef );
            public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>( "logdate", _tableDef );
            public static readonly CharColumn TXLOGTEXT = DatabaseColumn.Create<CharColumn>( "txlogtext", _tableDef );

            /// <summary>
            /// Nothing ties this list to initTableDef, so a new column has to be added here, in
            /// initTableDef and in InitializeColumns by hand.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( EISTXLOGNUM, USERNUM, MODULENUM, ACTIONNUM, SUBACTIONNUM, SEVERITYFLAG, LOGDATE, TXLOGTEXT );
        }

        /// <summary>
        /// These are string constants equal to the names in initTableDef. Being const, they are
        /// copied into calling assemblies at compile time.
        /// </summary>
        public static class ColumnNames
        {
            public const string EISTXLOGNUM = "eistxlognum";
            public const string USERNUM = "usernum";
            public const string MODULENUM = "modulenum";
            public const string ACTIONNUM = "actionnum";
            public const string SUBACTIONNUM = "subactionnum";
            public const string SEVERITYFLAG = "severityflag";
            public const string LOGDATE = "logdate";
            public const string TXLOGTEXT = "txlogtext";
        }
    }   
}
