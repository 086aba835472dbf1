/*
 * Defines three sealed, serializable row classes built on Meldanix.Data.DataObject, one each for
 * the rmdisplayobjprops, rmdocfolder and rmdocfolderdoctype tables. Each class builds its table
 * schema once in a static initTableDef and keeps it in _tableDef. Its nested Columns class then
 * binds typed column objects to that schema. Row values live in private backing fields: property
 * setters pass changes to setFieldIfDifferent with the column name, and InitializeColumns
 * registers a map action that pairs each field with its column by reference. Column names appear
 * as repeated literals in Columns, ColumnNames, the setters and initTableDef, so a rename must
 * touch all of them.
 */
namespace FenteLor {
    using System;



    /// <summary>
    /// Row type for rmdisplayobjprops: five long columns, keyed on displayobjpropid, with a second
    /// index on contexttype plus contextid.
    /// </summary>
    [System.Serializable()]
    public sealed class rmdisplayobjprops : Meldanix.Data.DataObject {
        /// <summary>
        /// Set by initTableDef during type initialization. Columns reads it as
        /// rmdisplayobjprops._tableDef, and that access forces this initializer to run first, so
        /// every column object below is created against a built schema.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Typed column objects, each made from its name and the shared table definition;
        /// InitializeColumns pairs them with the backing fields, so each name here must match one
        /// in initTableDef.
        /// </summary>
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn DISPLAYOBJPROPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("displayobjpropid", rmdisplayobjprops._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTEXTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contexttype", rmdisplayobjprops._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CONTEXTID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("contextid", rmdisplayobjprops._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("classid", rmdisplayobjprops._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SCREENID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("screenid", rmdisplayobjprops._tableDef);
            /// <summary>
            /// Groups all five columns in schema order, the same order as ColumnNames and the
            /// MapColumn calls; a new column has to be added here too.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(DISPLAYOBJPROPID, CONTEXTTYPE, CONTEXTID, CLASSID, SCREENID);
        }
        /// <summary>
        /// String constants equal to the literals used in Columns and initTableDef, for code that
        /// needs a compile-time column name.
        /// </summary>
        public static class ColumnNames {
            public const string DISPLAYOBJPROPID = "displayobjpropid";
            public const string CONTEXTTYPE = "contexttype";
            public const string CONTEXTID = "contextid";
            public const string CLASSID = "classid";
            public const string SCREENID = "screenid";
        }
        /// <summary>
        /// Backing fields start at 0 on a new instance. InitializeColumns passes them by ref, which
        /// C# allows only for fields, so they cannot become auto-properties.
        /// </summary>
        long _displayobjpropid;
        long _contexttype;
        long _contextid;
        long _classid;
        long _screenid;
        /// <summary>
        /// Cache for TableName; stays null until the first read.
        /// </summary>
        static String _tableName;
        /// <summary>
        /// Hands the base class the single static schema, so every instance reports the same
        /// definition object.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long displayobjpropid {
            get {
                return this._displayobjpropid;
            }
            set {
                // Passes the field by reference together with its column name; that string must
                // equal the name in initTableDef and ColumnNames.
                this.setFieldIfDifferent<long>(ref this._displayobjpropid, value, "displayobjpropid");
            }
        }
        public long contexttype {
            get {
                return this._contexttype;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._contexttype, value, "contexttype");
            }
        }
        public long contextid {
            get {
                return this._contextid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._contextid, value, "contextid");
            }
        }
        public long classid {
            get {
                return this._classid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._classid, value, "classid");
            }
        }
        public long screenid {
            get {
                return this._screenid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._screenid, value, "screenid");
            }
        }
        /// <summary>
        /// Filled lazily from typeof(...).Name, which yields "rmdisplayobjprops", the same text
        /// passed as the table name in initTableDef; renaming the class would change this result
        /// but not the schema.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rmdisplayobjprops).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Registers a lambda instead of mapping at once. The lambda captures this, so it maps this
        /// instance's fields each time it runs. Each MapColumn pairs one field with its column, and
        /// a column left out here is mapped to no field.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._displayobjpropid, rmdisplayobjprops.Columns.DISPLAYOBJPROPID);
                objectMapper.MapColumn(ref this._contexttype, rmdisplayobjprops.Columns.CONTEXTTYPE);
                objectMapper.MapColumn(ref this._contextid, rmdisplayobjprops.Columns.CONTEXTID);
                objectMapper.MapColumn(ref this._classid, rmdisplayobjprops.Columns.CLASSID);
                objectMapper.MapColumn(ref this._screenid, rmdisplayobjprops.Columns.SCREENID);
            });
        }
        /// <summary>
        /// Empty override. With UseNonStandardKeyGeneration returning true and MaxNumKey 0 on every
        /// column, this class assigns no key value itself: displayobjpropid keeps whatever a caller
        /// sets, 0 by default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {}
        public override bool UseNonStandardKeyGeneration { get { return true; } }
        /// <summary>
        /// Each ColumnDefinition gives the column name, its data type and, in Property, the name of
        /// the backing field, which must match the field declared above. Only the first column is
        /// primary, and none is an identity column.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("displayobjpropid", Meldanix.Data.DataType.Integer) {
                        // IsPrimary on displayobjpropid alone makes it the only key column;
                        // IsIdentity false means the schema does not ask for database-generated
                        // values.
                        Property="_displayobjpropid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("contexttype", Meldanix.Data.DataType.Integer) {
                        Property="_contexttype", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("contextid", Meldanix.Data.DataType.Integer) {
                        Property="_contextid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Integer) {
                        Property="_classid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("screenid", Meldanix.Data.DataType.Integer) {
                        Property="_screenid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}    };
            // Indexes refer to columns by array position. rmdisplayobjprops1 is unique on
            // columns[0], displayobjpropid. rmdisplayobjprops2 covers columns[1] then columns[2],
            // contexttype then contextid, and does not set IsUnique. Reordering the columns array
            // would silently change what these indexes cover.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("rmdisplayobjprops1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)     {IsUnique=true},
                    new Meldanix.Data.IndexDefinition("rmdisplayobjprops2", new Meldanix.Data.ColumnDefinition[] { columns[1], columns[2] }, Meldanix.Data.DbSpace.Default)     };
            // The table name literal matches what TableName returns, and the type argument ties
            // the schema back to this class.
            return new Meldanix.Data.TableDefinition("rmdisplayobjprops", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(rmdisplayobjprops), "dranerel");
        }
    }

    /// <summary>
    /// Row type for rmdocfolder: seven long columns plus the 150-character foldername, keyed on
    /// docfolderid.
    /// </summary>
    [System.Serializable()]
    public sealed class rmdocfolder : Meldanix.Data.DataObject {
        /// <summary>
        /// Built once during type initialization, before any nested Columns field reads it, as in
        /// rmdisplayobjprops.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn DOCFOLDERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docfolderid", rmdocfolder._tableDef);
            public static readonly Meldanix.Data.IntegerColumn CLASSID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("classid", rmdocfolder._tableDef);
            /// <summary>
            /// The file's only CharColumn; it maps to a string field instead of a long.
            /// </summary>
            public static readonly Meldanix.Data.CharColumn FOLDERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("foldername", rmdocfolder._tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYMAPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keymapid", rmdocfolder._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQUENCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sequenceid", rmdocfolder._tableDef);
            public static readonly Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", rmdocfolder._tableDef);
            public static readonly Meldanix.Data.IntegerColumn RMDESCRIPTIONID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("rmdescriptionid", rmdocfolder._tableDef);
            public static readonly Meldanix.Data.IntegerColumn UNIVERSALDOCSOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("universaldocsource", rmdocfolder._tableDef);
            /// <summary>
            /// All eight columns in schema order, matching ColumnNames, the MapColumn calls and the
            /// columns array in initTableDef.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(DOCFOLDERID, CLASSID, FOLDERNAME, KEYMAPID, SEQUENCEID, FLAGS, RMDESCRIPTIONID, UNIVERSALDOCSOURCE);
        }
        public static class ColumnNames {
            public const string DOCFOLDERID = "docfolderid";
            public const string CLASSID = "classid";
            public const string FOLDERNAME = "foldername";
            public const string KEYMAPID = "keymapid";
            public const string SEQUENCEID = "sequenceid";
            public const string FLAGS = "flags";
            public const string RMDESCRIPTIONID = "rmdescriptionid";
            public const string UNIVERSALDOCSOURCE = "universaldocsource";
        }
        long _docfolderid;
        long _classid;
        /// <summary>
        /// New instances start with FenteLor.Common.Default.ONBASE_DEFAULT_STRING rather than null,
        /// so the getter returns that constant until a value is set.
        /// </summary>
        string _foldername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        long _keymapid;
        long _sequenceid;
        long _flags;
        long _rmdescriptionid;
        long _universaldocsource;
        static String _tableName;
        /// <summary>
        /// Returns the shared static schema, the same object for every rmdocfolder instance.
        /// </summary>
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long docfolderid {
            get {
                return this._docfolderid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._docfolderid, value, "docfolderid");
            }
        }
        public long classid {
            get {
                return this._classid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._classid, value, "classid");
            }
        }
        public string foldername {
            get {
                return this._foldername;
            }
            set {
                // Uses string as the generic argument, unlike the long columns; the name passed
                // must still equal "foldername" in initTableDef.
                this.setFieldIfDifferent<string>(ref this._foldername, value, "foldername");
            }
        }
        public long keymapid {
            get {
                return this._keymapid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._keymapid, value, "keymapid");
            }
        }
        public long sequenceid {
            get {
                return this._sequenceid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._sequenceid, value, "sequenceid");
            }
        }
        /// <summary>
        /// Stored as a plain long; no bit meanings are defined in this class.
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }
        public long rmdescriptionid {
            get {
                return this._rmdescriptionid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._rmdescriptionid, value, "rmdescriptionid");
            }
        }
        public long universaldocsource {
            get {
                return this._universaldocsource;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._universaldocsource, value, "universaldocsource");
            }
        }
        /// <summary>
        /// Yields "rmdocfolder", the same text as the schema's table name.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rmdocfolder).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// The pairs follow the order of Columns.All; foldername is mapped through the CharColumn
        /// and the others through IntegerColumns.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._docfolderid, rmdocfolder.Columns.DOCFOLDERID);
                objectMapper.MapColumn(ref this._classid, rmdocfolder.Columns.CLASSID);
                objectMapper.MapColumn(ref this._foldername, rmdocfolder.Columns.FOLDERNAME);
                objectMapper.MapColumn(ref this._keymapid, rmdocfolder.Columns.KEYMAPID);
                objectMapper.MapColumn(ref this._sequenceid, rmdocfolder.Columns.SEQUENCEID);
                objectMapper.MapColumn(ref this._flags, rmdocfolder.Columns.FLAGS);
                objectMapper.MapColumn(ref this._rmdescriptionid, rmdocfolder.Columns.RMDESCRIPTIONID);
                objectMapper.MapColumn(ref this._universaldocsource, rmdocfolder.Columns.UNIVERSALDOCSOURCE);
            });
        }
        /// <summary>
        /// No key value is generated here, so docfolderid must be set by the caller before the row
        /// can have a meaningful key.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {}
        public override bool UseNonStandardKeyGeneration { get { return true; } }
        /// <summary>
        /// foldername is the only column given a length, 150, with the Char type; every other
        /// column is Integer with no length.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("docfolderid", Meldanix.Data.DataType.Integer) {
                        // docfolderid is the sole primary column; as in the other tables, no
                        // column is an identity or uses MaxNumKey.
                        Property="_docfolderid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("classid", Meldanix.Data.DataType.Integer) {
                        Property="_classid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("foldername", Meldanix.Data.DataType.Char, 150) {
                        Property="_foldername", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("keymapid", Meldanix.Data.DataType.Integer) {
                        Property="_keymapid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("sequenceid", Meldanix.Data.DataType.Integer) {
                        Property="_sequenceid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("flags", Meldanix.Data.DataType.Integer) {
                        Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("rmdescriptionid", Meldanix.Data.DataType.Integer) {
                        Property="_rmdescriptionid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("universaldocsource", Meldanix.Data.DataType.Integer) {
                        Property="_universaldocsource", IsPrimary=false, IsIdentity=false, MaxNumKey=0}    };
            // One index, rmdocfolder1, on columns[0], docfolderid; unlike rmdisplayobjprops1 it
            // does not set IsUnique.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("rmdocfolder1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)     };
            // The table name and type argument match this class, so TableName and the schema name
            // agree.
            return new Meldanix.Data.TableDefinition("rmdocfolder", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(rmdocfolder), "dranerel");
        }
    }

    /// <summary>
    /// Row type for rmdocfolderdoctype: five long columns keyed on docfolderdoctypeid. It also
    /// holds a docfolderid column named like rmdocfolder's key, though no link between the two
    /// tables is declared here.
    /// </summary>
    [System.Serializable()]
    public sealed class rmdocfolderdoctype : Meldanix.Data.DataObject {
        /// <summary>
        /// Created in the type initializer before Columns reads it, like the other two classes.
        /// </summary>
        [NonSerialized()]
        private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
        public static class Columns {
            public static readonly Meldanix.Data.IntegerColumn DOCFOLDERDOCTYPEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docfolderdoctypeid", rmdocfolderdoctype._tableDef);
            /// <summary>
            /// Shares its name with rmdocfolder's key column, but the two handles are bound to
            /// different table definitions.
            /// </summary>
            public static readonly Meldanix.Data.IntegerColumn DOCFOLDERID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("docfolderid", rmdocfolderdoctype._tableDef);
            public static readonly Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", rmdocfolderdoctype._tableDef);
            public static readonly Meldanix.Data.IntegerColumn KEYMAPID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("keymapid", rmdocfolderdoctype._tableDef);
            public static readonly Meldanix.Data.IntegerColumn SEQUENCEID = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("sequenceid", rmdocfolderdoctype._tableDef);
            /// <summary>
            /// Five columns in schema order; adding a column means extending this, ColumnNames, the
            /// fields, the map action and initTableDef together.
            /// </summary>
            public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(DOCFOLDERDOCTYPEID, DOCFOLDERID, ITEMTYPENUM, KEYMAPID, SEQUENCEID);
        }
        public static class ColumnNames {
            public const string DOCFOLDERDOCTYPEID = "docfolderdoctypeid";
            public const string DOCFOLDERID = "docfolderid";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string KEYMAPID = "keymapid";
            public const string SEQUENCEID = "sequenceid";
        }
        /// <summary>
        /// All five values are longs that start at 0; InitializeColumns passes each by ref.
        /// </summary>
        long _docfolderdoctypeid;
        long _docfolderid;
        long _itemtypenum;
        long _keymapid;
        long _sequenceid;
        static String _tableName;
        protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }
        public long docfolderdoctypeid {
            get {
                return this._docfolderdoctypeid;
            }
            set {
                // The column name string passed here must match "docfolderdoctypeid" in
                // initTableDef.
                this.setFieldIfDifferent<long>(ref this._docfolderdoctypeid, value, "docfolderdoctypeid");
            }
        }
        public long docfolderid {
            get {
                return this._docfolderid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._docfolderid, value, "docfolderid");
            }
        }
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._itemtypenum, value, "itemtypenum");
            }
        }
        public long keymapid {
            get {
                return this._keymapid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._keymapid, value, "keymapid");
            }
        }
        public long sequenceid {
            get {
                return this._sequenceid;
            }
            set {
                this.setFieldIfDifferent<long>(ref this._sequenceid, value, "sequenceid");
            }
        }
        /// <summary>
        /// Yields "rmdocfolderdoctype", matching the table name given in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = typeof(rmdocfolderdoctype).Name;
                }
                return _tableName;
            }
        }
        /// <summary>
        /// Maps the five fields to their columns in Columns.All order; the lambda captures this, so
        /// it maps this instance's fields.
        /// </summary>
        protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._docfolderdoctypeid, rmdocfolderdoctype.Columns.DOCFOLDERDOCTYPEID);
                objectMapper.MapColumn(ref this._docfolderid, rmdocfolderdoctype.Columns.DOCFOLDERID);
                objectMapper.MapColumn(ref this._itemtypenum, rmdocfolderdoctype.Columns.ITEMTYPENUM);
                objectMapper.MapColumn(ref this._keymapid, rmdocfolderdoctype.Columns.KEYMAPID);
                objectMapper.MapColumn(ref this._sequenceid, rmdocfolderdoctype.Columns.SEQUENCEID);
            });
        }
        /// <summary>
        /// No key generation happens in this class; docfolderdoctypeid keeps the caller's value, 0
        /// by default.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {}
        public override bool UseNonStandardKeyGeneration { get { return true; } }
        /// <summary>
        /// Property names must match the backing fields above; only docfolderdoctypeid is primary.
        /// </summary>
        internal static Meldanix.Data.TableDefinition initTableDef() {
            Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[] {
                    new Meldanix.Data.ColumnDefinition("docfolderdoctypeid", Meldanix.Data.DataType.Integer) {
                        Property="_docfolderdoctypeid", IsPrimary=true, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("docfolderid", Meldanix.Data.DataType.Integer) {
                        Property="_docfolderid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("itemtypenum", Meldanix.Data.DataType.Integer) {
                        Property="_itemtypenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("keymapid", Meldanix.Data.DataType.Integer) {
                        Property="_keymapid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
                    new Meldanix.Data.ColumnDefinition("sequenceid", Meldanix.Data.DataType.Integer) {
                        Property="_sequenceid", IsPrimary=false, IsIdentity=false, MaxNumKey=0}    };
            // A single index, rmdocfolderdoctype1, on columns[0], docfolderdoctypeid, without
            // IsUnique; docfolderid, itemtypenum and sequenceid have no index in this schema.
            Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[] {
                    new Meldanix.Data.IndexDefinition("rmdocfolderdoctype1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.Default)     };
            // Passes the same DbSpace.Default and final string argument as the other two tables,
            // with this class as the mapped type.
            return new Meldanix.Data.TableDefinition("rmdocfolderdoctype", columns, indexes, Meldanix.Data.DbSpace.Default, typeof(rmdocfolderdoctype), "dranerel");
        }
    }
}
