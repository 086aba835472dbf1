/*
 * Maps one row of the omrtable table, holding a key, a 30-character name and six integer settings,
 * to a serializable object. As in the other table classes, initTableDef builds the schema into
 * _tableDef before the nested Columns objects read it. InitializeColumns hands the mapper a
 * reference to each backing field, and the property setters write through setFieldIfDifferent.
 * omrmark has a column of the same name, omrnum, with its own index. SetMaxnumKey fills omrnum
 * from the legacy key generator only while it is zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
    /// <summary>
    /// Represents the contents of a row in the omrtable table.
    /// </summary>
    [Serializable]
    public sealed class omrtable: DataObject{

        /// <summary>
        /// Definition of all columns in the omrtable table.
        /// </summary>
        public static class Columns 
        {
            /// <summary>
            /// Reading any Columns member first runs omrtable's static initializers, so _tableDef
            /// exists before these column objects are created.
            /// </summary>
            public static readonly IntegerColumn OMRNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.OMRNUM, _tableDef);

            /// <summary>
            /// OMRNAME is the only CharColumn; the other seven columns are integer columns backed
            /// by long fields.
            /// </summary>
            public static readonly CharColumn OMRNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.OMRNAME, _tableDef);

            public static readonly IntegerColumn NUMCOLS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.NUMCOLS, _tableDef);

            public static readonly IntegerColumn THICKNESS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.THICKNESS, _tableDef);

            public static readonly IntegerColumn VERTSPACE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VERTSPACE, _tableDef);

            public static readonly IntegerColumn HORIZSPACE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.HORIZSPACE, _tableDef);

            public static readonly IntegerColumn MARKWIDTH = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MARKWIDTH, _tableDef);

            public static readonly IntegerColumn PRINTFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRINTFLAG, _tableDef);

            /// <summary>
            /// All follows the same order as the fields, the MapColumn calls and the
            /// ColumnDefinition array.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(OMRNUM, OMRNAME, NUMCOLS, THICKNESS, VERTSPACE, HORIZSPACE, MARKWIDTH, PRINTFLAG);
        }
        
        /// <summary>
        /// Collection of constants for the table's column names
        /// for use in indexing and queries
        /// </summary>
        public static class ColumnNames 
        {
            /// <summary>
            /// These are const values that compiled callers embed; each one equals its property
            /// name in lower case.
            /// </summary>
            public const string OMRNUM = "omrnum";

            public const string OMRNAME = "omrname";

            public const string NUMCOLS = "numcols";

            public const string THICKNESS = "thickness";

            public const string VERTSPACE = "vertspace";

            public const string HORIZSPACE = "horizspace";

            public const string MARKWIDTH = "markwidth";

            public const string PRINTFLAG = "printflag";
        }
        /// <summary>
        /// The long fields start at 0. A zero _omrnum is the unkeyed state that SetMaxnumKey checks
        /// for.
        /// </summary>
        long _omrnum;
        /// <summary>
        /// Starts at the shared default string constant rather than null.
        /// </summary>
        string _omrname = Default.ONBASE_DEFAULT_STRING;
        long _numcols;
        long _thickness;
        long _vertspace;
        long _horizspace;
        long _markwidth;
        long _printflag;

        /// <summary>
        /// Cache for TableName; it stays null until TableName is first read.
        /// </summary>
        [NonSerialized]
        static string _tableName;

        /// <summary>
        /// Built once at type initialization and returned by GetTableDefinition for every instance.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <inheritdoc />
        protected internal override TableDefinition GetTableDefinition()
        {
            // Returns the cached definition instead of rebuilding it, so every call yields the
            // same object.
            return _tableDef;
        }

        /// <summary>
        /// Maxnum table key. Must be unique.
        /// </summary>
        public long omrnum
        {
            get
            {
                return _omrnum;
            }
            set
            {
                // All setters in this class write through the inherited setFieldIfDifferent helper
                // instead of assigning their field directly.
                setFieldIfDifferent(ref _omrnum, value);
            }
        }

        /// <summary>
        /// Descriptive name of the OMR template.
        /// </summary>
        public string omrname
        {
            get
            {
                return _omrname;
            }
            set
            {
                setFieldIfDifferent(ref _omrname, value);
            }
        }

        /// <summary>
        /// Width of the form in columns
        /// </summary>
        public long numcols
        {
            get
            {
                return _numcols;
            }
            set
            {
                setFieldIfDifferent(ref _numcols, value);
            }
        }

        /// <summary>
        /// Thickness of the marks in inches
        /// </summary>
        public long thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                setFieldIfDifferent(ref _thickness, value);
            }
        }

        /// <summary>
        /// Vertical spacing between marks in inches
        /// </summary>
        public long vertspace
        {
            get
            {
                return _vertspace;
            }
            set
            {
                setFieldIfDifferent(ref _vertspace, value);
            }
        }

        /// <summary>
        /// Horizontal spacing between marks in inches
        /// </summary>
        public long horizspace
        {
            get
            {
                return _horizspace;
            }
            set
            {
                setFieldIfDifferent(ref _horizspace, value);
            }
        }

        /// <summary>
        /// Width of the marks in inches
        /// </summary>
        public long markwidth
        {
            get
            {
                return _markwidth;
            }
            set
            {
                setFieldIfDifferent(ref _markwidth, value);
            }
        }

        /// <summary>
        /// Flags for Printing Processing. Bit 1 of this field is (1) if multiple marks per column
        /// </summary>
        public long printflag
        {
            get
            {
                return _printflag;
            }
            set
            {
                setFieldIfDifferent(ref _printflag, value);
            }
        }
        
        /// <summary>
        /// The name of the omrtable table in the database
        /// </summary>
        public static string TableName
        {
            get
            {
                if(_tableName == null)
                {
                    // Yields "omrtable", the same name initTableDef passes to TableDefinition.
                    // Racing first reads store the same string, so the unsynchronized check does
                    // not change the result.
                    _tableName = typeof(omrtable).Name;
                }
                return _tableName;
            }
        }

        /// <inheritdoc />
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Each field goes to the mapper by ref, so the mapper reaches the storage directly and
            // not through the setters. Long fields pair with IntegerColumn members, and _omrname
            // pairs with the CharColumn.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _omrnum, Columns.OMRNUM);
                objectMapper.MapColumn(ref _omrname, Columns.OMRNAME);
                objectMapper.MapColumn(ref _numcols, Columns.NUMCOLS);
                objectMapper.MapColumn(ref _thickness, Columns.THICKNESS);
                objectMapper.MapColumn(ref _vertspace, Columns.VERTSPACE);
                objectMapper.MapColumn(ref _horizspace, Columns.HORIZSPACE);
                objectMapper.MapColumn(ref _markwidth, Columns.MARKWIDTH);
                objectMapper.MapColumn(ref _printflag, Columns.PRINTFLAG);
            });
        }

        /// <inheritdoc />
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Keeps any nonzero omrnum, whether loaded or set by a caller; only a zero key is
            // replaced.
            if(omrnum == 0)
            {
                // The key is assigned through the property, so the write passes through
                // setFieldIfDifferent; dataSourceName goes to the generator unchanged.
                omrnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.OmrNum);
            }
        }

        /// <inheritdoc />
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        /// <summary>
        /// Returns a new definition, with new column and index arrays, on each call. _tableDef
        /// holds the single instance the class uses.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Only omrnum is primary and has a nonzero MaxNumKey, and no column is an identity
            // column. omrname is limited to 30 characters. Property strings name the backing
            // fields and do not follow a rename.
            ColumnDefinition[] columns =  
                {new ColumnDefinition(ColumnNames.OMRNUM, DataType.Integer) { Property = "_omrnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 248 },
                 new ColumnDefinition(ColumnNames.OMRNAME, DataType.Char, 30) { Property = "_omrname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.NUMCOLS, DataType.Integer) { Property = "_numcols", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.THICKNESS, DataType.Integer) { Property = "_thickness", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.VERTSPACE, DataType.Integer) { Property = "_vertspace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.HORIZSPACE, DataType.Integer) { Property = "_horizspace", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.MARKWIDTH, DataType.Integer) { Property = "_markwidth", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                 new ColumnDefinition(ColumnNames.PRINTFLAG, DataType.Integer) { Property = "_printflag", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 } };

               
            // The single index, omrtable1, covers columns[0] (omrnum) by array position and does
            // not set IsUnique. Moving omrnum within the array would change which column it
            // indexes.
            return new TableDefinition("omrtable", columns, 
                new [] {new IndexDefinition("omrtable1", new [] {columns[0]}, DbSpace.Default) },
                DbSpace.Default, typeof(omrtable), "dranerel"); 
        }
    }
}
