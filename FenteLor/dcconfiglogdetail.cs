/*
 * Maps one row of the dcconfiglogdetail table onto an object holding a key, the header key
 * dcconfiglognum, a sequence number, two object numbers, old and new text values, a message and
 * flags. When the type loads, the static _tableDef is built by initTableDef. The nested Columns
 * class then reads it to create its column handles, and InitializeColumns ties each private field
 * to one of those handles. Property setters send every change through setFieldIfDifferent. Before
 * an insert, SetMaxnumKey fills in dcconfiglogdtlnum if it is still 0.
 */
namespace FenteLor {
    using System;
    using Meldanix.Data;
    using FenteLor.Common;

    /// <summary>
    /// Serialization carries the instance fields below. The static table definition and the cached
    /// name belong to the type, not to any one row.
    /// </summary>
    [Serializable]
    public sealed class dcconfiglogdetail : DataObject {

        /// <summary>
        /// Columns relies on _tableDef from the outer class already being initialized. Keep
        /// _tableDef a static field of dcconfiglogdetail.
        /// </summary>
        public static class Columns {
            /// <summary>
            /// nameof produces the property name, "dcconfiglogdtlnum", which matches the column
            /// name literal in initTableDef. If the property is renamed, this string changes but
            /// that literal does not, so the two would no longer match.
            /// </summary>
            public static readonly IntegerColumn DCCONFIGLOGDTLNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglogdetail.dcconfiglogdtlnum), _tableDef);
            /// <summary>
            /// Holds the parent header's dcconfiglognum. Nothing here enforces that the parent row
            /// exists, so the caller must insert the header first, or at least have assigned its
            /// key via SetMaxnumKey.
            /// </summary>
            public static readonly IntegerColumn DCCONFIGLOGNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglogdetail.dcconfiglognum), _tableDef);
            /// <summary>
            /// Orders detail rows within one header entry. No index covers it, so sorting happens
            /// after the lookup by dcconfiglognum.
            /// </summary>
            public static readonly IntegerColumn SEQUENCENUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglogdetail.sequencenum), _tableDef);
            /// <summary>
            /// No index in initTableDef covers dcconfigobjectnum or dcconfigobjecttype. A lookup by
            /// either value alone gets no help from an index here.
            /// </summary>
            public static readonly IntegerColumn DCCONFIGOBJECTNUM = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglogdetail.dcconfigobjectnum), _tableDef);
            public static readonly IntegerColumn DCCONFIGOBJECTTYPE = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglogdetail.dcconfigobjecttype), _tableDef);
            /// <summary>
            /// Capacity is 255 characters, while newvalue allows only 250. A value that fits in
            /// oldvalue may therefore be too long to store as newvalue, so copy between them with
            /// care.
            /// </summary>
            public static readonly CharColumn OLDVALUE = DatabaseColumn.Create<CharColumn>(nameof(FenteLor.dcconfiglogdetail.oldvalue), _tableDef);
            /// <summary>
            /// Limited to 250 characters, which is 5 fewer than oldvalue and detailmessage.
            /// </summary>
            public static readonly CharColumn NEWVALUE = DatabaseColumn.Create<CharColumn>(nameof(FenteLor.dcconfiglogdetail.newvalue), _tableDef);
            /// <summary>
            /// Holds up to 255 characters, the same as oldvalue. Text copied from oldvalue
            /// therefore always fits here, but it does not always fit in newvalue.
            /// </summary>
            public static readonly CharColumn DETAILMESSAGE = DatabaseColumn.Create<CharColumn>(nameof(FenteLor.dcconfiglogdetail.detailmessage), _tableDef);
            public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(nameof(FenteLor.dcconfiglogdetail.flags), _tableDef);
            /// <summary>
            /// The nine handles follow the order of the cols array in initTableDef: key, header
            /// key, sequence, two object columns, three text columns, then flags. Keep the two
            /// lists in the same order when adding a column.
            /// </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(DCCONFIGLOGDTLNUM, DCCONFIGLOGNUM, SEQUENCENUM, DCCONFIGOBJECTNUM, DCCONFIGOBJECTTYPE, OLDVALUE, NEWVALUE, DETAILMESSAGE, FLAGS);
        }

        /// <summary>
        /// These constants match the nameof strings used by Columns. They serve code that needs a
        /// compile-time string, and they must change whenever a column is renamed.
        /// </summary>
        public static class ColumnNames {
            public const string DCCONFIGLOGDTLNUM = @"dcconfiglogdtlnum";
            public const string DCCONFIGLOGNUM = @"dcconfiglognum";
            public const string SEQUENCENUM = @"sequencenum";
            public const string DCCONFIGOBJECTNUM = @"dcconfigobjectnum";
            public const string DCCONFIGOBJECTTYPE = @"dcconfigobjecttype";
            public const string OLDVALUE = @"oldvalue";
            public const string NEWVALUE = @"newvalue";
            public const string DETAILMESSAGE = @"detailmessage";
            public const string FLAGS = @"flags";
        }


        /// <summary>
        /// Stays 0 until SetMaxnumKey runs. Because 0 means no key yet, a real row never uses 0 as
        /// its key.
        /// </summary>
        private long _dcconfiglogdtlnum;
        /// <summary>
        /// Starts at 0 and has to be set by the caller. Nothing in this class copies the header key
        /// across on its own.
        /// </summary>
        private long _dcconfiglognum;
        /// <summary>
        /// Starts at 0 and nothing here increments it. For example, a caller writing three details
        /// for one header has to set 1, 2 and 3 itself.
        /// </summary>
        private long _sequencenum;
        private long _dcconfigobjectnum;
        private long _dcconfigobjecttype;
        /// <summary>
        /// Default strings prevent null values from being stored in the Char columns of new rows.
        /// </summary>
        private string _oldvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private string _newvalue = Common.Default.ONBASE_DEFAULT_STRING;
        private string _detailmessage = Common.Default.ONBASE_DEFAULT_STRING;
        private long _flags;
        /// <summary>
        /// Filled in on first read of TableName and reused after that.
        /// </summary>
        private static string _tableName;

        /// <summary>
        /// Every instance returns the same static definition, so all rows share one schema object.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Each setter hands the field by ref, together with the property name, to
        /// setFieldIfDifferent, so updates go through the base class instead of a direct
        /// assignment. Getters read the field directly.
        /// </summary>
        public long dcconfiglogdtlnum {
            get {
                return _dcconfiglogdtlnum;
            }
            set {
                setFieldIfDifferent(ref _dcconfiglogdtlnum, value, nameof(dcconfiglogdtlnum));
            }
        }

        public long dcconfiglognum {
            get {
                return _dcconfiglognum;
            }
            set {
                setFieldIfDifferent(ref _dcconfiglognum, value, nameof(dcconfiglognum));
            }
        }

        public long sequencenum {
            get {
                return _sequencenum;
            }
            set {
                setFieldIfDifferent(ref _sequencenum, value, nameof(sequencenum));
            }
        }

        public long dcconfigobjectnum {
            get {
                return _dcconfigobjectnum;
            }
            set {
                setFieldIfDifferent(ref _dcconfigobjectnum, value, nameof(dcconfigobjectnum));
            }
        }

        public long dcconfigobjecttype {
            get {
                return _dcconfigobjecttype;
            }
            set {
                setFieldIfDifferent(ref _dcconfigobjecttype, value, nameof(dcconfigobjecttype));
            }
        }

        public string oldvalue {
            get {
                return _oldvalue;
            }
            set {
                setFieldIfDifferent(ref _oldvalue, value, nameof(oldvalue));
            }
        }

        public string newvalue {
            get {
                return _newvalue;
            }
            set {
                setFieldIfDifferent(ref _newvalue, value, nameof(newvalue));
            }
        }

        public string detailmessage {
            get {
                return _detailmessage;
            }
            set {
                setFieldIfDifferent(ref _detailmessage, value, nameof(detailmessage));
            }
        }

        public long flags {
            get {
                return _flags;
            }
            set {
                setFieldIfDifferent(ref _flags, value, nameof(flags));
            }
        }

        /// <summary>
        /// The new modifier hides the base member's TableName. Two threads that both see null both
        /// store typeof(dcconfiglogdetail).Name, so the result is the same whichever runs first.
        /// </summary>
        public static new string TableName {
            get {
                if ((_tableName == null)) {
                    _tableName = typeof(dcconfiglogdetail).Name;
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Every column in initTableDef must be mapped here. An unmapped field stays at its default
        /// on load and is not written on save.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            // The lambda captures this instance and binds each of its fields by ref to the
            // matching Columns handle. The mapper reads and writes this object's own fields, not a
            // copy. There are nine MapColumn calls, one for each entry in cols.
            builder.SetMapAction((objectMapper) => {
                objectMapper.MapColumn(ref _dcconfiglogdtlnum, dcconfiglogdetail.Columns.DCCONFIGLOGDTLNUM);
                objectMapper.MapColumn(ref _dcconfiglognum, dcconfiglogdetail.Columns.DCCONFIGLOGNUM);
                objectMapper.MapColumn(ref _sequencenum, dcconfiglogdetail.Columns.SEQUENCENUM);
                objectMapper.MapColumn(ref _dcconfigobjectnum, dcconfiglogdetail.Columns.DCCONFIGOBJECTNUM);
                objectMapper.MapColumn(ref _dcconfigobjecttype, dcconfiglogdetail.Columns.DCCONFIGOBJECTTYPE);
                objectMapper.MapColumn(ref _oldvalue, dcconfiglogdetail.Columns.OLDVALUE);
                objectMapper.MapColumn(ref _newvalue, dcconfiglogdetail.Columns.NEWVALUE);
                objectMapper.MapColumn(ref _detailmessage, dcconfiglogdetail.Columns.DETAILMESSAGE);
                objectMapper.MapColumn(ref _flags, dcconfiglogdetail.Columns.FLAGS);
            });
        }

        /// <summary>
        /// Same rule as the header table. A nonzero dcconfiglogdtlnum is kept, and 0 triggers
        /// drawing a key from the detail counter rather than the header's.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            // Example: a new row holding 0 gets a newly generated key, while a loaded row holding
            // 57 keeps 57 and the generator is not called.
            if ((this.dcconfiglogdtlnum == 0)) {
                // Draws from the detail counter, LegacyKeys.DocCompConfigLogDetailNum, not the one
                // the header table uses. Header and detail keys therefore run independently.
                dcconfiglogdtlnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DocCompConfigLogDetailNum);
            }
        }

        /// <summary>
        /// Returning false sends key assignment through SetMaxnumKey, the same as in the header
        /// class.
        /// </summary>
        public override bool UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        #region Table Initialization
        /// <summary>
        /// The static initializer runs during type initialization, before the static fields of
        /// Columns read _tableDef. Columns therefore never sees a null definition.
        /// </summary>
        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();

        /// <summary>
        /// Builds nine column definitions and two indexes, then wraps them in a TableDefinition
        /// tied to this type.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition[] cols = new ColumnDefinition[] {
                    new ColumnDefinition("dcconfiglogdtlnum", DataType.Integer) {
                        // Only the primary key column carries a nonzero MaxNumKey. Every other
                        // column here sets it to 0.
                        Property = "_dcconfiglogdtlnum",
                        IsPrimary = true,
                        IsIdentity = false,
                        MaxNumKey = 1352},
                    new ColumnDefinition("dcconfiglognum", DataType.Integer) {
                        Property = "_dcconfiglognum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("sequencenum", DataType.Integer) {
                        Property = "_sequencenum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("dcconfigobjectnum", DataType.Integer) {
                        Property = "_dcconfigobjectnum",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("dcconfigobjecttype", DataType.Integer) {
                        Property = "_dcconfigobjecttype",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("oldvalue", DataType.Char, 255) {
                        Property = "_oldvalue",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("newvalue", DataType.Char, 250) {
                        Property = "_newvalue",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("detailmessage", DataType.Char, 255) {
                        Property = "_detailmessage",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0},
                    new ColumnDefinition("flags", DataType.Integer) {
                        Property = "_flags",
                        IsPrimary = false,
                        IsIdentity = false,
                        MaxNumKey = 0}
                    };
            // dcconfiglogdetail2 indexes dcconfiglognum alone and is not unique, so it can hold
            // many detail rows per header key and supports fetching all details of one header.
            IndexDefinition[] ndx = new IndexDefinition[] {
                    new IndexDefinition("dcconfiglogdetail1", new ColumnDefinition[] {cols[0]}, DbSpace.Index) {
                            // Only the primary key index is unique, so the database rejects two
                            // rows with the same dcconfiglogdtlnum.
                            IsUnique = true}
                        ,
                    new IndexDefinition("dcconfiglogdetail2", new ColumnDefinition[] {cols[1]}, DbSpace.Index)
                    };
            // Must stay equal to the class name used by TableName.
            return new TableDefinition("dcconfiglogdetail", cols, ndx, DbSpace.Index, typeof(dcconfiglogdetail), "dranerel");
        }
        #endregion
    }
}
