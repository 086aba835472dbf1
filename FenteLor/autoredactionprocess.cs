/*
 * Maps rows of the autoredactionprocess table to objects: four columns kept in private fields and
 * exposed as properties. initTableDef builds the table definition once. The typed handles in
 * Columns, GetTableDefinition and the field mapping in InitializeColumns all share it.
 * InitializeColumns binds each backing field to its column by reference. Property setters hand
 * their field to the base class helper instead of assigning it directly. SetMaxnumKey fills in the
 * primary key from the key generator only while it is still zero, so a key the caller set is kept.
 */
using System;
using Meldanix.Data;
namespace FenteLor {
    /// <summary>
    /// Data object inherits from the <see cref="DataObject"/> class.
    /// </summary>
    [Serializable()]
    public sealed class autoredactionprocess : DataObject {
        /// <summary>
        /// Typed column handles built against the shared table definition. Creating them reads
        /// _tableDef, and the language runs the outer class's static field initializers before that
        /// field is first read, so the definition already exists here. All lists the four columns
        /// in the same order as the column definitions and the mapping.
        /// </summary>
        public static class Columns {
            public readonly static IntegerColumn AUTOREDACTPROCNUM = DatabaseColumn.Create<IntegerColumn>("autoredactprocnum",_tableDef); 
            public readonly static CharColumn REDACTPROCNAME = DatabaseColumn.Create<CharColumn>("redactprocname",_tableDef); 
            public readonly static IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags",_tableDef); 
            public readonly static IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum",_tableDef); 
            public readonly static AllColumns All = DatabaseColumn.Create(AUTOREDACTPROCNUM, REDACTPROCNAME, FLAGS, ITEMNUM);
        }
        /// <summary>
        /// String constants equal to the names passed to DatabaseColumn.Create and
        /// ColumnDefinition, for places that need a compile-time constant.
        /// </summary>
        public static class ColumnNames {
            public const string AUTOREDACTPROCNUM = "autoredactprocnum";
            public const string REDACTPROCNAME = "redactprocname";
            public const string FLAGS = "flags";
            public const string ITEMNUM = "itemnum";
        }

        /// <summary>
        /// One definition per type. initTableDef builds it when the type is initialized, and
        /// GetTableDefinition returns it for every instance.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        protected internal override TableDefinition GetTableDefinition() {
            return autoredactionprocess._tableDef;
        }

        private long _autoredactprocnum;
        public long autoredactprocnum {
            get {
                return this._autoredactprocnum;
            }

            set {
                // The setter passes the field by reference, plus the same name used for the column
                // in initTableDef, to the base helper; the getter reads the field directly.
                base.setFieldIfDifferent<long>(ref this._autoredactprocnum, value, "autoredactprocnum");
            }
        }

        /// <summary>
        /// Starts at the shared default string instead of the language default for string.
        /// </summary>
        private string _redactprocname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
        public string redactprocname {
            get {
                return this._redactprocname;
            }

            set {
                base.setFieldIfDifferent<string>(ref this._redactprocname, value, "redactprocname");
            }
        }

        private long _flags;
        public long flags {
            get {
                return this._flags;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._flags, value, "flags");
            }
        }

        private long _itemnum;
        public long itemnum {
            get {
                return this._itemnum;
            }

            set {
                base.setFieldIfDifferent<long>(ref this._itemnum, value, "itemnum");
            }
        }

        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The map action binds the backing fields by reference, so mapping works on the fields
            // themselves, not through the property setters.
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref this._autoredactprocnum, Columns.AUTOREDACTPROCNUM);
                objectMapper.MapColumn(ref this._redactprocname, Columns.REDACTPROCNAME);
                objectMapper.MapColumn(ref this._flags, Columns.FLAGS);
                objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
            });
        }
        public override void SetMaxnumKey(string dataSourceName)
        {
            // Zero marks a key not yet assigned. A new object with autoredactprocnum 0 gets the
            // value GenerateLegacyKey returns for the given data source, while one already holding
            // 42 keeps 42. The assignment goes through the property setter.
            if(this.autoredactprocnum == 0)
            {   
                this.autoredactprocnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.AutoRedactProcNum);
            }
        }

        /// <summary>
        /// Fixed at false for this table.
        /// </summary>
        public override bool UseNonStandardKeyGeneration
        {
            get { return false; }
        }

        /// <summary>
        /// The schema for this table: one integer primary key plus a 50-character name, with
        /// everything stored in DRANEREL_DAT.
        /// </summary>
        internal static TableDefinition initTableDef() {
            // This is the only column with a nonzero MaxNumKey. It is also the column SetMaxnumKey
            // fills and the single column of the unique index below.
            ColumnDefinition autoredactprocnumColumnDef = new ColumnDefinition("autoredactprocnum",DataType.INTEGER) { 
                    Property = "_autoredactprocnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 609};
            ColumnDefinition redactprocnameColumnDef = new ColumnDefinition("redactprocname",DataType.CHAR, 50) { 
                    Property = "_redactprocname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition flagsColumnDef = new ColumnDefinition("flags",DataType.INTEGER) { 
                    Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            ColumnDefinition itemnumColumnDef = new ColumnDefinition("itemnum",DataType.INTEGER) { 
                    Property = "_itemnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0};
            IndexDefinition autoredactionprocess1IndexDef = new IndexDefinition("autoredactionprocess1", new ColumnDefinition[] {autoredactprocnumColumnDef}, DbSpace.DRANEREL_DAT) { 
                    IsUnique = true};
            // The table name string equals the class name, which is also what TableName returns.
            return new TableDefinition("autoredactionprocess", new ColumnDefinition[] {autoredactprocnumColumnDef, redactprocnameColumnDef, flagsColumnDef, itemnumColumnDef}, new IndexDefinition[] {autoredactionprocess1IndexDef}, DbSpace.DRANEREL_DAT, typeof(autoredactionprocess), "dranerel");

        }

        /// <summary>
        /// Filled on the first read; later reads return the stored string without calling typeof
        /// again.
        /// </summary>
        private static string _tableName;
        public static string TableName {
            get {
                // Using typeof(T).Name is more defensive than nameof(T),
                // which may be renamed to a different TableName
                if(_tableName == null) {
                    _tableName = typeof(autoredactionprocess).Name;
                }
                return _tableName;
            }
        }
    }
}
