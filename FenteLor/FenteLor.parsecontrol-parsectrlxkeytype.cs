/*
 * Defines two persisted record types, parsecontrol and parsectrlxkeytype, each a
 * Meldanix.Data.DataObject whose private fields mirror one table column for column. Each class
 * builds its TableDefinition once in a static initializer through initTableDef. Its nested Columns
 * class creates typed column handles against that same definition, which GetTableDefinition also
 * returns. Property setters send every write through the base class's setFieldIfDifferent with the
 * column name, and InitializeColumns registers a map action that binds each private field by
 * reference to its column. Only parsecontrol fills in its own key: SetMaxnumKey draws a controlnum
 * from KeyGenerator when none is set, while parsectrlxkeytype leaves its two-part key to the
 * caller.
 */
using System;

namespace FenteLor
{
    /// <summary>
    /// Record for the parsecontrol table, keyed by controlnum; the thirteen private fields below
    /// hold the row's values and are the storage that both the public properties and the mapper
    /// delegate in InitializeColumns read and write.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class parsecontrol : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// String and date fields start from the shared default constants rather than null or
        /// default(DateTime), so a freshly constructed object already holds those defaults; the
        /// long fields start at 0.
        /// </summary>
        private System.DateTime _parsedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
        
        private string _alternatefilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private string _alternatepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        /// <summary>
        /// Primary key; a value of 0 is what SetMaxnumKey treats as not yet assigned.
        /// </summary>
        private long _controlnum;
        
        private long _autofolder;
        
        private long _batchfilenum;
        
        private long _dateoptions;
        
        private long _diskgroupnum;
        
        private long _parsefilenum;
        
        private long _testonly;
        
        private long _languagenum;
        
        private long _seqnum;
        
        private string _parsefilealias = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        public parsecontrol() {
        }

        /// <summary>
        /// Returns the one static definition shared by every instance, so all parsecontrol objects
        /// describe the same table, columns and indexes.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

      /// <summary>
      /// Every setter hands the backing field by reference, the new value and the column name to
      /// the base class's setFieldIfDifferent; the name string must match the column name used in
      /// initTableDef and Columns.
      /// </summary>
      public long controlnum {
            get {
                return _controlnum;
            }
            set {
                setFieldIfDifferent(ref _controlnum, value, "controlnum");
            }
        }

      /// <summary>
      /// Mapped as a DateTime column and starts at the default-datetime constant, not at
      /// default(DateTime).
      /// </summary>
      public System.DateTime parsedate {
            get {
                return _parsedate;
            }
            set {
                setFieldIfDifferent(ref _parsedate, value, "parsedate");
            }
        }

      /// <summary>
      /// Stored in a Char column of length 61 according to initTableDef; the setter itself applies
      /// no length check.
      /// </summary>
      public string alternatefilename {
            get {
                return _alternatefilename;
            }
            set {
                setFieldIfDifferent(ref _alternatefilename, value, "alternatefilename");
            }
        }

      /// <summary>
      /// Stored in a Char column of length 255 according to initTableDef.
      /// </summary>
      public string alternatepath {
            get {
                return _alternatepath;
            }
            set {
                setFieldIfDifferent(ref _alternatepath, value, "alternatepath");
            }
        }

      public long autofolder {
            get {
                return _autofolder;
            }
            set {
                setFieldIfDifferent(ref _autofolder, value, "autofolder");
            }
        }

      /// <summary>
      /// The column covered by the secondary index parsecontrol2, the only index besides the one on
      /// controlnum.
      /// </summary>
      public long batchfilenum {
            get {
                return _batchfilenum;
            }
            set {
                setFieldIfDifferent(ref _batchfilenum, value, "batchfilenum");
            }
        }

      public long dateoptions {
            get {
                return _dateoptions;
            }
            set {
                setFieldIfDifferent(ref _dateoptions, value, "dateoptions");
            }
        }

      public long diskgroupnum {
            get {
                return _diskgroupnum;
            }
            set {
                setFieldIfDifferent(ref _diskgroupnum, value, "diskgroupnum");
            }
        }

      public long parsefilenum {
            get {
                return _parsefilenum;
            }
            set {
                setFieldIfDifferent(ref _parsefilenum, value, "parsefilenum");
            }
        }

      public long testonly {
            get {
                return _testonly;
            }
            set {
                setFieldIfDifferent(ref _testonly, value, "testonly");
            }
        }

      public long languagenum {
            get {
                return _languagenum;
            }
            set {
                setFieldIfDifferent(ref _languagenum, value, "languagenum");
            }
        }

      public long seqnum {
            get {
                return _seqnum;
            }
            set {
                setFieldIfDifferent(ref _seqnum, value, "seqnum");
            }
        }

      /// <summary>
      /// Stored in a Char column of length 61, the same length as alternatefilename.
      /// </summary>
      public string parsefilealias {
            get {
                return _parsefilealias;
            }
            set {
                setFieldIfDifferent(ref _parsefilealias, value, "parsefilealias");
            }
        }
        /// <summary>
        /// Typed column handles built against _tableDef. Because this nested class has its own
        /// static initializer, the first access to any member here reads parsecontrol._tableDef,
        /// which forces parsecontrol's static fields to be initialized first, so each Create call
        /// sees the finished definition.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn CONTROLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("controlnum", _tableDef);
            public static readonly Meldanix.Data.DateTimeColumn PARSEDATE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("parsedate", _tableDef);
            public static readonly Meldanix.Data.CharColumn ALTERNATEFILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("alternatefilename", _tableDef);
            public static readonly Meldanix.Data.CharColumn ALTERNATEPATH = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("alternatepath", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn AUTOFOLDER = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("autofolder", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn BATCHFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("batchfilenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DATEOPTIONS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dateoptions", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn DISKGROUPNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("diskgroupnum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn PARSEFILENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("parsefilenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn TESTONLY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("testonly", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn LANGUAGENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("languagenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("seqnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn PARSEFILEALIAS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("parsefilealias", _tableDef);
            /// <summary>
            /// All lists the thirteen columns in the same order as the array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    CONTROLNUM, PARSEDATE, ALTERNATEFILENAME, ALTERNATEPATH, AUTOFOLDER, BATCHFILENUM, DATEOPTIONS, DISKGROUPNUM, PARSEFILENUM, TESTONLY, LANGUAGENUM, SEQNUM, PARSEFILEALIAS});
        }
        
        /// <summary>
        /// Plain string constants for the same column names; nothing ties them to the literals in
        /// Columns, the setters or initTableDef at compile time, so a renamed column must be
        /// changed in every place by hand.
        /// </summary>
        public static class ColumnNames {
            public const string CONTROLNUM = "controlnum";
            public const string PARSEDATE = "parsedate";
            public const string ALTERNATEFILENAME = "alternatefilename";
            public const string ALTERNATEPATH = "alternatepath";
            public const string AUTOFOLDER = "autofolder";
            public const string BATCHFILENUM = "batchfilenum";
            public const string DATEOPTIONS = "dateoptions";
            public const string DISKGROUPNUM = "diskgroupnum";
            public const string PARSEFILENUM = "parsefilenum";
            public const string TESTONLY = "testonly";
            public const string LANGUAGENUM = "languagenum";
            public const string SEQNUM = "seqnum";
            public const string PARSEFILEALIAS = "parsefilealias";
        }
        
        /// <summary>
        /// Built once when the class is first initialized. initTableDef must not read Columns:
        /// Columns itself reads _tableDef, and during this first initialization it would see null.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        /// <summary>
        /// Lazily caches typeof(parsecontrol).Name, which is "parsecontrol", the same string passed
        /// as the table name to TableDefinition; renaming the class would change this value but not
        /// the definition. It is unsynchronized, but concurrent first calls each store the same
        /// string.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(parsecontrol).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping at once. When the mapper runs it, each MapColumn
        /// call gets a field by ref, so the mapper can read or write that field directly. A field
        /// left out of this list is never handed to the mapper.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _controlnum, Columns.CONTROLNUM);
                objectMapper.MapColumn(ref _parsedate, Columns.PARSEDATE);
                objectMapper.MapColumn(ref _alternatefilename, Columns.ALTERNATEFILENAME);
                objectMapper.MapColumn(ref _alternatepath, Columns.ALTERNATEPATH);
                objectMapper.MapColumn(ref _autofolder, Columns.AUTOFOLDER);
                objectMapper.MapColumn(ref _batchfilenum, Columns.BATCHFILENUM);
                objectMapper.MapColumn(ref _dateoptions, Columns.DATEOPTIONS);
                objectMapper.MapColumn(ref _diskgroupnum, Columns.DISKGROUPNUM);
                objectMapper.MapColumn(ref _parsefilenum, Columns.PARSEFILENUM);
                objectMapper.MapColumn(ref _testonly, Columns.TESTONLY);
                objectMapper.MapColumn(ref _languagenum, Columns.LANGUAGENUM);
                objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
                objectMapper.MapColumn(ref _parsefilealias, Columns.PARSEFILEALIAS);
                });
        }

        /// <summary>
        /// Assigns a new controlnum only while it is still 0, so a key set by the caller or already
        /// loaded is kept. For example, a new object with controlnum 0 receives whatever
        /// GenerateLegacyKey returns for dataSourceName and LegacyKeys.ParseControl, while one
        /// already holding 42 keeps 42. The assignment goes through the property, so it reaches
        /// setFieldIfDifferent like any other write.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
            if (controlnum == 0)
            {
                controlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ParseControl);
            };
        }

        /// <summary>
        /// Returns false, so this type reports that it does not use non-standard key generation;
        /// its key comes from SetMaxnumKey.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Builds the 13-column definition. Array positions matter because the index definitions
        /// below pick columns by position, e.g. columns[5] is batchfilenum, so inserting or
        /// reordering a column means updating those references. Property holds the private field's
        /// name as a string, so renaming a field also requires changing the matching string here.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[13];
            columns[0] = new Meldanix.Data.ColumnDefinition("controlnum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_controlnum";
            // controlnum is the only primary-key column and the only one with a non-zero
            // MaxNumKey; every other column sets MaxNumKey to 0.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 39;
            columns[1] = new Meldanix.Data.ColumnDefinition("parsedate", Meldanix.Data.DataType.DateTime);
            columns[1].Property = "_parsedate";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            // Char columns take a third argument, the length: 61 here, 255 for alternatepath and
            // 61 again for parsefilealias.
            columns[2] = new Meldanix.Data.ColumnDefinition("alternatefilename", Meldanix.Data.DataType.Char, 61);
            columns[2].Property = "_alternatefilename";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("alternatepath", Meldanix.Data.DataType.Char, 255);
            columns[3].Property = "_alternatepath";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            columns[4] = new Meldanix.Data.ColumnDefinition("autofolder", Meldanix.Data.DataType.Integer);
            columns[4].Property = "_autofolder";
            columns[4].IsPrimary = false;
            columns[4].IsIdentity = false;
            columns[4].MaxNumKey = 0;
            columns[5] = new Meldanix.Data.ColumnDefinition("batchfilenum", Meldanix.Data.DataType.Integer);
            columns[5].Property = "_batchfilenum";
            columns[5].IsPrimary = false;
            columns[5].IsIdentity = false;
            columns[5].MaxNumKey = 0;
            columns[6] = new Meldanix.Data.ColumnDefinition("dateoptions", Meldanix.Data.DataType.Integer);
            columns[6].Property = "_dateoptions";
            columns[6].IsPrimary = false;
            columns[6].IsIdentity = false;
            columns[6].MaxNumKey = 0;
            columns[7] = new Meldanix.Data.ColumnDefinition("diskgroupnum", Meldanix.Data.DataType.Integer);
            columns[7].Property = "_diskgroupnum";
            columns[7].IsPrimary = false;
            columns[7].IsIdentity = false;
            columns[7].MaxNumKey = 0;
            columns[8] = new Meldanix.Data.ColumnDefinition("parsefilenum", Meldanix.Data.DataType.Integer);
            columns[8].Property = "_parsefilenum";
            columns[8].IsPrimary = false;
            columns[8].IsIdentity = false;
            columns[8].MaxNumKey = 0;
            columns[9] = new Meldanix.Data.ColumnDefinition("testonly", Meldanix.Data.DataType.Integer);
            columns[9].Property = "_testonly";
            columns[9].IsPrimary = false;
            columns[9].IsIdentity = false;
            columns[9].MaxNumKey = 0;
            columns[10] = new Meldanix.Data.ColumnDefinition("languagenum", Meldanix.Data.DataType.Integer);
            columns[10].Property = "_languagenum";
            columns[10].IsPrimary = false;
            columns[10].IsIdentity = false;
            columns[10].MaxNumKey = 0;
            columns[11] = new Meldanix.Data.ColumnDefinition("seqnum", Meldanix.Data.DataType.Integer);
            columns[11].Property = "_seqnum";
            columns[11].IsPrimary = false;
            columns[11].IsIdentity = false;
            columns[11].MaxNumKey = 0;
            columns[12] = new Meldanix.Data.ColumnDefinition("parsefilealias", Meldanix.Data.DataType.Char, 61);
            columns[12].Property = "_parsefilealias";
            columns[12].IsPrimary = false;
            columns[12].IsIdentity = false;
            columns[12].MaxNumKey = 0;
            // Two indexes: parsecontrol1 is marked unique on controlnum, matching its primary-key
            // role; parsecontrol2 covers batchfilenum alone, and IsUnique is not set on it here.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[2];
            indexes[0] = new Meldanix.Data.IndexDefinition("parsecontrol1", new Meldanix.Data.ColumnDefinition[] {
                        columns[0]}, Meldanix.Data.DbSpace.bOneBASETable);
            indexes[0].IsUnique = true;
            indexes[1] = new Meldanix.Data.IndexDefinition("parsecontrol2", new Meldanix.Data.ColumnDefinition[] {
                        columns[5]}, Meldanix.Data.DbSpace.bOneBASETable);
            // Passes the table name, the column and index arrays, the same DbSpace value used for
            // both indexes, and the mapped type.
            return new Meldanix.Data.TableDefinition("parsecontrol", columns, indexes, Meldanix.Data.DbSpace.bOneBASETable, typeof(parsecontrol), "dranerel");
        }
    }

    /// <summary>
    /// Record for the parsectrlxkeytype table, with a two-column primary key of keytypenum and
    /// controlnum plus a character value and keysetnum; its controlnum column has the same name as
    /// parsecontrol's key column.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class parsectrlxkeytype : Meldanix.Data.DataObject
    {
        
        /// <summary>
        /// keyvaluechar starts from the default-string constant; the three long fields start at 0.
        /// </summary>
        private string _keyvaluechar = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        
        private long _keytypenum;
        
        private long _controlnum;
        
        private long _keysetnum;
        
        public parsectrlxkeytype() {
        }

        /// <summary>
        /// Returns the static definition shared by every parsectrlxkeytype instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

      /// <summary>
      /// Setters follow the same pattern as parsecontrol: field by ref, new value and column name
      /// go to setFieldIfDifferent.
      /// </summary>
      public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

      public long controlnum {
            get {
                return _controlnum;
            }
            set {
                setFieldIfDifferent(ref _controlnum, value, "controlnum");
            }
        }

      /// <summary>
      /// Stored in a Char column of length 250 according to initTableDef.
      /// </summary>
      public string keyvaluechar {
            get {
                return _keyvaluechar;
            }
            set {
                setFieldIfDifferent(ref _keyvaluechar, value, "keyvaluechar");
            }
        }

      public long keysetnum {
            get {
                return _keysetnum;
            }
            set {
                setFieldIfDifferent(ref _keysetnum, value, "keysetnum");
            }
        }
        /// <summary>
        /// Same initialization order as parsecontrol.Columns: the first access reads _tableDef,
        /// which forces the outer class's static fields to be built first.
        /// </summary>
        public static class Columns
        {
            public static readonly Meldanix.Data.IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keytypenum", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTROLNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("controlnum", _tableDef);
            public static readonly Meldanix.Data.CharColumn KEYVALUECHAR = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("keyvaluechar", _tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYSETNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keysetnum", _tableDef);
            /// <summary>
            /// All lists the four columns in the same order as the array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    KEYTYPENUM, CONTROLNUM, KEYVALUECHAR, KEYSETNUM});
        }
        
        /// <summary>
        /// Must stay identical to the literals in Columns, the setters and initTableDef.
        /// </summary>
        public static class ColumnNames {
            public const string KEYTYPENUM = "keytypenum";
            public const string CONTROLNUM = "controlnum";
            public const string KEYVALUECHAR = "keyvaluechar";
            public const string KEYSETNUM = "keysetnum";
        }
        
        /// <summary>
        /// Built once on first use of the class, from initTableDef alone, which does not touch
        /// Columns.
        /// </summary>
        [System.NonSerializedAttribute()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        
        private static string _tableName;
        
        /// <summary>
        /// Caches "parsectrlxkeytype", the same string passed as the table name below.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(parsectrlxkeytype).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the four fields by ref in the same order as the column array, the same way as
        /// parsecontrol.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(delegate (Meldanix.Data.IDataObjectMapper objectMapper) {
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _controlnum, Columns.CONTROLNUM);
                objectMapper.MapColumn(ref _keyvaluechar, Columns.KEYVALUECHAR);
                objectMapper.MapColumn(ref _keysetnum, Columns.KEYSETNUM);
                });
        }

        /// <summary>
        /// Does nothing: neither key column is generated here, so the caller must set keytypenum
        /// and controlnum, or both remain 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, as in parsecontrol.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both keytypenum and controlnum are marked IsPrimary, forming a composite key, and both
        /// have MaxNumKey 0, in line with SetMaxnumKey generating nothing.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[4];
            columns[0] = new Meldanix.Data.ColumnDefinition("keytypenum", Meldanix.Data.DataType.Integer);
            columns[0].Property = "_keytypenum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new Meldanix.Data.ColumnDefinition("controlnum", Meldanix.Data.DataType.Integer);
            columns[1].Property = "_controlnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new Meldanix.Data.ColumnDefinition("keyvaluechar", Meldanix.Data.DataType.Char, 250);
            columns[2].Property = "_keyvaluechar";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new Meldanix.Data.ColumnDefinition("keysetnum", Meldanix.Data.DataType.Integer);
            columns[3].Property = "_keysetnum";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            // The single index lists columns[1] (controlnum) before columns[0] (keytypenum), the
            // reverse of the array order, so it leads with controlnum; IsUnique is not set on it
            // here.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[1];
            indexes[0] = new Meldanix.Data.IndexDefinition("parsectrlxkeytype1", new Meldanix.Data.ColumnDefinition[] {
                        columns[1],
                        columns[0]}, Meldanix.Data.DbSpace.bOneBASETable);
            // Uses the same DbSpace value and the same trailing string argument as parsecontrol's
            // definition.
            return new Meldanix.Data.TableDefinition("parsectrlxkeytype", columns, indexes, Meldanix.Data.DbSpace.bOneBASETable, typeof(parsectrlxkeytype), "dranerel");
        }
    }
}
