/*
 * Maps rows of the hl7v3templatexap table to a serializable data object with five integer columns
 * and one date column. Each property setter hands its new value and column name to
 * setFieldIfDifferent. The table definition is built once, during static initialization. The
 * nested Columns class creates typed column handles from that definition, and InitializeColumns
 * binds each private field by reference to its handle. No column is primary and SetMaxnumKey is
 * empty, so no key is generated for these rows.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    [Serializable]
    public sealed class hl7v3templatexap : DataObject
    {
        #region Colunm accessors
        /// <summary>
        /// The Property strings in initTableDef spell these backing field names as literals, so
        /// renaming a field means renaming its string as well.
        /// </summary>
        private long _hl7v3templatenum;
        public long hl7v3templatenum
        { 
            get { return _hl7v3templatenum; } 
            set { setFieldIfDifferent(ref _hl7v3templatenum, value, "hl7v3templatenum"); }
        }
        private long _hl7v3actionpronum;
        public long hl7v3actionpronum
        { 
            get { return _hl7v3actionpronum; } 
            set { setFieldIfDifferent(ref _hl7v3actionpronum, value, "hl7v3actionpronum"); }
        }
        private long _sequence;
        public long sequence
        { 
            get { return _sequence; } 
            set { setFieldIfDifferent(ref _sequence, value, "sequence"); }
        }
        private long _flags;
        public long flags
        { 
            get { return _flags; } 
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
        }
        /// <summary>
        /// Starts at the shared default date instead of DateTime's zero value, and keeps it until a
        /// setter or the mapper replaces it.
        /// </summary>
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
        #endregion

        #region DatabaseMetadata
        static string _tableName;
        /// <summary>
        /// Column order here matches Columns.All and the map action. Adding a column means changing
        /// all three, plus ColumnNames.
        /// </summary>
        internal static TableDefinition initTableDef() {
        ColumnDefinition _c0 = new ColumnDefinition("hl7v3templatenum", DataType.Integer) { Property = "_hl7v3templatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c1 = new ColumnDefinition("hl7v3actionpronum", DataType.Integer) { Property = "_hl7v3actionpronum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c2 = new ColumnDefinition("sequence", DataType.Integer) { Property = "_sequence", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c3 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c4 = new ColumnDefinition("lastmodifieddate", DataType.DateTime) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c5 = new ColumnDefinition("lastmodifieduser", DataType.Integer) { Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // The index is not unique, so the same template and action pair may appear in several
        // rows.
        IndexDefinition _i0 = new IndexDefinition("hl7v3templatexap1", new ColumnDefinition[]{_c0,_c1}, DbSpace.Data) { IsUnique = false };
        return new TableDefinition("hl7v3templatexap", new ColumnDefinition[]{_c0,_c1,_c2,_c3,_c4,_c5}, new IndexDefinition[]{_i0}, DbSpace.Data, typeof(hl7v3templatexap), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Each field here reads the outer class's _tableDef, and that read first completes the
        /// outer static initializer, so the handles are built from a finished definition.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7V3TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("hl7v3templatenum", _tableDef);
            public static readonly IntegerColumn HL7V3ACTIONPRONUM = DatabaseColumn.Create<IntegerColumn>("hl7v3actionpronum", _tableDef);
            public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>("sequence", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7V3TEMPLATENUM, HL7V3ACTIONPRONUM, SEQUENCE, FLAGS, LASTMODIFIEDDATE, LASTMODIFIEDUSER });
        }

        public static class ColumnNames
        {
            public const string HL7V3TEMPLATENUM = "hl7v3templatenum";
            public const string HL7V3ACTIONPRONUM = "hl7v3actionpronum";
            public const string SEQUENCE = "sequence";
            public const string FLAGS = "flags";
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            public const string LASTMODIFIEDUSER = "lastmodifieduser";
        }

        /// <summary>
        /// Caches typeof(...).Name, which equals the table name only because the class and the
        /// table share a name. Two first calls at once would both store the same string.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(hl7v3templatexap).Name);

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hl7v3templatenum, Columns.HL7V3TEMPLATENUM);
                objectMapper.MapColumn(ref _hl7v3actionpronum, Columns.HL7V3ACTIONPRONUM);
                objectMapper.MapColumn(ref _sequence, Columns.SEQUENCE);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
            });
        }

        /// <summary>
        /// Empty, and consistent with initTableDef marking no column as primary.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName){ }
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion
    }
}
