/*
 * Maps rows of the wfgendocxfieldconfig table onto a serializable DataObject. The table has eleven
 * columns, and wfgeneratornum and wffieldname together form its key. The static initTableDef
 * builds the column and index schema once, before _tableDef is first read. The nested Columns
 * class then creates its typed column objects from that shared definition. Each public property
 * writes through setFieldIfDifferent with its column name, and InitializeColumns hands the builder
 * a map action that binds the same private fields to the Columns entries by reference.
 * SetMaxnumKey has an empty body, so both key values come from whoever fills the object.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
    /// <summary>
    /// Marked serializable so instance fields can be serialized; the shared schema lives in static
    /// fields, which serialization does not carry with an instance.
    /// </summary>
    [Serializable()]
    public sealed class wfgendocxfieldconfig : DataObject
    {

        #region Table Definition

        /// <summary>
        /// DataObject override to get Table Definition for this data object
        /// </summary>
        /// <returns>table definition</returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the one TableDefinition shared by every instance, built by the static
            // initializer, instead of building a new definition per call.
            return _tableDef;
        }

        /// <summary>
        /// The nested Columns class reads this field when its own static fields are created. If
        /// initTableDef ever touched Columns, that read would happen while this field is still
        /// being initialized and would see null. initTableDef must therefore stay free of any use
        /// of Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        #endregion Table Definitions

        #region Fields
        #region wfgeneratornum

        /// <summary>
        /// The wfgeneratornum
        /// </summary>
        public long wfgeneratornum
        {
            get
            {
                return _wfgeneratornum;
            }
            set
            {
                // Each setter passes its backing field by reference with the column name as a
                // string literal. That literal is the same one used in ColumnNames and
                // initTableDef, so renaming a column means changing all of them together.
                setFieldIfDifferent( ref _wfgeneratornum, value, "wfgeneratornum" );
            }
        }

        #endregion wfgeneratornum
        #region wffieldname

        /// <summary>
        /// The wffieldname
        /// </summary>
        public string wffieldname
        {
            get
            {
                return _wffieldname;
            }
            set
            {
                // wffieldname is the second half of the composite key and is declared as Char 255
                // in initTableDef.
                setFieldIfDifferent( ref _wffieldname, value, "wffieldname" );
            }
        }

        #endregion wffieldname
        #region genkeyconstant

        /// <summary>
        /// The genkeyconstant
        /// </summary>
        public string genkeyconstant
        {
            get
            {
                return _genkeyconstant;
            }
            set
            {
                // Declared as Char 255; like the other string fields, it starts at
                // Common.Default.ONBASE_DEFAULT_STRING in a new object.
                setFieldIfDifferent( ref _genkeyconstant, value, "genkeyconstant" );
            }
        }

        #endregion genkeyconstant
        #region genkeystartrange

        /// <summary>
        /// The genkeystartrange
        /// </summary>
        public long genkeystartrange
        {
            get
            {
                return _genkeystartrange;
            }
            set
            {
                // genkeystartrange and genkeyendrange are separate Integer columns held as long;
                // nothing in this class compares the two values.
                setFieldIfDifferent( ref _genkeystartrange, value, "genkeystartrange" );
            }
        }

        #endregion genkeystartrange
        #region genkeyendrange

        /// <summary>
        /// The genkeyendrange
        /// </summary>
        public long genkeyendrange
        {
            get
            {
                return _genkeyendrange;
            }
            set
            {
                setFieldIfDifferent( ref _genkeyendrange, value, "genkeyendrange" );
            }
        }

        #endregion genkeyendrange
        #region genkeyprefix

        /// <summary>
        /// The genkeyprefix
        /// </summary>
        public string genkeyprefix
        {
            get
            {
                return _genkeyprefix;
            }
            set
            {
                // Declared as Char 255; setting it does not touch genkeyprefixlen, which is stored
                // as its own column.
                setFieldIfDifferent( ref _genkeyprefix, value, "genkeyprefix" );
            }
        }

        #endregion genkeyprefix
        #region flags

        /// <summary>
        /// The flags
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }
            set
            {
                // Stored as a single long; this class defines no meaning for individual bits.
                setFieldIfDifferent( ref _flags, value, "flags" );
            }
        }

        #endregion flags
        #region genkeystartdaterange

        /// <summary>
        /// The genkeystartdaterange
        /// </summary>
        public DateTime genkeystartdaterange
        {
            get
            {
                return _genkeystartdaterange;
            }
            set
            {
                // The start and end dates are independent DateTime columns; a new object holds
                // Common.Default.ONBASE_DEFAULT_DATETIME in both until they are set or mapped from
                // a row.
                setFieldIfDifferent( ref _genkeystartdaterange, value, "genkeystartdaterange" );
            }
        }

        #endregion genkeystartdaterange
        #region genkeyenddaterange

        /// <summary>
        /// The genkeyenddaterange
        /// </summary>
        public DateTime genkeyenddaterange
        {
            get
            {
                return _genkeyenddaterange;
            }
            set
            {
                setFieldIfDifferent( ref _genkeyenddaterange, value, "genkeyenddaterange" );
            }
        }

        #endregion genkeyenddaterange
        #region currencyformatnum

        /// <summary>
        /// The currencyformatnum
        /// </summary>
        public long currencyformatnum
        {
            get
            {
                return _currencyformatnum;
            }
            set
            {
                // Integer column held as long; it is 0 in a new object until set or mapped from a
                // row.
                setFieldIfDifferent( ref _currencyformatnum, value, "currencyformatnum" );
            }
        }

        #endregion currencyformatnum
        #region genkeyprefixlen

        /// <summary>
        /// The genkeyprefixlen
        /// </summary>
        public long genkeyprefixlen
        {
            get
            {
                return _genkeyprefixlen;
            }
            set
            {
                // No code here derives this length from genkeyprefix, so the two values are set
                // independently.
                setFieldIfDifferent( ref _genkeyprefixlen, value, "genkeyprefixlen" );
            }
        }

        #endregion genkeyprefixlen
        #endregion Fields


        #region Default Constructor

        /// <summary>
        /// Default Constructor
        /// </summary>
        public wfgendocxfieldconfig()
            : base()
        {

        }

        #endregion Default Constructor

        #region Source Data Table

        /// <summary>
        /// Cache for TableName; it stays null until the property is first read.
        /// </summary>
        private static string _tableName;

        public static string TableName
        {
            get
            {
                // The first read stores typeof(wfgendocxfieldconfig).Name, which is
                // "wfgendocxfieldconfig", the same string passed as the table name in
                // initTableDef; later reads return the cached string.
                if ( _tableName == null )
                {
                    _tableName = typeof( wfgendocxfieldconfig ).Name;
                } 
                
                return _tableName;
            }
        }

        #endregion Source Data Table

        #region Columns

        /// <summary>
        /// Typed column objects, each created by name against _tableDef; reading any member forces
        /// the outer class's _tableDef to be built first. All must list every column, in the same
        /// order as initTableDef, or a new column is left out of it.
        /// </summary>
        public static class Columns
        {
            /// <summary>   
            /// wfgeneratornum
            /// </summary>
            public readonly static IntegerColumn WFGENERATORNUM = DatabaseColumn.Create<IntegerColumn>( "wfgeneratornum", _tableDef );
            /// <summary>   
            /// wffieldname
            /// </summary>
            public readonly static CharColumn WFFIELDNAME = DatabaseColumn.Create<CharColumn>( "wffieldname", _tableDef );
            /// <summary>   
            /// genkeyconstant
            /// </summary>
            public readonly static CharColumn GENKEYCONSTANT = DatabaseColumn.Create<CharColumn>( "genkeyconstant", _tableDef );
            /// <summary>   
            /// genkeystartrange
            /// </summary>
            public readonly static IntegerColumn GENKEYSTARTRANGE = DatabaseColumn.Create<IntegerColumn>( "genkeystartrange", _tableDef );
            /// <summary>   
            /// genkeyendrange
            /// </summary>
            public readonly static IntegerColumn GENKEYENDRANGE = DatabaseColumn.Create<IntegerColumn>( "genkeyendrange", _tableDef );
            /// <summary>   
            /// genkeyprefix
            /// </summary>
            public readonly static CharColumn GENKEYPREFIX = DatabaseColumn.Create<CharColumn>( "genkeyprefix", _tableDef );
            /// <summary>   
            /// flags
            /// </summary>
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>( "flags", _tableDef );
            /// <summary>   
            /// genkeystartdaterange
            /// </summary>
            public readonly static DateTimeColumn GENKEYSTARTDATERANGE = DatabaseColumn.Create<DateTimeColumn>( "genkeystartdaterange", _tableDef );
            /// <summary>   
            /// genkeyenddaterange
            /// </summary>
            public readonly static DateTimeColumn GENKEYENDDATERANGE = DatabaseColumn.Create<DateTimeColumn>( "genkeyenddaterange", _tableDef );
            /// <summary>   
            /// currencyformatnum
            /// </summary>
            public readonly static IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>( "currencyformatnum", _tableDef );
            /// <summary>   
            /// genkeyprefixlen
            /// </summary>
            public readonly static IntegerColumn GENKEYPREFIXLEN = DatabaseColumn.Create<IntegerColumn>( "genkeyprefixlen", _tableDef );

            /// <summary>
            /// Gets all the columns in the table
            /// </summary>
            public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { WFGENERATORNUM,WFFIELDNAME,GENKEYCONSTANT,GENKEYSTARTRANGE,GENKEYENDRANGE,GENKEYPREFIX,FLAGS,GENKEYSTARTDATERANGE,GENKEYENDDATERANGE,CURRENCYFORMATNUM,GENKEYPREFIXLEN }
             );
        }

        /// <summary>
        /// Const name strings that mirror Columns. Because they are compile-time constants, using
        /// them does not touch _tableDef, and they can appear where only constants are allowed.
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>   
            /// wfgeneratornum
            /// </summary>
            public const string WFGENERATORNUM = "wfgeneratornum";
            /// <summary>   
            /// wffieldname
            /// </summary>
            public const string WFFIELDNAME = "wffieldname";
            /// <summary>   
            /// genkeyconstant
            /// </summary>
            public const string GENKEYCONSTANT = "genkeyconstant";
            /// <summary>   
            /// genkeystartrange
            /// </summary>
            public const string GENKEYSTARTRANGE = "genkeystartrange";
            /// <summary>   
            /// genkeyendrange
            /// </summary>
            public const string GENKEYENDRANGE = "genkeyendrange";
            /// <summary>   
            /// genkeyprefix
            /// </summary>
            public const string GENKEYPREFIX = "genkeyprefix";
            /// <summary>   
            /// flags
            /// </summary>
            public const string FLAGS = "flags";
            /// <summary>   
            /// genkeystartdaterange
            /// </summary>
            public const string GENKEYSTARTDATERANGE = "genkeystartdaterange";
            /// <summary>   
            /// genkeyenddaterange
            /// </summary>
            public const string GENKEYENDDATERANGE = "genkeyenddaterange";
            /// <summary>   
            /// currencyformatnum
            /// </summary>
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            /// <summary>   
            /// genkeyprefixlen
            /// </summary>
            public const string GENKEYPREFIXLEN = "genkeyprefixlen";
        }

        #endregion

        #region ORMapper

        /// <summary>
        /// Maps objects to columns
        /// </summary>
        /// <param name="builder">The table builder</param>
        protected override void InitializeColumns( DatabaseColumnBuilder builder )
        {
            // The lambda is handed to the builder and not run here. Each MapColumn links one
            // private field by reference to its Columns entry, and the field type matches the
            // column class: long with IntegerColumn, string with CharColumn, DateTime with
            // DateTimeColumn.
            builder.SetMapAction( ( objectMapper ) =>
            {
                // The first two mappings are the composite key columns, in the same order as the
                // key definitions in initTableDef.
                objectMapper.MapColumn( ref _wfgeneratornum, Columns.WFGENERATORNUM );
                objectMapper.MapColumn( ref _wffieldname, Columns.WFFIELDNAME );
                objectMapper.MapColumn( ref _genkeyconstant, Columns.GENKEYCONSTANT );
                objectMapper.MapColumn( ref _genkeystartrange, Columns.GENKEYSTARTRANGE );
                objectMapper.MapColumn( ref _genkeyendrange, Columns.GENKEYENDRANGE );
                objectMapper.MapColumn( ref _genkeyprefix, Columns.GENKEYPREFIX );
                objectMapper.MapColumn( ref _flags, Columns.FLAGS );
                objectMapper.MapColumn( ref _genkeystartdaterange, Columns.GENKEYSTARTDATERANGE );
                objectMapper.MapColumn( ref _genkeyenddaterange, Columns.GENKEYENDDATERANGE );
                objectMapper.MapColumn( ref _currencyformatnum, Columns.CURRENCYFORMATNUM );
                objectMapper.MapColumn( ref _genkeyprefixlen, Columns.GENKEYPREFIXLEN );
            } );
        }
        #endregion ORMapper

        #region OBDB Specific Overrides
        #region SetMaxnumKey

        /// <summary>
        /// Sets the next key when the AddNewRow method is called automatically and 
        /// a primary key is detected.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source</param>
        public override void SetMaxnumKey( string dataSourceName )
        {

        }
        #endregion

        #region UseNonStandardKeyGeneration
        /// <summary>
        /// Identifies whether or not this table uses a form of Non
        /// Standard key generation such as `KeyGenerator_Key_Generate_Ex`,
        /// `SP_KeyGenerator_Key_GenWithoutCheck_Multiple`, or
        /// some other key generator function.
        /// 
        /// If true, the DataObject will throw an exception to prevent
        /// the table from being updated in the production schema.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                // Returning false keeps the guard described above off for this table. Because
                // SetMaxnumKey is empty, neither key is generated, whatever value wfgeneratornum
                // holds.
                return false;
            }

        }
        #endregion
        #endregion

        #region private fields

        /// <summary>
        /// The numeric fields start at 0, and SetMaxnumKey never replaces that 0 for
        /// wfgeneratornum.
        /// </summary>
        private long _wfgeneratornum; 
        /// <summary>
        /// wffieldname starts at Common.Default.ONBASE_DEFAULT_STRING. Two new objects given the
        /// same wfgeneratornum therefore share both key values until wffieldname is set on one of
        /// them.
        /// </summary>
        private string _wffieldname = Common.Default.ONBASE_DEFAULT_STRING; 
        private string _genkeyconstant = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _genkeystartrange; 
        private long _genkeyendrange; 
        private string _genkeyprefix = Common.Default.ONBASE_DEFAULT_STRING; 
        private long _flags; 
        /// <summary>
        /// Both date fields start at Common.Default.ONBASE_DEFAULT_DATETIME rather than at an unset
        /// DateTime.
        /// </summary>
        private DateTime _genkeystartdaterange = Common.Default.ONBASE_DEFAULT_DATETIME; 
        private DateTime _genkeyenddaterange = Common.Default.ONBASE_DEFAULT_DATETIME; 
        private long _currencyformatnum; 
        private long _genkeyprefixlen; 

        #endregion

        #region TableDefinition

        /// <summary>
        /// Initializes a new instance of <see cref="TableDefinition"/>
        /// for the <see cref="wfgendocxfieldconfig"/> table.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // Order matters here, because the index below picks its columns by position, [0] and
            // [1]. Property uses nameof on the backing field, so renaming a field keeps the link
            // correct at compile time. MaxNumKey is 0 on every column, which matches the empty
            // SetMaxnumKey.
            var columnDefinitions = new ColumnDefinition[] {
                //Primary Keys
                new ColumnDefinition( "wfgeneratornum", DataType.Integer ) 
                    { Property = nameof(_wfgeneratornum), IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "wffieldname", DataType.Char, 255 ) 
                    { Property = nameof(_wffieldname), IsPrimary = true, IsIdentity = false, MaxNumKey = 0 },

                //Columns
                new ColumnDefinition( "genkeyconstant", DataType.Char, 255 ) 
                    { Property = nameof(_genkeyconstant), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "genkeystartrange", DataType.Integer ) 
                    { Property = nameof(_genkeystartrange), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "genkeyendrange", DataType.Integer ) 
                    { Property = nameof(_genkeyendrange), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "genkeyprefix", DataType.Char, 255 ) 
                    { Property = nameof(_genkeyprefix), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "flags", DataType.Integer ) 
                    { Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "genkeystartdaterange", DataType.DateTime ) 
                    { Property = nameof(_genkeystartdaterange), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "genkeyenddaterange", DataType.DateTime ) 
                    { Property = nameof(_genkeyenddaterange), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "currencyformatnum", DataType.Integer ) 
                    { Property = nameof(_currencyformatnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },

                new ColumnDefinition( "genkeyprefixlen", DataType.Integer ) 
                    { Property = nameof(_genkeyprefixlen), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }

            };

            // wfgendocxfieldconfig1 is declared unique over the pair (wfgeneratornum,
            // wffieldname). For example, (5, "A") and (6, "A") may both exist, but a second (5,
            // "A") may not.
            var indexDefinitions = new IndexDefinition[] {
                //Indexes
                new IndexDefinition( "wfgendocxfieldconfig1", new ColumnDefinition[] { columnDefinitions[0],columnDefinitions[1] }, DbSpace.Index )
                    { IsUnique = true }
            };

            // Same "dranerel" schema owner as wfform.
            return new TableDefinition( "wfgendocxfieldconfig", 
                                        columnDefinitions, 
                                        indexDefinitions, 
                                        DbSpace.Table, 
                                        typeof( wfgendocxfieldconfig ), 
                                        "dranerel" );
        }

        #endregion TableDefinition
    }
}
