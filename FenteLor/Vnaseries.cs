/*
 * Maps rows of the vnaseries table onto a DataObject subclass with eleven columns: seven long,
 * three string and one DateTime. Each public property reads and writes a private field, and each
 * setter hands that field by reference to setFieldIfDifferent along with the property's name. One
 * static TableDefinition is built by initTableDef when the type is first initialized. It is shared
 * by GetTableDefinition and by every column object in Columns, while InitializeColumns binds each
 * private field to its column object. The table's key is the pair vnaseriesnum and vnarevnum, and
 * SetMaxnumKey does nothing here.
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
    /// Metadata for vnaseries.
    /// </summary>
    [Serializable]
    public sealed class vnaseries : DataObject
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
                // The setter has no comparison or assignment of its own: it passes the backing
                // field by reference with the property name, and every other setter in this class
                // follows the same pattern.
                setFieldIfDifferent( ref _vnaseriesnum, value, nameof(vnaseriesnum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets vnastudynum.
        /// </summary>
        public long vnastudynum
        { 
            get { return _vnastudynum; } 
            set 
            { 
                setFieldIfDifferent( ref _vnastudynum, value, nameof(vnastudynum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets studyseriesuid.
        /// </summary>
        public string studyseriesuid
        { 
            // Unlike the long fields, which start at 0, this field starts at
            // Common.Default.ONBASE_DEFAULT_STRING, so a read before any assignment returns that
            // default rather than null.
            get { return _studyseriesuid; } 
            set 
            { 
                setFieldIfDifferent( ref _studyseriesuid, value, nameof(studyseriesuid)); 
            } 
        }

        /// <summary>
        /// Gets or Sets modality.
        /// </summary>
        public string modality
        { 
            get { return _modality; } 
            set 
            { 
                setFieldIfDifferent( ref _modality, value, nameof(modality)); 
            } 
        }

        /// <summary>
        /// Gets or Sets seriesdescription.
        /// </summary>
        public string seriesdescription
        { 
            get { return _seriesdescription; } 
            set 
            { 
                setFieldIfDifferent( ref _seriesdescription, value, nameof(seriesdescription)); 
            } 
        }

        /// <summary>
        /// Gets or Sets origaenum.
        /// </summary>
        public long origaenum
        { 
            get { return _origaenum; } 
            set 
            { 
                setFieldIfDifferent( ref _origaenum, value, nameof(origaenum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets dicomseriesnum.
        /// </summary>
        public long dicomseriesnum
        { 
            get { return _dicomseriesnum; } 
            set 
            { 
                setFieldIfDifferent( ref _dicomseriesnum, value, nameof(dicomseriesnum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets vnarevnum.
        /// </summary>
        public long vnarevnum
        { 
            // This is the second half of the table's key. initTableDef marks both this column and
            // vnaseriesnum as primary, so a series number alone does not identify a row.
            get { return _vnarevnum; } 
            set 
            { 
                setFieldIfDifferent( ref _vnarevnum, value, nameof(vnarevnum)); 
            } 
        }

        /// <summary>
        /// Gets or Sets vnarevstatus.
        /// </summary>
        public long vnarevstatus
        { 
            get { return _vnarevstatus; } 
            set 
            { 
                setFieldIfDifferent( ref _vnarevstatus, value, nameof(vnarevstatus)); 
            } 
        }

        /// <summary>
        /// Gets or Sets vnarevreason.
        /// </summary>
        public long vnarevreason
        { 
            get { return _vnarevreason; } 
            set 
            { 
                setFieldIfDifferent( ref _vnarevreason, value, nameof(vnarevreason)); 
            } 
        }

        /// <summary>
        /// Gets or Sets createdate.
        /// </summary>
        public System.DateTime createdate
        { 
            // The backing field starts at Common.Default.ONBASE_DEFAULT_DATETIME rather than
            // default(DateTime), so an unassigned object returns that value.
            get { return _createdate; } 
            set 
            { 
                setFieldIfDifferent( ref _createdate, value, nameof(createdate)); 
            } 
        }

        #endregion // Public Properties

        /// <summary>
        /// This is the cache for TableName and stays null until the getter first runs.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Table name.
        /// </summary>        
        public static string TableName
        {
            get
            {
                // The value is computed on the first read only. typeof(vnaseries).Name yields
                // "vnaseries", the same text initTableDef passes as the table name, so renaming
                // the class would change this value but not the table definition.
                if (_tableName == null)
                {
                    _tableName = typeof ( vnaseries ).Name;
                }
                return _tableName;
            }
        }

        #region Constructor

        /// <summary>
        /// Empty constructor for serialization.
        /// </summary>
        public vnaseries() : base()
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
            // Returns the one static instance built by initTableDef during type initialization, so
            // all vnaseries objects share a single definition instead of building one each.
            return _tableDef;
        }
        #endregion // Protected Methods

        /// <summary>
        /// Initialize the column mappings for the vnaseries object.
        /// </summary>
        /// <param name="builder">The DatabaseColumnBuilder instance for building the object column mappings.</param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The lambda is handed to the builder rather than run here. Each MapColumn call pairs
            // a private field, by reference, with its static column object from Columns.
            builder.SetMapAction( objectMapper =>
            {
                // All eleven fields are mapped, matching the eleven entries in Columns.All and in
                // the table definition. Adding a column means adding it to the properties, fields,
                // mappings, Columns, ColumnNames and initTableDef.
                objectMapper.MapColumn( ref _vnaseriesnum, Columns.VNASERIESNUM ); 
                objectMapper.MapColumn( ref _vnastudynum, Columns.VNASTUDYNUM ); 
                objectMapper.MapColumn( ref _studyseriesuid, Columns.STUDYSERIESUID ); 
                objectMapper.MapColumn( ref _modality, Columns.MODALITY ); 
                objectMapper.MapColumn( ref _seriesdescription, Columns.SERIESDESCRIPTION ); 
                objectMapper.MapColumn( ref _origaenum, Columns.ORIGAENUM ); 
                objectMapper.MapColumn( ref _dicomseriesnum, Columns.DICOMSERIESNUM ); 
                objectMapper.MapColumn( ref _vnarevnum, Columns.VNAREVNUM ); 
                objectMapper.MapColumn( ref _vnarevstatus, Columns.VNAREVSTATUS ); 
                objectMapper.MapColumn( ref _vnarevreason, Columns.VNAREVREASON ); 
                objectMapper.MapColumn( ref _createdate, Columns.CREATEDATE );
            } );
        }

        /// <summary>
        /// null operation for SetMaxnumKey as there are no max keys for this object.
        /// </summary>
        /// <param name="dataSourceName">Name of the datasource.</param>
        public override void SetMaxnumKey( string dataSourceName ) { }

        /// <summary>
        /// Reports standard key generation. Together with the empty SetMaxnumKey and every
        /// MaxNumKey set to 0 in initTableDef, this class draws no key value for vnaseriesnum or
        /// vnarevnum.
        /// </summary>
        public override bool UseNonStandardKeyGeneration => false;

        /// <summary>
        /// Each column object is created by the nameof of its property, so the string passed equals
        /// the ColumnDefinition name only while both keep the same spelling. Reading
        /// vnaseries._tableDef here runs the vnaseries static initializer first, so the definition
        /// exists before any column is created.
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// ColumnInfo for vnaseriesnum.
            /// </summary>
            public static readonly IntegerColumn VNASERIESNUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnaseriesnum), _tableDef);

            /// <summary>
            /// ColumnInfo for vnastudynum.
            /// </summary>
            public static readonly IntegerColumn VNASTUDYNUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnastudynum), _tableDef);

            /// <summary>
            /// ColumnInfo for studyseriesuid.
            /// </summary>
            public static readonly CharColumn STUDYSERIESUID =
                DatabaseColumn.Create<CharColumn>(nameof(studyseriesuid), _tableDef);

            /// <summary>
            /// ColumnInfo for modality.
            /// </summary>
            public static readonly CharColumn MODALITY =
                DatabaseColumn.Create<CharColumn>(nameof(modality), _tableDef);

            /// <summary>
            /// ColumnInfo for seriesdescription.
            /// </summary>
            public static readonly CharColumn SERIESDESCRIPTION =
                DatabaseColumn.Create<CharColumn>(nameof(seriesdescription), _tableDef);

            /// <summary>
            /// ColumnInfo for origaenum.
            /// </summary>
            public static readonly IntegerColumn ORIGAENUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(origaenum), _tableDef);

            /// <summary>
            /// ColumnInfo for dicomseriesnum.
            /// </summary>
            public static readonly IntegerColumn DICOMSERIESNUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(dicomseriesnum), _tableDef);

            /// <summary>
            /// ColumnInfo for vnarevnum.
            /// </summary>
            public static readonly IntegerColumn VNAREVNUM =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnarevnum), _tableDef);

            /// <summary>
            /// ColumnInfo for vnarevstatus.
            /// </summary>
            public static readonly IntegerColumn VNAREVSTATUS =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnarevstatus), _tableDef);

            /// <summary>
            /// ColumnInfo for vnarevreason.
            /// </summary>
            public static readonly IntegerColumn VNAREVREASON =
                DatabaseColumn.Create<IntegerColumn>(nameof(vnarevreason), _tableDef);

            /// <summary>
            /// ColumnInfo for createdate.
            /// </summary>
            public static readonly DateTimeColumn CREATEDATE =
                DatabaseColumn.Create<DateTimeColumn>(nameof(createdate), _tableDef);


            /// <summary>
            /// ColumnInfo for all columns.
            /// </summary>
            public static readonly AllColumns All =
                DatabaseColumn.Create( new DatabaseColumn[] {
                VNASERIESNUM,VNASTUDYNUM,STUDYSERIESUID,MODALITY,SERIESDESCRIPTION,ORIGAENUM,DICOMSERIESNUM,VNAREVNUM,VNAREVSTATUS,VNAREVREASON,CREATEDATE } );

        }
        /// <summary>
        /// These are compile-time string copies of the column names given to ColumnDefinition in
        /// initTableDef. Unlike the nameof calls in Columns, they do not follow a rename of a
        /// property or column.
        /// </summary>
        public static class ColumnNames
        {
            public const string VNASERIESNUM = "vnaseriesnum";
            public const string VNASTUDYNUM = "vnastudynum";
            public const string STUDYSERIESUID = "studyseriesuid";
            public const string MODALITY = "modality";
            public const string SERIESDESCRIPTION = "seriesdescription";
            public const string ORIGAENUM = "origaenum";
            public const string DICOMSERIESNUM = "dicomseriesnum";
            public const string VNAREVNUM = "vnarevnum";
            public const string VNAREVSTATUS = "vnarevstatus";
            public const string VNAREVREASON = "vnarevreason";
            public const string CREATEDATE = "createdate";
        }

        #region TableDefinition
        /// <summary>
        /// The backing fields are reached three ways: through the properties, by ref in
        /// InitializeColumns, and through the Property strings in initTableDef. Those strings are
        /// plain literals, so renaming a field requires editing them too.
        /// </summary>
        private long _vnaseriesnum;
        private long _vnastudynum;
        private long _origaenum;
        private long _dicomseriesnum;
        private long _vnarevnum;
        private long _vnarevstatus;
        private long _vnarevreason;
        /// <summary>
        /// The three string fields and createdate start from the Common.Default values instead of
        /// null or default(DateTime).
        /// </summary>
        private string _studyseriesuid = Common.Default.ONBASE_DEFAULT_STRING;
        private string _modality = Common.Default.ONBASE_DEFAULT_STRING;
        private string _seriesdescription = Common.Default.ONBASE_DEFAULT_STRING;
        private System.DateTime _createdate = Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// Builds the table's schema, and is called only by the _tableDef initializer. Each
        /// ColumnDefinition gives the column name, its DataType, a length for Char columns, and the
        /// private field it binds to.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
           // vnaseriesnum and vnarevnum are the only two columns with IsPrimary set, forming a
           // composite key. No column is an identity column, and every MaxNumKey is 0, in line
           // with the empty SetMaxnumKey.
           ColumnDefinition vnaseriesnum = new ColumnDefinition( "vnaseriesnum", DataType.Integer) 
                {
                    Property = "_vnaseriesnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition vnastudynum = new ColumnDefinition( "vnastudynum", DataType.Integer) 
                {
                    Property = "_vnastudynum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           // The Char lengths are 80 for studyseriesuid, 16 for modality and 64 for
           // seriesdescription.
           ColumnDefinition studyseriesuid = new ColumnDefinition( "studyseriesuid", DataType.Char, 80 ) 
                {
                    Property = "_studyseriesuid",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition modality = new ColumnDefinition( "modality", DataType.Char, 16 ) 
                {
                    Property = "_modality",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition seriesdescription = new ColumnDefinition( "seriesdescription", DataType.Char, 64 ) 
                {
                    Property = "_seriesdescription",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition origaenum = new ColumnDefinition( "origaenum", DataType.Integer) 
                {
                    Property = "_origaenum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition dicomseriesnum = new ColumnDefinition( "dicomseriesnum", DataType.Integer) 
                {
                    Property = "_dicomseriesnum",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           // This is the second primary column; its pairing with vnaseriesnum is repeated by the
           // unique index vnaseries6 below.
           ColumnDefinition vnarevnum = new ColumnDefinition( "vnarevnum", DataType.Integer) 
                {
                    Property = "_vnarevnum",
                    IsPrimary = true,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition vnarevstatus = new ColumnDefinition( "vnarevstatus", DataType.Integer) 
                {
                    Property = "_vnarevstatus",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition vnarevreason = new ColumnDefinition( "vnarevreason", DataType.Integer) 
                {
                    Property = "_vnarevreason",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
           ColumnDefinition createdate = new ColumnDefinition( "createdate", DataType.DateTime) 
                {
                    Property = "_createdate",
                    IsPrimary = false,
                    IsIdentity = false,
                    MaxNumKey = 0,
                };
        
            // There are four indexes, all in DbSpace.DS1. Only vnaseries6 is unique, and it covers
            // the key pair: rows (7, 1) and (7, 2) may both exist, but a second (7, 1) may not.
            // vnaseries5 lists studyseriesuid before vnastudynum.
            IndexDefinition[] indicesVNASERIES = new IndexDefinition[] 
            {
                new IndexDefinition("vnaseries3", new ColumnDefinition[] { vnastudynum }, DbSpace.DS1),
                new IndexDefinition("vnaseries4", new ColumnDefinition[] { modality }, DbSpace.DS1),
                new IndexDefinition("vnaseries5", new ColumnDefinition[] { studyseriesuid, vnastudynum }, DbSpace.DS1),
                new IndexDefinition("vnaseries6", new ColumnDefinition[] { vnaseriesnum, vnarevnum }, DbSpace.DS1)
                {
                    IsUnique = true,
                },
            };

            // The column array follows the same order as the field mappings in InitializeColumns
            // and the entries of Columns.All.
            return new TableDefinition( "vnaseries",  new ColumnDefinition[] {
                vnaseriesnum,
                vnastudynum,
                studyseriesuid,
                modality,
                seriesdescription,
                origaenum,
                dicomseriesnum,
                vnarevnum,
                vnarevstatus,
                vnarevreason,
                createdate
            }, indicesVNASERIES, DbSpace.DS1, typeof(vnaseries), "dranerel" );

        }

        /// <summary>
        /// Built once during type initialization and shared by GetTableDefinition and the Columns
        /// class. Because it is static, it belongs to the type rather than to any instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();
        #endregion // TableDefinition

    }
}

#pragma warning restore 1591
