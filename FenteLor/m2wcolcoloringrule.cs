using System;
using Meldanix.Data;

namespace FenteLor
{
#pragma warning disable SA1649
    /// <summary>M2WColColoringRule - Generated code</summary>
    [Serializable]
    public sealed class m2wcolcoloringrule : DataObject
    {
        /// <summary>Field definition for colcolorrulenum</summary>
        private long _colcolorrulenum;
        /// <summary>Field definition for columnconfignum</summary>
        private long _columnconfignum;
        /// <summary>Field definition for comparisonoperator</summary>
        private long _comparisonoperator;
        /// <summary>Field definition for comparisonvalue</summary>
        private string _comparisonvalue = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for forecolor</summary>
        private string _forecolor = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for backgroundcolor</summary>
        private string _backgroundcolor = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>Field definition for alternatingcolor</summary>
        private string _alternatingcolor = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>Table name</summary>
        private static string _tableName;

        /// <summary>
        /// TableDefinition for the m2wcolcoloringrule table
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Gets the table definition
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            // Every instance returns the same static definition, so changing it affects all rule
            // objects.
            return _tableDef;
        }

        /// <summary>Primary key identifier</summary>
        public long colcolorrulenum
        {
            get
            {
                return this._colcolorrulenum;
            }
            set
            {
                // Zero means unassigned. SetMaxnumKey replaces only a zero key, so setting a
                // nonzero value here stops key generation.
                this.setFieldIfDifferent(ref _colcolorrulenum, value, "colcolorrulenum");
            }
        }
        /// <summary>FK to m2wcolumnconfig</summary>
        public long columnconfignum
        {
            get
            {
                return this._columnconfignum;
            }
            set
            {
                this.setFieldIfDifferent(ref _columnconfignum, value, "columnconfignum");
            }
        }
        /// <summary>How to compare comparisonvalue to the value of the row to determine if you should use the colors</summary>
        public long comparisonoperator
        {
            get
            {
                return this._comparisonoperator;
            }
            set
            {
                // This is stored as a plain integer. The setter checks no range, so any long is
                // accepted.
                this.setFieldIfDifferent(ref _comparisonoperator, value, "comparisonoperator");
            }
        }
        /// <summary>The value to compare to the value of the row to determine if you should use the colors</summary>
        public string comparisonvalue
        {
            get
            {
                return this._comparisonvalue;
            }
            set
            {
                // This is kept as text whatever the type of the value it is compared with. The
                // column size is 100, and the setter checks no length.
                this.setFieldIfDifferent(ref _comparisonvalue, value, "comparisonvalue");
            }
        }
        /// <summary>The color of the row if the comparison is met</summary>
        public string forecolor
        {
            get
            {
                return this._forecolor;
            }
            set
            {
                // The colour strings are declared with size 8. The setter checks neither length
                // nor format.
                this.setFieldIfDifferent(ref _forecolor, value, "forecolor");
            }
        }
        /// <summary>The background color of the row if the comparison is met</summary>
        public string backgroundcolor
        {
            get
            {
                return this._backgroundcolor;
            }
            set
            {
                this.setFieldIfDifferent(ref _backgroundcolor, value, "backgroundcolor");
            }
        }
        /// <summary>The frond color of the alternating rows if the comparison is met</summary>
        public string alternatingcolor
        {
            get
            {
                return this._alternatingcolor;
            }
            set
            {
                this.setFieldIfDifferent(ref _alternatingcolor, value, "alternatingcolor");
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
                    _tableName = typeof(m2wcolcoloringrule).Name;
                }

                return m2wcolcoloringrule._tableName;
            }
        }

        /// <summary>
        /// Method to initialize the columns of the table
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // Fields are bound by reference, so mapped values bypass the setters. Each field
                // here must also be named in a Property string in initTableDef.
                objectMapper.MapColumn(ref _colcolorrulenum, Columns.COLCOLORRULENUM);
                objectMapper.MapColumn(ref _columnconfignum, Columns.COLUMNCONFIGNUM);
                objectMapper.MapColumn(ref _comparisonoperator, Columns.COMPARISONOPERATOR);
                objectMapper.MapColumn(ref _comparisonvalue, Columns.COMPARISONVALUE);
                objectMapper.MapColumn(ref _forecolor, Columns.FORECOLOR);
                objectMapper.MapColumn(ref _backgroundcolor, Columns.BACKGROUNDCOLOR);
                objectMapper.MapColumn(ref _alternatingcolor, Columns.ALTERNATINGCOLOR);
            });
        }
        /// <summary>Used to generate keys for certain legacy keys</summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only a zero key is replaced. A key already set is kept, and a second call draws no
            // further key.
            if (0 == colcolorrulenum)
            {
                // If the generator returns zero, the key stays unassigned and the next call asks
                // again.
                // This goes through the property rather than the field, so a generated key takes
                // the same setFieldIfDifferent path as a caller's edit.
                this.colcolorrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ColColorRuleNum);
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
            // The array sizes must equal the entries filled below. One extra column without
            // resizing throws in static initialization and makes the type unusable.
            var columns = new ColumnDefinition[7];
            var indices = new IndexDefinition[2];

            columns[0] = new ColumnDefinition("colcolorrulenum", DataType.Integer);
            // Property names the private field as text. Renaming the field needs this string
            // changed too, and the compiler will not flag a mismatch.
            columns[0].Property = "_colcolorrulenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            // Only the primary key column has a nonzero MaxNumKey, and it is the column
            // SetMaxnumKey fills. Every other column carries 0.
            columns[0].MaxNumKey = 502;
            columns[1] = new ColumnDefinition("columnconfignum", DataType.Integer);
            columns[1].Property = "_columnconfignum";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("comparisonoperator", DataType.Integer);
            columns[2].Property = "_comparisonoperator";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            // A nullable character column of size 100. The string fields start from the shared
            // default constant rather than null.
            columns[3] = new ColumnDefinition("comparisonvalue", DataType.Char_Nullable, 100);
            columns[3].Property = "_comparisonvalue";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new ColumnDefinition("forecolor", DataType.Char_Nullable, 8);
            columns[4].Property = "_forecolor";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new ColumnDefinition("backgroundcolor", DataType.Char_Nullable, 8);
            columns[5].Property = "_backgroundcolor";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new ColumnDefinition("alternatingcolor", DataType.Char_Nullable, 8);
            columns[6].Property = "_alternatingcolor";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            indices[0] = new IndexDefinition("m2wcolcoloringrule1", new[] { columns[0] }, DbSpace.IndexPrimary);
            // Only the key index is unique. The columnconfignum index below allows many rules for
            // one column configuration.
            indices[0].IsUnique = true;
            indices[1] = new IndexDefinition("m2wcolcoloringrule2", new[] { columns[1] }, DbSpace.IndexPrimary);

            return new TableDefinition("m2wcolcoloringrule", columns, indices, DbSpace.DataPrimary, typeof(m2wcolcoloringrule), "dranerel");
        }
        /// <summary>Default constructor</summary>
        public m2wcolcoloringrule()
        {
        }

        /// <summary>Metadata handles to the columns</summary>
        public static class Columns
        {
            /// <summary>Primary key identifier</summary>
            public static readonly IntegerColumn COLCOLORRULENUM = DatabaseColumn.Create<IntegerColumn>("colcolorrulenum", _tableDef);
            /// <summary>FK to m2wcolumnconfig</summary>
            public static readonly IntegerColumn COLUMNCONFIGNUM = DatabaseColumn.Create<IntegerColumn>("columnconfignum", _tableDef);
            /// <summary>How to compare comparisonvalue to the value of the row to determine if you should use the colors</summary>
            public static readonly IntegerColumn COMPARISONOPERATOR = DatabaseColumn.Create<IntegerColumn>("comparisonoperator", _tableDef);
            /// <summary>The value to compare to the value of the row to determine if you should use the colors</summary>
            public static readonly CharColumn COMPARISONVALUE = DatabaseColumn.Create<CharColumn>("comparisonvalue", _tableDef);
            /// <summary>The color of the row if the comparison is met</summary>
            public static readonly CharColumn FORECOLOR = DatabaseColumn.Create<CharColumn>("forecolor", _tableDef);
            /// <summary>The background color of the row if the comparison is met</summary>
            public static readonly CharColumn BACKGROUNDCOLOR = DatabaseColumn.Create<CharColumn>("backgroundcolor", _tableDef);
            /// <summary>The frond color of the alternating rows if the comparison is met</summary>
            public static readonly CharColumn ALTERNATINGCOLOR = DatabaseColumn.Create<CharColumn>("alternatingcolor", _tableDef);
            /// <summary>All columns for the table</summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { COLCOLORRULENUM, COLUMNCONFIGNUM, COMPARISONOPERATOR, COMPARISONVALUE, FORECOLOR, BACKGROUNDCOLOR, ALTERNATINGCOLOR });
        }

        /// <summary>Strings for querying</summary>
        public static class ColumnNames
        {
            /// <summary>Field definition for colcolorrulenum</summary>
            public const string COLCOLORRULENUM = "colcolorrulenum";
            /// <summary>Field definition for columnconfignum</summary>
            public const string COLUMNCONFIGNUM = "columnconfignum";
            /// <summary>Field definition for comparisonoperator</summary>
            public const string COMPARISONOPERATOR = "comparisonoperator";
            /// <summary>Field definition for comparisonvalue</summary>
            public const string COMPARISONVALUE = "comparisonvalue";
            /// <summary>Field definition for forecolor</summary>
            public const string FORECOLOR = "forecolor";
            /// <summary>Field definition for backgroundcolor</summary>
            public const string BACKGROUNDCOLOR = "backgroundcolor";
            /// <summary>Field definition for alternatingcolor</summary>
            public const string ALTERNATINGCOLOR = "alternatingcolor";
        }
    }
#pragma warning restore SA1649
}
