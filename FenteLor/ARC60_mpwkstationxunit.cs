/// <summary>
/// (DO NOT MODIFY THIS FILE. This class is generated.)
/// </summary>

using System;

using Meldanix.Types;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Class mpwkstationxunit representing a DataObject for table mpwkstationxunit.
	/// </summary>
	[Serializable()]
	public sealed class mpwkstationxunit : DataObject
	{
	/// <summary>
	/// Initializes a new instance of the mpwkstationxunit class.
	/// </summary>
	public mpwkstationxunit() : base()
	{
    }

	/// <summary>
	/// Initializes the table definition.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		// This link table has no primary key and no generated key, because every MaxNumKey is 0.
		// Rows are identified only by the pair of values they hold.
		ColumnDefinition[] columnDefs = new ColumnDefinition[] {

			new ColumnDefinition("mpwkstationnum", DataType.Integer)
			{
				Property = nameof(_mpwkstationnum),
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

		};

		// The single index on mpwkstationnum is not unique, so one workstation may be linked to
		// many units. Nothing declared here rejects a duplicate pair.
		IndexDefinition[] indexDefs = new IndexDefinition[] {

			new IndexDefinition("mpwkstationxunit1", new ColumnDefinition[]
			{
				columnDefs[0],
			}, DbSpace.Data),
		};
		return new TableDefinition(nameof(mpwkstationxunit), columnDefs, indexDefs, DbSpace.Data, typeof(mpwkstationxunit), "dranerel");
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
	/// Class Columns allows access to the fields of table mpwkstationxunit.
	/// </summary>
	public static class Columns
	{
        /// <summary>
        /// Reading these fields forces the outer type's static initializer, so _tableDef is always
        /// set first.
        /// </summary>
        public static readonly IntegerColumn MPWKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MPWKSTATIONNUM, _tableDef);
        public static readonly IntegerColumn UNITNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.UNITNUM, _tableDef);
        public static readonly AllColumns All = DatabaseColumn.Create(
            new DatabaseColumn[] { MPWKSTATIONNUM, UNITNUM });
	}

	/// <summary>
	/// Class ColumnNames allows access to the column names of table mpwkstationxunit.
	/// </summary>
	public static class ColumnNames
	{

		/// <summary>
		/// mpwkstationnum.
		/// </summary>
		public const string MPWKSTATIONNUM = "mpwkstationnum";

		/// <summary>
		/// unitnum.
		/// </summary>
		public const string UNITNUM = "unitnum";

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
            setFieldIfDifferent(ref _mpwkstationnum, value, "mpwkstationnum");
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

    private static string _tableName;

    /// <summary>
    /// Gets the table name.
    /// </summary>
    public static string TableName
    {
        get
        {
            if (_tableName == null)
                _tableName = typeof(mpwkstationxunit).Name;
            return _tableName;
        }
    }

    /// <summary>
    /// Both columns must be mapped to their backing fields for rows to load and save.
    /// </summary>
    protected override sealed void InitializeColumns(DatabaseColumnBuilder builder)
    {
        builder.SetMapAction(objectMapper =>
        {
            objectMapper.MapColumn(ref _mpwkstationnum, Columns.MPWKSTATIONNUM);
            objectMapper.MapColumn(ref _unitnum, Columns.UNITNUM);
        });
    }

    /// <summary>
    /// Sets the key field if necessary.
    /// </summary>
    public override void SetMaxnumKey(string dataSourceName)
    {
    }

    /// <summary>
    /// With no key column and an empty SetMaxnumKey, the caller must supply both values before
    /// saving.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
       get { return false; }
    }
}
}
