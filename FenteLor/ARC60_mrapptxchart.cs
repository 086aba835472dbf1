/// <summary>
/// (DO NOT MODIFY THIS FILE. This class is generated.)
/// </summary>

using System;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Class mrapptxchart representing a DataObject for table mrapptxchart.
	/// </summary>
	[Serializable()]
	public sealed class mrapptxchart : DataObject
	{
	/// <summary>
	/// Initializes a new instance of the mrapptxchart class.
	/// </summary>
	public mrapptxchart() : base()
	{
    }

	/// <summary>
	/// Initializes the table definition.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		// This link table has no primary key and no generated key. mrappointmentnum refers to
		// mrappointment's key, and chtnum to a chart.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {

			new ColumnDefinition("mrappointmentnum", DataType.Integer)
			{
				Property = nameof(_mrappointmentnum),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

			new ColumnDefinition("chtnum", DataType.Integer)
			{
				Property = nameof(_chtnum),
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0,
			},

		};

		// Both indexes are single-column and non-unique, so a chart may have many appointments and
		// an appointment many charts. The same pair may also be stored twice.
		IndexDefinition[] indexDefs = new IndexDefinition[] {

			new IndexDefinition("mrapptxchart1", new ColumnDefinition[]
			{
				columnDefs[1],
			}, DbSpace.Template),

			new IndexDefinition("mrapptxchart2", new ColumnDefinition[]
			{
				columnDefs[0],
			}, DbSpace.Template),
		};
		// The table lives in DbSpace.Template, the same space as mrappointment.
		return new TableDefinition(nameof(mrapptxchart), columnDefs, indexDefs, DbSpace.Template, typeof(mrapptxchart), "dranerel");
	}

	/// <summary>
	/// Gets the table definition.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

    [NonSerialized()]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Class Columns allows access to the fields of table mrapptxchart.
	/// </summary>
	public static class Columns
	{
        /// <summary>
        /// Reading these fields triggers the outer type's initializer, so _tableDef is built first.
        /// </summary>
        public static readonly IntegerColumn MRAPPOINTMENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MRAPPOINTMENTNUM, _tableDef);
        public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHTNUM, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] { MRAPPOINTMENTNUM, CHTNUM });
	}

	/// <summary>
	/// Class ColumnNames allows access to the column names of table mrapptxchart.
	/// </summary>
	public static class ColumnNames
	{

		/// <summary>
		/// mrappointmentnum.
		/// </summary>
		public const string MRAPPOINTMENTNUM = "mrappointmentnum";

		/// <summary>
		/// chtnum.
		/// </summary>
		public const string CHTNUM = "chtnum";

	}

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
            setFieldIfDifferent(ref _mrappointmentnum, value, "mrappointmentnum");
        }
    }

    private long _chtnum;

    /// <summary>
    /// chtnum.
    /// </summary>
    public long chtnum
    {
        get
        {
            return _chtnum;
        }
        set
        {
            setFieldIfDifferent(ref _chtnum, value, "chtnum");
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
            if (_tableName == null)
                _tableName = typeof(mrapptxchart).Name;
            return _tableName;
        }
    }

    /// <summary>
    /// Both columns must be mapped for the link to load and save.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref _mrappointmentnum, Columns.MRAPPOINTMENTNUM);
            objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
        });
    }

    /// <summary>
    /// Sets the key field if necessary.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// SetMaxnumKey is empty and no column has a MaxNumKey, so both values must be set by the
    /// caller before saving.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
       get { return false; }
    }
}
}
