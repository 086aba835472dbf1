/*
 * Maps one row of the cadwatermark table onto an object. Nine private fields hold the column
 * values, public properties expose them, and each setter passes the change and its column name to
 * setFieldIfDifferent from the DataObject base. A single static TableDefinition, built by
 * initTableDef when the type is first initialized, describes the columns, their types and lengths,
 * and one three-column index; GetTableDefinition hands that same instance to the base class. The
 * nested Columns class builds typed column objects against that definition, and InitializeColumns
 * binds each field to its column object. No column is marked as a primary key.
 */
using System;

using Meldanix.Data;
using Meldanix.Data.SqlServer;
using Meldanix.Data.Oracle;

namespace FenteLor
{
    /// <summary>
    /// Database object representation for the cadwatermark table
    /// </summary>
    [System.Serializable()]
    public sealed partial class cadwatermark : DataObject
    {
        #region Fields
        /// <summary>
        /// Leading column of the cadwatermark1 index, followed there by watermarkloc and
        /// watermarktype.
        /// </summary>
        long _itemtypenum;
        /// <summary>
        /// String fields start from the shared default in Common.Default; the column definition
        /// gives this one a length of 255.
        /// </summary>
        string _watermarktext = Common.Default.ONBASE_DEFAULT_STRING;
        long _watermarkloc;
        long _watermarktype;
        /// <summary>
        /// Size is kept as text with a declared column length of 16, not as a number.
        /// </summary>
        string _watermarksize = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Numeric fields have no initializer, so a new object holds 0 here until a value is set or
        /// mapped in.
        /// </summary>
        long _watermarkunits;
        /// <summary>
        /// The column definition gives this field a length of 100 characters.
        /// </summary>
        string _watermarkfont = Common.Default.ONBASE_DEFAULT_STRING;
        long _watermarkcolor;
        /// <summary>
        /// flags is a plain integer column; this class defines no bit meanings for it.
        /// </summary>
        long _flags;
        #endregion

        #region TableDef

        /// <summary>
        /// Static, so every instance shares one definition; initTableDef assigns it during type
        /// initialization, which runs before the nested Columns class can read it.
        /// </summary>
        [NonSerialized()]
        static TableDefinition _tableDef= initTableDef();

        /// <summary>
        /// Returns the shared static definition rather than building a new one, so every call sees
        /// the same object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Type Identifier - Document, Keyword, File Folder, etc.
        /// (Maps to itemtypenum in database table [cadwatermark])
        /// </summary>
        public long itemtypenum
        {
            get
            {
                return _itemtypenum;
            }

            set
            {
                // The string passed is the column name, the same as ColumnNames.ITEMTYPENUM; keep
                // the two in step if the column is renamed.
                setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Text of watermark
        /// (Maps to watermarktext in database table [cadwatermark])
        /// </summary>
        public string watermarktext
        {
            get
            {
                return _watermarktext;
            }

            set
            {
                // Writes go through setFieldIfDifferent instead of assigning _watermarktext
                // directly, so the base class receives the column name along with the new value.
                setFieldIfDifferent(ref _watermarktext, value, "watermarktext");
            }
        }

        /// <summary>
        /// Location of the watermark 0 = top, 1 = center, 2 = bottom
        /// (Maps to watermarkloc in database table [cadwatermark])
        /// </summary>
        public long watermarkloc
        {
            get
            {
                return _watermarkloc;
            }

            set
            {
                // The 0, 1 and 2 values listed above are not checked here; any long is passed on.
                setFieldIfDifferent(ref _watermarkloc, value, "watermarkloc");
            }
        }

        /// <summary>
        /// Type of watermark font 0 = text, 1 = bitmaps, 2 = lineset
        /// (Maps to watermarktype in database table [cadwatermark])
        /// </summary>
        public long watermarktype
        {
            get
            {
                return _watermarktype;
            }

            set
            {
                // As with location, no range check is made on the type code before it is handed
                // on.
                setFieldIfDifferent(ref _watermarktype, value, "watermarktype");
            }
        }

        /// <summary>
        /// Size of watermark text
        /// (Maps to watermarksize in database table [cadwatermark])
        /// </summary>
        public string watermarksize
        {
            get
            {
                return _watermarksize;
            }

            set
            {
                // The 16-character length comes only from the column definition; this setter
                // neither trims nor checks the length.
                setFieldIfDifferent(ref _watermarksize, value, "watermarksize");
            }
        }

        /// <summary>
        /// Points or ridealong.
        /// (Maps to watermarkunits in database table [cadwatermark])
        /// </summary>
        public long watermarkunits
        {
            get
            {
                return _watermarkunits;
            }

            set
            {
                setFieldIfDifferent(ref _watermarkunits, value, "watermarkunits");
            }
        }

        /// <summary>
        /// Text font used for watermark
        /// (Maps to watermarkfont in database table [cadwatermark])
        /// </summary>
        public string watermarkfont
        {
            get
            {
                return _watermarkfont;
            }

            set
            {
                setFieldIfDifferent(ref _watermarkfont, value, "watermarkfont");
            }
        }

        /// <summary>
        /// Color of watermark text, 0 is Black, 1 is White, 2 is Red, 3 is Gree
        /// (Maps to watermarkcolor in database table [cadwatermark])
        /// </summary>
        public long watermarkcolor
        {
            get
            {
                return _watermarkcolor;
            }

            set
            {
                // Colour codes are passed through unchanged; nothing here limits them to the
                // listed values.
                setFieldIfDifferent(ref _watermarkcolor, value, "watermarkcolor");
            }
        }

        /// <summary>
        /// Watermark Flags
        /// (Maps to flags in database table [cadwatermark])
        /// </summary>
        public long flags
        {
            get
            {
                return _flags;
            }

            set
            {
                setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        #endregion

        #region Table and Column Names
        
        public static class Columns
        {
            /// <summary>
            /// Each column object is created from its name and _tableDef, so these names must match
            /// those given in initTableDef.
            /// </summary>
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            /// <summary>
            /// Text columns use CharColumn and numeric ones IntegerColumn, following the DataType
            /// given for the same name in initTableDef.
            /// </summary>
            public static readonly CharColumn WATERMARKTEXT = DatabaseColumn.Create<CharColumn>("watermarktext", _tableDef);
            public static readonly IntegerColumn WATERMARKLOC = DatabaseColumn.Create<IntegerColumn>("watermarkloc", _tableDef);
            public static readonly IntegerColumn WATERMARKTYPE = DatabaseColumn.Create<IntegerColumn>("watermarktype", _tableDef);
            public static readonly CharColumn WATERMARKSIZE = DatabaseColumn.Create<CharColumn>("watermarksize", _tableDef);
            public static readonly IntegerColumn WATERMARKUNITS = DatabaseColumn.Create<IntegerColumn>("watermarkunits", _tableDef);
            public static readonly CharColumn WATERMARKFONT = DatabaseColumn.Create<CharColumn>("watermarkfont", _tableDef);
            public static readonly IntegerColumn WATERMARKCOLOR = DatabaseColumn.Create<IntegerColumn>("watermarkcolor", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All groups the nine columns in the same order as the fields and the column
            /// definitions.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(ITEMTYPENUM, WATERMARKTEXT, WATERMARKLOC, WATERMARKTYPE, WATERMARKSIZE, WATERMARKUNITS, WATERMARKFONT, WATERMARKCOLOR, FLAGS);
        }

        public static class ColumnNames
        {
            /// <summary>
            /// Plain constants for code that needs a column name as text; they repeat the strings
            /// used in Columns and initTableDef.
            /// </summary>
            public const string ITEMTYPENUM = "itemtypenum";
            public const string WATERMARKTEXT = "watermarktext";
            public const string WATERMARKLOC = "watermarkloc";
            public const string WATERMARKTYPE = "watermarktype";
            public const string WATERMARKSIZE = "watermarksize";
            public const string WATERMARKUNITS = "watermarkunits";
            public const string WATERMARKFONT = "watermarkfont";
            public const string WATERMARKCOLOR = "watermarkcolor";
            public const string FLAGS = "flags";
        }
        #endregion

        #region Methods

        private static string _tableName;
        public static string TableName
        {
            get
            {
                // Filled on first read and reused afterwards. TableName comes from the class name,
                // while the definition uses the literal "cadwatermark", so renaming the class
                // changes one but not the other.
                if (_tableName == null)
                {
                    _tableName = typeof(cadwatermark).Name;
                }
                return _tableName;
            }
        }
        
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapping is given as a delegate. Each MapColumn call receives a field by ref, so
            // the mapper can both read and assign this instance's storage.
            builder.SetMapAction(objectMapper =>
            {
                // Order follows the column definitions. Adding a column means adding a field, a
                // property, Columns and ColumnNames entries, a map line and a ColumnDefinition,
                // all kept in step.
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _watermarktext, Columns.WATERMARKTEXT);
                objectMapper.MapColumn(ref _watermarkloc, Columns.WATERMARKLOC);
                objectMapper.MapColumn(ref _watermarktype, Columns.WATERMARKTYPE);
                objectMapper.MapColumn(ref _watermarksize, Columns.WATERMARKSIZE);
                objectMapper.MapColumn(ref _watermarkunits, Columns.WATERMARKUNITS);
                objectMapper.MapColumn(ref _watermarkfont, Columns.WATERMARKFONT);
                objectMapper.MapColumn(ref _watermarkcolor, Columns.WATERMARKCOLOR);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        
        /// <summary>
        /// The body is empty, so calling it changes nothing on this object; no column definition
        /// sets MaxNumKey above 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false for every instance, reporting that this table does not take the
        /// non-standard key generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }
        
        /// <summary>
        /// A default constructor. 
        /// </summary>
        public cadwatermark() : base()
        {
        }

        /// <summary>
        /// Builds the table description once: nine column definitions, each naming its backing
        /// field in Property, and one index.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            // Every column has IsPrimary and IsIdentity false and MaxNumKey 0, so none serves as a
            // primary or identity key. The Char columns carry lengths 255, 16 and 100.
            var cols = new ColumnDefinition[] {
                    new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarktext", DataType.Char, 255) { Property = "_watermarktext", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarkloc", DataType.Integer) { Property = "_watermarkloc", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarktype", DataType.Integer) { Property = "_watermarktype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarksize", DataType.Char, 16) { Property = "_watermarksize", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarkunits", DataType.Integer) { Property = "_watermarkunits", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarkfont", DataType.Char, 100) { Property = "_watermarkfont", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("watermarkcolor", DataType.Integer) { Property = "_watermarkcolor", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
                    new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }            };

            // Index cadwatermark1 spans cols[0], cols[2] and cols[3], that is itemtypenum,
            // watermarkloc and watermarktype. These positions track the array order, so inserting
            // a column ahead of them shifts which columns the index covers.
            var idxs = new IndexDefinition[] {
                new IndexDefinition("cadwatermark1", new ColumnDefinition[] { cols[0], cols[2], cols[3] }, DbSpace.Unspecified)
            };

            // The definition also records the physical table name, the Unspecified DbSpace, the
            // mapped type and a further string argument passed through as given.
            return new TableDefinition("cadwatermark", cols, idxs, DbSpace.Unspecified, typeof(cadwatermark), "dranerel");
        }
        #endregion
    }
}
