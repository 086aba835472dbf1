/*
 * Maps one row of the rimretentionplan table to an object, using the same layout as rimlog.
 * Private fields hold the column values, and the properties send every write through
 * setFieldIfDifferent with the column name. One static TableDefinition from initTableDef is shared
 * by all instances and by the Columns class. InitializeColumns binds the fields directly for
 * loading, and SetMaxnumKey fills the primary key only when it is zero. The key column also has a
 * unique index. The names in the setters, Columns, ColumnNames, the map action and initTableDef
 * must match exactly.
 */
using System;
using System.Linq;
using Meldanix.Data;

namespace FenteLor {
    [Serializable()]
    public sealed class rimretentionplan : DataObject {
        /// <summary>
        /// Primary key; zero means unassigned and makes SetMaxnumKey generate a new value.
        /// </summary>
        private long _retentionplannum;
        /// <summary>
        /// The three text fields start from the Common.Default string rather than null. Name and
        /// description are declared as Char 255, and applicationdesc as Varchar 64000.
        /// </summary>
        private string _retentionplanname = Common.Default.ONBASE_DEFAULT_STRING;
        private string _retentionplandesc = Common.Default.ONBASE_DEFAULT_STRING;
        private string _applicationdesc = Common.Default.ONBASE_DEFAULT_STRING;
        /// <summary>
        /// The two flag columns are stored as plain long values; this class does not interpret them
        /// bit by bit.
        /// </summary>
        private long _retentionflags;
        private long _destructionflags;
        /// <summary>
        /// The period and its units are separate columns. Nothing here validates them or combines
        /// one with the other.
        /// </summary>
        private long _retentionperiod;
        private long _retentionunits;
        /// <summary>
        /// The close triple and the cutoff triple below are each stored as three independent longs,
        /// with no rule tying them together in this class.
        /// </summary>
        private long _closeinterval;
        private long _closeunits;
        private long _closesysinterval;
        private long _cutoffinterval;
        private long _cutoffunits;
        private long _cutoffsysinterval;
        /// <summary>
        /// Starts from the Common.Default date; this class sets no creation time by itself, so
        /// callers must assign one.
        /// </summary>
        private DateTime _creationdate = Common.Default.ONBASE_DEFAULT_DATETIME;
        /// <summary>
        /// Stored as a plain long, with no link to another table checked here.
        /// </summary>
        private long _createdby;

        [NonSerialized()]
        private static TableDefinition _tableDef = initTableDef();
        /// <summary>
        /// Returns the single shared definition for every instance.
        /// </summary>
        protected internal override TableDefinition GetTableDefinition() {
            return _tableDef;
        }

        /// <summary>
        /// Each setter follows one pattern: it passes the backing field by reference, the value and
        /// the column name as text to setFieldIfDifferent. No setter checks ranges or lengths.
        /// </summary>
        public long retentionplannum {
            get {
                return this._retentionplannum;
            }
            set {
                setFieldIfDifferent(ref _retentionplannum, value, "retentionplannum");
            }
        }

        /// <summary>
        /// The setter does not limit the length to the 255 characters declared in initTableDef, and
        /// it does not check that the name is unique.
        /// </summary>
        public string retentionplanname {
            get {
                return this._retentionplanname;
            }
            set {
                setFieldIfDifferent(ref _retentionplanname, value, "retentionplanname");
            }
        }

        public string retentionplandesc {
            get {
                return this._retentionplandesc;
            }
            set {
                setFieldIfDifferent(ref _retentionplandesc, value, "retentionplandesc");
            }
        }

        /// <summary>
        /// The only Varchar column, declared with a length of 64000 in initTableDef.
        /// </summary>
        public string applicationdesc {
            get {
                return this._applicationdesc;
            }
            set {
                setFieldIfDifferent(ref _applicationdesc, value, "applicationdesc");
            }
        }

        public long retentionflags {
            get {
                return this._retentionflags;
            }
            set {
                setFieldIfDifferent(ref _retentionflags, value, "retentionflags");
            }
        }

        public long destructionflags {
            get {
                return this._destructionflags;
            }
            set {
                setFieldIfDifferent(ref _destructionflags, value, "destructionflags");
            }
        }

        /// <summary>
        /// Any long is accepted, including zero or a negative value.
        /// </summary>
        public long retentionperiod {
            get {
                return this._retentionperiod;
            }
            set {
                setFieldIfDifferent(ref _retentionperiod, value, "retentionperiod");
            }
        }

        public long retentionunits {
            get {
                return this._retentionunits;
            }
            set {
                setFieldIfDifferent(ref _retentionunits, value, "retentionunits");
            }
        }

        public long closeinterval {
            get {
                return this._closeinterval;
            }
            set {
                setFieldIfDifferent(ref _closeinterval, value, "closeinterval");
            }
        }

        public long closeunits {
            get {
                return this._closeunits;
            }
            set {
                setFieldIfDifferent(ref _closeunits, value, "closeunits");
            }
        }

        public long closesysinterval {
            get {
                return this._closesysinterval;
            }
            set {
                setFieldIfDifferent(ref _closesysinterval, value, "closesysinterval");
            }
        }

        public long cutoffinterval {
            get {
                return this._cutoffinterval;
            }
            set {
                setFieldIfDifferent(ref _cutoffinterval, value, "cutoffinterval");
            }
        }

        public long cutoffunits {
            get {
                return this._cutoffunits;
            }
            set {
                setFieldIfDifferent(ref _cutoffunits, value, "cutoffunits");
            }
        }

        public long cutoffsysinterval {
            get {
                return this._cutoffsysinterval;
            }
            set {
                setFieldIfDifferent(ref _cutoffsysinterval, value, "cutoffsysinterval");
            }
        }

        /// <summary>
        /// Setting the same date again goes through setFieldIfDifferent like every other property.
        /// </summary>
        public DateTime creationdate {
            get {
                return this._creationdate;
            }
            set {
                setFieldIfDifferent(ref _creationdate, value, "creationdate");
            }
        }

        public long createdby {
            get {
                return this._createdby;
            }
            set {
                setFieldIfDifferent(ref _createdby, value, "createdby");
            }
        }


        /// <summary>
        /// Filled lazily on the first read of TableName and reused afterwards.
        /// </summary>
        private static string _tableName;
        /// <summary>
        /// Returns nameof(rimretentionplan), which equals the table name literal in initTableDef.
        /// Renaming the class would change only this value.
        /// </summary>
        public static string TableName {
            get {
                if (_tableName == null) {
                    _tableName = nameof(rimretentionplan);
                }
                return _tableName;
            }
        }

        /// <summary>
        /// Column objects bound to the shared _tableDef. Reading one first triggers the outer
        /// type's static initialization, so the definition already exists. Note that
        /// APPLICATIONDESC is a VarcharColumn while the other two text columns are CharColumn,
        /// matching their declared types.
        /// </summary>
        public static class Columns {
            public static readonly IntegerColumn RETENTIONPLANNUM = DatabaseColumn.Create<IntegerColumn>("retentionplannum", _tableDef);
            public static readonly CharColumn RETENTIONPLANNAME = DatabaseColumn.Create<CharColumn>("retentionplanname", _tableDef);
            public static readonly CharColumn RETENTIONPLANDESC = DatabaseColumn.Create<CharColumn>("retentionplandesc", _tableDef);
            public static readonly VarcharColumn APPLICATIONDESC = DatabaseColumn.Create<VarcharColumn>("applicationdesc", _tableDef);
            public static readonly IntegerColumn RETENTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("retentionflags", _tableDef);
            public static readonly IntegerColumn DESTRUCTIONFLAGS = DatabaseColumn.Create<IntegerColumn>("destructionflags", _tableDef);
            public static readonly IntegerColumn RETENTIONPERIOD = DatabaseColumn.Create<IntegerColumn>("retentionperiod", _tableDef);
            public static readonly IntegerColumn RETENTIONUNITS = DatabaseColumn.Create<IntegerColumn>("retentionunits", _tableDef);
            public static readonly IntegerColumn CLOSEINTERVAL = DatabaseColumn.Create<IntegerColumn>("closeinterval", _tableDef);
            public static readonly IntegerColumn CLOSEUNITS = DatabaseColumn.Create<IntegerColumn>("closeunits", _tableDef);
            public static readonly IntegerColumn CLOSESYSINTERVAL = DatabaseColumn.Create<IntegerColumn>("closesysinterval", _tableDef);
            public static readonly IntegerColumn CUTOFFINTERVAL = DatabaseColumn.Create<IntegerColumn>("cutoffinterval", _tableDef);
            public static readonly IntegerColumn CUTOFFUNITS = DatabaseColumn.Create<IntegerColumn>("cutoffunits", _tableDef);
            public static readonly IntegerColumn CUTOFFSYSINTERVAL = DatabaseColumn.Create<IntegerColumn>("cutoffsysinterval", _tableDef);
            public static readonly DateTimeColumn CREATIONDATE = DatabaseColumn.Create<DateTimeColumn>("creationdate", _tableDef);
            public static readonly IntegerColumn CREATEDBY = DatabaseColumn.Create<IntegerColumn>("createdby", _tableDef);

            /// <summary> All columns </summary>
            public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
RETENTIONPLANNUM,RETENTIONPLANNAME,RETENTIONPLANDESC,APPLICATIONDESC,RETENTIONFLAGS,DESTRUCTIONFLAGS,RETENTIONPERIOD,RETENTIONUNITS,CLOSEINTERVAL,CLOSEUNITS,CLOSESYSINTERVAL,CUTOFFINTERVAL,CUTOFFUNITS,CUTOFFSYSINTERVAL,CREATIONDATE,CREATEDBY
            });
        }

        /// <summary> Friendly names for the table's columns </summary>
        /// <remarks>  For scripts and to avoid strings that won't refactor.
        /// Can also be used by LoadByWhere to reduce prone-to-break string literals in code. </remarks>
        public static class ColumnNames {
            /// <summary>
            /// Each constant repeats the name used in Columns and initTableDef. All three must
            /// change together.
            /// </summary>
            public const string RETENTIONPLANNUM = "retentionplannum";
            public const string RETENTIONPLANNAME = "retentionplanname";
            public const string RETENTIONPLANDESC = "retentionplandesc";
            public const string APPLICATIONDESC = "applicationdesc";
            public const string RETENTIONFLAGS = "retentionflags";
            public const string DESTRUCTIONFLAGS = "destructionflags";
            public const string RETENTIONPERIOD = "retentionperiod";
            public const string RETENTIONUNITS = "retentionunits";
            public const string CLOSEINTERVAL = "closeinterval";
            public const string CLOSEUNITS = "closeunits";
            public const string CLOSESYSINTERVAL = "closesysinterval";
            public const string CUTOFFINTERVAL = "cutoffinterval";
            public const string CUTOFFUNITS = "cutoffunits";
            public const string CUTOFFSYSINTERVAL = "cutoffsysinterval";
            public const string CREATIONDATE = "creationdate";
            public const string CREATEDBY = "createdby";
        }

        /// <summary>
        /// The map action pairs each backing field, passed by reference, with its column. Values
        /// loaded this way skip the property setters.
        /// </summary>
        protected override void InitializeColumns(DatabaseColumnBuilder builder) {
            builder.SetMapAction(objectMapper => {
                objectMapper.MapColumn(ref _retentionplannum, Columns.RETENTIONPLANNUM);
                objectMapper.MapColumn(ref _retentionplanname, Columns.RETENTIONPLANNAME);
                objectMapper.MapColumn(ref _retentionplandesc, Columns.RETENTIONPLANDESC);
                objectMapper.MapColumn(ref _applicationdesc, Columns.APPLICATIONDESC);
                objectMapper.MapColumn(ref _retentionflags, Columns.RETENTIONFLAGS);
                objectMapper.MapColumn(ref _destructionflags, Columns.DESTRUCTIONFLAGS);
                objectMapper.MapColumn(ref _retentionperiod, Columns.RETENTIONPERIOD);
                objectMapper.MapColumn(ref _retentionunits, Columns.RETENTIONUNITS);
                objectMapper.MapColumn(ref _closeinterval, Columns.CLOSEINTERVAL);
                objectMapper.MapColumn(ref _closeunits, Columns.CLOSEUNITS);
                objectMapper.MapColumn(ref _closesysinterval, Columns.CLOSESYSINTERVAL);
                objectMapper.MapColumn(ref _cutoffinterval, Columns.CUTOFFINTERVAL);
                objectMapper.MapColumn(ref _cutoffunits, Columns.CUTOFFUNITS);
                objectMapper.MapColumn(ref _cutoffsysinterval, Columns.CUTOFFSYSINTERVAL);
                objectMapper.MapColumn(ref _creationdate, Columns.CREATIONDATE);
                objectMapper.MapColumn(ref _createdby, Columns.CREATEDBY);
            });
        }

        /// <summary>
        /// Generates a key only while retentionplannum is 0. For example, 0 becomes a value from
        /// KeyGenerator for LegacyKeys.RetentionPlanNum, while an existing 7 is kept. The unique
        /// index rimretentionplan1 rejects a duplicate key at the table level.
        /// </summary>
        public override void SetMaxnumKey(string dataSourceName) {
            if (this.retentionplannum == 0) {
                this.retentionplannum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RetentionPlanNum);
            }
        }

        /// <summary>
        /// Returns false, so key assignment relies on the standard path together with SetMaxnumKey.
        /// </summary>
        public override Boolean UseNonStandardKeyGeneration {
            get {
                return false;
            }
        }

        /// <summary>
        /// Builds the sixteen column definitions and the index list for the static _tableDef. Each
        /// Property string names the private field that backs the column. IsIdentity is false
        /// everywhere, so the key is supplied by SetMaxnumKey.
        /// </summary>
        internal static TableDefinition initTableDef() {
            ColumnDefinition colDef0_RETENTIONPLANNUM = new ColumnDefinition("retentionplannum", DataType.Integer);
            colDef0_RETENTIONPLANNUM.Property = "_retentionplannum";
            // retentionplannum is the only primary column.
            colDef0_RETENTIONPLANNUM.IsPrimary = true;
            colDef0_RETENTIONPLANNUM.IsIdentity = false;
            // Only the primary column has a nonzero MaxNumKey; all the others set it to 0.
            colDef0_RETENTIONPLANNUM.MaxNumKey = 213;
            // Both Char columns are declared with a width of 255.
            ColumnDefinition colDef1_RETENTIONPLANNAME = new ColumnDefinition("retentionplanname", DataType.Char, 255);
            colDef1_RETENTIONPLANNAME.Property = "_retentionplanname";
            colDef1_RETENTIONPLANNAME.IsPrimary = false;
            colDef1_RETENTIONPLANNAME.IsIdentity = false;
            colDef1_RETENTIONPLANNAME.MaxNumKey = 0;
            ColumnDefinition colDef2_RETENTIONPLANDESC = new ColumnDefinition("retentionplandesc", DataType.Char, 255);
            colDef2_RETENTIONPLANDESC.Property = "_retentionplandesc";
            colDef2_RETENTIONPLANDESC.IsPrimary = false;
            colDef2_RETENTIONPLANDESC.IsIdentity = false;
            colDef2_RETENTIONPLANDESC.MaxNumKey = 0;
            // The widest column in either table shown here.
            ColumnDefinition colDef3_APPLICATIONDESC = new ColumnDefinition("applicationdesc", DataType.Varchar, 64000);
            colDef3_APPLICATIONDESC.Property = "_applicationdesc";
            colDef3_APPLICATIONDESC.IsPrimary = false;
            colDef3_APPLICATIONDESC.IsIdentity = false;
            colDef3_APPLICATIONDESC.MaxNumKey = 0;
            ColumnDefinition colDef4_RETENTIONFLAGS = new ColumnDefinition("retentionflags", DataType.Integer);
            colDef4_RETENTIONFLAGS.Property = "_retentionflags";
            colDef4_RETENTIONFLAGS.IsPrimary = false;
            colDef4_RETENTIONFLAGS.IsIdentity = false;
            colDef4_RETENTIONFLAGS.MaxNumKey = 0;
            ColumnDefinition colDef5_DESTRUCTIONFLAGS = new ColumnDefinition("destructionflags", DataType.Integer);
            colDef5_DESTRUCTIONFLAGS.Property = "_destructionflags";
            colDef5_DESTRUCTIONFLAGS.IsPrimary = false;
            colDef5_DESTRUCTIONFLAGS.IsIdentity = false;
            colDef5_DESTRUCTIONFLAGS.MaxNumKey = 0;
            ColumnDefinition colDef6_RETENTIONPERIOD = new ColumnDefinition("retentionperiod", DataType.Integer);
            colDef6_RETENTIONPERIOD.Property = "_retentionperiod";
            colDef6_RETENTIONPERIOD.IsPrimary = false;
            colDef6_RETENTIONPERIOD.IsIdentity = false;
            colDef6_RETENTIONPERIOD.MaxNumKey = 0;
            ColumnDefinition colDef7_RETENTIONUNITS = new ColumnDefinition("retentionunits", DataType.Integer);
            colDef7_RETENTIONUNITS.Property = "_retentionunits";
            colDef7_RETENTIONUNITS.IsPrimary = false;
            colDef7_RETENTIONUNITS.IsIdentity = false;
            colDef7_RETENTIONUNITS.MaxNumKey = 0;
            ColumnDefinition colDef8_CLOSEINTERVAL = new ColumnDefinition("closeinterval", DataType.Integer);
            colDef8_CLOSEINTERVAL.Property = "_closeinterval";
            colDef8_CLOSEINTERVAL.IsPrimary = false;
            colDef8_CLOSEINTERVAL.IsIdentity = false;
            colDef8_CLOSEINTERVAL.MaxNumKey = 0;
            ColumnDefinition colDef9_CLOSEUNITS = new ColumnDefinition("closeunits", DataType.Integer);
            colDef9_CLOSEUNITS.Property = "_closeunits";
            colDef9_CLOSEUNITS.IsPrimary = false;
            colDef9_CLOSEUNITS.IsIdentity = false;
            colDef9_CLOSEUNITS.MaxNumKey = 0;
            ColumnDefinition colDef10_CLOSESYSINTERVAL = new ColumnDefinition("closesysinterval", DataType.Integer);
            colDef10_CLOSESYSINTERVAL.Property = "_closesysinterval";
            colDef10_CLOSESYSINTERVAL.IsPrimary = false;
            colDef10_CLOSESYSINTERVAL.IsIdentity = false;
            colDef10_CLOSESYSINTERVAL.MaxNumKey = 0;
            ColumnDefinition colDef11_CUTOFFINTERVAL = new ColumnDefinition("cutoffinterval", DataType.Integer);
            colDef11_CUTOFFINTERVAL.Property = "_cutoffinterval";
            colDef11_CUTOFFINTERVAL.IsPrimary = false;
            colDef11_CUTOFFINTERVAL.IsIdentity = false;
            colDef11_CUTOFFINTERVAL.MaxNumKey = 0;
            ColumnDefinition colDef12_CUTOFFUNITS = new ColumnDefinition("cutoffunits", DataType.Integer);
            colDef12_CUTOFFUNITS.Property = "_cutoffunits";
            colDef12_CUTOFFUNITS.IsPrimary = false;
            colDef12_CUTOFFUNITS.IsIdentity = false;
            colDef12_CUTOFFUNITS.MaxNumKey = 0;
            ColumnDefinition colDef13_CUTOFFSYSINTERVAL = new ColumnDefinition("cutoffsysinterval", DataType.Integer);
            colDef13_CUTOFFSYSINTERVAL.Property = "_cutoffsysinterval";
            colDef13_CUTOFFSYSINTERVAL.IsPrimary = false;
            colDef13_CUTOFFSYSINTERVAL.IsIdentity = false;
            colDef13_CUTOFFSYSINTERVAL.MaxNumKey = 0;
            ColumnDefinition colDef14_CREATIONDATE = new ColumnDefinition("creationdate", DataType.DateTime);
            colDef14_CREATIONDATE.Property = "_creationdate";
            colDef14_CREATIONDATE.IsPrimary = false;
            colDef14_CREATIONDATE.IsIdentity = false;
            colDef14_CREATIONDATE.MaxNumKey = 0;
            ColumnDefinition colDef15_CREATEDBY = new ColumnDefinition("createdby", DataType.Integer);
            colDef15_CREATEDBY.Property = "_createdby";
            colDef15_CREATEDBY.IsPrimary = false;
            colDef15_CREATEDBY.IsIdentity = false;
            colDef15_CREATEDBY.MaxNumKey = 0;

            // The order here matches the field declarations, Columns.All and the map action.
            ColumnDefinition[] colDefList = new ColumnDefinition[] {colDef0_RETENTIONPLANNUM,
colDef1_RETENTIONPLANNAME,
colDef2_RETENTIONPLANDESC,
colDef3_APPLICATIONDESC,
colDef4_RETENTIONFLAGS,
colDef5_DESTRUCTIONFLAGS,
colDef6_RETENTIONPERIOD,
colDef7_RETENTIONUNITS,
colDef8_CLOSEINTERVAL,
colDef9_CLOSEUNITS,
colDef10_CLOSESYSINTERVAL,
colDef11_CUTOFFINTERVAL,
colDef12_CUTOFFUNITS,
colDef13_CUTOFFSYSINTERVAL,
colDef14_CREATIONDATE,
colDef15_CREATEDBY};

            // A single unique index on the key column, stored in DbSpace.Index, so two rows with
            // the same retentionplannum cannot coexist.
            IndexDefinition[] indDefList = new IndexDefinition[] {
new IndexDefinition("rimretentionplan1", new ColumnDefinition[] { colDef0_RETENTIONPLANNUM }, DbSpace.Index) { IsUnique = true }
            };
            // The table itself is placed in DbSpace.Index, the same space as its index, unlike
            // rimlog, which uses DbSpace.Data for both.
            return new TableDefinition("rimretentionplan", colDefList, indDefList, DbSpace.Index, typeof(rimretentionplan), "dranerel");
        }

        /// <summary>
        /// Creates an object with the field defaults and a key of zero, so SetMaxnumKey must run
        /// before a row with a generated key exists.
        /// </summary>
        public rimretentionplan() { }

    }
}
