#pragma warning disable 1591

namespace FenteLor
{
    #region Using Directives

    using System;

    using Meldanix.Data;
    using Microsoft.Extensions.Logging;

    #endregion // Using Directives


    /// <summary>
    /// Metadata for vnasopclass.
    /// </summary>
    [Serializable]
    public sealed class vnasopclass : DataObject
    {
        #region Public Properties
        /// <summary>
        /// Gets or Sets vnasopclassnum.
        /// </summary>
        public long vnasopclassnum
        { 
            get { return _vnasopclassnum; } 
            set 
            { 
                // The value 0 here means the key is not yet assigned. SetMaxnumKey fills it in
                // only while the property is still 0.
                setFieldIfDifferent( ref _vnasopclassnum, value, nameof(vnasopclassnum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets dicomsopclassuid.
        /// </summary>
        public string dicomsopclassuid
        { 
            get { return _dicomsopclassuid; } 
            set 
            { 
                setFieldIfDifferent( ref _dicomsopclassuid, value, nameof(dicomsopclassuid)); 
            } 
        }

        /// <summary>
        /// Gets or Sets dicomsopclassname.
        /// </summary>
        public string dicomsopclassname
        { 
            get { return _dicomsopclassname; } 
            set 
            { 
                setFieldIfDifferent( ref _dicomsopclassname, value, nameof(dicomsopclassname)); 
            } 
        }

        /// <summary>
        /// Gets or Sets flags.
        /// </summary>
        public long flags
        { 
            get { return _flags; } 
            set 
            { 
                setFieldIfDifferent( ref _flags, value, nameof(flags)); 
            } 
        }

        #endregion // Public Properties

        private static string _tableName;

        /// <summary>
        /// Table name.
        /// </summary>        
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof ( vnasopclass ).Name;
                }
                return _tableName;
            }
        }

        #region Constructor

        /// <summary>
        /// Empty constructor for serialization.
        /// </summary>
        public vnasopclass() : base()
        {
        }

        #endregion // Constructor

        #region Protected Methods

        /// <summary>
        /// Gets the static TableDefinition object. This object is shared 
        /// among all instances of this class since they operate on the same table.
        /// </summary>
        /// <returns>Static table definition.</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion // Protected Methods

        /// <summary>
        /// Initialize the column mappings for the vnasopclass object.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder instance for building the object column mappings.</param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The fields are mapped in the same order as Columns.All and the table definition.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _vnasopclassnum, Columns.VNASOPCLASSNUM ); 
                objectMapper.MapColumn( ref _dicomsopclassuid, Columns.DICOMSOPCLASSUID ); 
                objectMapper.MapColumn( ref _dicomsopclassname, Columns.DICOMSOPCLASSNAME ); 
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
            } );
        }

        /// <summary>
        /// SetMaxnumKey.
        /// </summary>
        /// <param name="dataSourceName">Name of the datasource.</param>
        public override void SetMaxnumKey( string dataSourceName )
        {
            // A key is generated only when none is set. A nonzero vnasopclassnum set by the caller
            // is kept, and calling this method again does not replace a key it already generated.
            if (vnasopclassnum == 0)
            {
                // Each call draws a new legacy key for the given data source. Calling it with a
                // different dataSourceName draws from that source instead.
                // The key goes through the property setter, so the change is recorded like any
                // other assignment.
                vnasopclassnum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.VendorNeutralArchiveSOPClassNum);
            }        
        }

        /// <summary>
        /// Keys come from SetMaxnumKey and the legacy generator rather than from an identity
        /// column, because IsIdentity is false.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        public static class Columns
        {
            /// <summary>
            /// ColumnInfo for vnasopclassnum.
            /// </summary>
            public static readonly IntegerColumn VNASOPCLASSNUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnasopclassnum), _tableDef);

            /// <summary>
            /// ColumnInfo for dicomsopclassuid.
            /// </summary>
            public static readonly CharColumn DICOMSOPCLASSUID =
                DatabaseColumn.Create<CharColumn>(nameof(dicomsopclassuid), _tableDef);

            /// <summary>
            /// ColumnInfo for dicomsopclassname.
            /// </summary>
            public static readonly CharColumn DICOMSOPCLASSNAME =
                DatabaseColumn.Create<CharColumn>(nameof(dicomsopclassname), _tableDef);

            /// <summary>
            /// ColumnInfo for flags.
            /// </summary>
            public static readonly IntegerColumn FLAGS =
                DatabaseColumn.Create<IntegerColumn>(nameof(flags), _tableDef);


            /// <summary>
            /// ColumnInfo for all columns.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create( new DatabaseColumn[] {
                VNASOPCLASSNUM,DICOMSOPCLASSUID,DICOMSOPCLASSNAME,FLAGS } );

        }
        /// <summary>
        /// These constants must match the names in initTableDef character for character.
        /// </summary>
        public static class ColumnNames
        {
            public const string VNASOPCLASSNUM = "vnasopclassnum";
            public const string DICOMSOPCLASSUID = "dicomsopclassuid";
            public const string DICOMSOPCLASSNAME = "dicomsopclassname";
            public const string FLAGS = "flags";
        }

        #region TableDefinition
        private long _vnasopclassnum;
        private long _flags;
        /// <summary>
        /// The UID and name start at the shared default string, never null, until they are set.
        /// </summary>
        private string _dicomsopclassuid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _dicomsopclassname = Common.Default.ONBASE_DEFAULT_STRING;

        internal static TableDefinition initTableDef()
        {
           // This is the only column in these tables with a nonzero MaxNumKey. It pairs with the
           // key generation in SetMaxnumKey above.
           ColumnDefinition vnasopclassnum = new ColumnDefinition( "vnasopclassnum", DataType.Integer) 
                {
                    Property = "_vnasopclassnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 1262,
                };
           // UIDs are stored in a Char column 64 wide, so longer values do not fit.
           ColumnDefinition dicomsopclassuid = new ColumnDefinition( "dicomsopclassuid", DataType.Char, 64 ) 
                {
                    Property = "_dicomsopclassuid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition dicomsopclassname = new ColumnDefinition( "dicomsopclassname", DataType.Char, 64 ) 
                {
                    Property = "_dicomsopclassname",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition flags = new ColumnDefinition( "flags", DataType.Integer) 
                {
                    Property = "_flags",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
        
            // The unique index repeats the single-column primary key. No index is defined on
            // dicomsopclassuid, so lookups by UID have none to use.
            IndexDefinition[] indicesVNASOPCLASS = new IndexDefinition[] 
            {
                new IndexDefinition("vnasopclass1", new ColumnDefinition[] { vnasopclassnum }, DbSpace.DS8)
                {
                    IsUnique = true,
                }
            };

            // This table goes in DbSpace.DS8, while the series tables use DS1. The indexes above
            // use the same space.
            return new TableDefinition( "vnasopclass",  new ColumnDefinition[] {
                vnasopclassnum,
                dicomsopclassuid,
                dicomsopclassname,
                flags
            }, indicesVNASOPCLASS, DbSpace.DS8, typeof(vnasopclass), "dranerel" );

        }

        /// <summary>
        /// The shared definition is built once per process by the static initializer.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion // TableDefinition

    }
}

#pragma warning restore 1591
