/*
 * Declares six sealed DataObject row types, each describing one database table through a single
 * static TableDefinition. When a type is first used, its static initializer calls initTableDef.
 * That method builds the column and index definitions, and GetTableDefinition hands the result to
 * the base class. The nested Columns class then creates typed column handles against that same
 * definition, and ColumnNames repeats the column names as constants. Each instance stores one row
 * in private fields. Property setters route writes through the base class's setFieldIfDifferent,
 * and InitializeColumns registers a delegate that binds every field by reference to its column, in
 * definition order.
 */
using Meldanix.Data;
using System;
using System.Collections.Generic;

namespace FenteLor {
    using Meldanix.Data;
    using System;
    using FenteLor.Common;

    /// <summary>
    /// Row type for the workitemtypelc table, which has four integer columns. Both lcnum and
    /// itemtypenum are marked primary, so the table has a two-column composite key and no secondary
    /// index.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class workitemtypelc : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Backing field for the lcnum column. The map action passes it by ref, so the mapper works
        /// on the field directly rather than through the property setter.
        /// </summary>
        private long _lcnum;

        /// <summary>
        /// Second part of the composite key, bound by ref to Columns.ITEMTYPENUM.
        /// </summary>
        private long _itemtypenum;

        /// <summary>
        /// Ordinary integer column; it is not part of the key and has no index.
        /// </summary>
        private long _initialstatenum;

        /// <summary>
        /// Ordinary integer column; nothing in this class reads or interprets its value.
        /// </summary>
        private long _flags;

        /// <summary>
        /// Built once by initTableDef during type initialization and shared by every instance. The
        /// nested Columns class also reads it when its own static fields are created.
        /// </summary>
        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Holds the cached result of TableName; it stays null until TableName is first read.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Gives the framework the one shared definition, so every workitemtypelc instance returns
        /// the same object.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// The getter returns the field unchanged. The setter passes the field, the new value and
        /// the name "lcnum" to setFieldIfDifferent; that name equals ColumnNames.LCNUM and the name
        /// in the column definition.
        /// </summary>
        public long lcnum {
            get {
                return this._lcnum;
            }
            set {
                base.setFieldIfDifferent(ref this._lcnum, value, "lcnum");
            }
        }

        /// <summary>
        /// Same pattern as lcnum. Because this column is part of the key, setting it on a loaded
        /// object changes that object's key value.
        /// </summary>
        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        /// <summary>
        /// Non-key column; writes go through setFieldIfDifferent under the name "initialstatenum".
        /// </summary>
        public long initialstatenum {
            get {
                return this._initialstatenum;
            }
            set {
                base.setFieldIfDifferent(ref this._initialstatenum, value, "initialstatenum");
            }
        }

        /// <summary>
        /// Non-key column; writes go through setFieldIfDifferent under the name "flags".
        /// </summary>
        public long flags {
            get {
                return this._flags;
            }
            set {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        /// <summary>
        /// Lazily caches typeof(workitemtypelc).Name, which is "workitemtypelc", the same string
        /// initTableDef passes as the table name. Renaming the class would change this value but
        /// not the definition. Two first reads at the same time compute the same string, so the
        /// cached result is the same either way.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(workitemtypelc).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Registers a delegate instead of mapping straight away. The delegate captures this
        /// instance and pairs each field reference with its Columns handle. Adding a column needs
        /// four matching edits: a field, a ColumnDefinition, a Columns entry and a MapColumn line
        /// here.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._lcnum, Columns.LCNUM);
                    objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref this._initialstatenum, Columns.INITIALSTATENUM);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                }
            );
        }

        /// <summary>
        /// Left empty: no column here is an identity and every MaxNumKey is 0, so the key values
        /// are whatever the caller assigns.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        /// <summary>
        /// Returns false, so this type reports that it uses the standard key-generation path.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Defintion
        
    /// <summary>
    /// Fills the column array and wraps it in a TableDefinition. It runs from the _tableDef
    /// initializer, so it must not touch Columns: those initializers read _tableDef, which is still
    /// null at that point.
    /// </summary>
    internal static global::Meldanix.Data.TableDefinition initTableDef() {
        // The array length must equal the number of columns filled in below; any slot left empty
        // would reach the definition as null.
        global::Meldanix.Data.ColumnDefinition[] temp_0 = new global::Meldanix.Data.ColumnDefinition[4];
        temp_0[0] = new global::Meldanix.Data.ColumnDefinition("lcnum", global::Meldanix.Data.DataType.INT);
        // Property holds the private field's name ("_lcnum"), not the public property's name
        // ("lcnum").
        temp_0[0].Property = "_lcnum";
        // Together with the same flag on itemtypenum below, this makes the primary key composite:
        // (lcnum, itemtypenum).
        temp_0[0].IsPrimary = true;
        temp_0[0].IsIdentity = false;
        temp_0[0].MaxNumKey = 0;
        temp_0[1] = new global::Meldanix.Data.ColumnDefinition("itemtypenum", global::Meldanix.Data.DataType.INT);
        temp_0[1].Property = "_itemtypenum";
        temp_0[1].IsPrimary = true;
        temp_0[1].IsIdentity = false;
        temp_0[1].MaxNumKey = 0;
        temp_0[2] = new global::Meldanix.Data.ColumnDefinition("initialstatenum", global::Meldanix.Data.DataType.INT);
        temp_0[2].Property = "_initialstatenum";
        temp_0[2].IsPrimary = false;
        temp_0[2].IsIdentity = false;
        temp_0[2].MaxNumKey = 0;
        temp_0[3] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.INT);
        temp_0[3].Property = "_flags";
        temp_0[3].IsPrimary = false;
        temp_0[3].IsIdentity = false;
        temp_0[3].MaxNumKey = 0;
        // Passes an empty IndexDefinition array, so no secondary index exists. The definition also
        // binds the table to DbSpace.Index, this class's type and the trailing string argument
        // used by every table in this file.
        return new global::Meldanix.Data.TableDefinition("workitemtypelc", temp_0, new global::Meldanix.Data.IndexDefinition[0], global::Meldanix.Data.DbSpace.Index, typeof(workitemtypelc), "dranerel");
    }

        #endregion

        /// <summary>
        /// Typed handles for query building. Reading any of them first runs workitemtypelc's static
        /// initializer, so _tableDef is already built when Create receives it.
        /// </summary>
        public static class Columns {
            
            public static readonly global::Meldanix.Data.IntegerColumn LCNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("lcnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn INITIALSTATENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("initialstatenum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            /// <summary>
            /// All lists the four handles in definition order. It can use the fields above because
            /// static initializers run in textual order, so those fields are already set.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] { LCNUM, ITEMTYPENUM, INITIALSTATENUM, FLAGS });
        }

        /// <summary>
        /// Compile-time constants: callers embed these values when they are built, so renaming a
        /// column means rebuilding those callers.
        /// </summary>
        public static class ColumnNames {
            
            public const string LCNUM = "lcnum";
            public const string ITEMTYPENUM = "itemtypenum";
            public const string INITIALSTATENUM = "initialstatenum";
            public const string FLAGS = "flags";
        }
    }
}

namespace FenteLor {
    /// <summary>
    /// Row type for workitemtypextasklist, keyed by the pair itemtypenum and tasklistnum. It also
    /// has flags and wfcontenttype as non-key integer columns, and one secondary index.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class workitemtypextasklist : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// First key column; it is also the leading column of the workitemtypextasklist2 index.
        /// </summary>
        private long _itemtypenum;

        /// <summary>
        /// Second key column, bound to Columns.TASKLISTNUM.
        /// </summary>
        private long _tasklistnum;

        private long _flags;

        /// <summary>
        /// Not part of the key, but it is the second column of the workitemtypextasklist2 index.
        /// </summary>
        private long _wfcontenttype;

        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// Returns the shared definition built when the class is initialized.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long itemtypenum {
            get {
                return this._itemtypenum;
            }
            set {
                // Setting this on a loaded object changes one half of its composite key.
                base.setFieldIfDifferent(ref this._itemtypenum, value, "itemtypenum");
            }
        }

        public long tasklistnum {
            get {
                return this._tasklistnum;
            }
            set {
                // Setting this changes the other half of the composite key.
                base.setFieldIfDifferent(ref this._tasklistnum, value, "tasklistnum");
            }
        }

        public long flags {
            get {
                return this._flags;
            }
            set {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long wfcontenttype {
            get {
                return this._wfcontenttype;
            }
            set {
                // Written under the name "wfcontenttype", which matches ColumnNames.WFCONTENTTYPE.
                base.setFieldIfDifferent(ref this._wfcontenttype, value, "wfcontenttype");
            }
        }

        /// <summary>
        /// Yields "workitemtypextasklist", matching the table name given in initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(workitemtypextasklist).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the four fields in the same order as the column array: itemtypenum, tasklistnum,
        /// flags, wfcontenttype.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._itemtypenum, Columns.ITEMTYPENUM);
                    objectMapper.MapColumn(ref this._tasklistnum, Columns.TASKLISTNUM);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref this._wfcontenttype, Columns.WFCONTENTTYPE);
                }
            );
        }

        /// <summary>
        /// Empty for the same reason as the other tables: no identity column and every MaxNumKey is
        /// 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Defintion
        
    /// <summary>
    /// Builds the columns and then one index. The index reuses the ColumnDefinition objects from
    /// temp_0, so the table and the index refer to the same column instances.
    /// </summary>
    internal static global::Meldanix.Data.TableDefinition initTableDef() {
        global::Meldanix.Data.ColumnDefinition[] temp_0 = new global::Meldanix.Data.ColumnDefinition[4];
        temp_0[0] = new global::Meldanix.Data.ColumnDefinition("itemtypenum", global::Meldanix.Data.DataType.INT);
        temp_0[0].Property = "_itemtypenum";
        temp_0[0].IsPrimary = true;
        temp_0[0].IsIdentity = false;
        temp_0[0].MaxNumKey = 0;
        temp_0[1] = new global::Meldanix.Data.ColumnDefinition("tasklistnum", global::Meldanix.Data.DataType.INT);
        temp_0[1].Property = "_tasklistnum";
        // Together with itemtypenum above, this gives the composite key (itemtypenum,
        // tasklistnum).
        temp_0[1].IsPrimary = true;
        temp_0[1].IsIdentity = false;
        temp_0[1].MaxNumKey = 0;
        temp_0[2] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.INT);
        temp_0[2].Property = "_flags";
        temp_0[2].IsPrimary = false;
        temp_0[2].IsIdentity = false;
        temp_0[2].MaxNumKey = 0;
        temp_0[3] = new global::Meldanix.Data.ColumnDefinition("wfcontenttype", global::Meldanix.Data.DataType.INT);
        temp_0[3].Property = "_wfcontenttype";
        temp_0[3].IsPrimary = false;
        temp_0[3].IsIdentity = false;
        temp_0[3].MaxNumKey = 0;
        // Exactly one secondary index is declared for this table.
        global::Meldanix.Data.IndexDefinition[] temp_1 = new global::Meldanix.Data.IndexDefinition[1];
        // The index named workitemtypextasklist2 covers itemtypenum (temp_0[0]) and then
        // wfcontenttype (temp_0[3]), placed in DbSpace.Index like the table.
        temp_1[0] = new global::Meldanix.Data.IndexDefinition("workitemtypextasklist2", new global::Meldanix.Data.ColumnDefinition[] {
                    temp_0[0],
                    temp_0[3]}, global::Meldanix.Data.DbSpace.Index);
        // Unlike workitemtypelc, this passes the populated index array temp_1 rather than an empty
        // one.
        return new global::Meldanix.Data.TableDefinition("workitemtypextasklist", temp_0, temp_1, global::Meldanix.Data.DbSpace.Index, typeof(workitemtypextasklist), "dranerel");
    }

        #endregion

        /// <summary>
        /// Handles are created against _tableDef, which is built before any of them because the
        /// outer class initializes first.
        /// </summary>
        public static class Columns {
            
            public static readonly global::Meldanix.Data.IntegerColumn ITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("itemtypenum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn TASKLISTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("tasklistnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn WFCONTENTTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfcontenttype", _tableDef);
            /// <summary>
            /// All lists the handles in definition order: ITEMTYPENUM, TASKLISTNUM, FLAGS,
            /// WFCONTENTTYPE.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] { ITEMTYPENUM, TASKLISTNUM, FLAGS, WFCONTENTTYPE });
        }

        /// <summary>
        /// Constant strings that must stay identical to the names used in the definition and in
        /// Columns.
        /// </summary>
        public static class ColumnNames {
            
            public const string ITEMTYPENUM = "itemtypenum";
            public const string TASKLISTNUM = "tasklistnum";
            public const string FLAGS = "flags";
            public const string WFCONTENTTYPE = "wfcontenttype";
        }
    }
}

namespace FenteLor {

    /// <summary>
    /// Row type for workitemtypexwfevent, keyed by workitemtypenum and wfeventnum, with a separate
    /// index on workitemtypenum alone. Its key column is named workitemtypenum, whereas the two
    /// tables above use itemtypenum.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class workitemtypexwfevent : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// First key column and the only column of the workitemtypexwfevent1 index.
        /// </summary>
        private long _workitemtypenum;

        /// <summary>
        /// Second key column, bound to Columns.WFEVENTNUM.
        /// </summary>
        private long _wfeventnum;

        private long _flags;

        /// <summary>
        /// Non-key integer column with no index.
        /// </summary>
        private long _wfeventsource;

        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long workitemtypenum {
            get {
                return this._workitemtypenum;
            }
            set {
                // The setter uses the name "workitemtypenum"; this must match the column name
                // exactly, not "itemtypenum".
                base.setFieldIfDifferent(ref this._workitemtypenum, value, "workitemtypenum");
            }
        }

        public long wfeventnum {
            get {
                return this._wfeventnum;
            }
            set {
                base.setFieldIfDifferent(ref this._wfeventnum, value, "wfeventnum");
            }
        }

        public long flags {
            get {
                return this._flags;
            }
            set {
                base.setFieldIfDifferent(ref this._flags, value, "flags");
            }
        }

        public long wfeventsource {
            get {
                return this._wfeventsource;
            }
            set {
                base.setFieldIfDifferent(ref this._wfeventsource, value, "wfeventsource");
            }
        }

        /// <summary>
        /// Returns "workitemtypexwfevent" once cached, the same string as the definition's table
        /// name.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(workitemtypexwfevent).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Field order here follows the column array: workitemtypenum, wfeventnum, flags,
        /// wfeventsource.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._workitemtypenum, Columns.WORKITEMTYPENUM);
                    objectMapper.MapColumn(ref this._wfeventnum, Columns.WFEVENTNUM);
                    objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                    objectMapper.MapColumn(ref this._wfeventsource, Columns.WFEVENTSOURCE);
                }
            );
        }

        /// <summary>
        /// Nothing to generate: both key columns are plain INT with MaxNumKey 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Defintion
        
    /// <summary>
    /// Four columns, the first two marked primary, plus a single-column index.
    /// </summary>
    internal static global::Meldanix.Data.TableDefinition initTableDef() {
        global::Meldanix.Data.ColumnDefinition[] temp_0 = new global::Meldanix.Data.ColumnDefinition[4];
        temp_0[0] = new global::Meldanix.Data.ColumnDefinition("workitemtypenum", global::Meldanix.Data.DataType.INT);
        temp_0[0].Property = "_workitemtypenum";
        temp_0[0].IsPrimary = true;
        temp_0[0].IsIdentity = false;
        temp_0[0].MaxNumKey = 0;
        temp_0[1] = new global::Meldanix.Data.ColumnDefinition("wfeventnum", global::Meldanix.Data.DataType.INT);
        temp_0[1].Property = "_wfeventnum";
        temp_0[1].IsPrimary = true;
        temp_0[1].IsIdentity = false;
        temp_0[1].MaxNumKey = 0;
        temp_0[2] = new global::Meldanix.Data.ColumnDefinition("flags", global::Meldanix.Data.DataType.INT);
        temp_0[2].Property = "_flags";
        temp_0[2].IsPrimary = false;
        temp_0[2].IsIdentity = false;
        temp_0[2].MaxNumKey = 0;
        temp_0[3] = new global::Meldanix.Data.ColumnDefinition("wfeventsource", global::Meldanix.Data.DataType.INT);
        temp_0[3].Property = "_wfeventsource";
        temp_0[3].IsPrimary = false;
        temp_0[3].IsIdentity = false;
        temp_0[3].MaxNumKey = 0;
        global::Meldanix.Data.IndexDefinition[] temp_1 = new global::Meldanix.Data.IndexDefinition[1];
        // Index workitemtypexwfevent1 covers only temp_0[0], the first key column.
        temp_1[0] = new global::Meldanix.Data.IndexDefinition("workitemtypexwfevent1", new global::Meldanix.Data.ColumnDefinition[] {
                    temp_0[0]}, global::Meldanix.Data.DbSpace.Index);
        // Passes the one-entry index array together with the table name, this class's type and the
        // shared trailing argument.
        return new global::Meldanix.Data.TableDefinition("workitemtypexwfevent", temp_0, temp_1, global::Meldanix.Data.DbSpace.Index, typeof(workitemtypexwfevent), "dranerel");
    }

        #endregion

        /// <summary>
        /// Handles built against _tableDef; All below depends on these four being created first.
        /// </summary>
        public static class Columns {
            
            public static readonly global::Meldanix.Data.IntegerColumn WORKITEMTYPENUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("workitemtypenum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn WFEVENTNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfeventnum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn FLAGS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("flags", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn WFEVENTSOURCE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("wfeventsource", _tableDef);
            public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] { WORKITEMTYPENUM, WFEVENTNUM, FLAGS, WFEVENTSOURCE });
        }

        /// <summary>
        /// Constants matching the column names; WORKITEMTYPENUM is "workitemtypenum", not
        /// "itemtypenum".
        /// </summary>
        public static class ColumnNames {
            
            public const string WORKITEMTYPENUM = "workitemtypenum";
            public const string WFEVENTNUM = "wfeventnum";
            public const string FLAGS = "flags";
            public const string WFEVENTSOURCE = "wfeventsource";
        }
    }
}

namespace FenteLor {

    /// <summary>
    /// Row type for workstationkey, with three integer columns and a long text column. No column is
    /// marked primary; the definition declares one index, on registernum.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class workstationkey : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Starts at the shared default string from FenteLor.Common.Default rather than null, so a
        /// new object returns that value until the field is assigned or mapped.
        /// </summary>
        private string _publickey = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// The only column of the workstationkey1 index.
        /// </summary>
        private long _registernum;

        private long _appcontext;

        private long _institutionnum;

        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// Returns the shared definition for this table.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public long registernum {
            get {
                return this._registernum;
            }
            set {
                base.setFieldIfDifferent(ref this._registernum, value, "registernum");
            }
        }

        public long appcontext {
            get {
                return this._appcontext;
            }
            set {
                base.setFieldIfDifferent(ref this._appcontext, value, "appcontext");
            }
        }

        public long institutionnum {
            get {
                return this._institutionnum;
            }
            set {
                base.setFieldIfDifferent(ref this._institutionnum, value, "institutionnum");
            }
        }

        /// <summary>
        /// The field is declared first but is the last column in the definition and the map action;
        /// mapping follows column order, not field order.
        /// </summary>
        public string publickey {
            get {
                return this._publickey;
            }
            set {
                // The string setter goes through the same setFieldIfDifferent pattern, used here
                // with a string field.
                base.setFieldIfDifferent(ref this._publickey, value, "publickey");
            }
        }

        /// <summary>
        /// Yields "workstationkey", matching initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(workstationkey).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps registernum, appcontext, institutionnum and publickey, in that order.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._registernum, Columns.REGISTERNUM);
                    objectMapper.MapColumn(ref this._appcontext, Columns.APPCONTEXT);
                    objectMapper.MapColumn(ref this._institutionnum, Columns.INSTITUTIONNUM);
                    objectMapper.MapColumn(ref this._publickey, Columns.PUBLICKEY);
                }
            );
        }

        /// <summary>
        /// Left empty: no column is primary or identity, and every MaxNumKey is 0.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Defintion
        
    /// <summary>
    /// Declares four columns with no primary flag set, and one index.
    /// </summary>
    internal static global::Meldanix.Data.TableDefinition initTableDef() {
        global::Meldanix.Data.ColumnDefinition[] temp_0 = new global::Meldanix.Data.ColumnDefinition[4];
        temp_0[0] = new global::Meldanix.Data.ColumnDefinition("registernum", global::Meldanix.Data.DataType.INT);
        temp_0[0].Property = "_registernum";
        temp_0[0].IsPrimary = false;
        temp_0[0].IsIdentity = false;
        temp_0[0].MaxNumKey = 0;
        temp_0[1] = new global::Meldanix.Data.ColumnDefinition("appcontext", global::Meldanix.Data.DataType.INT);
        temp_0[1].Property = "_appcontext";
        temp_0[1].IsPrimary = false;
        temp_0[1].IsIdentity = false;
        temp_0[1].MaxNumKey = 0;
        temp_0[2] = new global::Meldanix.Data.ColumnDefinition("institutionnum", global::Meldanix.Data.DataType.INT);
        temp_0[2].Property = "_institutionnum";
        temp_0[2].IsPrimary = false;
        temp_0[2].IsIdentity = false;
        temp_0[2].MaxNumKey = 0;
        // The only VARCHAR column in the file, with a declared length of 64000; every other text
        // column here is CHAR with a length of 255 or less.
        temp_0[3] = new global::Meldanix.Data.ColumnDefinition("publickey", global::Meldanix.Data.DataType.VARCHAR, 64000L);
        temp_0[3].Property = "_publickey";
        temp_0[3].IsPrimary = false;
        temp_0[3].IsIdentity = false;
        temp_0[3].MaxNumKey = 0;
        global::Meldanix.Data.IndexDefinition[] temp_1 = new global::Meldanix.Data.IndexDefinition[1];
        // Index workstationkey1 covers registernum (temp_0[0]) alone.
        temp_1[0] = new global::Meldanix.Data.IndexDefinition("workstationkey1", new global::Meldanix.Data.ColumnDefinition[] {
                    temp_0[0]}, global::Meldanix.Data.DbSpace.Index);
        return new global::Meldanix.Data.TableDefinition("workstationkey", temp_0, temp_1, global::Meldanix.Data.DbSpace.Index, typeof(workstationkey), "dranerel");
    }

        #endregion

        public static class Columns {
            
            /// <summary>
            /// Column handles built against _tableDef once the outer class has initialized.
            /// </summary>
            public static readonly global::Meldanix.Data.IntegerColumn REGISTERNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registernum", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn APPCONTEXT = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("appcontext", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn INSTITUTIONNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("institutionnum", _tableDef);
            /// <summary>
            /// Created as a VarcharColumn, matching the column's declared DataType.VARCHAR, while
            /// the other three use IntegerColumn.
            /// </summary>
            public static readonly global::Meldanix.Data.VarcharColumn PUBLICKEY = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.VarcharColumn>("publickey", _tableDef);
            /// <summary>
            /// All lists the four handles in definition order.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] { REGISTERNUM, APPCONTEXT, INSTITUTIONNUM, PUBLICKEY });
        }

        /// <summary>
        /// Constant names matching the definition; PUBLICKEY is "publickey".
        /// </summary>
        public static class ColumnNames {
            
            public const string REGISTERNUM = "registernum";
            public const string APPCONTEXT = "appcontext";
            public const string INSTITUTIONNUM = "institutionnum";
            public const string PUBLICKEY = "publickey";
        }
    }
}

namespace FenteLor {

    /// <summary>
    /// Row type for workstationreg, with three fixed-length text columns, a DATETIME column and an
    /// integer column. No column is primary and the index array is empty.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class workstationreg : global::Meldanix.Data.DataObject {
        
        /// <summary>
        /// Starts at the shared default string, not null.
        /// </summary>
        private string _registername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Starts at the shared default string; its declared width of 255 matches oldregisterpwd.
        /// </summary>
        private string _registerpwd = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Starts at FenteLor.Common.Default's shared DateTime default, not at DateTime's own
        /// default value.
        /// </summary>
        private System.DateTime _lastlogon = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

        /// <summary>
        /// The only integer column of this table; it starts at 0.
        /// </summary>
        private long _registerstatus;

        /// <summary>
        /// Same default and the same CHAR 255 width as registerpwd, so a value that fits one column
        /// fits the other.
        /// </summary>
        private string _oldregisterpwd = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// Returns the shared definition for this table.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        public string registername {
            get {
                return this._registername;
            }
            set {
                base.setFieldIfDifferent(ref this._registername, value, "registername");
            }
        }

        public string registerpwd {
            get {
                return this._registerpwd;
            }
            set {
                base.setFieldIfDifferent(ref this._registerpwd, value, "registerpwd");
            }
        }

        public System.DateTime lastlogon {
            get {
                return this._lastlogon;
            }
            set {
                // DateTime is a value type, so the setter passes the new DateTime value to
                // setFieldIfDifferent rather than a reference.
                base.setFieldIfDifferent(ref this._lastlogon, value, "lastlogon");
            }
        }

        public long registerstatus {
            get {
                return this._registerstatus;
            }
            set {
                base.setFieldIfDifferent(ref this._registerstatus, value, "registerstatus");
            }
        }

        public string oldregisterpwd {
            get {
                return this._oldregisterpwd;
            }
            set {
                base.setFieldIfDifferent(ref this._oldregisterpwd, value, "oldregisterpwd");
            }
        }

        /// <summary>
        /// Yields "workstationreg", matching initTableDef.
        /// </summary>
        public static string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(workstationreg).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Maps five fields in definition order: registername, registerpwd, lastlogon,
        /// registerstatus, oldregisterpwd.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder) {
            builder.SetMapAction(
                delegate(IDataObjectMapper objectMapper) {
                    objectMapper.MapColumn(ref this._registername, Columns.REGISTERNAME);
                    objectMapper.MapColumn(ref this._registerpwd, Columns.REGISTERPWD);
                    objectMapper.MapColumn(ref this._lastlogon, Columns.LASTLOGON);
                    objectMapper.MapColumn(ref this._registerstatus, Columns.REGISTERSTATUS);
                    objectMapper.MapColumn(ref this._oldregisterpwd, Columns.OLDREGISTERPWD);
                }
            );
        }

        /// <summary>
        /// Left empty: the table declares no primary, identity or MaxNumKey column.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
        }

        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Defintion
        
    /// <summary>
    /// The array has five slots, one more than the other tables here, and the method fills all five
    /// below.
    /// </summary>
    internal static global::Meldanix.Data.TableDefinition initTableDef() {
        global::Meldanix.Data.ColumnDefinition[] temp_0 = new global::Meldanix.Data.ColumnDefinition[5];
        // CHAR with length 80; the length is the third argument, which the INT columns leave out.
        temp_0[0] = new global::Meldanix.Data.ColumnDefinition("registername", global::Meldanix.Data.DataType.CHAR, 80L);
        temp_0[0].Property = "_registername";
        temp_0[0].IsPrimary = false;
        temp_0[0].IsIdentity = false;
        temp_0[0].MaxNumKey = 0;
        temp_0[1] = new global::Meldanix.Data.ColumnDefinition("registerpwd", global::Meldanix.Data.DataType.CHAR, 255L);
        temp_0[1].Property = "_registerpwd";
        temp_0[1].IsPrimary = false;
        temp_0[1].IsIdentity = false;
        temp_0[1].MaxNumKey = 0;
        // DATETIME takes no length argument.
        temp_0[2] = new global::Meldanix.Data.ColumnDefinition("lastlogon", global::Meldanix.Data.DataType.DATETIME);
        temp_0[2].Property = "_lastlogon";
        temp_0[2].IsPrimary = false;
        temp_0[2].IsIdentity = false;
        temp_0[2].MaxNumKey = 0;
        temp_0[3] = new global::Meldanix.Data.ColumnDefinition("registerstatus", global::Meldanix.Data.DataType.INT);
        temp_0[3].Property = "_registerstatus";
        temp_0[3].IsPrimary = false;
        temp_0[3].IsIdentity = false;
        temp_0[3].MaxNumKey = 0;
        // Same type and length as registerpwd at index 1.
        temp_0[4] = new global::Meldanix.Data.ColumnDefinition("oldregisterpwd", global::Meldanix.Data.DataType.CHAR, 255L);
        temp_0[4].Property = "_oldregisterpwd";
        temp_0[4].IsPrimary = false;
        temp_0[4].IsIdentity = false;
        temp_0[4].MaxNumKey = 0;
        // Passes an empty index array, so this table gets no secondary index.
        return new global::Meldanix.Data.TableDefinition("workstationreg", temp_0, new global::Meldanix.Data.IndexDefinition[0], global::Meldanix.Data.DbSpace.Index, typeof(workstationreg), "dranerel");
    }

        #endregion

        public static class Columns {
            
            /// <summary>
            /// CharColumn for the three CHAR columns, DateTimeColumn for lastlogon and
            /// IntegerColumn for registerstatus.
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn REGISTERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("registername", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn REGISTERPWD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("registerpwd", _tableDef);
            public static readonly global::Meldanix.Data.DateTimeColumn LASTLOGON = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastlogon", _tableDef);
            public static readonly global::Meldanix.Data.IntegerColumn REGISTERSTATUS = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("registerstatus", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn OLDREGISTERPWD = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("oldregisterpwd", _tableDef);
            /// <summary>
            /// All lists the five handles in definition order.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] { REGISTERNAME, REGISTERPWD, LASTLOGON, REGISTERSTATUS, OLDREGISTERPWD });
        }

        /// <summary>
        /// Constant names matching the five column names used above.
        /// </summary>
        public static class ColumnNames {
            
            public const string REGISTERNAME = "registername";
            public const string REGISTERPWD = "registerpwd";
            public const string LASTLOGON = "lastlogon";
            public const string REGISTERSTATUS = "registerstatus";
            public const string OLDREGISTERPWD = "oldregisterpwd";
        }
    }
}

namespace FenteLor
{

    /// <summary>
    /// Row type for wvmappingtable, a name and value pair. wvpropname is the only primary column,
    /// so each name has at most one row and one value.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class wvmappingtable : global::Meldanix.Data.DataObject
    {

        /// <summary>
        /// Key field; it starts at the shared default string, not null.
        /// </summary>
        private string _wvpropname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        /// <summary>
        /// Value field; it starts at the shared default string, not null.
        /// </summary>
        private string _wvpropvalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

        [System.NonSerialized()]
        private static global::Meldanix.Data.TableDefinition _tableDef = initTableDef();

        private static string _tableName;

        /// <summary>
        /// Returns the shared definition for this table.
        /// </summary>
        protected internal override global::Meldanix.Data.TableDefinition GetTableDefinition()
        {
            return _tableDef;
        }

        /// <summary>
        /// Setting this on a loaded object changes its key, because wvpropname is the sole primary
        /// column.
        /// </summary>
        public string wvpropname
        {
            get
            {
                return this._wvpropname;
            }
            set
            {
                base.setFieldIfDifferent(ref this._wvpropname, value, "wvpropname");
            }
        }

        /// <summary>
        /// Ordinary value column, written through setFieldIfDifferent under the name "wvpropvalue".
        /// </summary>
        public string wvpropvalue
        {
            get
            {
                return this._wvpropvalue;
            }
            set
            {
                base.setFieldIfDifferent(ref this._wvpropvalue, value, "wvpropvalue");
            }
        }

        /// <summary>
        /// Yields "wvmappingtable", the table name used in initTableDef.
        /// </summary>
        public static string TableName
        {
            get
            {
                if ((_tableName == null))
                {
                    _tableName = typeof(wvmappingtable).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Binds the two fields in definition order: wvpropname, then wvpropvalue.
        /// </summary>
        protected override void InitializeColumns(global::Meldanix.Data.DatabaseColumnBuilder builder)
        {
            builder.SetMapAction(
                delegate (IDataObjectMapper objectMapper)
                {
                    objectMapper.MapColumn(ref this._wvpropname, Columns.WVPROPNAME);
                    objectMapper.MapColumn(ref this._wvpropvalue, Columns.WVPROPVALUE);
                }
            );
        }

        /// <summary>
        /// Left empty: the key is a CHAR column with MaxNumKey 0, so there is no number to
        /// generate.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns false, the same as every other table in this file.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get
            {
                return false;
            }
        }

        #region Table Defintion

        /// <summary>
        /// Builds a two-column definition; like the others, it must not reference Columns, because
        /// it runs while _tableDef is still null.
        /// </summary>
        internal static global::Meldanix.Data.TableDefinition initTableDef()
        {
            global::Meldanix.Data.ColumnDefinition[] temp_0 = new global::Meldanix.Data.ColumnDefinition[2];
            // Key column of type CHAR with length 100.
            temp_0[0] = new global::Meldanix.Data.ColumnDefinition("wvpropname", global::Meldanix.Data.DataType.CHAR, 100L);
            temp_0[0].Property = "_wvpropname";
            temp_0[0].IsPrimary = true;
            temp_0[0].IsIdentity = false;
            temp_0[0].MaxNumKey = 0;
            // Value column of type CHAR with length 255.
            temp_0[1] = new global::Meldanix.Data.ColumnDefinition("wvpropvalue", global::Meldanix.Data.DataType.CHAR, 255L);
            temp_0[1].Property = "_wvpropvalue";
            temp_0[1].IsPrimary = false;
            temp_0[1].IsIdentity = false;
            temp_0[1].MaxNumKey = 0;
            // Passes an empty index array; the primary key on wvpropname is the only key this
            // definition declares.
            return new global::Meldanix.Data.TableDefinition("wvmappingtable", temp_0, new global::Meldanix.Data.IndexDefinition[0], global::Meldanix.Data.DbSpace.Index, typeof(wvmappingtable), "dranerel");
        }

        #endregion

        public static class Columns
        {

            /// <summary>
            /// Both handles are CharColumn, matching the CHAR columns in the definition.
            /// </summary>
            public static readonly global::Meldanix.Data.CharColumn WVPROPNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wvpropname", _tableDef);
            public static readonly global::Meldanix.Data.CharColumn WVPROPVALUE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("wvpropvalue", _tableDef);
            /// <summary>
            /// All holds the key handle followed by the value handle.
            /// </summary>
            public static readonly global::Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create((System.Collections.Generic.IEnumerable<global::Meldanix.Data.DatabaseColumn>)new global::Meldanix.Data.DatabaseColumn[] { WVPROPNAME, WVPROPVALUE });
        }

        /// <summary>
        /// Constant names matching the two column names.
        /// </summary>
        public static class ColumnNames
        {

            public const string WVPROPNAME = "wvpropname";
            public const string WVPROPVALUE = "wvpropvalue";
        }
    }
}
