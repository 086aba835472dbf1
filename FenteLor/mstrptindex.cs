/*
 * Maps one row of the mstrptindex table, thirteen columns of integer, char, varchar and date
 * values, to a DataObject. initTableDef builds the static schema once. Columns binds typed column
 * objects to it, ColumnNames supplies the raw names, and InitializeColumns lets the mapper move
 * values straight into the backing fields. mpinum is the primary key, and SetMaxnumKey fills it
 * from a legacy key counter only while it is still 0. Two unique indexes allow one row per mpinum
 * and one per pair of mpinumber and hl7root.
 */
using System;
using Meldanix;
using Meldanix.Data;
using Meldanix.Types;
namespace FenteLor {
[Serializable]
public sealed partial class mstrptindex : DataObject {
    protected internal override TableDefinition GetTableDefinition() {
        return mstrptindex._tableDef;
    }
    
    #region Nested Columns Classes
    
    public static class Columns {
        
        /// <summary>
        /// Built from _tableDef. Touching that field first runs the outer class's static
        /// initializers, so each column sees the finished definition. initTableDef must not read
        /// Columns, or these columns would bind to a null definition.
        /// </summary>
        public static readonly IntegerColumn MPINUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPINUM, _tableDef);
        
        public static readonly CharColumn MPINUMBER = DatabaseColumn.Create<CharColumn>(ColumnNames.MPINUMBER, _tableDef);
        
        public static readonly CharColumn PTFIRSTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PTFIRSTNAME, _tableDef);
        
        public static readonly CharColumn PTLASTNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PTLASTNAME, _tableDef);
        
        public static readonly DateTimeColumn PTDOB = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PTDOB, _tableDef);
        
        public static readonly CharColumn PTSSN = DatabaseColumn.Create<CharColumn>(ColumnNames.PTSSN, _tableDef);
        
        public static readonly IntegerColumn PTSEX = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PTSEX, _tableDef);
        
        public static readonly IntegerColumn PRIMECAREPHYSNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PRIMECAREPHYSNUM, _tableDef);
        
        public static readonly CharColumn PTMIDDLENAME = DatabaseColumn.Create<CharColumn>(ColumnNames.PTMIDDLENAME, _tableDef);
        
        /// <summary>
        /// PTSPECIALINST is the only Varchar column; every other text column is a fixed-width Char
        /// column.
        /// </summary>
        public static readonly VarcharColumn PTSPECIALINST = DatabaseColumn.Create<VarcharColumn>(ColumnNames.PTSPECIALINST, _tableDef);
        
        public static readonly DateTimeColumn PTDECEASEDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.PTDECEASEDDATE, _tableDef);
        
        public static readonly IntegerColumn PTRACENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PTRACENUM, _tableDef);
        
        public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7ROOT, _tableDef);
        
        /// <summary>
        /// All lists every column in declaration order, matching the column array in initTableDef
        /// and the map action.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {
                    MPINUM,
                    MPINUMBER,
                    PTFIRSTNAME,
                    PTLASTNAME,
                    PTDOB,
                    PTSSN,
                    PTSEX,
                    PRIMECAREPHYSNUM,
                    PTMIDDLENAME,
                    PTSPECIALINST,
                    PTDECEASEDDATE,
                    PTRACENUM,
                    HL7ROOT});
    }
    
    /// <summary>
    /// The names of columns in <see cref="mstrptindex"/> are provided by static fields in this nested class.
    /// </summary>
    /// <remarks>
    /// By using a nested class to provide table names and columns, we remove some ambiguity for code completion
    /// and intellisense, namely that we will only ever return columns associated with this table for a DataObject
    /// or a DatabaseColumnBuilder.
    /// </remarks>
    public static class ColumnNames {
        
        public const string MPINUM = "mpinum";
        
        public const string MPINUMBER = "mpinumber";
        
        public const string PTFIRSTNAME = "ptfirstname";
        
        public const string PTLASTNAME = "ptlastname";
        
        public const string PTDOB = "ptdob";
        
        public const string PTSSN = "ptssn";
        
        public const string PTSEX = "ptsex";
        
        public const string PRIMECAREPHYSNUM = "primecarephysnum";
        
        public const string PTMIDDLENAME = "ptmiddlename";
        
        public const string PTSPECIALINST = "ptspecialinst";
        
        public const string PTDECEASEDDATE = "ptdeceaseddate";
        
        public const string PTRACENUM = "ptracenum";
        
        public const string HL7ROOT = "hl7root";
    }
    #endregion
    
    [NonSerialized()]
    private static TableDefinition _tableDef = initTableDef();
}
}
namespace FenteLor {
public sealed partial class mstrptindex : DataObject {
    
    /// <summary>
    /// A value of 0 means no key has been assigned yet; SetMaxnumKey tests for exactly that value.
    /// </summary>
    private long _mpinum;

    /// <summary>
    /// String and DateTime fields start at the shared defaults from Common.Default rather than the
    /// CLR defaults, while long fields start at 0.
    /// </summary>
    private string _mpinumber = Common.Default.ONBASE_DEFAULT_STRING;

    private string _ptfirstname = Common.Default.ONBASE_DEFAULT_STRING;

    private string _ptlastname = Common.Default.ONBASE_DEFAULT_STRING;

    private DateTime _ptdob = Common.Default.ONBASE_DEFAULT_DATETIME;

    private string _ptssn = Common.Default.ONBASE_DEFAULT_STRING;

    private long _ptsex;

    private long _primecarephysnum;

    private string _ptmiddlename = Common.Default.ONBASE_DEFAULT_STRING;

    private string _ptspecialinst = Common.Default.ONBASE_DEFAULT_STRING;

    private DateTime _ptdeceaseddate = Common.Default.ONBASE_DEFAULT_DATETIME;

    private long _ptracenum;

    private string _hl7root = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// System generated key.
    /// </summary>
    public long mpinum {
        get {
            return this._mpinum;
        }
        set {
            // Writes go through setFieldIfDifferent with the field passed by reference and its
            // column name. Every setter in this class does the same.
            this.setFieldIfDifferent<long>(ref this._mpinum, value, "mpinum");
        }
    }

    public string mpinumber {
        get {
            return this._mpinumber;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._mpinumber, value, "mpinumber");
        }
    }

    public string ptfirstname {
        get {
            return this._ptfirstname;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._ptfirstname, value, "ptfirstname");
        }
    }

    public string ptlastname {
        get {
            return this._ptlastname;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._ptlastname, value, "ptlastname");
        }
    }

    public DateTime ptdob {
        get {
            return this._ptdob;
        }
        set {
            this.setFieldIfDifferent<DateTime>(ref this._ptdob, value, "ptdob");
        }
    }

    public string ptssn {
        get {
            return this._ptssn;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._ptssn, value, "ptssn");
        }
    }

    public long ptsex {
        get {
            return this._ptsex;
        }
        set {
            this.setFieldIfDifferent<long>(ref this._ptsex, value, "ptsex");
        }
    }

    public long primecarephysnum {
        get {
            return this._primecarephysnum;
        }
        set {
            this.setFieldIfDifferent<long>(ref this._primecarephysnum, value, "primecarephysnum");
        }
    }

    public string ptmiddlename {
        get {
            return this._ptmiddlename;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._ptmiddlename, value, "ptmiddlename");
        }
    }

    public string ptspecialinst {
        get {
            return this._ptspecialinst;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._ptspecialinst, value, "ptspecialinst");
        }
    }

    public DateTime ptdeceaseddate {
        get {
            return this._ptdeceaseddate;
        }
        set {
            this.setFieldIfDifferent<DateTime>(ref this._ptdeceaseddate, value, "ptdeceaseddate");
        }
    }

    public long ptracenum {
        get {
            return this._ptracenum;
        }
        set {
            this.setFieldIfDifferent<long>(ref this._ptracenum, value, "ptracenum");
        }
    }

    public string hl7root {
        get {
            return this._hl7root;
        }
        set {
            this.setFieldIfDifferent<string>(ref this._hl7root, value, "hl7root");
        }
    }
    private static string _tableName;
    public static string TableName {
        get {
            if ((_tableName == null)) {
                // Cached after the first read. The type name is "mstrptindex", matching the table
                // name passed in initTableDef.
                _tableName = typeof(mstrptindex).Name;
            }
            return _tableName;
        }
    }
    protected override void InitializeColumns(DatabaseColumnBuilder builder) {
        // The delegate captures this instance and passes each backing field by reference, so the
        // mapper reads or writes fields without calling the setters. The order follows Columns.
        builder.SetMapAction(delegate (IDataObjectMapper objectMapper) {
            objectMapper.MapColumn(ref this._mpinum, Columns.MPINUM);
            objectMapper.MapColumn(ref this._mpinumber, Columns.MPINUMBER);
            objectMapper.MapColumn(ref this._ptfirstname, Columns.PTFIRSTNAME);
            objectMapper.MapColumn(ref this._ptlastname, Columns.PTLASTNAME);
            objectMapper.MapColumn(ref this._ptdob, Columns.PTDOB);
            objectMapper.MapColumn(ref this._ptssn, Columns.PTSSN);
            objectMapper.MapColumn(ref this._ptsex, Columns.PTSEX);
            objectMapper.MapColumn(ref this._primecarephysnum, Columns.PRIMECAREPHYSNUM);
            objectMapper.MapColumn(ref this._ptmiddlename, Columns.PTMIDDLENAME);
            objectMapper.MapColumn(ref this._ptspecialinst, Columns.PTSPECIALINST);
            objectMapper.MapColumn(ref this._ptdeceaseddate, Columns.PTDECEASEDDATE);
            objectMapper.MapColumn(ref this._ptracenum, Columns.PTRACENUM);
            objectMapper.MapColumn(ref this._hl7root, Columns.HL7ROOT);
        });
    }
    public override void SetMaxnumKey(string dataSourceName) {

		// Only a zero key is replaced. For example, a new object with mpinum 0 gets the next
		// counter value, while one already holding 42, whether loaded or set by hand, keeps 42. A
		// second call after generation does nothing.
		if (mpinum == 0)
		{
			// Draws the next value from the legacy counter for this data source; each call
			// consumes a counter value.
			// Goes through the property setter so the change is recorded like any other field
			// edit.
			this.mpinum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPINum);
		}

    }
    /// <summary>
    /// Returns a constant false whatever the instance state.
    /// </summary>
    public override bool UseNonStandardKeyGeneration {
        get { return false; }
    }
    #region Schema Definitions

    /// <summary>
    /// Initializes table definition.
    /// </summary>
    internal static Meldanix.Data.TableDefinition initTableDef() {
        // The array position of each column matters, because the IndexDefinition entries below
        // pick columns by index. Inserting or reordering entries shifts every index definition.
        Meldanix.Data.ColumnDefinition[] columns = new ColumnDefinition[13];
        columns[0] = new ColumnDefinition("mpinum", DataType.Integer);
        // Property must spell the backing field's name exactly, because it is a plain string that
        // is not checked against the field at compile time.
        columns[0].Property = "_mpinum";
        // mpinum is the only primary column and the only column with a nonzero MaxNumKey; all the
        // others use 0.
        columns[0].IsPrimary = true;
        columns[0].IsIdentity = false;
        columns[0].MaxNumKey = (long)178;
        // The third argument is the declared width: 20 here and for ptssn, 40 for ptfirstname, 100
        // for ptlastname, 36 for ptmiddlename and 120 for hl7root.
        columns[1] = new ColumnDefinition("mpinumber", DataType.Char, (long)20);
        columns[1].Property = "_mpinumber";
        columns[1].IsPrimary = false;
        columns[1].IsIdentity = false;
        columns[1].MaxNumKey = 0;
        columns[2] = new ColumnDefinition("ptfirstname", DataType.Char, (long)40);
        columns[2].Property = "_ptfirstname";
        columns[2].IsPrimary = false;
        columns[2].IsIdentity = false;
        columns[2].MaxNumKey = 0;
        columns[3] = new ColumnDefinition("ptlastname", DataType.Char, (long)100);
        columns[3].Property = "_ptlastname";
        columns[3].IsPrimary = false;
        columns[3].IsIdentity = false;
        columns[3].MaxNumKey = 0;
        columns[4] = new ColumnDefinition("ptdob", DataType.DateTime);
        columns[4].Property = "_ptdob";
        columns[4].IsPrimary = false;
        columns[4].IsIdentity = false;
        columns[4].MaxNumKey = 0;
        columns[5] = new ColumnDefinition("ptssn", DataType.Char, (long)20);
        columns[5].Property = "_ptssn";
        columns[5].IsPrimary = false;
        columns[5].IsIdentity = false;
        columns[5].MaxNumKey = 0;
        columns[6] = new ColumnDefinition("ptsex", DataType.Integer);
        columns[6].Property = "_ptsex";
        columns[6].IsPrimary = false;
        columns[6].IsIdentity = false;
        columns[6].MaxNumKey = 0;
        columns[7] = new ColumnDefinition("primecarephysnum", DataType.Integer);
        columns[7].Property = "_primecarephysnum";
        columns[7].IsPrimary = false;
        columns[7].IsIdentity = false;
        columns[7].MaxNumKey = 0;
        columns[8] = new ColumnDefinition("ptmiddlename", DataType.Char, (long)36);
        columns[8].Property = "_ptmiddlename";
        columns[8].IsPrimary = false;
        columns[8].IsIdentity = false;
        columns[8].MaxNumKey = 0;
        // This is the only Varchar column, with a declared width of 64000.
        columns[9] = new ColumnDefinition("ptspecialinst", DataType.Varchar, (long)64000);
        columns[9].Property = "_ptspecialinst";
        columns[9].IsPrimary = false;
        columns[9].IsIdentity = false;
        columns[9].MaxNumKey = 0;
        columns[10] = new ColumnDefinition("ptdeceaseddate", DataType.DateTime);
        columns[10].Property = "_ptdeceaseddate";
        columns[10].IsPrimary = false;
        columns[10].IsIdentity = false;
        columns[10].MaxNumKey = 0;
        columns[11] = new ColumnDefinition("ptracenum", DataType.Integer);
        columns[11].Property = "_ptracenum";
        columns[11].IsPrimary = false;
        columns[11].IsIdentity = false;
        columns[11].MaxNumKey = 0;
        columns[12] = new ColumnDefinition("hl7root", DataType.Char, (long)120);
        columns[12].Property = "_hl7root";
        columns[12].IsPrimary = false;
        columns[12].IsIdentity = false;
        columns[12].MaxNumKey = 0;
        IndexDefinition[] indices = new IndexDefinition[3];
        // A non-unique index on ptlastname then ptfirstname, array positions 3 and 2, so the last
        // name is the leading column.
        indices[0] = new IndexDefinition("mstrptindex4", new ColumnDefinition[] {
                    columns[3],
                    columns[2]}, Meldanix.Data.DbSpace.Default);
        // A unique index on mpinum alone, the column marked primary.
        indices[1] = new IndexDefinition("mstrptindex6", new ColumnDefinition[] {
                    columns[0]}, Meldanix.Data.DbSpace.Default);
        indices[1].IsUnique = true;
        // Unique on the pair of mpinumber and hl7root, so two rows may share an mpinumber only if
        // their hl7root values differ.
        indices[2] = new IndexDefinition("mstrptindex7", new ColumnDefinition[] {
                    columns[1],
                    columns[12]}, Meldanix.Data.DbSpace.Default);
        indices[2].IsUnique = true;
        // The table sits in DbSpace.Default, like all three of its indexes, and the definition
        // records typeof(mstrptindex) as its object type.
        return new TableDefinition("mstrptindex", columns, indices, Meldanix.Data.DbSpace.Default, typeof(mstrptindex), "dranerel");
    }
    #endregion
}
}
