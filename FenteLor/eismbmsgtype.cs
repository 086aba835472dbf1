using Meldanix.Data;
using System;
using FenteLor.Common;
namespace FenteLor
{
    /// <summary>
    /// DataObject for eismbmsgtype
    /// </summary>
    [Serializable()]
    public sealed class eismbmsgtype : DataObject
    {
        #region Static Members

        private static string _tableName;

        /// <summary>
        /// The Columns class below reads _tableDef, so this initializer must stay an expression on
        /// the field. Reading Columns first runs this type's static initializer, which builds
        /// _tableDef before any column is created from it.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Column constants for eismbmsgtype
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Defines the IntegerColumn eismsgtypenum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn EISMSGTYPENUM = DatabaseColumn.Create<IntegerColumn>("eismsgtypenum", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn eismsgprojectnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn EISMSGPROJECTNUM = DatabaseColumn.Create<IntegerColumn>("eismsgprojectnum", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn eisgwoperationnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn EISGWOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>("eisgwoperationnum", _tableDef);

            /// <summary>
            /// Defines the CharColumn messagetypecode in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly CharColumn MESSAGETYPECODE = DatabaseColumn.Create<CharColumn>("messagetypecode", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn formattype in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn FORMATTYPE = DatabaseColumn.Create<IntegerColumn>("formattype", _tableDef);

            /// <summary>
            /// Defines the CharColumn xsltname in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly CharColumn XSLTNAME = DatabaseColumn.Create<CharColumn>("xsltname", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn xsltblobnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn XSLTBLOBNUM = DatabaseColumn.Create<IntegerColumn>("xsltblobnum", _tableDef);

            /// <summary>
            /// Defines the CharColumn xsdname in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly CharColumn XSDNAME = DatabaseColumn.Create<CharColumn>("xsdname", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn xsdblobnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn XSDBLOBNUM = DatabaseColumn.Create<IntegerColumn>("xsdblobnum", _tableDef);

            /// <summary>
            /// Defines the CharColumn replyxsdname in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly CharColumn REPLYXSDNAME = DatabaseColumn.Create<CharColumn>("replyxsdname", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn replyxsdblobnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn REPLYXSDBLOBNUM = DatabaseColumn.Create<IntegerColumn>("replyxsdblobnum", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn onpublishscriptid in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn ONPUBLISHSCRIPTID = DatabaseColumn.Create<IntegerColumn>("onpublishscriptid", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn onresponsescriptid in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn ONRESPONSESCRIPTID = DatabaseColumn.Create<IntegerColumn>("onresponsescriptid", _tableDef);

            /// <summary>
            /// Defines the DateTimeColumn lastmodified in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn flags in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Defines the CharColumn replyxsltname in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly CharColumn REPLYXSLTNAME = DatabaseColumn.Create<CharColumn>("replyxsltname", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn replyxsltblobnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn REPLYXSLTBLOBNUM = DatabaseColumn.Create<IntegerColumn>("replyxsltblobnum", _tableDef);

            /// <summary>
            /// Defines the CharColumn rawreplyxsdname in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly CharColumn RAWREPLYXSDNAME = DatabaseColumn.Create<CharColumn>("rawreplyxsdname", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn rawreplyxsdblobnum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn RAWREPLYXSDBLOBNUM = DatabaseColumn.Create<IntegerColumn>("rawreplyxsdblobnum", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn onpblshpostxfrmscriptid in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn ONPBLSHPOSTXFRMSCRIPTID = DatabaseColumn.Create<IntegerColumn>("onpblshpostxfrmscriptid", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn onrspnspostxfrmscriptid in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn ONRSPNSPOSTXFRMSCRIPTID = DatabaseColumn.Create<IntegerColumn>("onrspnspostxfrmscriptid", _tableDef);

            /// <summary>
            /// Defines the IntegerColumn rspnsesmsgitemtypenum in table "eismbmsgtype" that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public static readonly IntegerColumn RSPNSESMSGITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("rspnsesmsgitemtypenum", _tableDef);

            /// <summary>
            /// AllColumns struct used to get all columns for an object
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]
            {
                EISMSGTYPENUM, EISMSGPROJECTNUM, EISGWOPERATIONNUM, MESSAGETYPECODE, FORMATTYPE, XSLTNAME, XSLTBLOBNUM, XSDNAME, 
                XSDBLOBNUM, REPLYXSDNAME, REPLYXSDBLOBNUM, ONPUBLISHSCRIPTID, ONRESPONSESCRIPTID, LASTMODIFIED, FLAGS, REPLYXSLTNAME, 
                REPLYXSLTBLOBNUM, RAWREPLYXSDNAME, RAWREPLYXSDBLOBNUM, ONPBLSHPOSTXFRMSCRIPTID, ONRSPNSPOSTXFRMSCRIPTID, 
                RSPNSESMSGITEMTYPENUM
            });
        }

        /// <summary>
        /// ColumnNames constants for eismbmsgtype
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// Defines the string eismsgtypenum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string EISMSGTYPENUM = "eismsgtypenum";

            /// <summary>
            /// Defines the string eismsgprojectnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string EISMSGPROJECTNUM = "eismsgprojectnum";

            /// <summary>
            /// Defines the string eisgwoperationnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string EISGWOPERATIONNUM = "eisgwoperationnum";

            /// <summary>
            /// Defines the string messagetypecode in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string MESSAGETYPECODE = "messagetypecode";

            /// <summary>
            /// Defines the string formattype in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string FORMATTYPE = "formattype";

            /// <summary>
            /// Defines the string xsltname in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string XSLTNAME = "xsltname";

            /// <summary>
            /// Defines the string xsltblobnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string XSLTBLOBNUM = "xsltblobnum";

            /// <summary>
            /// Defines the string xsdname in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string XSDNAME = "xsdname";

            /// <summary>
            /// Defines the string xsdblobnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string XSDBLOBNUM = "xsdblobnum";

            /// <summary>
            /// Defines the string replyxsdname in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string REPLYXSDNAME = "replyxsdname";

            /// <summary>
            /// Defines the string replyxsdblobnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string REPLYXSDBLOBNUM = "replyxsdblobnum";

            /// <summary>
            /// Defines the string onpublishscriptid in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string ONPUBLISHSCRIPTID = "onpublishscriptid";

            /// <summary>
            /// Defines the string onresponsescriptid in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string ONRESPONSESCRIPTID = "onresponsescriptid";

            /// <summary>
            /// Defines the string lastmodified in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string LASTMODIFIED = "lastmodified";

            /// <summary>
            /// Defines the string flags in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string FLAGS = "flags";

            /// <summary>
            /// Defines the string replyxsltname in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string REPLYXSLTNAME = "replyxsltname";

            /// <summary>
            /// Defines the string replyxsltblobnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string REPLYXSLTBLOBNUM = "replyxsltblobnum";

            /// <summary>
            /// Defines the string rawreplyxsdname in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string RAWREPLYXSDNAME = "rawreplyxsdname";

            /// <summary>
            /// Defines the string rawreplyxsdblobnum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string RAWREPLYXSDBLOBNUM = "rawreplyxsdblobnum";

            /// <summary>
            /// Defines the string onpblshpostxfrmscriptid in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string ONPBLSHPOSTXFRMSCRIPTID = "onpblshpostxfrmscriptid";

            /// <summary>
            /// Defines the string onrspnspostxfrmscriptid in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string ONRSPNSPOSTXFRMSCRIPTID = "onrspnspostxfrmscriptid";

            /// <summary>
            /// Defines the string rspnsesmsgitemtypenum in table eismbmsgtype that is one of the columns for object "eismbmsgtype"
            /// </summary>
            public const string RSPNSESMSGITEMTYPENUM = "rspnsesmsgitemtypenum";
        }

        /// <summary>
        /// TableName constant for table eismbmsgtype
        /// </summary>
        public static string TableName
        {
            get
            {
                // The cached name comes from the class name, so it matches the "eismbmsgtype"
                // string in initTableDef only while the two stay the same. Renaming the class
                // without changing that string would make them differ.
                if(_tableName == null){ _tableName = typeof(eismbmsgtype).Name; }
                return _tableName;
            }
        }

        #endregion Static Members

        #region Database Setup

        /// <summary>
        /// Builds the table definition for the object eismbmsgtype
        /// </summary>
        /// <returns></returns>
        internal static TableDefinition initTableDef()
        {
            // Each entry links a database column to the private field named in its second
            // argument. The field name must match a declared field exactly. The primary key column
            // has to stay at index 0, because the unique index below is built from columns[0].
            // Char lengths are 32 for messagetypecode and 250 for the name columns, and values set
            // through the properties are not checked against these lengths here.
            ColumnDefinition[] columns = new ColumnDefinition[]
            {
                DefineColumn(new ColumnDefinition("eismsgtypenum", DataType.Integer), "_eismsgtypenum", true, 1088),
                DefineColumn(new ColumnDefinition("eismsgprojectnum", DataType.Integer), "_eismsgprojectnum"),
                DefineColumn(new ColumnDefinition("eisgwoperationnum", DataType.Integer), "_eisgwoperationnum"),
                DefineColumn(new ColumnDefinition("messagetypecode", DataType.Char, 32L), "_messagetypecode"),
                DefineColumn(new ColumnDefinition("formattype", DataType.Integer), "_formattype"),
                DefineColumn(new ColumnDefinition("xsltname", DataType.Char, 250L), "_xsltname"),
                DefineColumn(new ColumnDefinition("xsltblobnum", DataType.Integer), "_xsltblobnum"),
                DefineColumn(new ColumnDefinition("xsdname", DataType.Char, 250L), "_xsdname"),
                DefineColumn(new ColumnDefinition("xsdblobnum", DataType.Integer), "_xsdblobnum"),
                DefineColumn(new ColumnDefinition("replyxsdname", DataType.Char, 250L), "_replyxsdname"),
                DefineColumn(new ColumnDefinition("replyxsdblobnum", DataType.Integer), "_replyxsdblobnum"),
                DefineColumn(new ColumnDefinition("onpublishscriptid", DataType.Integer), "_onpublishscriptid"),
                DefineColumn(new ColumnDefinition("onresponsescriptid", DataType.Integer), "_onresponsescriptid"),
                DefineColumn(new ColumnDefinition("lastmodified", DataType.DateTime), "_lastmodified"),
                DefineColumn(new ColumnDefinition("flags", DataType.Integer), "_flags"),
                DefineColumn(new ColumnDefinition("replyxsltname", DataType.Char, 250L), "_replyxsltname"),
                DefineColumn(new ColumnDefinition("replyxsltblobnum", DataType.Integer), "_replyxsltblobnum"),
                DefineColumn(new ColumnDefinition("rawreplyxsdname", DataType.Char, 250L), "_rawreplyxsdname"),
                DefineColumn(new ColumnDefinition("rawreplyxsdblobnum", DataType.Integer), "_rawreplyxsdblobnum"),
                DefineColumn(new ColumnDefinition("onpblshpostxfrmscriptid", DataType.Integer), "_onpblshpostxfrmscriptid"),
                DefineColumn(new ColumnDefinition("onrspnspostxfrmscriptid", DataType.Integer), "_onrspnspostxfrmscriptid"),
                DefineColumn(new ColumnDefinition("rspnsesmsgitemtypenum", DataType.Integer), "_rspnsesmsgitemtypenum")
            };

            // The unique index covers only columns[0], the eismsgtypenum column. Inserting another
            // column in front of it would silently move the uniqueness rule onto that column.
            IndexDefinition primaryIndex = new IndexDefinition("eismbmsgtype1", new ColumnDefinition[] { columns[0] }, DbSpace.Configuration);
            // Unique means two rows can never share an eismsgtypenum. SetMaxnumKey must hand out
            // distinct keys for inserts to succeed.
            primaryIndex.IsUnique = true;

            // The table name string, DbSpace.Configuration and the index's space are kept alike
            // for both the table and its index. The trailing "dranerel" argument is passed through
            // unchanged.
            return new TableDefinition("eismbmsgtype", columns, new IndexDefinition[] { primaryIndex }, DbSpace.Configuration, typeof(eismbmsgtype), "dranerel");
        }

        /// <summary>
        /// Sets the mapping details of a column definition
        /// </summary>
        private static ColumnDefinition DefineColumn(ColumnDefinition column, string property, bool isPrimary = false, int maxNumKey = 0)
        {
            // Every column gets the same settings, so a column left as a plain call keeps
            // IsPrimary false and MaxNumKey 0. Only the key column passes true and its key number.
            column.Property = property;
            column.IsPrimary = isPrimary;
            // Identity is always off, so the database never fills in the key. It must be assigned
            // before insert, which SetMaxnumKey does.
            column.IsIdentity = false;
            column.MaxNumKey = maxNumKey;
            return column;
        }

        /// <summary>
        /// Returns the table definition for the object eismbmsgtype
        /// </summary>
        /// <returns></returns>
        protected internal override TableDefinition GetTableDefinition()
        {
            // One shared definition serves every instance. It is built once per type, not per
            // object.
            return _tableDef;
        }

        /// <summary>
        /// Defines which properties of this object are mapped to columns in the table
        /// </summary>
        /// <param name="builder"></param>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper takes the backing fields by ref, so loaded values are written straight
            // into the fields. This skips the property setters and their setFieldIfDifferent call.
            // Every field listed in initTableDef needs a matching line here, or that column is
            // never read or written for this object.
            builder.SetMapAction((objectMapper) =>
            {
                objectMapper.MapColumn(ref _eismsgtypenum, Columns.EISMSGTYPENUM);
                objectMapper.MapColumn(ref _eismsgprojectnum, Columns.EISMSGPROJECTNUM);
                objectMapper.MapColumn(ref _eisgwoperationnum, Columns.EISGWOPERATIONNUM);
                objectMapper.MapColumn(ref _messagetypecode, Columns.MESSAGETYPECODE);
                objectMapper.MapColumn(ref _formattype, Columns.FORMATTYPE);
                objectMapper.MapColumn(ref _xsltname, Columns.XSLTNAME);
                objectMapper.MapColumn(ref _xsltblobnum, Columns.XSLTBLOBNUM);
                objectMapper.MapColumn(ref _xsdname, Columns.XSDNAME);
                objectMapper.MapColumn(ref _xsdblobnum, Columns.XSDBLOBNUM);
                objectMapper.MapColumn(ref _replyxsdname, Columns.REPLYXSDNAME);
                objectMapper.MapColumn(ref _replyxsdblobnum, Columns.REPLYXSDBLOBNUM);
                objectMapper.MapColumn(ref _onpublishscriptid, Columns.ONPUBLISHSCRIPTID);
                objectMapper.MapColumn(ref _onresponsescriptid, Columns.ONRESPONSESCRIPTID);
                objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _replyxsltname, Columns.REPLYXSLTNAME);
                objectMapper.MapColumn(ref _replyxsltblobnum, Columns.REPLYXSLTBLOBNUM);
                objectMapper.MapColumn(ref _rawreplyxsdname, Columns.RAWREPLYXSDNAME);
                objectMapper.MapColumn(ref _rawreplyxsdblobnum, Columns.RAWREPLYXSDBLOBNUM);
                objectMapper.MapColumn(ref _onpblshpostxfrmscriptid, Columns.ONPBLSHPOSTXFRMSCRIPTID);
                objectMapper.MapColumn(ref _onrspnspostxfrmscriptid, Columns.ONRSPNSPOSTXFRMSCRIPTID);
                objectMapper.MapColumn(ref _rspnsesmsgitemtypenum, Columns.RSPNSESMSGITEMTYPENUM);
            });
        }

        /// <summary>
        /// Generates primary keys for an object based on what database these values are being saved to
        /// This functionally has been moved to the KeyGenerator class, but this was left for legacy purposes
        /// </summary>
        /// <param name="dataSourceName">The database these values are being saved to</param>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero is treated as "no key yet", which is also the default of a new object's long
            // field. A key that is already set is kept, so calling this again does not consume a
            // new key.
            if(eismsgtypenum == 0)
            {
                // The key comes from the data source named by the caller. The same object saved to
                // a different source gets a key from that source's counter only while its key is
                // still zero.
                eismsgtypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISMessageTypeNum);
            }
        }

        /// <summary>
        /// True if the primary key for this table is not an increasing int.
        /// This functionally has been moved to the KeyGenerator class, but this was left for legacy purposes
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        { 
            // Always false, so keys for this table are the ordinary increasing integers from
            // SetMaxnumKey.
            get{ return false; }
        }

        #endregion Database Setup

        #region Table Definition Variables

        /// <summary>
        /// Numeric fields start at 0, which SetMaxnumKey reads as an unassigned key. For the other
        /// numbers, 0 is stored as is when the object is saved without being set.
        /// </summary>
        private long _eismsgtypenum;
        private long _eismsgprojectnum;
        private long _eisgwoperationnum;
        private long _formattype;
        private long _xsltblobnum;
        private long _xsdblobnum;
        private long _replyxsdblobnum;
        private long _onpublishscriptid;
        private long _onresponsescriptid;
        private long _flags;
        private long _replyxsltblobnum;
        private long _rawreplyxsdblobnum;
        private long _onpblshpostxfrmscriptid;
        private long _onrspnspostxfrmscriptid;
        private long _rspnsesmsgitemtypenum;
        /// <summary>
        /// String and date fields start from the shared library defaults instead of null or
        /// DateTime.MinValue, so an unset value is saved as that default.
        /// </summary>
        private string _messagetypecode = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _xsltname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _xsdname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _replyxsdname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private DateTime _lastmodified = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        private string _replyxsltname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        private string _rawreplyxsdname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        #endregion Table Defaults

        #region Properties

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long eismsgtypenum
        {
            get { return _eismsgtypenum; }
            // Setting the key to 0 makes the next SetMaxnumKey call generate a new one.
            set { setFieldIfDifferent(ref _eismsgtypenum, value, "eismsgtypenum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long eismsgprojectnum
        {
            get { return _eismsgprojectnum; }
            // Every setter goes through setFieldIfDifferent with the column's own name. That name
            // must match the ColumnNames constant for the change to be tied to the right column.
            set { setFieldIfDifferent(ref _eismsgprojectnum, value, "eismsgprojectnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long eisgwoperationnum
        {
            get { return _eisgwoperationnum; }
            set { setFieldIfDifferent(ref _eisgwoperationnum, value, "eisgwoperationnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string messagetypecode
        {
            get { return _messagetypecode; }
            set { setFieldIfDifferent(ref _messagetypecode, value, "messagetypecode"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long formattype
        {
            get { return _formattype; }
            set { setFieldIfDifferent(ref _formattype, value, "formattype"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string xsltname
        {
            get { return _xsltname; }
            set { setFieldIfDifferent(ref _xsltname, value, "xsltname"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long xsltblobnum
        {
            get { return _xsltblobnum; }
            set { setFieldIfDifferent(ref _xsltblobnum, value, "xsltblobnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string xsdname
        {
            get { return _xsdname; }
            set { setFieldIfDifferent(ref _xsdname, value, "xsdname"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long xsdblobnum
        {
            get { return _xsdblobnum; }
            set { setFieldIfDifferent(ref _xsdblobnum, value, "xsdblobnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string replyxsdname
        {
            get { return _replyxsdname; }
            set { setFieldIfDifferent(ref _replyxsdname, value, "replyxsdname"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long replyxsdblobnum
        {
            get { return _replyxsdblobnum; }
            set { setFieldIfDifferent(ref _replyxsdblobnum, value, "replyxsdblobnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long onpublishscriptid
        {
            get { return _onpublishscriptid; }
            set { setFieldIfDifferent(ref _onpublishscriptid, value, "onpublishscriptid"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long onresponsescriptid
        {
            get { return _onresponsescriptid; }
            set { setFieldIfDifferent(ref _onresponsescriptid, value, "onresponsescriptid"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public DateTime lastmodified
        {
            get { return _lastmodified; }
            set { setFieldIfDifferent(ref _lastmodified, value, "lastmodified"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string replyxsltname
        {
            get { return _replyxsltname; }
            set { setFieldIfDifferent(ref _replyxsltname, value, "replyxsltname"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long replyxsltblobnum
        {
            get { return _replyxsltblobnum; }
            set { setFieldIfDifferent(ref _replyxsltblobnum, value, "replyxsltblobnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public string rawreplyxsdname
        {
            get { return _rawreplyxsdname; }
            set { setFieldIfDifferent(ref _rawreplyxsdname, value, "rawreplyxsdname"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long rawreplyxsdblobnum
        {
            get { return _rawreplyxsdblobnum; }
            set { setFieldIfDifferent(ref _rawreplyxsdblobnum, value, "rawreplyxsdblobnum"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long onpblshpostxfrmscriptid
        {
            get { return _onpblshpostxfrmscriptid; }
            set { setFieldIfDifferent(ref _onpblshpostxfrmscriptid, value, "onpblshpostxfrmscriptid"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long onrspnspostxfrmscriptid
        {
            get { return _onrspnspostxfrmscriptid; }
            set { setFieldIfDifferent(ref _onrspnspostxfrmscriptid, value, "onrspnspostxfrmscriptid"); }
        }

        /// <summary>
        /// Database-mapped field
        /// </summary>
        public long rspnsesmsgitemtypenum
        {
            get { return _rspnsesmsgitemtypenum; }
            set { setFieldIfDifferent(ref _rspnsesmsgitemtypenum, value, "rspnsesmsgitemtypenum"); }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Default constructor for a eismbmsgtype
        /// </summary>
        public eismbmsgtype()
        {
        }

        #endregion // Constructors
    }
}
