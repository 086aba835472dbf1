/*
 * Maps rows of the hl7v3trigger table to a serializable data object. Each row carries its own
 * trigger number, an item type, a trigger type, a name and description, template and destination
 * numbers, flags and last-modified data. Setters pass changes through setFieldIfDifferent by
 * column name. The static initializer builds the table definition, Columns derives typed handles
 * from it, and InitializeColumns binds the fields to those handles. Unlike the two mapping tables,
 * hl7v3triggernum is the primary key. SetMaxnumKey fills it from KeyGenerator when it is still
 * zero, so that call must come before the row is stored.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;


namespace FenteLor
{
    [Serializable]
    public sealed class hl7v3trigger : DataObject
    {
        #region Colunm accessors
        /// <summary>
        /// Zero means no number has been assigned yet. SetMaxnumKey tests for exactly that value
        /// before it generates one.
        /// </summary>
        private long _hl7v3triggernum;
        public long hl7v3triggernum
        { 
            get { return _hl7v3triggernum; } 
            set { setFieldIfDifferent(ref _hl7v3triggernum, value, "hl7v3triggernum"); }
        }
        private long _itemtypenum;
        public long itemtypenum
        { 
            get { return _itemtypenum; } 
            set { setFieldIfDifferent(ref _itemtypenum, value, "itemtypenum"); }
        }
        private long _hl7v3triggertype;
        public long hl7v3triggertype
        { 
            get { return _hl7v3triggertype; } 
            set { setFieldIfDifferent(ref _hl7v3triggertype, value, "hl7v3triggertype"); }
        }
        /// <summary>
        /// Bounded to 50 characters in the schema. The description below allows 255, and both start
        /// at the shared default string.
        /// </summary>
        private string _hl7v3triggername = Default.ONBASE_DEFAULT_STRING;
        public string hl7v3triggername
        { 
            get { return _hl7v3triggername; } 
            set { setFieldIfDifferent(ref _hl7v3triggername, value, "hl7v3triggername"); }
        }
        private string _hl7v3description = Default.ONBASE_DEFAULT_STRING;
        public string hl7v3description
        { 
            get { return _hl7v3description; } 
            set { setFieldIfDifferent(ref _hl7v3description, value, "hl7v3description"); }
        }
        /// <summary>
        /// Holds the same kind of value that hl7v3templatexap and hl7v3templatexkeyword index on,
        /// which joins a trigger to its template rows by value.
        /// </summary>
        private long _hl7v3templatenum;
        public long hl7v3templatenum
        { 
            get { return _hl7v3templatenum; } 
            set { setFieldIfDifferent(ref _hl7v3templatenum, value, "hl7v3templatenum"); }
        }
        private long _hl7v3destnum;
        public long hl7v3destnum
        { 
            get { return _hl7v3destnum; } 
            set { setFieldIfDifferent(ref _hl7v3destnum, value, "hl7v3destnum"); }
        }
        private long _flags;
        public long flags
        { 
            get { return _flags; } 
            set { setFieldIfDifferent(ref _flags, value, "flags"); }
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
        #endregion

        #region DatabaseMetadata
        static string _tableName;
        /// <summary>
        /// Ten columns. Only the first is primary, and it is the only one with a nonzero MaxNumKey.
        /// </summary>
        internal static TableDefinition initTableDef() {
        // MaxNumKey is given as a literal; the key value itself comes from GenerateLegacyKey with
        // LegacyKeys.HL7v3TriggerNum.
        ColumnDefinition _c0 = new ColumnDefinition("hl7v3triggernum", DataType.Integer) { Property = "_hl7v3triggernum", IsPrimary = true, IsIdentity = false, MaxNumKey = 654 };
        ColumnDefinition _c1 = new ColumnDefinition("itemtypenum", DataType.Integer) { Property = "_itemtypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c2 = new ColumnDefinition("hl7v3triggertype", DataType.Integer) { Property = "_hl7v3triggertype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c3 = new ColumnDefinition("hl7v3triggername", DataType.Char, 50) { Property = "_hl7v3triggername", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c4 = new ColumnDefinition("hl7v3description", DataType.Char, 255) { Property = "_hl7v3description", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c5 = new ColumnDefinition("hl7v3templatenum", DataType.Integer) { Property = "_hl7v3templatenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c6 = new ColumnDefinition("hl7v3destnum", DataType.Integer) { Property = "_hl7v3destnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c7 = new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c8 = new ColumnDefinition("lastmodifieddate", DataType.DateTime) { Property = "_lastmodifieddate", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        ColumnDefinition _c9 = new ColumnDefinition("lastmodifieduser", DataType.Integer) { Property = "_lastmodifieduser", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 };
        // A unique index on the key alone. Two triggers given the same number collide at insert.
        // Only the key column is indexed, so looking up by template or destination scans the
        // table.
        IndexDefinition _i0 = new IndexDefinition("hl7v3trigger1", new ColumnDefinition[]{_c0}, DbSpace.Data) { IsUnique = true };
        // The column order in this array matches Columns.All and the map action; keep the three in
        // step when adding columns.
        return new TableDefinition("hl7v3trigger", new ColumnDefinition[]{_c0,_c1,_c2,_c3,_c4,_c5,_c6,_c7,_c8,_c9}, new IndexDefinition[]{_i0}, DbSpace.Data, typeof(hl7v3trigger), "dranerel");
        }

        protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
        /// <summary>
        /// Static, so it is never written into a serialized instance. The value is rebuilt when the
        /// type initializes in the reading process.
        /// </summary>
        [NonSerialized]
        static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Reading these handles touches the outer _tableDef, which forces the outer static
        /// initializer to run first.
        /// </summary>
        public static class Columns
        {
            public static readonly IntegerColumn HL7V3TRIGGERNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3triggernum", _tableDef);
            public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
            public static readonly IntegerColumn HL7V3TRIGGERTYPE = DatabaseColumn.Create<IntegerColumn>("hl7v3triggertype", _tableDef);
            public static readonly CharColumn HL7V3TRIGGERNAME = DatabaseColumn.Create<CharColumn>("hl7v3triggername", _tableDef);
            public static readonly CharColumn HL7V3DESCRIPTION = DatabaseColumn.Create<CharColumn>("hl7v3description", _tableDef);
            public static readonly IntegerColumn HL7V3TEMPLATENUM = DatabaseColumn.Create<IntegerColumn>("hl7v3templatenum", _tableDef);
            public static readonly IntegerColumn HL7V3DESTNUM = DatabaseColumn.Create<IntegerColumn>("hl7v3destnum", _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
            public static readonly DateTimeColumn LASTMODIFIEDDATE = DatabaseColumn.Create<DateTimeColumn>("lastmodifieddate", _tableDef);
            public static readonly IntegerColumn LASTMODIFIEDUSER = DatabaseColumn.Create<IntegerColumn>("lastmodifieduser", _tableDef);
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { HL7V3TRIGGERNUM, ITEMTYPENUM, HL7V3TRIGGERTYPE, HL7V3TRIGGERNAME, HL7V3DESCRIPTION, HL7V3TEMPLATENUM, HL7V3DESTNUM, FLAGS, LASTMODIFIEDDATE, LASTMODIFIEDUSER });
        }

        /// <summary>
        /// Constants equal to the names used in initTableDef and Columns. Changing one without the
        /// others breaks lookups by name.
        /// </summary>
        public static class ColumnNames
        {
            public const string HL7V3TRIGGERNUM = "hl7v3triggernum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string HL7V3TRIGGERTYPE = "hl7v3triggertype";
            public const string HL7V3TRIGGERNAME = "hl7v3triggername";
            public const string HL7V3DESCRIPTION = "hl7v3description";
            public const string HL7V3TEMPLATENUM = "hl7v3templatenum";
            public const string HL7V3DESTNUM = "hl7v3destnum";
            public const string FLAGS = "flags";
            public const string LASTMODIFIEDDATE = "lastmodifieddate";
            public const string LASTMODIFIEDUSER = "lastmodifieduser";
        }

        /// <summary>
        /// Caches the class name, which equals the table name "hl7v3trigger" as long as the class
        /// keeps that name.
        /// </summary>
        public static string TableName => _tableName ?? (_tableName = typeof(hl7v3trigger).Name);

        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            // Binds each backing field by reference in schema order, including the primary key
            // field that SetMaxnumKey may have filled.
            builder.SetMapAction(objectMapper =>
            {
                objectMapper.MapColumn(ref _hl7v3triggernum, Columns.HL7V3TRIGGERNUM);
                objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref _hl7v3triggertype, Columns.HL7V3TRIGGERTYPE);
                objectMapper.MapColumn(ref _hl7v3triggername, Columns.HL7V3TRIGGERNAME);
                objectMapper.MapColumn(ref _hl7v3description, Columns.HL7V3DESCRIPTION);
                objectMapper.MapColumn(ref _hl7v3templatenum, Columns.HL7V3TEMPLATENUM);
                objectMapper.MapColumn(ref _hl7v3destnum, Columns.HL7V3DESTNUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
                objectMapper.MapColumn(ref _lastmodifieddate, Columns.LASTMODIFIEDDATE);
                objectMapper.MapColumn(ref _lastmodifieduser, Columns.LASTMODIFIEDUSER);
            });
        }

        /// <summary>
        /// Overrides the empty base behaviour seen in the other two types, because this table has a
        /// primary key to fill.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) 
        {
                // Only a zero key is replaced. A new trigger with hl7v3triggernum 0 receives the
                // number returned for dataSourceName, and one already holding 42 keeps 42, so
                // repeated calls leave a set key alone. Assigning through the property routes the
                // generated value through setFieldIfDifferent.
                if (hl7v3triggernum == 0) hl7v3triggernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.HL7v3TriggerNum);
        }
        /// <summary>
        /// Returns false even though SetMaxnumKey generates a key through GenerateLegacyKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration { get { return false; } }

        #endregion
    }
}
