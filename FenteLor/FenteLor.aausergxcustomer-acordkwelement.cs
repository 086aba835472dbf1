/*
 * Maps five database tables onto sealed, serializable DataObject records, one class per table,
 * each following the same pattern. Each class builds its TableDefinition once, in a static field
 * initializer, and every instance hands that shared object back through GetTableDefinition. Its
 * nested Columns class then builds typed column objects against that definition, and
 * InitializeColumns uses them to bind each column to a private field by reference. Property
 * setters route through setFieldIfDifferent with the column name as text. None of the classes
 * supplies key values itself: SetMaxnumKey is empty, and no column is an identity column or
 * carries a MaxNumKey other than 0.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;

    /// <summary>
    /// Holds one row keyed by the pair usergroupnum and aacustomernum, plus two further long
    /// columns, permissionsflags and flags, that are not part of the key.
    /// </summary>
    [Serializable()]
    public sealed class aausergxcustomer : Meldanix.Data.DataObject {

        private long _usergroupnum;

        private long _aacustomernum;

        private long _permissionsflags;

        private long _flags;

        /// <summary>
        /// Built by initTableDef when the type is first initialized, before any instance exists.
        /// Columns reads this field in its own initializers, so initTableDef must not touch
        /// Columns: that cycle would hand Columns a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Filled on first read of TableName and kept afterwards; concurrent first reads each store
        /// the same string.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, so anything that alters the returned
        /// object changes it for all rows of this type.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long usergroupnum {
            get {
                return _usergroupnum;
            }
            set {
                // The literal passed here is the same text as ColumnNames.USERGROUPNUM and the
                // column name in initTableDef; renaming a column means changing all three.
                this.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }

        public long aacustomernum {
            get {
                return _aacustomernum;
            }
            set {
                this.setFieldIfDifferent(ref _aacustomernum, value, "aacustomernum");
            }
        }

        public long permissionsflags {
            get {
                return _permissionsflags;
            }
            set {
                this.setFieldIfDifferent(ref _permissionsflags, value, "permissionsflags");
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Comes from the class name through reflection, not from the "aausergxcustomer" literal in
        /// initTableDef. Renaming the class changes this value while the table definition keeps the
        /// old name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(aausergxcustomer).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Each column object is created against _tableDef by name, so each name must match a
        /// ColumnDefinition built in initTableDef.
        /// </summary>
        public static class Columns {

            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn AACUSTOMERNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("aacustomernum", _tableDef);

            public static readonly IntegerColumn PERMISSIONSFLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("permissionsflags", _tableDef);

            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// All is built from the four fields above it, and static initializers run in textual
            /// order. Moving All above them would fill its array with nulls.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, AACUSTOMERNUM, PERMISSIONSFLAGS, FLAGS});
        }


        /// <summary>
        /// Compile-time constants with the same text as the Columns entries, for code that needs a
        /// column name as a string rather than a column object.
        /// </summary>
        public static class ColumnNames {

            public const string USERGROUPNUM = "usergroupnum";

            public const string AACUSTOMERNUM = "aacustomernum";

            public const string PERMISSIONSFLAGS = "permissionsflags";

            public const string FLAGS = "flags";
        }


        /// <summary>
        /// The lambda captures this instance and passes each field by ref, so the mapper reads and
        /// writes the object's own fields directly. The mapping order follows Columns.All.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _aacustomernum, Columns.AACUSTOMERNUM);
                objectMapper.MapColumn(ref _permissionsflags, Columns.PERMISSIONSFLAGS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Has nothing to compute, because every column here has MaxNumKey 0 and none is an
        /// identity column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Returning false keeps this type on the base class's standard key generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Builds the column list in table order, marks the key columns, and adds one index. The
        /// result is shared by every instance and by Columns.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.INT);
            // The Property string names the private field by text. Renaming _usergroupnum without
            // changing this string breaks the link without any compile error.
            columns[0].Property = "_usergroupnum";
            // Together with aacustomernum below, this forms a two-column primary key; neither
            // column alone identifies a row.
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("aacustomernum", DataType.INT);
            columns[1].Property = "_aacustomernum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("permissionsflags", DataType.INT);
            columns[2].Property = "_permissionsflags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", DataType.INT);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indices = new IndexDefinition[1];
            IndexDefinition indexdef;
            // The unique index spans both key columns, so rows (5, 12) and (5, 13) can coexist,
            // while a second row with (5, 12) is a duplicate the index refuses.
            indexdef = new IndexDefinition("aausergxcustomer1", new ColumnDefinition[] {columns[0], columns[1]}, DbSpace.DRANEREL_DB_SPACE);
            indexdef.IsUnique = true;
            indices[0] = indexdef;
            // The table name, the index and the table all use DRANEREL_DB_SPACE.
            return new TableDefinition("aausergxcustomer", columns, indices, DbSpace.DRANEREL_DB_SPACE, typeof(aausergxcustomer), "dranerel");
        }

    }

    /// <summary>
    /// Same layout as aausergxcustomer, with aatenantnum taking the place of aacustomernum in the
    /// two-column key.
    /// </summary>
    [Serializable()]
    public sealed class aausergxtenant : Meldanix.Data.DataObject {

        private long _usergroupnum;

        private long _aatenantnum;

        private long _permissionsflags;

        private long _flags;

        /// <summary>
        /// Read by Columns during that class's own initialization, so initTableDef must stay free
        /// of any reference to Columns.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long usergroupnum {
            get {
                return _usergroupnum;
            }
            set {
                // The literal must stay equal to ColumnNames.USERGROUPNUM and to the name given in
                // initTableDef.
                this.setFieldIfDifferent(ref _usergroupnum, value, "usergroupnum");
            }
        }

        public long aatenantnum {
            get {
                return _aatenantnum;
            }
            set {
                this.setFieldIfDifferent(ref _aatenantnum, value, "aatenantnum");
            }
        }

        public long permissionsflags {
            get {
                return _permissionsflags;
            }
            set {
                this.setFieldIfDifferent(ref _permissionsflags, value, "permissionsflags");
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Derived from typeof(aausergxtenant).Name, so it follows the class name rather than the
        /// table name literal in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(aausergxtenant).Name;
                }
                return _tableName;
            }
        }

        public static class Columns {

            public static readonly IntegerColumn USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("usergroupnum", _tableDef);

            public static readonly IntegerColumn AATENANTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("aatenantnum", _tableDef);

            public static readonly IntegerColumn PERMISSIONSFLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("permissionsflags", _tableDef);

            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Must stay after the four column fields it lists, or it captures nulls, because
            /// static initializers run top to bottom.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {USERGROUPNUM, AATENANTNUM, PERMISSIONSFLAGS, FLAGS});
        }


        public static class ColumnNames {

            public const string USERGROUPNUM = "usergroupnum";

            public const string AATENANTNUM = "aatenantnum";

            public const string PERMISSIONSFLAGS = "permissionsflags";

            public const string FLAGS = "flags";
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Binds this instance's fields by reference in the same order as Columns.All.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
                objectMapper.MapColumn(ref _aatenantnum, Columns.AATENANTNUM);
                objectMapper.MapColumn(ref _permissionsflags, Columns.PERMISSIONSFLAGS);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Left empty; no column in this table carries a nonzero MaxNumKey.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Marks usergroupnum and aatenantnum as primary and leaves both remaining columns as
        /// ordinary data.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("usergroupnum", DataType.INT);
            columns[0].Property = "_usergroupnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            columns[1] = new ColumnDefinition("aatenantnum", DataType.INT);
            columns[1].Property = "_aatenantnum";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("permissionsflags", DataType.INT);
            columns[2].Property = "_permissionsflags";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", DataType.INT);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indices = new IndexDefinition[1];
            IndexDefinition indexdef;
            // The unique index over both key columns means a pair such as (3, 7) can appear only
            // once, while (3, 8) is a separate row.
            indexdef = new IndexDefinition("aausergxtenant1", new ColumnDefinition[] {columns[0], columns[1]}, DbSpace.DRANEREL_DB_SPACE);
            indexdef.IsUnique = true;
            indices[0] = indexdef;
            return new TableDefinition("aausergxtenant", columns, indices, DbSpace.DRANEREL_DB_SPACE, typeof(aausergxtenant), "dranerel");
        }

    }

    /// <summary>
    /// One row per aacompinstnum, carrying an app pool name and a website id; its single-column key
    /// differs from the two link tables above.
    /// </summary>
    [Serializable()]
    public sealed class aawebappcompinst : Meldanix.Data.DataObject {

        /// <summary>
        /// Starts at the shared default string rather than null, so the getter returns that value
        /// until a setter or the mapper replaces it.
        /// </summary>
        private string _apppoolname = Common.Default.ONBASE_DEFAULT_STRING;

        private long _aacompinstnum;

        private long _iiswebsiteid;

        private long _flags;

        /// <summary>
        /// Built before Columns can read it, because Columns' initializers access this field and so
        /// force the outer type to initialize first.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long aacompinstnum {
            get {
                return _aacompinstnum;
            }
            set {
                this.setFieldIfDifferent(ref _aacompinstnum, value, "aacompinstnum");
            }
        }

        /// <summary>
        /// Assigns strings through setFieldIfDifferent like the long properties. The column is
        /// declared as CHAR of width 64 in initTableDef.
        /// </summary>
        public string apppoolname {
            get {
                return _apppoolname;
            }
            set {
                this.setFieldIfDifferent(ref _apppoolname, value, "apppoolname");
            }
        }

        public long iiswebsiteid {
            get {
                return _iiswebsiteid;
            }
            set {
                this.setFieldIfDifferent(ref _iiswebsiteid, value, "iiswebsiteid");
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Cached after the first read; taken from the class name, not from the table definition.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(aawebappcompinst).Name;
                }
                return _tableName;
            }
        }

        public static class Columns {

            public static readonly IntegerColumn AACOMPINSTNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("aacompinstnum", _tableDef);

            /// <summary>
            /// Declared as a CharColumn because initTableDef gives this column DataType.CHAR; the
            /// column class and the data type must agree.
            /// </summary>
            public static readonly CharColumn APPPOOLNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("apppoolname", _tableDef);

            public static readonly IntegerColumn IISWEBSITEID = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("iiswebsiteid", _tableDef);

            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Lists columns in table order, with aacompinstnum first, even though the private
            /// fields declare _apppoolname first. Column order comes from here and initTableDef,
            /// not from field order.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {AACOMPINSTNUM, APPPOOLNAME, IISWEBSITEID, FLAGS});
        }


        public static class ColumnNames {

            public const string AACOMPINSTNUM = "aacompinstnum";

            public const string APPPOOLNAME = "apppoolname";

            public const string IISWEBSITEID = "iiswebsiteid";

            public const string FLAGS = "flags";
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Maps the string field by ref alongside the three long fields.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _aacompinstnum, Columns.AACOMPINSTNUM);
                objectMapper.MapColumn(ref _apppoolname, Columns.APPPOOLNAME);
                objectMapper.MapColumn(ref _iiswebsiteid, Columns.IISWEBSITEID);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// Empty, like the others in this namespace; key values come only from what is set on the
        /// object or mapped in.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Marks only aacompinstnum as primary; the other three columns are plain data.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("aacompinstnum", DataType.INT);
            columns[0].Property = "_aacompinstnum";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // The third argument gives the CHAR width, 64, as a long; the width applies only to
            // this string column.
            columns[1] = new ColumnDefinition("apppoolname", DataType.CHAR, ((long)(64)));
            columns[1].Property = "_apppoolname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("iiswebsiteid", DataType.INT);
            columns[2].Property = "_iiswebsiteid";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", DataType.INT);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indices = new IndexDefinition[1];
            IndexDefinition indexdef;
            // The unique index covers the single key column, so each aacompinstnum value may
            // appear in at most one row.
            indexdef = new IndexDefinition("aawebappcompinst1", new ColumnDefinition[] {columns[0]}, DbSpace.DRANEREL_DB_SPACE);
            indexdef.IsUnique = true;
            indices[0] = indexdef;
            return new TableDefinition("aawebappcompinst", columns, indices, DbSpace.DRANEREL_DB_SPACE, typeof(aawebappcompinst), "dranerel");
        }

    }

    /// <summary>
    /// Two-column table with an integer and a string that together form the primary key.
    /// </summary>
    [Serializable()]
    public sealed class abatable : Meldanix.Data.DataObject {

        private long _institution;

        /// <summary>
        /// Begins at the shared default string instead of null, as the other string fields do.
        /// </summary>
        private string _abanumber = Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The definition uses DRANEREL_DB_SPACE_8 rather than DRANEREL_DB_SPACE for both the table and its
        /// index.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long institution {
            get {
                return _institution;
            }
            set {
                this.setFieldIfDifferent(ref _institution, value, "institution");
            }
        }

        /// <summary>
        /// The only string property of this class; it maps to a CHAR column of width 20.
        /// </summary>
        public string abanumber {
            get {
                return _abanumber;
            }
            set {
                this.setFieldIfDifferent(ref _abanumber, value, "abanumber");
            }
        }

        /// <summary>
        /// Resolved once from typeof(abatable).Name and reused.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(abatable).Name;
                }
                return _tableName;
            }
        }

        public static class Columns {

            public static readonly IntegerColumn INSTITUTION = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("institution", _tableDef);

            public static readonly CharColumn ABANUMBER = Meldanix.Data.DatabaseColumn.Create<CharColumn>("abanumber", _tableDef);

            /// <summary>
            /// Holds the two column objects, in key order, and must follow them for the reason
            /// given in the other classes.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {INSTITUTION, ABANUMBER});
        }


        public static class ColumnNames {

            public const string INSTITUTION = "institution";

            public const string ABANUMBER = "abanumber";
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Binds the two key fields to their columns; there are no non-key columns to map.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _institution, Columns.INSTITUTION);
                objectMapper.MapColumn(ref _abanumber, Columns.ABANUMBER);
            });
        }

        /// <summary>
        /// Nothing to set: both columns have MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Both columns are primary here, making a composite key of an integer and a CHAR(20)
        /// string.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[2];
            columns[0] = new ColumnDefinition("institution", DataType.INT);
            columns[0].Property = "_institution";
            columns[0].IsPrimary = true;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // Width 20 is passed as a long, as with the other CHAR columns.
            columns[1] = new ColumnDefinition("abanumber", DataType.CHAR, ((long)(20)));
            columns[1].Property = "_abanumber";
            columns[1].IsPrimary = true;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            IndexDefinition[] indices = new IndexDefinition[1];
            IndexDefinition indexdef;
            // Unlike the other indexes here, this one covers only institution and leaves IsUnique
            // unset. It does not include abanumber, the second key column.
            indexdef = new IndexDefinition("abatable1", new ColumnDefinition[] {columns[0]}, DbSpace.DRANEREL_DB_SPACE_8);
            indices[0] = indexdef;
            return new TableDefinition("abatable", columns, indices, DbSpace.DRANEREL_DB_SPACE_8, typeof(abatable), "dranerel");
        }

    }

    /// <summary>
    /// Table with no primary column at all, holding an integer, a name string and two further
    /// integers.
    /// </summary>
    [Serializable()]
    public sealed class acordkwelement : Meldanix.Data.DataObject {

        private long _acordservicenum;

        /// <summary>
        /// Starts at the shared default string, so a new object reports that value before anything
        /// is assigned.
        /// </summary>
        private string _acordelementname = Common.Default.ONBASE_DEFAULT_STRING;

        private long _keytypenum;

        private long _flags;

        /// <summary>
        /// Created at type initialization; Columns depends on it being non-null when its own
        /// initializers run.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long acordservicenum {
            get {
                return _acordservicenum;
            }
            set {
                this.setFieldIfDifferent(ref _acordservicenum, value, "acordservicenum");
            }
        }

        /// <summary>
        /// Set through setFieldIfDifferent like the others; maps to a CHAR column of width 255.
        /// </summary>
        public string acordelementname {
            get {
                return _acordelementname;
            }
            set {
                this.setFieldIfDifferent(ref _acordelementname, value, "acordelementname");
            }
        }

        public long keytypenum {
            get {
                return _keytypenum;
            }
            set {
                this.setFieldIfDifferent(ref _keytypenum, value, "keytypenum");
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                this.setFieldIfDifferent(ref _flags, value, "flags");
            }
        }

        /// <summary>
        /// Lazily cached class name; it matches the "acordkwelement" literal only while the class
        /// keeps that name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(acordkwelement).Name;
                }
                return _tableName;
            }
        }

        public static class Columns {

            public static readonly IntegerColumn ACORDSERVICENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("acordservicenum", _tableDef);

            /// <summary>
            /// CharColumn, to match the CHAR type given to acordelementname in initTableDef.
            /// </summary>
            public static readonly CharColumn ACORDELEMENTNAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>("acordelementname", _tableDef);

            public static readonly IntegerColumn KEYTYPENUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);

            public static readonly IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

            /// <summary>
            /// Keeps the four columns in the order initTableDef defines them.
            /// </summary>
            public static readonly AllColumns All = Meldanix.Data.DatabaseColumn.Create(new DatabaseColumn[] {ACORDSERVICENUM, ACORDELEMENTNAME, KEYTYPENUM, FLAGS});
        }


        public static class ColumnNames {

            public const string ACORDSERVICENUM = "acordservicenum";

            public const string ACORDELEMENTNAME = "acordelementname";

            public const string KEYTYPENUM = "keytypenum";

            public const string FLAGS = "flags";
        }


        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // Maps all four fields by ref. None is a key, so the mapping alone identifies no row.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _acordservicenum, Columns.ACORDSERVICENUM);
                objectMapper.MapColumn(ref _acordelementname, Columns.ACORDELEMENTNAME);
                objectMapper.MapColumn(ref _keytypenum, Columns.KEYTYPENUM);
                objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            });
        }

        /// <summary>
        /// No column here has a nonzero MaxNumKey, so there is nothing to set.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Every IsPrimary flag here is false, so the definition declares no key columns.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] columns = new ColumnDefinition[4];
            columns[0] = new ColumnDefinition("acordservicenum", DataType.INT);
            columns[0].Property = "_acordservicenum";
            columns[0].IsPrimary = false;
            columns[0].IsIdentity = false;
            columns[0].MaxNumKey = 0;
            // Width 255 is the widest CHAR column among these tables.
            columns[1] = new ColumnDefinition("acordelementname", DataType.CHAR, ((long)(255)));
            columns[1].Property = "_acordelementname";
            columns[1].IsPrimary = false;
            columns[1].IsIdentity = false;
            columns[1].MaxNumKey = 0;
            columns[2] = new ColumnDefinition("keytypenum", DataType.INT);
            columns[2].Property = "_keytypenum";
            columns[2].IsPrimary = false;
            columns[2].IsIdentity = false;
            columns[2].MaxNumKey = 0;
            columns[3] = new ColumnDefinition("flags", DataType.INT);
            columns[3].Property = "_flags";
            columns[3].IsPrimary = false;
            columns[3].IsIdentity = false;
            columns[3].MaxNumKey = 0;
            IndexDefinition[] indices = new IndexDefinition[1];
            IndexDefinition indexdef;
            // Indexes acordservicenum alone, leaves IsUnique unset, and places both index and
            // table in DRANEREL_DB_SPACE_8, as abatable does.
            indexdef = new IndexDefinition("acordkwelement1", new ColumnDefinition[] {columns[0]}, DbSpace.DRANEREL_DB_SPACE_8);
            indices[0] = indexdef;
            return new TableDefinition("acordkwelement", columns, indices, DbSpace.DRANEREL_DB_SPACE_8, typeof(acordkwelement), "dranerel");
        }

    }
}
