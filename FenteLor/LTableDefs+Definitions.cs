/*
 * Declares the storage side of three persisted record classes, eccompletionaction, ecdocassembly
 * and ecdoccertification, which all follow one pattern. Each class builds one static
 * TableDefinition at type load through initTableDef. That definition lists the columns in order
 * with their type, length and key flags, plus a unique index on the primary key, and
 * GetTableDefinition hands the shared instance to the base class. Properties read private fields
 * and route writes through setFieldIfDifferent. InitializeColumns registers a map action that
 * binds each field by reference to its entry in the nested Columns class, and SetMaxnumKey fills
 * the primary key from KeyGenerator only while it is still zero.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
    public sealed partial class eccompletionaction
    {
        /// <summary>
        /// The name field starts at the shared default string rather than null, so a new record
        /// already has a value for the 50-character ecactionname column before any mapping or
        /// assignment; the numeric and currency fields declared further down start at 0.
        /// </summary>
        private string _ecactionname = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Built once per type by initTableDef during static initialization and shared by every
        /// instance. The nested Columns fields also read this field, so initTableDef must not touch
        /// Columns, or Columns would be initialized while this field is still null.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Returns the cached definition instead of rebuilding it, so every instance and caller
        /// gets the same TableDefinition object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key property. A value of 0 means no key has been assigned yet, which is exactly
        /// what SetMaxnumKey tests before generating one.
        /// </summary>
        public long ecactionnum
        {
            get { return _ecactionnum; }
            // Writes go through setFieldIfDifferent with the field by reference and the property
            // name; every property in this file follows that pattern rather than assigning the
            // field directly.
            set { setFieldIfDifferent(ref _ecactionnum, value, nameof(ecactionnum)); }
        }

        public string ecactionname
        {
            get { return _ecactionname; }
            set { setFieldIfDifferent(ref _ecactionname, value, nameof(ecactionname)); }
        }

        public long ecstorenum
        {
            get { return _ecstorenum; }
            set { setFieldIfDifferent(ref _ecstorenum, value, nameof(ecstorenum)); }
        }

        public long ecactiontype
        {
            get { return _ecactiontype; }
            set { setFieldIfDifferent(ref _ecactiontype, value, nameof(ecactiontype)); }
        }

        public long ecactionlcnum
        {
            get { return _ecactionlcnum; }
            set { setFieldIfDifferent(ref _ecactionlcnum, value, nameof(ecactionlcnum)); }
        }

        public long eformpjobdtnum
        {
            get { return _eformpjobdtnum; }
            set { setFieldIfDifferent(ref _eformpjobdtnum, value, nameof(eformpjobdtnum)); }
        }

        public long initiatejob
        {
            get { return _initiatejob; }
            set { setFieldIfDifferent(ref _initiatejob, value, nameof(initiatejob)); }
        }

        public long usersettable
        {
            get { return _usersettable; }
            set { setFieldIfDifferent(ref _usersettable, value, nameof(usersettable)); }
        }

        /// <summary>
        /// The four price and cost properties are decimal because initTableDef declares their
        /// columns as DataType.Currency; the other numeric properties are long and map to Integer
        /// columns.
        /// </summary>
        public decimal priceperitem
        {
            get { return _priceperitem; }
            set { setFieldIfDifferent(ref _priceperitem, value, nameof(priceperitem)); }
        }

        public decimal priceperpage
        {
            get { return _priceperpage; }
            set { setFieldIfDifferent(ref _priceperpage, value, nameof(priceperpage)); }
        }

        public decimal basecost
        {
            get { return _basecost; }
            set { setFieldIfDifferent(ref _basecost, value, nameof(basecost)); }
        }

        public decimal minimumcost
        {
            get { return _minimumcost; }
            set { setFieldIfDifferent(ref _minimumcost, value, nameof(minimumcost)); }
        }

        /// <summary>
        /// Holds the table name once TableName has been read the first time; null until then.
        /// </summary>
        static private string _tableName = null;
        /// <summary>
        /// Table Name associated with this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Computed lazily from the type name, which yields eccompletionaction, the same
                // text passed as the table name to TableDefinition in initTableDef; concurrent
                // first reads would each store that identical string.
                if (_tableName == null)
                {
                    _tableName = typeof(eccompletionaction).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Backing fields for the integer and currency columns. They start at 0, and a 0 left in
        /// _ecactionnum is what SetMaxnumKey treats as an unassigned key.
        /// </summary>
        private long _ecactionnum;
        private long _ecstorenum;
        private long _ecactiontype;
        private long _ecactionlcnum;
        private long _eformpjobdtnum;
        private long _initiatejob;
        private long _usersettable;
        private decimal _priceperitem;
        private decimal _priceperpage;
        private decimal _basecost;
        private decimal _minimumcost;

        /// <summary>
        /// Registers a delegate instead of mapping right away. The builder later runs it with an
        /// IDataObjectMapper, and each MapColumn call receives the field by reference, so the
        /// mapper can read or write the field in place.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                // The mapping order matches the colDefs order in initTableDef and the Columns.All
                // list. Adding a column means updating this list, initTableDef, Columns and
                // ColumnNames together so all four stay in step.
                objectMapper.MapColumn(ref _ecactionnum, eccompletionaction.Columns.ECACTIONNUM);
                objectMapper.MapColumn(ref _ecactionname, eccompletionaction.Columns.ECACTIONNAME);
                objectMapper.MapColumn(ref _ecstorenum, eccompletionaction.Columns.ECSTORENUM);
                objectMapper.MapColumn(ref _ecactiontype, eccompletionaction.Columns.ECACTIONTYPE);
                objectMapper.MapColumn(ref _ecactionlcnum, eccompletionaction.Columns.ECACTIONLCNUM);
                objectMapper.MapColumn(ref _eformpjobdtnum, eccompletionaction.Columns.EFORMPJOBDTNUM);
                objectMapper.MapColumn(ref _initiatejob, eccompletionaction.Columns.INITIATEJOB);
                objectMapper.MapColumn(ref _usersettable, eccompletionaction.Columns.USERSETTABLE);
                objectMapper.MapColumn(ref _priceperitem, eccompletionaction.Columns.PRICEPERITEM);
                objectMapper.MapColumn(ref _priceperpage, eccompletionaction.Columns.PRICEPERPAGE);
                objectMapper.MapColumn(ref _basecost, eccompletionaction.Columns.BASECOST);
                objectMapper.MapColumn(ref _minimumcost, eccompletionaction.Columns.MINIMUMCOST);
            });
        }

        /// <summary>
        /// Sets the primary key value if it is not already set.  Uses a maxnum key to generate the key value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Only an unset key of 0 is replaced. Calling this again, or calling it on a record
            // that already has a key, keeps the existing value.
            if (ecactionnum == 0)
            {
                // The new key comes from KeyGenerator for the given data source under
                // LegacyKeys.ECActionNum, and it is assigned through the property setter, not the
                // field.
                this.ecactionnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECActionNum);
            }
        }

        /// <summary>
        /// This object not need to opt-out of standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            // Always false for this type.
            get { return false; }
        }

        /// <summary>
        /// Builds the twelve-column schema in the same order as the map action and Columns.All.
        /// Property holds the name of the private backing field, not the public property name.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[12];
            colDefs[0] = new ColumnDefinition("ecactionnum", DataType.Integer);
            colDefs[0].Property = "_ecactionnum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // Only the primary key column gets a nonzero MaxNumKey; every other column in this
            // definition sets 0.
            colDefs[0].MaxNumKey = 483;
            // Char columns carry an explicit length, here 50 characters, while Integer and
            // Currency columns are built without one.
            colDefs[1] = new ColumnDefinition("ecactionname", DataType.Char, (long)50);
            colDefs[1].Property = "_ecactionname";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("ecstorenum", DataType.Integer);
            colDefs[2].Property = "_ecstorenum";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("ecactiontype", DataType.Integer);
            colDefs[3].Property = "_ecactiontype";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("ecactionlcnum", DataType.Integer);
            colDefs[4].Property = "_ecactionlcnum";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            colDefs[5] = new ColumnDefinition("eformpjobdtnum", DataType.Integer);
            colDefs[5].Property = "_eformpjobdtnum";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;
            colDefs[6] = new ColumnDefinition("initiatejob", DataType.Integer);
            colDefs[6].Property = "_initiatejob";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;
            colDefs[7] = new ColumnDefinition("usersettable", DataType.Integer);
            colDefs[7].Property = "_usersettable";
            colDefs[7].IsPrimary = false;
            colDefs[7].IsIdentity = false;
            colDefs[7].MaxNumKey = 0;
            // Currency columns from here on back the four decimal fields.
            colDefs[8] = new ColumnDefinition("priceperitem", DataType.Currency);
            colDefs[8].Property = "_priceperitem";
            colDefs[8].IsPrimary = false;
            colDefs[8].IsIdentity = false;
            colDefs[8].MaxNumKey = 0;
            colDefs[9] = new ColumnDefinition("priceperpage", DataType.Currency);
            colDefs[9].Property = "_priceperpage";
            colDefs[9].IsPrimary = false;
            colDefs[9].IsIdentity = false;
            colDefs[9].MaxNumKey = 0;
            colDefs[10] = new ColumnDefinition("basecost", DataType.Currency);
            colDefs[10].Property = "_basecost";
            colDefs[10].IsPrimary = false;
            colDefs[10].IsIdentity = false;
            colDefs[10].MaxNumKey = 0;
            colDefs[11] = new ColumnDefinition("minimumcost", DataType.Currency);
            colDefs[11].Property = "_minimumcost";
            colDefs[11].IsPrimary = false;
            colDefs[11].IsIdentity = false;
            colDefs[11].MaxNumKey = 0;
            // A single unique index named eccompletionaction1 covers the primary key column alone.
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            idxDefs[0] = new IndexDefinition("eccompletionaction1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Default);
            idxDefs[0].IsUnique = true;
            // Bundles the table name, the column and index arrays, the default space and the CLR
            // type into the one definition cached in _tableDef.
            return new TableDefinition("eccompletionaction", colDefs, idxDefs, DbSpace.Default, typeof(eccompletionaction), "dranerel");
        }
    }

    public sealed partial class ecdocassembly
    {
        /// <summary>
        /// Both string fields start at the shared default string instead of null. In initTableDef,
        /// ecname maps to a 50-character column and ecassemblyfile to a 255-character one.
        /// </summary>
        private string _ecname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecassemblyfile = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Same per-type static definition pattern as eccompletionaction, built from this class's
        /// own initTableDef.
        /// </summary>
        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; 0 means unassigned and is the only value SetMaxnumKey replaces.
        /// </summary>
        public long ecdocassemblynum
        {
            get { return _ecdocassemblynum; }
            set { setFieldIfDifferent(ref _ecdocassemblynum, value, nameof(ecdocassemblynum)); }
        }

        public string ecname
        {
            get { return _ecname; }
            set { setFieldIfDifferent(ref _ecname, value, nameof(ecname)); }
        }

        public string ecassemblyfile
        {
            get { return _ecassemblyfile; }
            set { setFieldIfDifferent(ref _ecassemblyfile, value, nameof(ecassemblyfile)); }
        }

        /// <summary>
        /// The page and location values are plain integers. Nothing here checks their range, so any
        /// long value is passed straight to setFieldIfDifferent.
        /// </summary>
        public long ecinsertpage
        {
            get { return _ecinsertpage; }
            set { setFieldIfDifferent(ref _ecinsertpage, value, nameof(ecinsertpage)); }
        }

        public long ecinsertlocation
        {
            get { return _ecinsertlocation; }
            set { setFieldIfDifferent(ref _ecinsertlocation, value, nameof(ecinsertlocation)); }
        }

        public long ecstartpage
        {
            get { return _ecstartpage; }
            set { setFieldIfDifferent(ref _ecstartpage, value, nameof(ecstartpage)); }
        }

        public long ecendpage
        {
            get { return _ecendpage; }
            set { setFieldIfDifferent(ref _ecendpage, value, nameof(ecendpage)); }
        }

        static private string _tableName = null;
        /// <summary>
        /// Table Name associated with this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                // Lazily set to the type name ecdocassembly, which matches the table name given in
                // initTableDef.
                if (_tableName == null)
                {
                    _tableName = typeof(ecdocassembly).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Integer backing fields that start at 0; a 0 in _ecdocassemblynum marks the key as unset.
        /// </summary>
        private long _ecdocassemblynum;
        private long _ecinsertpage;
        private long _ecinsertlocation;
        private long _ecstartpage;
        private long _ecendpage;

        /// <summary>
        /// Maps seven fields by reference, in the same order as colDefs and Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecdocassemblynum, ecdocassembly.Columns.ECDOCASSEMBLYNUM);
                objectMapper.MapColumn(ref _ecname, ecdocassembly.Columns.ECNAME);
                objectMapper.MapColumn(ref _ecassemblyfile, ecdocassembly.Columns.ECASSEMBLYFILE);
                objectMapper.MapColumn(ref _ecinsertpage, ecdocassembly.Columns.ECINSERTPAGE);
                objectMapper.MapColumn(ref _ecinsertlocation, ecdocassembly.Columns.ECINSERTLOCATION);
                objectMapper.MapColumn(ref _ecstartpage, ecdocassembly.Columns.ECSTARTPAGE);
                objectMapper.MapColumn(ref _ecendpage, ecdocassembly.Columns.ECENDPAGE);
            });
        }

        /// <summary>
        /// Sets the primary key value if it is not already set.  Uses a maxnum key to generate the key value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // A key is generated under LegacyKeys.ECDocAssemblyNum only when none is set, so an
            // existing key is never overwritten.
            if (ecdocassemblynum == 0)
            {
                this.ecdocassemblynum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECDocAssemblyNum);
            }
        }

        /// <summary>
        /// This object not need to opt-out of standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Seven columns ordered like Columns.All and the map action, plus one unique index
        /// ecdocassembly1 on the key column.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[7];
            colDefs[0] = new ColumnDefinition("ecdocassemblynum", DataType.Integer);
            colDefs[0].Property = "_ecdocassemblynum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // Only this key column has a nonzero MaxNumKey; the other six use 0.
            colDefs[0].MaxNumKey = 648;
            colDefs[1] = new ColumnDefinition("ecname", DataType.Char, (long)50);
            colDefs[1].Property = "_ecname";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            // ecassemblyfile allows 255 characters, wider than the 50 allowed for ecname.
            colDefs[2] = new ColumnDefinition("ecassemblyfile", DataType.Char, (long)255);
            colDefs[2].Property = "_ecassemblyfile";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("ecinsertpage", DataType.Integer);
            colDefs[3].Property = "_ecinsertpage";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("ecinsertlocation", DataType.Integer);
            colDefs[4].Property = "_ecinsertlocation";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            colDefs[5] = new ColumnDefinition("ecstartpage", DataType.Integer);
            colDefs[5].Property = "_ecstartpage";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;
            colDefs[6] = new ColumnDefinition("ecendpage", DataType.Integer);
            colDefs[6].Property = "_ecendpage";
            colDefs[6].IsPrimary = false;
            colDefs[6].IsIdentity = false;
            colDefs[6].MaxNumKey = 0;
            IndexDefinition[] idxDefs = new IndexDefinition[1];
            idxDefs[0] = new IndexDefinition("ecdocassembly1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Default);
            idxDefs[0].IsUnique = true;
            // Returns the definition that _tableDef caches for all ecdocassembly instances.
            return new TableDefinition("ecdocassembly", colDefs, idxDefs, DbSpace.Default, typeof(ecdocassembly), "dranerel");
        }
    }

    public sealed partial class ecdoccertification
    {
        /// <summary>
        /// Both strings start at the shared default string. In the schema, ecname is a 50-character
        /// column and ecdesc a 250-character one.
        /// </summary>
        private string _ecname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _ecdesc = Common.Default.ONBASE_DEFAULT_STRING;

        [NonSerialized]
        private static TableDefinition _tableDef = initTableDef();

        protected internal override TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Primary key; it stays 0 until SetMaxnumKey assigns one.
        /// </summary>
        public long ecdoccertnum
        {
            get { return _ecdoccertnum; }
            set { setFieldIfDifferent(ref _ecdoccertnum, value, nameof(ecdoccertnum)); }
        }

        /// <summary>
        /// Of the non-key columns, this is the only one given its own index in initTableDef
        /// (ecdoccertification2).
        /// </summary>
        public long ecrestrictionnum
        {
            get { return _ecrestrictionnum; }
            set { setFieldIfDifferent(ref _ecrestrictionnum, value, nameof(ecrestrictionnum)); }
        }

        public string ecname
        {
            get { return _ecname; }
            set { setFieldIfDifferent(ref _ecname, value, nameof(ecname)); }
        }

        public string ecdesc
        {
            get { return _ecdesc; }
            set { setFieldIfDifferent(ref _ecdesc, value, nameof(ecdesc)); }
        }

        public long ecdoccertaction
        {
            get { return _ecdoccertaction; }
            set { setFieldIfDifferent(ref _ecdoccertaction, value, nameof(ecdoccertaction)); }
        }

        /// <summary>
        /// flags is stored as one integer column; nothing in this class reads or sets individual
        /// bits.
        /// </summary>
        public long flags
        {
            get { return _flags; }
            set { setFieldIfDifferent(ref _flags, value, nameof(flags)); }
        }

        /// <summary>
        /// Cache for TableName; null until the first read.
        /// </summary>
        static private string _tableName = null;
        /// <summary>
        /// Table Name associated with this object.
        /// </summary>
        public static string TableName
        {
            get
            {
                if (_tableName == null)
                {
                    // Set from the type name ecdoccertification, the same string used as the table
                    // name in initTableDef.
                    _tableName = typeof(ecdoccertification).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Integer backing fields that start at 0; a 0 in _ecdoccertnum is the unset-key marker.
        /// </summary>
        private long _ecdoccertnum;
        private long _ecrestrictionnum;
        private long _ecdoccertaction;
        private long _flags;

        /// <summary>
        /// Maps six fields by reference in schema order.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder)
        {
            builder.SetMapAction((IDataObjectMapper objectMapper) =>
            {
                objectMapper.MapColumn(ref _ecdoccertnum, ecdoccertification.Columns.ECDOCCERTNUM);
                objectMapper.MapColumn(ref _ecrestrictionnum, ecdoccertification.Columns.ECRESTRICTIONNUM);
                objectMapper.MapColumn(ref _ecname, ecdoccertification.Columns.ECNAME);
                objectMapper.MapColumn(ref _ecdesc, ecdoccertification.Columns.ECDESC);
                objectMapper.MapColumn(ref _ecdoccertaction, ecdoccertification.Columns.ECDOCCERTACTION);
                objectMapper.MapColumn(ref _flags, ecdoccertification.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Sets the primary key value if it is not already set.  Uses a maxnum key to generate the key value.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Replaces only a 0 key, drawing the value from LegacyKeys.ECDocCertNum for the given
            // data source.
            if (ecdoccertnum == 0)
            {
                this.ecdoccertnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ECDocCertNum);
            }
        }

        /// <summary>
        /// This object not need to opt-out of standard key generation.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// Six columns and, unlike the other two classes, two indexes.
        /// </summary>
        internal static TableDefinition initTableDef()
        {
            ColumnDefinition[] colDefs = new ColumnDefinition[6];
            colDefs[0] = new ColumnDefinition("ecdoccertnum", DataType.Integer);
            colDefs[0].Property = "_ecdoccertnum";
            colDefs[0].IsPrimary = true;
            colDefs[0].IsIdentity = false;
            // Only the key column has a nonzero MaxNumKey.
            colDefs[0].MaxNumKey = 647;
            colDefs[1] = new ColumnDefinition("ecrestrictionnum", DataType.Integer);
            colDefs[1].Property = "_ecrestrictionnum";
            colDefs[1].IsPrimary = false;
            colDefs[1].IsIdentity = false;
            colDefs[1].MaxNumKey = 0;
            colDefs[2] = new ColumnDefinition("ecname", DataType.Char, (long)50);
            colDefs[2].Property = "_ecname";
            colDefs[2].IsPrimary = false;
            colDefs[2].IsIdentity = false;
            colDefs[2].MaxNumKey = 0;
            colDefs[3] = new ColumnDefinition("ecdesc", DataType.Char, (long)250);
            colDefs[3].Property = "_ecdesc";
            colDefs[3].IsPrimary = false;
            colDefs[3].IsIdentity = false;
            colDefs[3].MaxNumKey = 0;
            colDefs[4] = new ColumnDefinition("ecdoccertaction", DataType.Integer);
            colDefs[4].Property = "_ecdoccertaction";
            colDefs[4].IsPrimary = false;
            colDefs[4].IsIdentity = false;
            colDefs[4].MaxNumKey = 0;
            colDefs[5] = new ColumnDefinition("flags", DataType.Integer);
            colDefs[5].Property = "_flags";
            colDefs[5].IsPrimary = false;
            colDefs[5].IsIdentity = false;
            colDefs[5].MaxNumKey = 0;
            // The first index is unique and covers the key column. The second covers
            // ecrestrictionnum, and its IsUnique setting is left untouched here.
            IndexDefinition[] idxDefs = new IndexDefinition[2];
            idxDefs[0] = new IndexDefinition("ecdoccertification1", new ColumnDefinition[] { colDefs[0] }, DbSpace.Default);
            idxDefs[0].IsUnique = true;
            idxDefs[1] = new IndexDefinition("ecdoccertification2", new ColumnDefinition[] { colDefs[1] }, DbSpace.Default);
            // Returns the single definition that _tableDef caches for this class.
            return new TableDefinition("ecdoccertification", colDefs, idxDefs, DbSpace.Default, typeof(ecdoccertification), "dranerel");
        }
    }
}
