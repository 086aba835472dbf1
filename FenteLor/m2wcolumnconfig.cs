using System;
using Meldanix.Data;

namespace FenteLor
{
#pragma warning disable SA1649
    /// <summary>M2WColumnConfig - Generated code</summary>
    [Serializable]
    public sealed class m2wcolumnconfig : DataObject
    {
        /// <summary>Field definition for columnconfignum</summary>
        private long _columnconfignum;
        /// <summary>Field definition for columntype</summary>
        private long _columntype;
        /// <summary>Field definition for querycolumnname</summary>
        private string _querycolumnname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for mwcolumnwidth</summary>
        private string _mwcolumnwidth = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for displayname</summary>
        private string _displayname = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for tooltip</summary>
        private string _tooltip = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for sortdirection</summary>
        private long _sortdirection;
        /// <summary>Field definition for sortseqnum</summary>
        private long _sortseqnum;
        /// <summary>Field definition for cellalignmentcode</summary>
        private long _cellalignmentcode;
        /// <summary>Field definition for headeralignmentcode</summary>
        private long _headeralignmentcode;
        /// <summary>Field definition for dataformatstring</summary>
        private string _dataformatstring = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for flags</summary>
        private long _flags;

        /// <summary>Table name</summary>
        private static string _tableName;

        /// <summary>
        /// TableDefinition for the m2wcolumnconfig table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // All instances share this one static definition, so a change to it reaches every
            // column configuration.
            return _tableDef;
        }

        /// <summary>Primary key identifier</summary>
        public long columnconfignum
        {
            get
            {
                return this._columnconfignum;
            }
            set
            {
                // Zero means unassigned. SetMaxnumKey only fills a zero key, so a nonzero value
                // set here is kept as the key.
                this.setFieldIfDifferent(ref _columnconfignum, value, "columnconfignum");
            }
        }
        /// <summary>A MWColumn value corresponding to ColumnType</summary>
        public long columntype
        {
            get
            {
                return this._columntype;
            }
            set
            {
                // This is stored as a plain integer, and no range check is made here.
                this.setFieldIfDifferent(ref _columntype, value, "columntype");
            }
        }
        /// <summary>The value of the column</summary>
        public string querycolumnname
        {
            get
            {
                return this._querycolumnname;
            }
            set
            {
                this.setFieldIfDifferent(ref _querycolumnname, value, "querycolumnname");
            }
        }
        /// <summary>The width of the column, represented as either a ratio of windowwidth-100 or px</summary>
        public string mwcolumnwidth
        {
            get
            {
                return this._mwcolumnwidth;
            }
            set
            {
                // The width is kept as text and not parsed here. Its column size is 10, so a
                // longer width string does not fit the declared size.
                this.setFieldIfDifferent(ref _mwcolumnwidth, value, "mwcolumnwidth");
            }
        }
        /// <summary>The changed name of the column</summary>
        public string displayname
        {
            get
            {
                return this._displayname;
            }
            set
            {
                // The display name and tooltip are declared with size 255. The setters check no
                // length.
                this.setFieldIfDifferent(ref _displayname, value, "displayname");
            }
        }
        /// <summary>The tooltip that appears over the column header</summary>
        public string tooltip
        {
            get
            {
                return this._tooltip;
            }
            set
            {
                this.setFieldIfDifferent(ref _tooltip, value, "tooltip");
            }
        }
        /// <summary>The direction for this column when sorting on this column</summary>
        public long sortdirection
        {
            get
            {
                return this._sortdirection;
            }
            set
            {
                // This is stored as a plain integer, and the setter accepts any long.
                this.setFieldIfDifferent(ref _sortdirection, value, "sortdirection");
            }
        }
        /// <summary>The preferrential order for the sort when sorting on this column</summary>
        public long sortseqnum
        {
            get
            {
                return this._sortseqnum;
            }
            set
            {
                // No uniqueness or ordering between columns is checked here, so two columns may
                // share a sequence number.
                this.setFieldIfDifferent(ref _sortseqnum, value, "sortseqnum");
            }
        }
        /// <summary>The alignment of the text in the cell</summary>
        public long cellalignmentcode
        {
            get
            {
                return this._cellalignmentcode;
            }
            set
            {
                this.setFieldIfDifferent(ref _cellalignmentcode, value, "cellalignmentcode");
            }
        }
        /// <summary>The alignment of the header text</summary>
        public long headeralignmentcode
        {
            get
            {
                return this._headeralignmentcode;
            }
            set
            {
                this.setFieldIfDifferent(ref _headeralignmentcode, value, "headeralignmentcode");
            }
        }
        /// <summary>The .NET format string for displaying this column</summary>
        public string dataformatstring
        {
            get
            {
                return this._dataformatstring;
            }
            set
            {
                // This is not checked against .NET format syntax here. The column size is 100.
                this.setFieldIfDifferent(ref _dataformatstring, value, "dataformatstring");
            }
        }
        /// <summary>Flags that can be on or off</summary>
        public long flags
        {
            get
            {
                return this._flags;
            }
            set
            {
                // The whole value is replaced. To change one flag, read flags, combine the bit,
                // and assign the result, or the other bits are lost.
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Gets the name of the table used to store this object
        /// </summary>
        public static string TableName
        {
            get
            {
                if (null == _tableName)
                {
                    // This follows the class name, so renaming the class changes TableName but not
                    // the literal given to TableDefinition. Concurrent first calls write the same
                    // string.
                    _tableName = typeof(m2wcolumnconfig).Name;
                }

                return m2wcolumnconfig._tableName;
            }
        }

        /// <summary>
        /// Method to initialize the columns of the table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Fields are bound by reference, so mapped values skip the setters. Every field
                // mapped here also needs a matching Property string in initTableDef.
                objectMapper.MapColumn(ref _columnconfignum, Columns.COLUMNCONFIGNUM);
                objectMapper.MapColumn(ref _columntype, Columns.COLUMNTYPE);
                objectMapper.MapColumn(ref _querycolumnname, Columns.QUERYCOLUMNNAME);
                objectMapper.MapColumn(ref _mwcolumnwidth, Columns.MWCOLUMNWIDTH);
                objectMapper.MapColumn(ref _displayname, Columns.DISPLAYNAME);
                objectMapper.MapColumn(ref _tooltip, Columns.TOOLTIP);
                objectMapper.MapColumn(ref _sortdirection, Columns.SORTDIRECTION);
                objectMapper.MapColumn(ref _sortseqnum, Columns.SORTSEQNUM);
                objectMapper.MapColumn(ref _cellalignmentcode, Columns.CELLALIGNMENTCODE);
                objectMapper.MapColumn(ref _headeralignmentcode, Columns.HEADERALIGNMENTCODE);
                objectMapper.MapColumn(ref _dataformatstring, Columns.DATAFORMATSTRING);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }
        /// <summary>Used to generate keys for certain legacy keys</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. An existing key is kept, and calling this twice draws
            // one key at most.
            if (0 == columnconfignum)
            {
                // If the generator returns zero, the key stays unassigned and a later call asks
                // again.
                // This is set through the property, so a generated key passes through
                // setFieldIfDifferent like any caller edit.
                this.columnconfignum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ColumnConfigNum);
            }
        }
        /// <summary>Used to check if this type uses a custom GetNextKey method</summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>Initializes the table definition</summary>
        internal static TableDefinition initTableDef()
        {
            // The array sizes must equal the entries filled below. Adding a column without
            // resizing throws during static initialization and leaves the type unusable.
            var columns = new ColumnDefinition[12];
            var indices = new IndexDefinition[2];

            columns[0] = new ColumnDefinition("columnconfignum", DataType.Integer);
            // Property names the private field as text. A field rename needs this string updated,
            // and the compiler will not flag it.
            columns[0].Property = "_columnconfignum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only this primary key column has a nonzero MaxNumKey. It is the column SetMaxnumKey
            // fills.
            columns[0].MaxNumKey = 501;
            columns[1] = new ColumnDefinition("columntype", DataType.Integer);
            columns[1].Property = "_columntype";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // The name stored here is the one indexed by the second index below. The column size
            // is 100.
            columns[2] = new ColumnDefinition("querycolumnname", DataType.Char_Nullable, 100);
            columns[2].Property = "_querycolumnname";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("mwcolumnwidth", DataType.Char_Nullable, 10);
            columns[3].Property = "_mwcolumnwidth";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("displayname", DataType.Char_Nullable, 255);
            columns[4].Property = "_displayname";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("tooltip", DataType.Char_Nullable, 255);
            columns[5].Property = "_tooltip";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("sortdirection", DataType.Integer);
            columns[6].Property = "_sortdirection";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new ColumnDefinition("sortseqnum", DataType.Integer);
            columns[7].Property = "_sortseqnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new ColumnDefinition("cellalignmentcode", DataType.Integer);
            columns[8].Property = "_cellalignmentcode";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new ColumnDefinition("headeralignmentcode", DataType.Integer);
            columns[9].Property = "_headeralignmentcode";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new ColumnDefinition("dataformatstring", DataType.Char_Nullable, 100);
            columns[10].Property = "_dataformatstring";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            // This is a single integer holding all flags together.
            columns[11] = new ColumnDefinition("flags", DataType.Integer);
            columns[11].Property = "_flags";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            // Only the key index is unique. Other rows may repeat any non-key value.
            indices[0] = new IndexDefinition("m2wcolumnconfig1", new[] { columns[0] }, DbSpace.IndexPrimary);
            indices[0].IsUnique = true;
            // This index uses columns[2], which is querycolumnname, not columntype. Reordering the
            // array above moves the index to another column.
            indices[1] = new IndexDefinition("m2wcolumnconfig2", new[] { columns[2] }, DbSpace.IndexPrimary);

            // The literal table name is independent of the class name, and TableName reads the
            // class name. Both must be renamed together.
            return new TableDefinition("m2wcolumnconfig", columns, indices, DbSpace.DataPrimary, typeof(m2wcolumnconfig), "dranerel");
        }
        /// <summary>Default constructor</summary>
        public m2wcolumnconfig()
        {
        }

        /// <summary>Metadata handles to the columns</summary>
        public static class Columns
        {
            /// <summary>Primary key identifier</summary>
            public static readonly IntegerColumn COLUMNCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("columnconfignum", _tableDef);
            /// <summary>A MWColumn value corresponding to ColumnType</summary>
            public static readonly IntegerColumn COLUMNTYPE = DatabaseColumn.Create<IntegerColumn>("columntype", _tableDef);
            /// <summary>The value of the column</summary>
            public static readonly CharColumn QUERYCOLUMNNAME = DatabaseColumn.Create<CharColumn>("querycolumnname", _tableDef);
            /// <summary>The width of the column, represented as either a ratio of windowwidth-100 or px</summary>
            public static readonly CharColumn MWCOLUMNWIDTH = DatabaseColumn.Create<CharColumn>("mwcolumnwidth", _tableDef);
            /// <summary>The changed name of the column</summary>
            public static readonly CharColumn DISPLAYNAME = DatabaseColumn.Create<CharColumn>("displayname", _tableDef);
            /// <summary>The tooltip that appears over the column header</summary>
            public static readonly CharColumn TOOLTIP = DatabaseColumn.Create<CharColumn>("tooltip", _tableDef);
            /// <summary>The direction for this column when sorting on this column</summary>
            public static readonly IntegerColumn SORTDIRECTION = DatabaseColumn.Create<IntegerColumn>("sortdirection", _tableDef);
            /// <summary>The preferrential order for the sort when sorting on this column</summary>
            public static readonly IntegerColumn SORTSEQNUM = DatabaseColumn.Create<IntegerColumn>("sortseqnum", _tableDef);
            /// <summary>The alignment of the text in the cell</summary>
            public static readonly IntegerColumn CELLALIGNMENTCODE = DatabaseColumn.Create<IntegerColumn>("cellalignmentcode", _tableDef);
            /// <summary>The alignment of the header text</summary>
            public static readonly IntegerColumn HEADERALIGNMENTCODE = DatabaseColumn.Create<IntegerColumn>("headeralignmentcode", _tableDef);
            /// <summary>The .NET format string for displaying this column</summary>
            public static readonly CharColumn DATAFORMATSTRING = DatabaseColumn.Create<CharColumn>("dataformatstring", _tableDef);
            /// <summary>Flags that can be on or off</summary>
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            /// <summary>All columns for the table</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { COLUMNCONFIGNUM, COLUMNTYPE, QUERYCOLUMNNAME, MWCOLUMNWIDTH, DISPLAYNAME, TOOLTIP, SORTDIRECTION, SORTSEQNUM, CELLALIGNMENTCODE, HEADERALIGNMENTCODE, DATAFORMATSTRING, FLAGS });
        }

        /// <summary>Strings for querying</summary>
        public static class ColumnNames
        {
            /// <summary>Field definition for columnconfignum</summary>
            public const string COLUMNCONFIGNUM = "columnconfignum";
            /// <summary>Field definition for columntype</summary>
            public const string COLUMNTYPE = "columntype";
            /// <summary>Field definition for querycolumnname</summary>
            public const string QUERYCOLUMNNAME = "querycolumnname";
            /// <summary>Field definition for mwcolumnwidth</summary>
            public const string MWCOLUMNWIDTH = "mwcolumnwidth";
            /// <summary>Field definition for displayname</summary>
            public const string DISPLAYNAME = "displayname";
            /// <summary>Field definition for tooltip</summary>
            public const string TOOLTIP = "tooltip";
            /// <summary>Field definition for sortdirection</summary>
            public const string SORTDIRECTION = "sortdirection";
            /// <summary>Field definition for sortseqnum</summary>
            public const string SORTSEQNUM = "sortseqnum";
            /// <summary>Field definition for cellalignmentcode</summary>
            public const string CELLALIGNMENTCODE = "cellalignmentcode";
            /// <summary>Field definition for headeralignmentcode</summary>
            public const string HEADERALIGNMENTCODE = "headeralignmentcode";
            /// <summary>Field definition for dataformatstring</summary>
            public const string DATAFORMATSTRING = "dataformatstring";
            /// <summary>Field definition for flags</summary>
            public const string FLAGS = "flags";
        }
    }
#pragma warning restore SA1649
}
