/*
 * Maps one row of the rcmbatchparseflds table onto a DataObject with fifteen columns: thirteen
 * long values and two nullable strings. Each public property writes through setFieldIfDifferent
 * with its column name, and InitializeColumns binds the same backing fields by ref to typed column
 * handles. The static _tableDef is built once by initTableDef when the type initializes.
 * GetTableDefinition hands that definition out, and the nested Columns class builds its handles
 * from it. SetMaxnumKey fills the primary key from the legacy key generator only while the key is
 * still zero.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;
// NOTE: if project does not support nullable string declarations (string?), comment out the next line
#nullable enable

namespace FenteLor
{
    /// <summary>
    /// Represents database records in the rcmbatchparseflds table
    /// </summary>
    [Serializable]
    public sealed class rcmbatchparseflds : DataObject
    {
        /// <summary>
        /// Every instance returns the same static definition object built by initTableDef, so no
        /// per-row copy of the schema exists.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Backing store for the primary key column. A value of zero means no key has been assigned
        /// yet, which is the condition SetMaxnumKey tests.
        /// </summary>
        private long _rcmparsefieldnum;
        public long rcmparsefieldnum
        {
            get { return this._rcmparsefieldnum; }
            // Each setter passes a column-name literal equal to the matching ColumnNames constant,
            // so renaming a column means updating the setter string, the constant, initTableDef
            // and Columns together.
            set { setFieldIfDifferent(ref this._rcmparsefieldnum, value, "rcmparsefieldnum"); }
        }

        private long _parsefilenum;
        public long parsefilenum
        {
            get { return this._parsefilenum; }
            set { setFieldIfDifferent(ref this._parsefilenum, value, "parsefilenum"); }
        }

        private long _destinationfield;
        public long destinationfield
        {
            get { return this._destinationfield; }
            set { setFieldIfDifferent(ref this._destinationfield, value, "destinationfield"); }
        }

        private long _rcmlinetype;
        public long rcmlinetype
        {
            get { return this._rcmlinetype; }
            set { setFieldIfDifferent(ref this._rcmlinetype, value, "rcmlinetype"); }
        }

        private long _ordernum;
        public long ordernum
        {
            get { return this._ordernum; }
            set { setFieldIfDifferent(ref this._ordernum, value, "ordernum"); }
        }

        /// <summary>
        /// Starts at the shared default string from Common.Default instead of null, so a new,
        /// unloaded row already holds that value; null is still accepted through the setter.
        /// </summary>
        private string? _datamatch = Common.Default.ONBASE_DEFAULT_STRING;
        public string? datamatch
        {
            get { return this._datamatch; }
            set { setFieldIfDifferent(ref this._datamatch, value, "datamatch"); }
        }

        /// <summary>
        /// The four position and size fields are plain longs with no range checks here, so negative
        /// or zero values pass through unchanged.
        /// </summary>
        private long _xpos;
        public long xpos
        {
            get { return this._xpos; }
            set { setFieldIfDifferent(ref this._xpos, value, "xpos"); }
        }

        private long _ypos;
        public long ypos
        {
            get { return this._ypos; }
            set { setFieldIfDifferent(ref this._ypos, value, "ypos"); }
        }

        private long _width;
        public long width
        {
            get { return this._width; }
            set { setFieldIfDifferent(ref this._width, value, "width"); }
        }

        private long _height;
        public long height
        {
            get { return this._height; }
            set { setFieldIfDifferent(ref this._height, value, "height"); }
        }

        private long _currencyformatnum;
        public long currencyformatnum
        {
            get { return this._currencyformatnum; }
            set { setFieldIfDifferent(ref this._currencyformatnum, value, "currencyformatnum"); }
        }

        private long _dateformat;
        public long dateformat
        {
            get { return this._dateformat; }
            set { setFieldIfDifferent(ref this._dateformat, value, "dateformat"); }
        }

        private long _dateseparator;
        public long dateseparator
        {
            get { return this._dateseparator; }
            set { setFieldIfDifferent(ref this._dateseparator, value, "dateseparator"); }
        }

        private long _processflag;
        public long processflag
        {
            get { return this._processflag; }
            set { setFieldIfDifferent(ref this._processflag, value, "processflag"); }
        }

        /// <summary>
        /// Initialized the same way as _datamatch. The column is declared with size 2, but nothing
        /// in this class limits the string length.
        /// </summary>
        private string? _stripp = Common.Default.ONBASE_DEFAULT_STRING;
        public string? stripp
        {
            get { return this._stripp; }
            set { setFieldIfDifferent(ref this._stripp, value, "stripp"); }
        }

        /// <summary>
        /// Cached after the first read of TableName. If two threads read it concurrently, both may
        /// assign it, but both write the same string.
        /// </summary>
        private static string? _tableName;
        public static string TableName
        {
            get
            {
                // typeof(...).Name gives the class name, which is identical to the table name
                // passed to the TableDefinition constructor, so the two stay in step only while
                // the class keeps that name.
                if (_tableName == null) { _tableName = typeof(rcmbatchparseflds).Name; }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps the fields in the same order as the column array in initTableDef and Columns.All.
        /// Passing each field by ref gives the mapper the field's storage itself rather than a copy
        /// of its current value.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) =>
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _rcmparsefieldnum, Columns.RCMPARSEFIELDNUM);
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _destinationfield, Columns.DESTINATIONFIELD);
                objectMapper.MapColumn(ref _rcmlinetype, Columns.RCMLINETYPE);
                objectMapper.MapColumn(ref _ordernum, Columns.ORDERNUM);
                objectMapper.MapColumn(ref _datamatch, Columns.DATAMATCH);
                objectMapper.MapColumn(ref _xpos, Columns.XPOS);
                objectMapper.MapColumn(ref _ypos, Columns.YPOS);
                objectMapper.MapColumn(ref _width, Columns.WIDTH);
                objectMapper.MapColumn(ref _height, Columns.HEIGHT);
                objectMapper.MapColumn(ref _currencyformatnum, Columns.CURRENCYFORMATNUM);
                objectMapper.MapColumn(ref _dateformat, Columns.DATEFORMAT);
                objectMapper.MapColumn(ref _dateseparator, Columns.DATESEPARATOR);
                objectMapper.MapColumn(ref _processflag, Columns.PROCESSFLAG);
                objectMapper.MapColumn(ref _stripp, Columns.STRIPP);
            });

        /// <summary>
        /// Fills the key only when it is zero. For example, a new object with rcmparsefieldnum 0
        /// receives a generated key from dataSourceName, while one whose caller already set 42
        /// keeps 42.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (rcmparsefieldnum == 0)
            {
                // Goes through the public property rather than the field, so the generated key
                // takes the same setFieldIfDifferent path as any caller assignment.
                rcmparsefieldnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RCMBatchParseFieldsNum);
            }

        }

        /// <summary>
        /// Reports false, so key assignment for this type stays on the standard path, of which
        /// SetMaxnumKey is the override shown.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Static and assigned by initTableDef during type initialization. Columns reads this field
        /// in its own static initializers, and accessing it forces this type's initialization
        /// first, so those handles never see it before it is set.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds each column with its name, data type, backing-field name and key flags, then
        /// bundles the columns, one index and the storage space into a TableDefinition.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition rcmparsefieldnum = new ColumnDefinition("rcmparsefieldnum", DataType.Integer);
            // Each Property string matches a private field name exactly, so a field rename must be
            // mirrored in these strings.
            rcmparsefieldnum.Property = "_rcmparsefieldnum";
            // rcmparsefieldnum is the only column marked primary, and it is also the only column
            // with a nonzero MaxNumKey. All other columns set it to 0.
            rcmparsefieldnum.IsPrimary = true;
            // IsIdentity is false, so key values come from SetMaxnumKey and the key generator, not
            // from the database.
            rcmparsefieldnum.IsIdentity = false;
            rcmparsefieldnum.MaxNumKey = 1348;

            ColumnDefinition parsefilenum = new ColumnDefinition("parsefilenum", DataType.Integer);
            parsefilenum.Property = "_parsefilenum";
            parsefilenum.IsPrimary = false;
            parsefilenum.IsIdentity = false;
            parsefilenum.MaxNumKey = 0;

            ColumnDefinition destinationfield = new ColumnDefinition("destinationfield", DataType.Integer);
            destinationfield.Property = "_destinationfield";
            destinationfield.IsPrimary = false;
            destinationfield.IsIdentity = false;
            destinationfield.MaxNumKey = 0;

            ColumnDefinition rcmlinetype = new ColumnDefinition("rcmlinetype", DataType.Integer);
            rcmlinetype.Property = "_rcmlinetype";
            rcmlinetype.IsPrimary = false;
            rcmlinetype.IsIdentity = false;
            rcmlinetype.MaxNumKey = 0;

            ColumnDefinition ordernum = new ColumnDefinition("ordernum", DataType.Integer);
            ordernum.Property = "_ordernum";
            ordernum.IsPrimary = false;
            ordernum.IsIdentity = false;
            ordernum.MaxNumKey = 0;

            // The two Char columns take an explicit size as the third argument: 51 for datamatch
            // and 2 for stripp. The Integer columns take none.
            ColumnDefinition datamatch = new ColumnDefinition("datamatch", DataType.Char, 51);
            datamatch.Property = "_datamatch";
            datamatch.IsPrimary = false;
            datamatch.IsIdentity = false;
            datamatch.MaxNumKey = 0;

            ColumnDefinition xpos = new ColumnDefinition("xpos", DataType.Integer);
            xpos.Property = "_xpos";
            xpos.IsPrimary = false;
            xpos.IsIdentity = false;
            xpos.MaxNumKey = 0;

            ColumnDefinition ypos = new ColumnDefinition("ypos", DataType.Integer);
            ypos.Property = "_ypos";
            ypos.IsPrimary = false;
            ypos.IsIdentity = false;
            ypos.MaxNumKey = 0;

            ColumnDefinition width = new ColumnDefinition("width", DataType.Integer);
            width.Property = "_width";
            width.IsPrimary = false;
            width.IsIdentity = false;
            width.MaxNumKey = 0;

            ColumnDefinition height = new ColumnDefinition("height", DataType.Integer);
            height.Property = "_height";
            height.IsPrimary = false;
            height.IsIdentity = false;
            height.MaxNumKey = 0;

            ColumnDefinition currencyformatnum = new ColumnDefinition("currencyformatnum", DataType.Integer);
            currencyformatnum.Property = "_currencyformatnum";
            currencyformatnum.IsPrimary = false;
            currencyformatnum.IsIdentity = false;
            currencyformatnum.MaxNumKey = 0;

            ColumnDefinition dateformat = new ColumnDefinition("dateformat", DataType.Integer);
            dateformat.Property = "_dateformat";
            dateformat.IsPrimary = false;
            dateformat.IsIdentity = false;
            dateformat.MaxNumKey = 0;

            ColumnDefinition dateseparator = new ColumnDefinition("dateseparator", DataType.Integer);
            dateseparator.Property = "_dateseparator";
            dateseparator.IsPrimary = false;
            dateseparator.IsIdentity = false;
            dateseparator.MaxNumKey = 0;

            ColumnDefinition processflag = new ColumnDefinition("processflag", DataType.Integer);
            processflag.Property = "_processflag";
            processflag.IsPrimary = false;
            processflag.IsIdentity = false;
            processflag.MaxNumKey = 0;

            ColumnDefinition stripp = new ColumnDefinition("stripp", DataType.Char, 2);
            stripp.Property = "_stripp";
            stripp.IsPrimary = false;
            stripp.IsIdentity = false;
            stripp.MaxNumKey = 0;

            // The only index covers the primary key column alone and is unique, so two rows with
            // the same rcmparsefieldnum cannot coexist. It uses the same DbSpace.SubObj as the
            // table.
            IndexDefinition index1 = new IndexDefinition("rcmbatchparseflds1", new ColumnDefinition[] { rcmparsefieldnum }, DbSpace.SubObj);
            index1.IsUnique = true;

            // Column order in this array matches the mapping order in InitializeColumns and the
            // order of Columns.All. Keep all three aligned when adding or removing a column.
            TableDefinition tableDef = new TableDefinition("rcmbatchparseflds",
                new ColumnDefinition[]
                {
                            rcmparsefieldnum,
                            parsefilenum,
                            destinationfield,
                            rcmlinetype,
                            ordernum,
                            datamatch,
                            xpos,
                            ypos,
                            width,
                            height,
                            currencyformatnum,
                            dateformat,
                            dateseparator,
                            processflag,
                            stripp
                },

                new IndexDefinition[]
                {
                            index1
                },
                DbSpace.SubObj, typeof(rcmbatchparseflds), "dranerel");
            return tableDef;
        }

        /// <summary>
        /// Contains references to column definitions of the rcmbatchparseflds table
        /// </summary>
        public static class Columns
        {
            /// <summary>
            /// Each handle is looked up by column name in _tableDef, so the string must equal a
            /// name given to a ColumnDefinition in initTableDef. Integer columns use IntegerColumn
            /// and Char columns use CharColumn.
            /// </summary>
            public static readonly IntegerColumn RCMPARSEFIELDNUM = DatabaseColumn.Create<IntegerColumn>("rcmparsefieldnum", _tableDef);
            public static readonly IntegerColumn PARSEFILENUM = DatabaseColumn.Create<IntegerColumn>("parsefilenum", _tableDef);
            public static readonly IntegerColumn DESTINATIONFIELD = DatabaseColumn.Create<IntegerColumn>("destinationfield", _tableDef);
            public static readonly IntegerColumn RCMLINETYPE = DatabaseColumn.Create<IntegerColumn>("rcmlinetype", _tableDef);
            public static readonly IntegerColumn ORDERNUM = DatabaseColumn.Create<IntegerColumn>("ordernum", _tableDef);
            public static readonly CharColumn DATAMATCH = DatabaseColumn.Create<CharColumn>("datamatch", _tableDef);
            public static readonly IntegerColumn XPOS = DatabaseColumn.Create<IntegerColumn>("xpos", _tableDef);
            public static readonly IntegerColumn YPOS = DatabaseColumn.Create<IntegerColumn>("ypos", _tableDef);
            public static readonly IntegerColumn WIDTH = DatabaseColumn.Create<IntegerColumn>("width", _tableDef);
            public static readonly IntegerColumn HEIGHT = DatabaseColumn.Create<IntegerColumn>("height", _tableDef);
            public static readonly IntegerColumn CURRENCYFORMATNUM = DatabaseColumn.Create<IntegerColumn>("currencyformatnum", _tableDef);
            public static readonly IntegerColumn DATEFORMAT = DatabaseColumn.Create<IntegerColumn>("dateformat", _tableDef);
            public static readonly IntegerColumn DATESEPARATOR = DatabaseColumn.Create<IntegerColumn>("dateseparator", _tableDef);
            public static readonly IntegerColumn PROCESSFLAG = DatabaseColumn.Create<IntegerColumn>("processflag", _tableDef);
            public static readonly CharColumn STRIPP = DatabaseColumn.Create<CharColumn>("stripp", _tableDef);
            /// <summary>
            /// Groups all fifteen handles in table order. It is declared after them because static
            /// initializers run in textual order, and earlier entries would still be null if All
            /// came first.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                RCMPARSEFIELDNUM,
                PARSEFILENUM,
                DESTINATIONFIELD,
                RCMLINETYPE,
                ORDERNUM,
                DATAMATCH,
                XPOS,
                YPOS,
                WIDTH,
                HEIGHT,
                CURRENCYFORMATNUM,
                DATEFORMAT,
                DATESEPARATOR,
                PROCESSFLAG,
                STRIPP });
        }

        /// <summary>
        /// Contains string constants representing column names of the rcmbatchparseflds table
        /// </summary>
        public static class ColumnNames
        {
            /// <summary>
            /// These are compile-time constants, usable where a constant expression is required,
            /// such as switch labels. They repeat the literals used in the setters, initTableDef
            /// and Columns, and must stay equal to them.
            /// </summary>
            public const string RCMPARSEFIELDNUM = "rcmparsefieldnum";
            public const string PARSEFILENUM = "parsefilenum";
            public const string DESTINATIONFIELD = "destinationfield";
            public const string RCMLINETYPE = "rcmlinetype";
            public const string ORDERNUM = "ordernum";
            public const string DATAMATCH = "datamatch";
            public const string XPOS = "xpos";
            public const string YPOS = "ypos";
            public const string WIDTH = "width";
            public const string HEIGHT = "height";
            public const string CURRENCYFORMATNUM = "currencyformatnum";
            public const string DATEFORMAT = "dateformat";
            public const string DATESEPARATOR = "dateseparator";
            public const string PROCESSFLAG = "processflag";
            public const string STRIPP = "stripp";
        }
    }
}
