/*
 * Maps rows of the hl7v3templatexkeyword table to a serializable data object: integer columns for
 * the template and key type numbers, flags, last modifying user and chart field, three bounded
 * character columns, and a date. Setters route every change through setFieldIfDifferent by column
 * name. The static initializer builds the table definition, Columns derives typed handles from it,
 * and InitializeColumns binds each backing field by reference to its handle. No column is primary
 * and SetMaxnumKey does nothing, so callers must supply every value, including hl7v3templatenum.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    [Serializable]
    public sealed class hl7v3templatexkeyword : DataObject
    {
        #region Colunm accessors
        /// <summary>
        /// Holds the same kind of number that hl7v3trigger and hl7v3templatexap carry in their
        /// hl7v3templatenum columns. Rows relate only through equal values here, because no foreign
        /// key is declared.
        /// </summary>
        private long _hl7v3templatenum;
        public long hl7v3templatenum
        { 
            get { return _hl7v3templatenum; } 
            set { setFieldIfDifferent(ref _hl7v3templatenum, value, "hl7v3templatenum"); }
        }
        private long _keytypenum;
        public long keytypenum
        { 
            get { return _keytypenum; } 
            set { setFieldIfDifferent(ref _keytypenum, value, "keytypenum"); }
        }
        private long _flags;
        public long flags
        { 
            get { return _flags; } 
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// The three string fields start at the shared default string, not null. Their column
        /// widths are 255 characters for xpath and 50 each for the static value filter and the
        /// regex.
        /// </summary>
        private string _xpath = Default.ONBASE_DEFAULT_STRING;
        public string xpath
        { 
            get { return _xpath; } 
            set { setFieldIfDifferent(ref _xpath, value, "xpath"); }
        }
        private string _hl7v3staticvaluefilter = Default.ONBASE_DEFAULT_STRING;
        public string hl7v3staticvaluefilter
        { 
            get { return _hl7v3staticvaluefilter; } 
            set { setFieldIfDifferent(ref _hl7v3staticvaluefilter, value, "hl7v3staticvaluefilter"); }
        }
        private string _hl7v3regex = Default.ONBASE_DEFAULT_STRING;
        public string hl7v3regex
        { 
            get { return _hl7v3regex; } 
            set { setFieldIfDifferent(ref _hl7v3regex, value, "hl7v3regex"); }
        }
        private DateTime _lastmodifieddate = Default.ONBASE_DEFAULT_DATETIME;
        public DateTime lastmodifieddate
        { 
            get { return _lastmodifieddate; } 
            set { setFieldIfDifferent(ref _lastmodifieddate, value, "lastmodifieddate"); }
        }
        private long _lastmodifieduser;
        public long lastmodifieduser
        { 
            get { return _lastmodifieduser; } 
            set { setFieldIfDifferent(ref _lastmodifieduser, value, "lastmodifieduser"); }
        }
        /// <summary>
        /// Defined last in initTableDef, Columns.All and the map action. Any new column must be
        /// added at the same position in all three.
        /// </summary>
        private long _chartfieldnum;
        public long chartfieldnum
        { 
            get { return _chartfieldnum; } 
            set { setFieldIfDifferent(ref _chartfieldnum, value, "chartfieldnum"); }
        }
        #endregion

        #region DatabaseMetadata
        static string _tableName;
        /// <summary>
        /// Nine columns and one index. None is primary or identity, and every MaxNumKey is zero.
        /// </summary>
        internal static TableDefinition initTableDef() {
        ColumnDefinition _c0 = new ColumnDefinition("hl7v3templatenum", DataType.Integer) { Property = "_hl7v3templatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c1 = new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c2 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // The width passed as the third argument is the only length bound declared here; the
        // property setters do not check string length themselves.
        ColumnDefinition _c3 = new ColumnDefinition("xpath", DataType.Char, 255) { Property = "_xpath", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c4 = new ColumnDefinition("hl7v3staticvaluefilter", DataType.Char, 50) { Property = "_hl7v3staticvaluefilter", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c5 = new ColumnDefinition("hl7v3regex", DataType.Char, 50) { Property = "_hl7v3regex", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c6 = new ColumnDefinition("lastmodifieddate", DataType.DateTime) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c7 = new ColumnDefinition("lastmodifieduser", DataType.Integer) { Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c8 = new ColumnDefinition("chartfieldnum", DataType.Integer) { Property = "_chartfieldnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // Not unique, so one template may map the same key type in several rows, for example with
        // different xpath values.
        IndexDefinition _i0 = new IndexDefinition("hl7v3templatexkeyword1", new ColumnDefinition[]{_c0,_c1}, DbSpace.Data) { IsUnique = false };
        return new TableDefinition("hl7v3templatexkeyword", new ColumnDefinition[]{_c0,_c1,_c2,_c3,_c4,_c5,_c6,_c7,_c8}, new IndexDefinition[]{_i0}, DbSpace.Data, typeof(hl7v3templatexkeyword), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Static fields are never serialized with an instance. The definition comes back from the
        /// static initializer when the type loads, not from the stream.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Reading a handle reads the outer _tableDef, which forces the outer static initializer to
        /// finish first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7V3TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("hl7v3templatenum", _tableDef);
            public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly CharColumn XPATH = DatabaseColumn.Create<CharColumn>("xpath", _tableDef);
            public static readonly CharColumn HL7V3STATICVALUEFILTER = DatabaseColumn.Create<CharColumn>("hl7v3staticvaluefilter", _tableDef);
            public static readonly CharColumn HL7V3REGEX = DatabaseColumn.Create<CharColumn>("hl7v3regex", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);
            public static readonly IntegerColumn CHARTFIELDNUM = DatabaseColumn.Create<IntegerColumn>("chartfieldnum", _tableDef);
            /// <summary>
            /// All lists the nine handles in schema order.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7V3TEMPLATENUM, KEYTYPENUM, FLAGS, XPATH, HL7V3STATICVALUEFILTER, HL7V3REGEX, LASTMODIFIEDDATE, LASTMODIFIEDUSER, CHARTFIELDNUM });
        }

        /// <summary>
        /// Constants equal to the column name strings in initTableDef. They are useful where a name
        /// is needed without a handle.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7V3TEMPLATENUM = "hl7v3templatenum";
            public const string KEYTYPENUM = "keytypenum";
            public const string FLAGS = "flags";
            public const string XPATH = "xpath";
            public const string HL7V3STATICVALUEFILTER = "hl7v3staticvaluefilter";
            public const string HL7V3REGEX = "hl7v3regex";
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            public const string LASTMODIFIEDUSER = "lastmodifieduser";
            public const string CHARTFIELDNUM = "chartfieldnum";
        }

        /// <summary>
        /// Lazily caches the class name, which matches the "hl7v3templatexkeyword" string given to
        /// TableDefinition.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(hl7v3templatexkeyword).Name);

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // The mapper receives each field by reference, so it can read or write the field
            // directly when exchanging values with its column.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hl7v3templatenum, Columns.HL7V3TEMPLATENUM);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _xpath, Columns.XPATH);
                objectMapper.MapColumn(ref _hl7v3staticvaluefilter, Columns.HL7V3STATICVALUEFILTER);
                objectMapper.MapColumn(ref _hl7v3regex, Columns.HL7V3REGEX);
                objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
                objectMapper.MapColumn(ref _chartfieldnum, Columns.CHARTFIELDNUM);
            });
        }

        /// <summary>
        /// Empty, which matches the absence of a primary column in initTableDef.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){ }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion
    }
}
