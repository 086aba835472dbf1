/*
 * Maps rows of the vnaseriesxtag table, each holding a series number, a tag group, a tag element
 * and a string value of up to 250 characters. Properties wrap private fields and pass them by
 * reference to setFieldIfDifferent with the property name. One static TableDefinition, built by
 * initTableDef at type initialization, backs GetTableDefinition and the Columns objects, and
 * InitializeColumns binds each field to its column. No column is primary and SetMaxnumKey does
 * nothing, so this class supplies no key.
 */
#pragma warning disable 1591

namespace FenteLor
{
    #region Using Directives

    using System;

    using Meldanix.Data;
    using Microsoft.Extensions.Logging;

    #endregion // Using Directives


    /// <summary>
    /// Metadata for vnaseriesxtag.
    /// </summary>
    [Serializable]
    public sealed class vnaseriesxtag : DataObject
    {
        #region Public Properties
        /// <summary>
        /// Gets or Sets vnaseriesnum.
        /// </summary>
        public long vnaseriesnum
        { 
            get { return _vnaseriesnum; } 
            set 
            { 
                // Each setter here uses the same pattern: it passes the field by reference plus
                // the property name and does no work of its own.
                setFieldIfDifferent( ref _vnaseriesnum, value, nameof(vnaseriesnum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets dicomtaggroup.
        /// </summary>
        public long dicomtaggroup
        { 
            get { return _dicomtaggroup; } 
            set 
            { 
                setFieldIfDifferent( ref _dicomtaggroup, value, nameof(dicomtaggroup)); 
            } 
        }

        /// <summary>
        /// Gets or Sets dicomtagelement.
        /// </summary>
        public long dicomtagelement
        { 
            get { return _dicomtagelement; } 
            set 
            { 
                setFieldIfDifferent( ref _dicomtagelement, value, nameof(dicomtagelement)); 
            } 
        }

        /// <summary>
        /// Gets or Sets dicomtagvalue.
        /// </summary>
        public string dicomtagvalue
        { 
            // Starts at Common.Default.ONBASE_DEFAULT_STRING rather than null, unlike the three
            // long fields, which start at 0.
            get { return _dicomtagvalue; } 
            set 
            { 
                setFieldIfDifferent( ref _dicomtagvalue, value, nameof(dicomtagvalue)); 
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
                // Filled on the first read with typeof(vnaseriesxtag).Name, which is
                // "vnaseriesxtag", the same text initTableDef passes to TableDefinition.
                if (_tableName == null)
                {
                    _tableName = typeof ( vnaseriesxtag ).Name;
                }
                return _tableName;
            }
        }

        #region Constructor

        /// <summary>
        /// Empty constructor for serialization.
        /// </summary>
        public vnaseriesxtag() : base()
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
            // Every instance gets the same static definition built once by initTableDef.
            return _tableDef;
        }
        #endregion // Protected Methods

        /// <summary>
        /// Initialize the column mappings for the vnaseriesxtag object.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder instance for building the object column mappings.</param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // All four fields are mapped by reference to their column objects; the count matches
            // Columns.All and the table definition.
            builder.SetMapAction( objectMapper =>
            {
                objectMapper.MapColumn( ref _vnaseriesnum, Columns.VNASERIESNUM ); 
                objectMapper.MapColumn( ref _dicomtaggroup, Columns.DICOMTAGGROUP ); 
                objectMapper.MapColumn( ref _dicomtagelement, Columns.DICOMTAGELEMENT ); 
                objectMapper.MapColumn( ref _dicomtagvalue, Columns.DICOMTAGVALUE );
            } );
        }

        /// <summary>
        /// null operation for SetMaxnumKey as there are no max keys for this object.
        /// </summary>
        /// <param name="dataSourceName">Name of the datasource.</param>
        public override void SetMaxnumKey( string dataSourceName ) { }

        /// <summary>
        /// Standard key generation is reported, while no column is primary and every MaxNumKey is
        /// 0, so nothing here produces a key.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Column objects are looked up by the nameof of each property in _tableDef. Reading
        /// _tableDef here first runs the vnaseriesxtag static initializer, so the definition exists
        /// before these are built.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// ColumnInfo for vnaseriesnum.
            /// </summary>
            public static readonly IntegerColumn VNASERIESNUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnaseriesnum), _tableDef);

            /// <summary>
            /// ColumnInfo for dicomtaggroup.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGGROUP =
                DatabaseColumn.Create<IntegerColumn>(nameof(dicomtaggroup), _tableDef);

            /// <summary>
            /// ColumnInfo for dicomtagelement.
            /// </summary>
            public static readonly IntegerColumn DICOMTAGELEMENT =
                DatabaseColumn.Create<IntegerColumn>(nameof(dicomtagelement), _tableDef);

            /// <summary>
            /// ColumnInfo for dicomtagvalue.
            /// </summary>
            public static readonly CharColumn DICOMTAGVALUE =
                DatabaseColumn.Create<CharColumn>(nameof(dicomtagvalue), _tableDef);


            /// <summary>
            /// ColumnInfo for all columns.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create( new DatabaseColumn[] {
                VNASERIESNUM,DICOMTAGGROUP,DICOMTAGELEMENT,DICOMTAGVALUE } );

        }
        /// <summary>
        /// These are literal copies of the column names and do not follow a rename of a property or
        /// column.
        /// </summary>
        public static class ColumnNames
        {
            public const string VNASERIESNUM = "vnaseriesnum";
            public const string DICOMTAGGROUP = "dicomtaggroup";
            public const string DICOMTAGELEMENT = "dicomtagelement";
            public const string DICOMTAGVALUE = "dicomtagvalue";
        }

        #region TableDefinition
        /// <summary>
        /// The Property strings in initTableDef name these fields as literals, so renaming a field
        /// requires editing them too.
        /// </summary>
        private long _vnaseriesnum;
        private long _dicomtaggroup;
        private long _dicomtagelement;
        private string _dicomtagvalue = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Builds the four-column schema once for the _tableDef initializer. Every column has
        /// IsPrimary, IsIdentity and MaxNumKey left off or at 0.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
           ColumnDefinition vnaseriesnum = new ColumnDefinition( "vnaseriesnum", DataType.Integer) 
                {
                    Property = "_vnaseriesnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition dicomtaggroup = new ColumnDefinition( "dicomtaggroup", DataType.Integer) 
                {
                    Property = "_dicomtaggroup",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition dicomtagelement = new ColumnDefinition( "dicomtagelement", DataType.Integer) 
                {
                    Property = "_dicomtagelement",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           // dicomtagvalue is the only Char column, with a length of 250.
           ColumnDefinition dicomtagvalue = new ColumnDefinition( "dicomtagvalue", DataType.Char, 250 ) 
                {
                    Property = "_dicomtagvalue",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
        
            // Neither index is unique and no column is primary, so the definition itself allows
            // many rows for one series, and even repeated group and element pairs within it.
            // vnaseriesxtag1 covers dicomtaggroup then dicomtagelement, and vnaseriesxtag2 covers
            // vnaseriesnum alone.
            IndexDefinition[] indicesVNASERIESXTAG = new IndexDefinition[] 
            {
                new IndexDefinition("vnaseriesxtag1", new ColumnDefinition[] { dicomtaggroup, dicomtagelement }, DbSpace.DS1),
                new IndexDefinition("vnaseriesxtag2", new ColumnDefinition[] { vnaseriesnum }, DbSpace.DS1)
            };

            return new TableDefinition( "vnaseriesxtag",  new ColumnDefinition[] {
                vnaseriesnum,
                dicomtaggroup,
                dicomtagelement,
                dicomtagvalue
            }, indicesVNASERIESXTAG, DbSpace.DS1, typeof(vnaseriesxtag), "dranerel" );

        }

        /// <summary>
        /// Built once during type initialization and shared by GetTableDefinition and the Columns
        /// class.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion // TableDefinition

    }
}

#pragma warning restore 1591
