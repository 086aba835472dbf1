/// <summary>
/// (DO NOT MODIFY THIS FILE. This class is generated.)
/// </summary>

using System;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Class mpwkstation representing a DataObject for table mpwkstation.
	/// </summary>
	[Serializable()]
	public sealed class mpwkstation : DataObject
	{
	/// <summary>
	/// Initializes a new instance of the mpwkstation class.
	/// </summary>
	public mpwkstation() : base()
	{
    }

	/// <summary>
	/// Initializes the table definition.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		// The array order is significant, because the index definitions below pick columns by
		// position (columnDefs[0] is mpwkstationnum, columnDefs[1] is registername). Inserting or
		// reordering entries here silently changes which columns are indexed.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {

			new ColumnDefinition("mpwkstationnum", DataType.Integer)
			{
				// Property names the private backing field through nameof, so renaming a field
				// breaks the compile here rather than the column mapping at run time.
				Property = nameof(_mpwkstationnum),
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 846,
			},

			new ColumnDefinition("registername", DataType.Char, 80)
			{
				Property = nameof(_registername),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("stationdesc", DataType.Char, 100)
			{
				Property = nameof(_stationdesc),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("facilitynum", DataType.Integer)
			{
				Property = nameof(_facilitynum),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("unitnum", DataType.Integer)
			{
				Property = nameof(_unitnum),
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

		};

		// Both indexes are declared unique. A second row with the same mpwkstationnum, or with the
		// same registername, conflicts with them.
		IndexDefinition[] indexDefs = new IndexDefinition[] {

			new IndexDefinition("mpwkstation1", new ColumnDefinition[]
			{
				columnDefs[0],
			}, DbSpace.Data)
			{
				IsUnique = true,
			},

			new IndexDefinition("mpwkstation2", new ColumnDefinition[]
			{
				columnDefs[1],
			}, DbSpace.Data)
			{
				IsUnique = true,
			},
		};
		// The "dranerel" argument is passed through to TableDefinition unchanged. The table lives in
		// DbSpace.Data, as both of its indexes do.
		return new TableDefinition(nameof(mpwkstation), columnDefs, indexDefs, DbSpace.Data, typeof(mpwkstation), "dranerel");
	}

	/// <summary>
	/// Gets the table definition.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    /// <summary>
    /// This is a static field, so it is not part of any serialized instance. Each process rebuilds
    /// it once, when the type is first initialized.
    /// </summary>
    [NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Class Columns allows access to the fields of table mpwkstation.
	/// </summary>
	public static class Columns
	{
        /// <summary>
        /// These columns read _tableDef. Because Columns is a nested type, touching it triggers the
        /// outer type's initializer, so _tableDef is always built before it is read here.
        /// </summary>
        public static readonly IntegerColumn MPWKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPWKSTATIONNUM, _tableDef);
        public static readonly CharColumn REGISTERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.REGISTERNAME, _tableDef);
        public static readonly CharColumn STATIONDESC = DatabaseColumn.Create<CharColumn>(ColumnNames.STATIONDESC, _tableDef);
        public static readonly IntegerColumn FACILITYNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FACILITYNUM, _tableDef);
        public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITNUM, _tableDef);
        public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
        /// <summary>
        /// All lists the columns in the same order as columnDefs. Keep the two in step when adding
        /// a column.
        /// </summary>
        public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] { MPWKSTATIONNUM, REGISTERNAME, STATIONDESC, FACILITYNUM, UNITNUM, FLAGS });
	}

	/// <summary>
	/// Class ColumnNames allows access to the column names of table mpwkstation.
	/// </summary>
	public static class ColumnNames
	{

		/// <summary>
		/// mpwkstationnum.
		/// </summary>
		public const string MPWKSTATIONNUM = "mpwkstationnum";

		/// <summary>
		/// registername.
		/// </summary>
		public const string REGISTERNAME = "registername";

		/// <summary>
		/// stationdesc.
		/// </summary>
		public const string STATIONDESC = "stationdesc";

		/// <summary>
		/// facilitynum.
		/// </summary>
		public const string FACILITYNUM = "facilitynum";

		/// <summary>
		/// unitnum.
		/// </summary>
		public const string UNITNUM = "unitnum";

		/// <summary>
		/// flags.
		/// </summary>
		public const string FLAGS = "flags";

	}

    private long _mpwkstationnum;

    /// <summary>
    /// mpwkstationnum.
    /// </summary>
    public long mpwkstationnum
    {
        get
        {
            return _mpwkstationnum;
        }
        set
        {
            // The name string must equal the column name in ColumnNames. Assigning the value the
            // field already holds is passed to setFieldIfDifferent, which is named for skipping
            // unchanged values.
            setFieldIfDifferent(ref _mpwkstationnum, value, "mpwkstationnum");
        }
    }

    /// <summary>
    /// The field starts at the shared default string rather than null, so an unset description or
    /// name is written as that default.
    /// </summary>
    private string _registername = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// registername.
    /// </summary>
    public string registername
    {
        get
        {
            return _registername;
        }
        set
        {
            setFieldIfDifferent(ref _registername, value, "registername");
        }
    }

    private string _stationdesc = Common.Default.ONBASE_DEFAULT_STRING;

    /// <summary>
    /// stationdesc.
    /// </summary>
    public string stationdesc
    {
        get
        {
            return _stationdesc;
        }
        set
        {
            setFieldIfDifferent(ref _stationdesc, value, "stationdesc");
        }
    }

    private long _facilitynum;

    /// <summary>
    /// facilitynum.
    /// </summary>
    public long facilitynum
    {
        get
        {
            return _facilitynum;
        }
        set
        {
            setFieldIfDifferent(ref _facilitynum, value, "facilitynum");
        }
    }

    private long _unitnum;

    /// <summary>
    /// unitnum.
    /// </summary>
    public long unitnum
    {
        get
        {
            return _unitnum;
        }
        set
        {
            setFieldIfDifferent(ref _unitnum, value, "unitnum");
        }
    }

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

    private static string _tableName;

    /// <summary>
    /// Gets the table name.
    /// </summary>
    public static string TableName
    {
        get
        {
            // Lazy initialization without a lock: two threads may both assign, but both store the
            // same type name, so the result is the same.
            if (_tableName == null)
                _tableName = typeof(mpwkstation).Name;
            return _tableName;
        }
    }

    /// <summary>
    /// Every column in Columns needs a MapColumn call with its backing field. A column left out
    /// here is not carried between the row and this object.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref _mpwkstationnum, Columns.MPWKSTATIONNUM);
            objectMapper.MapColumn(ref _registername, Columns.REGISTERNAME);
            objectMapper.MapColumn(ref _stationdesc, Columns.STATIONDESC);
            objectMapper.MapColumn(ref _facilitynum, Columns.FACILITYNUM);
            objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
            objectMapper.MapColumn(ref _flags, Columns.FLAGS);
        });
    }

    /// <summary>
    /// Sets the key field if necessary.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
       // A key of 0 means "not yet assigned". Any nonzero key already set by the caller is kept,
       // so calling this twice does not draw a second key.
       if (this.mpwkstationnum == 0)
       {
          // The key comes from the legacy key sequence for workstations, matching the nonzero
          // MaxNumKey on the primary column.
          this.mpwkstationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.MPWKStationNum);
       }
    }

    public override bool UseNonStandardKeyGeneration
    {
       get { return false; }
    }
}
}
