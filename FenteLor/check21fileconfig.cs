/*
 * Maps one row of a table of check file import configurations to an object: a numeric key, a name,
 * a default pocket number, a file or directory path, bank numbers and names, a flags value and a
 * type. initTableDef builds one static TableDefinition, which all instances share and which the
 * nested Columns class reads to build its column objects. InitializeColumns binds each backing
 * field to its column by reference, while property setters pass every change through
 * setFieldIfDifferent. This table has a primary key, c21confignum, and SetMaxnumKey fills it from
 * KeyGenerator when it is still zero.
 */
using System;
using Meldanix.Data;
using FenteLor;
using FenteLor.Common;

namespace FenteLor
{
    //*********************************************
    //Class: check21fileconfig
    //Description: Defines file configurations for the import of check21 files.
    //*********************************************
    [Serializable]
    public sealed class check21fileconfig : DataObject
    {
        /// <summary>
        /// Shared by every instance; Columns reads it in its own initializers, so initTableDef must
        /// not refer to Columns.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each column object is made from its name string and the shared _tableDef, in the same
        /// order used by initTableDef and InitializeColumns.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn C21CONFIGNUM = DatabaseColumn.Create<IntegerColumn>("c21confignum", _tableDef);
            public static readonly CharColumn C21CONFIGNAME = DatabaseColumn.Create<CharColumn>("c21configname", _tableDef);
            public static readonly IntegerColumn POCKETNUM = DatabaseColumn.Create<IntegerColumn>("pocketnum", _tableDef);
            public static readonly CharColumn FULLFILEPATH = DatabaseColumn.Create<CharColumn>("fullfilepath", _tableDef);
            public static readonly CharColumn RECIPIENTABA = DatabaseColumn.Create<CharColumn>("recipientaba", _tableDef);
            public static readonly CharColumn RECIPIENTNAME = DatabaseColumn.Create<CharColumn>("recipientname", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn INSTITUTIONABA = DatabaseColumn.Create<CharColumn>("institutionaba", _tableDef);
            public static readonly IntegerColumn ICLTYPE = DatabaseColumn.Create<IntegerColumn>("icltype", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(
                              C21CONFIGNUM,
              C21CONFIGNAME,
              POCKETNUM,
              FULLFILEPATH,
              RECIPIENTABA,
              RECIPIENTNAME,
              FLAGS,
              INSTITUTIONABA,
              ICLTYPE
            );
        }

        /// <summary>
        /// Const copies of the names; callers in other assemblies keep the old text until they are
        /// rebuilt.
        /// </summary>
        public static class ColumnNames
        {
            public const string C21CONFIGNUM = "c21confignum";
            public const string C21CONFIGNAME = "c21configname";
            public const string POCKETNUM = "pocketnum";
            public const string FULLFILEPATH = "fullfilepath";
            public const string RECIPIENTABA = "recipientaba";
            public const string RECIPIENTNAME = "recipientname";
            public const string FLAGS = "flags";
            public const string INSTITUTIONABA = "institutionaba";
            public const string ICLTYPE = "icltype";
        }

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }
        /// <summary>
        /// Primary key; it stays 0 until a caller sets it, the row mapping fills it, or
        /// SetMaxnumKey generates one.
        /// </summary>
        private long _c21confignum;
        /// <summary>
        /// Numeric Key
        /// </summary>
        public long c21confignum
        {
            get
            {
                return _c21confignum;
            }
            set
            {
                setFieldIfDifferent(ref _c21confignum, value, "c21confignum");
            }
        }
        private string _c21configname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Name of the configuration.
        /// </summary>
        public string c21configname
        {
            get
            {
                return _c21configname;
            }
            set
            {
                setFieldIfDifferent(ref _c21configname, value, "c21configname");
            }
        }
        private long _pocketnum;
        /// <summary>
        /// Foreign Key from processpocket table for default pocket for import.
        /// </summary>
        public long pocketnum
        {
            get
            {
                return _pocketnum;
            }
            set
            {
                setFieldIfDifferent(ref _pocketnum, value, "pocketnum");
            }
        }
        private string _fullfilepath = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Path of file or import directory to import from.
        /// </summary>
        public string fullfilepath
        {
            get
            {
                return _fullfilepath;
            }
            set
            {
                setFieldIfDifferent(ref _fullfilepath, value, "fullfilepath");
            }
        }
        private string _recipientaba = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// ABA number for the payor bank.
        /// </summary>
        public string recipientaba
        {
            get
            {
                return _recipientaba;
            }
            set
            {
                setFieldIfDifferent(ref _recipientaba, value, "recipientaba");
            }
        }
        private string _recipientname = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// Name of the recipient bank.
        /// </summary>
        public string recipientname
        {
            get
            {
                return _recipientname;
            }
            set
            {
                setFieldIfDifferent(ref _recipientname, value, "recipientname");
            }
        }
        /// <summary>
        /// Held as a plain long; nothing in this class reads or splits its bits.
        /// </summary>
        private long _flags;
        /// <summary>
        /// Defines available processes for config.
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
        /// <summary>
        /// Declared with the same CHAR width of 10 as recipientaba.
        /// </summary>
        private string _institutionaba = Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// ABA number for the payor bank.
        /// </summary>
        public string institutionaba
        {
            get
            {
                return _institutionaba;
            }
            set
            {
                setFieldIfDifferent(ref _institutionaba, value, "institutionaba");
            }
        }
        private long _icltype;
        /// <summary>
        /// ICL Type.
        /// </summary>
        public long icltype
        {
            get
            {
                return _icltype;
            }
            set
            {
                setFieldIfDifferent(ref _icltype, value, "icltype");
            }
        }
        /// <summary>
        /// Cache behind TableName; null until the first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// The table name
        /// </summary>
        public static string TableName
        {
            // Built from the class name, which matches the literal check21fileconfig passed in
            // initTableDef only while the two names stay the same; concurrent first reads store
            // the same text.
            get
            {
                if (_tableName == null)
                {
                    _tableName = typeof(check21fileconfig).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the nine backing fields by reference in the order of Columns.All; values the
        /// mapper writes skip the setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _c21confignum, Columns.C21CONFIGNUM);
                objectMapper.MapColumn(ref _c21configname, Columns.C21CONFIGNAME);
                objectMapper.MapColumn(ref _pocketnum, Columns.POCKETNUM);
                objectMapper.MapColumn(ref _fullfilepath, Columns.FULLFILEPATH);
                objectMapper.MapColumn(ref _recipientaba, Columns.RECIPIENTABA);
                objectMapper.MapColumn(ref _recipientname, Columns.RECIPIENTNAME);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _institutionaba, Columns.INSTITUTIONABA);
                objectMapper.MapColumn(ref _icltype, Columns.ICLTYPE);
            });
        }

        /// <summary>
        /// Fills the key only while it is still 0, the value a new object starts with; a key set by
        /// a caller or loaded with the row is kept. For example, an object holding c21confignum 0
        /// receives a generated number, while one holding 42 is left unchanged.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (this.c21confignum == 0)
            {
                // Passes the data source name and LegacyKeys.C21ConfigNum on to
                // KeyGenerator.GenerateLegacyKey and assigns the result through the property, so
                // the new key goes through setFieldIfDifferent like any other change.
                this.c21confignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.C21ConfigNum);
            }
        }
        public override bool UseNonStandardKeyGeneration => false;



        internal static TableDefinition initTableDef()
        {
            // c21confignum is the only column marked IsPrimary and the only one with a nonzero
            // MaxNumKey; string widths are 50 for c21configname, 255 for fullfilepath, 10 for both
            // ABA columns and 80 for recipientname.
            var columns = new[] {
            new ColumnDefinition("c21confignum", DataType.INTEGER) { Property = "_c21confignum", IsPrimary = true, IsIdentity = false, MaxNumKey = 167 },
            new ColumnDefinition("c21configname", DataType.CHAR, 50L) { Property = "_c21configname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("pocketnum", DataType.INTEGER) { Property = "_pocketnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("fullfilepath", DataType.CHAR, 255L) { Property = "_fullfilepath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("recipientaba", DataType.CHAR, 10L) { Property = "_recipientaba", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("recipientname", DataType.CHAR, 80L) { Property = "_recipientname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("flags", DataType.INTEGER) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("institutionaba", DataType.CHAR, 10L) { Property = "_institutionaba", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            new ColumnDefinition("icltype", DataType.INTEGER) { Property = "_icltype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
            };
            // Declares no indexes, passing an empty array, and places the table in the INDEX
            // space, while check21endorse and check21indforward use TABLE; the schema is dranerel,
            // as for those two.
            return new TableDefinition("check21fileconfig", columns, new IndexDefinition[0], DbSpace.INDEX, typeof(check21fileconfig), "dranerel");
        }
    }
}
