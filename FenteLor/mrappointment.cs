/// <summary>
/// (DO NOT MODIFY THIS FILE. This class is generated.)
/// </summary>

using System;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Class mrappointment representing a DataObject for table mrappointment.
	/// </summary>
	[Serializable()]
	public sealed class mrappointment : DataObject
	{
	/// <summary>
	/// Initializes a new instance of the mrappointment class.
	/// </summary>
	public mrappointment() : base()
	{
    }

	/// <summary>
	/// Initializes the table definition.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		// Indexes below refer to columns by position in this array (0 mrappointmentnum through 11
		// apptsetid), so inserting, removing or reordering a definition here silently changes
		// which columns those indexes cover.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {

			new ColumnDefinition("mrappointmentnum", DataType.Integer)
			{
				// nameof ties the definition to the backing field rather than the public property,
				// so renaming _mrappointmentnum updates this string; the same pattern holds for
				// each column. This is the only primary column and the only one with a nonzero
				// MaxNumKey, which pairs with the key generation in SetMaxnumKey.
				Property = nameof(_mrappointmentnum),
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 920,
			},

			new ColumnDefinition("mrappointmentid", DataType.Char, 50)
			{
				Property = nameof(_mrappointmentid),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("hl7root", DataType.Char, 120)
			{
				Property = nameof(_hl7root),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("startdate", DataType.DateTime)
			{
				Property = nameof(_startdate),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("enddate", DataType.DateTime)
			{
				Property = nameof(_enddate),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("statuscodenum", DataType.Integer)
			{
				Property = nameof(_statuscodenum),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("flags", DataType.Integer)
			{
				Property = nameof(_flags),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("intervaldate", DataType.DateTime)
			{
				Property = nameof(_intervaldate),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("servicedurationdate", DataType.DateTime)
			{
				Property = nameof(_servicedurationdate),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("appointmenttype", DataType.Integer)
			{
				Property = nameof(_appointmenttype),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("parentapptid", DataType.Char, 50)
			{
				Property = nameof(_parentapptid),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("apptsetid", DataType.Integer)
			{
				Property = nameof(_apptsetid),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

		};

		// No index here sets IsUnique, so all four are non-unique. Like the table, every index is
		// placed in DbSpace.Template.
		IndexDefinition[] indexDefs = new IndexDefinition[] {

			new IndexDefinition("mrappointment1", new ColumnDefinition[]
			{
				columnDefs[0],
			}, DbSpace.Template),

			new IndexDefinition("mrappointment2", new ColumnDefinition[]
			{
				columnDefs[1],
				columnDefs[2],
			}, DbSpace.Template),

			new IndexDefinition("mrappointment4", new ColumnDefinition[]
			{
				columnDefs[10],
				columnDefs[11],
			}, DbSpace.Template),

			new IndexDefinition("mrappointment5", new ColumnDefinition[]
			{
				columnDefs[3],
				columnDefs[4],
				columnDefs[8],
			}, DbSpace.Template),
		};
		// The name passed is nameof(mrappointment), the same text that TableName later yields from
		// typeof(mrappointment).Name. The "dranerel" argument is passed through unchanged.
		return new TableDefinition(nameof(mrappointment), columnDefs, indexDefs, DbSpace.Template, typeof(mrappointment), "dranerel");
	}

	/// <summary>
	/// Gets the table definition.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
	{
		// Every instance returns the same static definition; it is built once, when the class's
		// static fields are initialized.
		return _tableDef;
	}

    /// <summary>
    /// Static, so it is not part of the instance state; [NonSerialized] keeps it out of
    /// serialization, and it is rebuilt by the static initializer rather than carried with an
    /// instance.
    /// </summary>
    [NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Class Columns allows access to the fields of table mrappointment.
	/// </summary>
	public static class Columns
	{
        /// <summary>
        /// Reading _tableDef here forces mrappointment's static initialization first, so the
        /// definition exists before any column object is created from it.
        /// </summary>
        public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRAPPOINTMENTNUM, _tableDef);
        public static readonly CharColumn MRAPPOINTMENTID = DatabaseColumn.Create<CharColumn>(ColumnNames.MRAPPOINTMENTID, _tableDef);
        public static readonly CharColumn HL7ROOT = DatabaseColumn.Create<CharColumn>(ColumnNames.HL7ROOT, _tableDef);
        public static readonly DateTimeColumn STARTDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.STARTDATE, _tableDef);
        public static readonly DateTimeColumn ENDDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.ENDDATE, _tableDef);
        public static readonly IntegerColumn STATUSCODENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STATUSCODENUM, _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// Each Create call looks up a column by its ColumnNames constant, so a constant has to
        /// match a name used in initTableDef.
        /// </summary>
        public static readonly DateTimeColumn INTERVALDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.INTERVALDATE, _tableDef);
        public static readonly DateTimeColumn SERVICEDURATIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.SERVICEDURATIONDATE, _tableDef);
        public static readonly IntegerColumn APPOINTMENTTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPOINTMENTTYPE, _tableDef);
        public static readonly CharColumn PARENTAPPTID = DatabaseColumn.Create<CharColumn>(ColumnNames.PARENTAPPTID, _tableDef);
        public static readonly IntegerColumn APPTSETID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.APPTSETID, _tableDef);
        /// <summary>
        /// Static field initializers run in textual order, so All must stay after the twelve fields
        /// it lists; placed earlier, it would capture nulls. The order in the array matches the
        /// column order in initTableDef.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] { MRAPPOINTMENTNUM, MRAPPOINTMENTID, HL7ROOT, STARTDATE, ENDDATE, STATUSCODENUM, FLAGS, INTERVALDATE, SERVICEDURATIONDATE, APPOINTMENTTYPE, PARENTAPPTID, APPTSETID });
	}

	/// <summary>
	/// Class ColumnNames allows access to the column names of table mrappointment.
	/// </summary>
	public static class ColumnNames
	{

		/// <summary>
		/// mrappointmentnum.
		/// </summary>
		public const string MRAPPOINTMENTNUM = "mrappointmentnum";

		/// <summary>
		/// mrappointmentid.
		/// </summary>
		public const string MRAPPOINTMENTID = "mrappointmentid";

		/// <summary>
		/// hl7root.
		/// </summary>
		public const string HL7ROOT = "hl7root";

		/// <summary>
		/// startdate.
		/// </summary>
		public const string STARTDATE = "startdate";

		/// <summary>
		/// enddate.
		/// </summary>
		public const string ENDDATE = "enddate";

		/// <summary>
		/// statuscodenum.
		/// </summary>
		public const string STATUSCODENUM = "statuscodenum";

		/// <summary>
		/// flags.
		/// </summary>
		public const string FLAGS = "flags";

		/// <summary>
		/// intervaldate.
		/// </summary>
		public const string INTERVALDATE = "intervaldate";

		/// <summary>
		/// servicedurationdate.
		/// </summary>
		public const string SERVICEDURATIONDATE = "servicedurationdate";

		/// <summary>
		/// appointmenttype.
		/// </summary>
		public const string APPOINTMENTTYPE = "appointmenttype";

		/// <summary>
		/// parentapptid.
		/// </summary>
		public const string PARENTAPPTID = "parentapptid";

		/// <summary>
		/// apptsetid.
		/// </summary>
		public const string APPTSETID = "apptsetid";

	}

    /// <summary>
    /// Defaults to 0, which SetMaxnumKey treats as "no key assigned yet".
    /// </summary>
    private long _mrappointmentnum;

    /// <summary>
    /// mrappointmentnum.
    /// </summary>
    public long mrappointmentnum
    {
        get
        {
            return _mrappointmentnum;
        }
        set
        {
            // Every setter goes through setFieldIfDifferent with the field by reference and its
            // column name, so changes made through properties use the same path as any other
            // assignment.
            setFieldIfDifferent(ref _mrappointmentnum, value, "mrappointmentnum");
        }
    }

    /// <summary>
    /// String fields start at Common.Default.ONBASE_DEFAULT_STRING rather than null. This one is a
    /// 50-character Char column and, together with hl7root, forms the mrappointment2 index.
    /// </summary>
    private string _mrappointmentid = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// mrappointmentid.
    /// </summary>
    public string mrappointmentid
    {
        get
        {
            return _mrappointmentid;
        }
        set
        {
            setFieldIfDifferent(ref _mrappointmentid, value, "mrappointmentid");
        }
    }

    /// <summary>
    /// Maps to a 120-character Char column, the longest text column in this table.
    /// </summary>
    private string _hl7root = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// hl7root.
    /// </summary>
    public string hl7root
    {
        get
        {
            return _hl7root;
        }
        set
        {
            setFieldIfDifferent(ref _hl7root, value, "hl7root");
        }
    }

    /// <summary>
    /// DateTime fields start at Common.Default.ONBASE_DEFAULT_DATETIME instead of DateTime's own
    /// default. Start, end and service-duration dates together form the mrappointment5 index.
    /// </summary>
    private DateTime _startdate = Common.Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// startdate.
    /// </summary>
    public DateTime startdate
    {
        get
        {
            return _startdate;
        }
        set
        {
            setFieldIfDifferent(ref _startdate, value, "startdate");
        }
    }

    private DateTime _enddate = Common.Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// enddate.
    /// </summary>
    public DateTime enddate
    {
        get
        {
            return _enddate;
        }
        set
        {
            setFieldIfDifferent(ref _enddate, value, "enddate");
        }
    }

    private long _statuscodenum;

    /// <summary>
    /// statuscodenum.
    /// </summary>
    public long statuscodenum
    {
        get
        {
            return _statuscodenum;
        }
        set
        {
            setFieldIfDifferent(ref _statuscodenum, value, "statuscodenum");
        }
    }

    /// <summary>
    /// Stored in an Integer column but held as long, like every numeric field in this class.
    /// </summary>
    private long _flags;

    /// <summary>
    /// flags.
    /// </summary>
    public long flags
    {
        get
        {
            return _flags;
        }
        set
        {
            setFieldIfDifferent(ref _flags, value, "flags");
        }
    }

    private DateTime _intervaldate = Common.Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// intervaldate.
    /// </summary>
    public DateTime intervaldate
    {
        get
        {
            return _intervaldate;
        }
        set
        {
            setFieldIfDifferent(ref _intervaldate, value, "intervaldate");
        }
    }

    /// <summary>
    /// The third column of mrappointment5, after startdate and enddate.
    /// </summary>
    private DateTime _servicedurationdate = Common.Default.ONBASE_DEFAULT_DATETIME;

    /// <summary>
    /// servicedurationdate.
    /// </summary>
    public DateTime servicedurationdate
    {
        get
        {
            return _servicedurationdate;
        }
        set
        {
            setFieldIfDifferent(ref _servicedurationdate, value, "servicedurationdate");
        }
    }

    private long _appointmenttype;

    /// <summary>
    /// appointmenttype.
    /// </summary>
    public long appointmenttype
    {
        get
        {
            return _appointmenttype;
        }
        set
        {
            setFieldIfDifferent(ref _appointmenttype, value, "appointmenttype");
        }
    }

    /// <summary>
    /// A 50-character column that, with apptsetid, makes up the mrappointment4 index.
    /// </summary>
    private string _parentapptid = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// parentapptid.
    /// </summary>
    public string parentapptid
    {
        get
        {
            return _parentapptid;
        }
        set
        {
            setFieldIfDifferent(ref _parentapptid, value, "parentapptid");
        }
    }

    private long _apptsetid;

    /// <summary>
    /// apptsetid.
    /// </summary>
    public long apptsetid
    {
        get
        {
            return _apptsetid;
        }
        set
        {
            setFieldIfDifferent(ref _apptsetid, value, "apptsetid");
        }
    }

    private static string _tableName;

    /// <summary>
    /// Gets the table name.
    /// </summary>
    public static string TableName
    {
        get
        {
            // Computed lazily on first read and cached. If two threads race, both write the same
            // string "mrappointment", so the cached value is the same either way.
            if (_tableName == null)
                _tableName = typeof(mrappointment).Name;
            return _tableName;
        }
    }

    /// <summary>
    /// Sealed, so this mapping of fields to columns is final for this type.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
        // The lambda is only registered here; it runs whenever the builder invokes the map action,
        // not during InitializeColumns itself.
        builder.SetMapAction(objectMapper =>
        {
            // Backing fields are handed over by reference, not through the properties, so the
            // mapper reads and writes the fields directly. There is one call per column, in the
            // same order as initTableDef and Columns.All.
            objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
            objectMapper.MapColumn(ref _mrappointmentid, Columns.MRAPPOINTMENTID);
            objectMapper.MapColumn(ref _hl7root, Columns.HL7ROOT);
            objectMapper.MapColumn(ref _startdate, Columns.STARTDATE);
            objectMapper.MapColumn(ref _enddate, Columns.ENDDATE);
            objectMapper.MapColumn(ref _statuscodenum, Columns.STATUSCODENUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
            objectMapper.MapColumn(ref _intervaldate, Columns.INTERVALDATE);
            objectMapper.MapColumn(ref _servicedurationdate, Columns.SERVICEDURATIONDATE);
            objectMapper.MapColumn(ref _appointmenttype, Columns.APPOINTMENTTYPE);
            objectMapper.MapColumn(ref _parentapptid, Columns.PARENTAPPTID);
            objectMapper.MapColumn(ref _apptsetid, Columns.APPTSETID);
        });
    }

    /// <summary>
    /// Sets the key field if necessary.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
       // A key is generated only while the key is still 0. For a new object, mrappointmentnum is 0
       // and gets a generated key; an object already holding 57 keeps 57, so calling this twice
       // never replaces an assigned key.
       if (this.mrappointmentnum == 0)
       {
          // Assigning through the property rather than the field sends the generated key through
          // setFieldIfDifferent like any other change. The key comes from the legacy key generator
          // for the named data source, using the MrAppointmentNum key kind.
          this.mrappointmentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MrAppointmentNum);
       }
    }

    public override bool UseNonStandardKeyGeneration
    {
       // Always false, so the standard key path is used, meaning the SetMaxnumKey logic above.
       get { return false; }
    }
}
}
