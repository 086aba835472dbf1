/*
 * Maps one row of the eiswfcontainer table onto an object with five fields. The properties write
 * through setFieldIfDifferent, InitializeColumns binds the same fields by reference to the Columns
 * handles, and initTableDef builds the shared static definition during type initialization.
 * SetMaxnumKey assigns the key wfcontainernum from the legacy key generator when it is still zero.
 */
namespace FenteLor
{
    using System;
    using Meldanix.Data;
    
    
    /// <summary>
    /// INSTANCE OF THE WORKFLOW CONTAINER
    /// </summary>
    [System.Serializable()]
    public sealed class eiswfcontainer : DataObject
    {
        #region Properties

        /// <summary>
        /// Zero means no key yet. SetMaxnumKey only generates one in that case.
        /// </summary>
        private long _wfcontainernum;
        /// <summary>
        /// This column shares its name with the primary key of eiswfcontainritem. Nothing in this
        /// class enforces a link between the two.
        /// </summary>
        private long _wfcontainritemnum;
        private long _flags;
        /// <summary>
        /// Only contname gets a non-CLR default; the long fields start at zero.
        /// </summary>
        private string _contname = Common.Default.ONBASE_DEFAULT_STRING;
        private long _contitemtypenum;

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
		}
		
        public long wfcontainernum
        {
            get
            {
                return _wfcontainernum;
            }
            set
            {
                // Property writes go through setFieldIfDifferent; mapper writes in
                // InitializeColumns reach the field by ref and do not.
                setFieldIfDifferent( ref _wfcontainernum, value, "wfcontainernum" );
            }
        }
        public long wfcontainritemnum
        {
            get
            {
                return _wfcontainritemnum;
            }
            set
            {
                setFieldIfDifferent( ref _wfcontainritemnum, value, "wfcontainritemnum" );
            }
        }
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                setFieldIfDifferent( ref _flags, value, "flags" );
            }
        }
        public string contname
        {
            get
            {
                return _contname;
            }
            set
            {
                setFieldIfDifferent( ref _contname, value, "contname" );
            }
        }
        public long contitemtypenum
        {
            get
            {
                return _contitemtypenum;
            }
            set
            {
                setFieldIfDifferent( ref _contitemtypenum, value, "contitemtypenum" );
            }
        }

        static string _tableName;
        public static string TableName
        {
            get
            {
                if ( _tableName == null )
                {
                    _tableName = typeof( eiswfcontainer ).Name;
                }

                return _tableName;
            }
        }
        #endregion


        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The delegate binds all five fields in the order used by initTableDef and
            // Columns.All, and it captures this instance.
            builder.SetMapAction( delegate( IDataObjectMapper objectMapper )
            {
                objectMapper.MapColumn( ref _wfcontainernum, Columns.WFCONTAINERNUM );
                objectMapper.MapColumn( ref _wfcontainritemnum, Columns.WFCONTAINRITEMNUM );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _contname, Columns.CONTNAME );
                objectMapper.MapColumn( ref _contitemtypenum, Columns.CONTITEMTYPENUM );
            } );
        }

        /// <summary>
        /// For example, wfcontainernum 0 receives the value returned for
        /// LegacyKeys.EISWorkflowContainerNum on the given data source, while 7 is kept unchanged.
        /// 1267 matches c1.MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName )
        {
            // Next value = 1267
            if ( wfcontainernum == 0 )
            {
                wfcontainernum = KeyGenerator.GenerateLegacyKey(
                        dataSourceName,
                        LegacyKeys.EISWorkflowContainerNum );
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
            // Only c1 has IsPrimary set, even though four of the five columns use
            // DataType.PrimaryKey as their type.
            ColumnDefinition c1 = new ColumnDefinition( "wfcontainernum", DataType.PrimaryKey );
            c1.Property = "_wfcontainernum";
            c1.IsPrimary = true;
            c1.IsIdentity = false;
            c1.MaxNumKey = 1267;
            ColumnDefinition c2 = new ColumnDefinition( "wfcontainritemnum", DataType.PrimaryKey );
            c2.Property = "_wfcontainritemnum";
            c2.IsPrimary = false;
            c2.IsIdentity = false;
            c2.MaxNumKey = 0;
            ColumnDefinition c3 = new ColumnDefinition( "flags", DataType.PrimaryKey );
            c3.Property = "_flags";
            c3.IsPrimary = false;
            c3.IsIdentity = false;
            c3.MaxNumKey = 0;
            // contname is the only text column, limited to 255 characters.
            ColumnDefinition c4 = new ColumnDefinition( "contname", DataType.Char, 255 );
            c4.Property = "_contname";
            c4.IsPrimary = false;
            c4.IsIdentity = false;
            c4.MaxNumKey = 0;
            ColumnDefinition c5 = new ColumnDefinition( "contitemtypenum", DataType.PrimaryKey );
            c5.Property = "_contitemtypenum";
            c5.IsPrimary = false;
            c5.IsIdentity = false;
            c5.MaxNumKey = 0;

            // The single index is unique on wfcontainernum and placed in DbSpace.data, like the
            // table itself.
            IndexDefinition index0 = new IndexDefinition( "eiswfcontainer1", new ColumnDefinition[] { c1 }, DbSpace.data );
            index0.IsUnique = true;

            return new TableDefinition( "eiswfcontainer", new ColumnDefinition[] { c1, c2, c3, c4, c5 }, new IndexDefinition[] { index0 }, DbSpace.data, typeof( eiswfcontainer ), "dranerel" );
        }

        /// <summary>
        /// This field must be initialized before Columns is first used, because the handles read
        /// it. initTableDef must therefore not refer to Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        public static class Columns
        {
            public static readonly IntegerColumn WFCONTAINERNUM = DatabaseColumn.Create<IntegerColumn>( "wfcontainernum", _tableDef );
            public static readonly IntegerColumn WFCONTAINRITEMNUM = DatabaseColumn.Create<IntegerColumn>( "wfcontainritemnum", _tableDef );
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            public static readonly CharColumn CONTNAME = DatabaseColumn.Create<CharColumn>( "contname", _tableDef );
            public static readonly IntegerColumn CONTITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>( "contitemtypenum", _tableDef );

            /// <summary>
            /// The five handles are listed in table order. Adding a column means editing this list,
            /// initTableDef and InitializeColumns together.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create( WFCONTAINERNUM, WFCONTAINRITEMNUM, FLAGS, CONTNAME, CONTITEMTYPENUM );
        }

        public static class ColumnNames
        {
            public const string WFCONTAINERNUM = "wfcontainernum";
            public const string WFCONTAINRITEMNUM = "wfcontainritemnum";
            public const string FLAGS = "flags";
            public const string CONTNAME = "contname";
            public const string CONTITEMTYPENUM = "contitemtypenum";
        }
    }   
}
