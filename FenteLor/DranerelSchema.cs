using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor {
/// <summary>
/// Class representing table x12n835qty:
/// This table contains the quantity data qualifier (QTY) segments from 835 batch transactions.
/// </summary>
[Serializable]
public sealed class x12n835qty : DataObject
{
		// x12n835qty table definition

		#region Columns class
	/// <summary>
	/// Class holding column metadata for x12n835qty table.
	///</summary>
	public static class Columns
	{
		/// <summary>
		/// Batch transaction number (from transactions.datasource_id)
		public static readonly IntegerColumn BATCHNUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

		/// <summary>
		/// Transaction set number within the batch
		public static readonly IntegerColumn ST835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);

		/// <summary>
		/// Claim payment number for the row
		public static readonly IntegerColumn CLP835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);

		/// <summary>
		/// Service payment number for the row
		public static readonly IntegerColumn SVC835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("svc835num", _tableDef);

		/// <summary>
		/// Loop being read when this row was created
		public static readonly CharColumn LOOPID = (CharColumn)DatabaseColumn.Create<CharColumn>("loopid", _tableDef);

		/// <summary>
		/// Segment number of this row
		public static readonly IntegerColumn SEGPOSITION = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);

		/// <summary>
		/// Transaction set number within the file
		public static readonly IntegerColumn SETPOSITION = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);

		/// <summary>
		/// Quantity qualifier
		public static readonly CharColumn QTY01QUANTITYQ = (CharColumn)DatabaseColumn.Create<CharColumn>("qty01quantityq", _tableDef);

		/// <summary>
		/// Quantity
		public static readonly CharColumn QTY02QUANTITY = (CharColumn)DatabaseColumn.Create<CharColumn>("qty02quantity", _tableDef);

		/// <summary>
		/// The collection of all column metadata for x12n835qty table.
		///</summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, CLP835NUM, SVC835NUM, LOOPID, SEGPOSITION, SETPOSITION, QTY01QUANTITYQ, QTY02QUANTITY});
	}
	#endregion

	#region ColumnNames class
	/// <summary>
	/// Class holding column names for x12n835qty table.
	/// These are useful when building DataIndices, but columns are strongly typed
	/// and modifications to these names do not propagate back to the database.
	///</summary>
	public static class ColumnNames
	{
		/// <summary>
		/// These constants must match the names given in initTableDef and Columns exactly, because
		/// changing one here does not rename the database column.
		/// </summary>
		public const string BATCHNUM = "batchnum";

		public const string ST835NUM = "st835num";

		public const string CLP835NUM = "clp835num";

		public const string SVC835NUM = "svc835num";

		public const string LOOPID = "loopid";

		public const string SEGPOSITION = "segposition";

		public const string SETPOSITION = "setposition";

		public const string QTY01QUANTITYQ = "qty01quantityq";

		/// <summary>
		/// This is the last column both here and in the All collection; keep the three lists in the
		/// same order when adding columns.
		/// </summary>
		public const string QTY02QUANTITY = "qty02quantity";
	}
	#endregion

	#region Private Members

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

	#endregion

	#region Fields
	// Fields
	private long _batchnum;
	private long _st835num;
	private long _clp835num;
	private long _svc835num;
	/// <summary>
	/// String fields start at the shared default string rather than null, so a new row that is
	/// never assigned still has a value for its char column. Long fields start at 0.
	/// </summary>
	private string _loopid = Common.Default.ONBASE_DEFAULT_STRING;
	private long _segposition;
	private long _setposition;
	private string _qty01quantityq = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// Quantity is stored as up to 15 characters of text, not as a number. Any arithmetic must
	/// parse it first, and a value longer than the column will not fit.
	/// </summary>
	private string _qty02quantity = Common.Default.ONBASE_DEFAULT_STRING;
	private static string _tableName;
	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a x12n835qty with default values.
	/// </summary>
	public x12n835qty()
	{
	}

	#endregion
	#region Public properties
	// Properties
	/// <summary>
	/// Batch transaction number (from transactions.datasource_id)
	/// </summary>
	public long batchnum
	{
		get
		{
			return this._batchnum;
		}
		set
		{
			// This only records a change when the value actually differs, so writing the same
			// value back does not mark the row dirty. The name passed must match the column name
			// in initTableDef.
			setFieldIfDifferent(ref _batchnum, value, "batchnum"); 
		}
	}
		
	/// <summary>
	/// Transaction set number within the batch
	/// </summary>
	public long st835num
	{
		get
		{
			return this._st835num;
		}
		set
		{
			setFieldIfDifferent(ref _st835num, value, "st835num"); 
		}
	}
		
	/// <summary>
	/// Claim payment number for the row
	/// </summary>
	public long clp835num
	{
		get
		{
			return this._clp835num;
		}
		set
		{
			setFieldIfDifferent(ref _clp835num, value, "clp835num"); 
		}
	}
		
	/// <summary>
	/// Service payment number for the row
	/// </summary>
	public long svc835num
	{
		get
		{
			return this._svc835num;
		}
		set
		{
			setFieldIfDifferent(ref _svc835num, value, "svc835num"); 
		}
	}
		
	/// <summary>
	/// Loop being read when this row was created
	/// </summary>
	public string loopid
	{
		get
		{
			return this._loopid;
		}
		set
		{
			setFieldIfDifferent(ref _loopid, value, "loopid"); 
		}
	}
		
	/// <summary>
	/// Segment number of this row
	/// </summary>
	public long segposition
	{
		get
		{
			return this._segposition;
		}
		set
		{
			setFieldIfDifferent(ref _segposition, value, "segposition"); 
		}
	}
		
	/// <summary>
	/// Transaction set number within the file
	/// </summary>
	public long setposition
	{
		get
		{
			return this._setposition;
		}
		set
		{
			setFieldIfDifferent(ref _setposition, value, "setposition"); 
		}
	}
		
	/// <summary>
	/// Quantity qualifier
	/// </summary>
	public string qty01quantityq
	{
		get
		{
			return this._qty01quantityq;
		}
		set
		{
			setFieldIfDifferent(ref _qty01quantityq, value, "qty01quantityq"); 
		}
	}
		
	/// <summary>
	/// Quantity
	/// </summary>
	public string qty02quantity
	{
		get
		{
			return this._qty02quantity;
		}
		set
		{
			setFieldIfDifferent(ref _qty02quantity, value, "qty02quantity"); 
		}
	}
	#endregion

	#region Public Static Properties
	/// <summary>
	/// Gets the DB table name for x12n835qty.
	/// </summary>
	public static string TableName
	{
		get
		{
			// Two threads may both see null and assign, but both store the same literal, so the
			// result does not depend on the race.
			if (_tableName == null)
				_tableName = "x12n835qty";
			return _tableName;
		}
	}
 
	#endregion	

	#region Protected methods

    protected internal override TableDefinition GetTableDefinition()
    {
        // Every instance returns the one shared definition built once per type.
        return _tableDef;
    }

    /// <summary>
    /// Init columns which are mapped to table.
    /// </summary>
    /// <param name="builder">DatabaseColumnBuilder</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
		builder.SetMapAction
		(
			objectMapper =>
			{
				// Each backing field is tied to its column object by reference. A column added to
				// initTableDef needs all of the following: a Columns entry, a ColumnNames
				// constant, a field, a property, and a line here.
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _svc835num, Columns.SVC835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _qty01quantityq, Columns.QTY01QUANTITYQ);
				objectMapper.MapColumn(ref _qty02quantity, Columns.QTY02QUANTITY);
			}
		);
	}

    /// <summary>
    /// This table has no generated key, so nothing is assigned.
    /// </summary>
    /// <param name="dataSourceName">DataSource name</param>
    public override void SetMaxnumKey(string dataSourceName) {
	}

    /// <summary>
    /// This table uses standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            // With false, the data layer's standard path is used. Paired with the empty
            // SetMaxnumKey, no key is generated for rows of this table.
            return false;
        }
    }


   #endregion

	#region Internal Use Only

	/// <summary>
	/// Table definition
	/// </summary>
    internal static TableDefinition initTableDef()
    {
	// Array position matters. The index definitions below pick columns by position (cols[0] is
	// batchnum, cols[1] st835num, cols[2] clp835num, cols[3] svc835num), so inserting or
	// reordering entries silently changes what gets indexed.
	ColumnDefinition[] cols = new ColumnDefinition[]
	{
		new ColumnDefinition("batchnum", DataType.Long)
		{
			// Property holds the backing field's name as text. Renaming _batchnum or any other
			// field needs the matching string changed too, because the compiler does not check it.
			Property="_batchnum",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("st835num", DataType.Long)
		{
			Property="_st835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("clp835num", DataType.Long)
		{
			Property="_clp835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("svc835num", DataType.Long)
		{
			Property="_svc835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("loopid", DataType.Char, 5)
		{
			Property="_loopid",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("segposition", DataType.Long)
		{
			Property="_segposition",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("setposition", DataType.Long)
		{
			Property="_setposition",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("qty01quantityq", DataType.Char, 2)
		{
			Property="_qty01quantityq",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("qty02quantity", DataType.Char, 15)
		{
			Property="_qty02quantity",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0}
	};
	// These are four single-column indexes, in the order st835num, clp835num, svc835num, then
	// batchnum. They give lookups by batch, transaction set, claim or service line without a
	// composite key.
	IndexDefinition[] indices = new IndexDefinition[]
	{
		new IndexDefinition("x12n835qty1", new ColumnDefinition[]{cols[1]}, DbSpace.Empty), 
		new IndexDefinition("x12n835qty2", new ColumnDefinition[]{cols[2]}, DbSpace.Empty), 
		new IndexDefinition("x12n835qty3", new ColumnDefinition[]{cols[3]}, DbSpace.Empty), 
		new IndexDefinition("x12n835qty4", new ColumnDefinition[]{cols[0]}, DbSpace.Empty)
	};
	// The literal table name here, TableName, and the type passed in must all agree. The third
	// DbSpace.Empty argument applies to the table itself, as the one on each index applies to that
	// index.
	return new TableDefinition("x12n835qty", cols, indices, DbSpace.Empty, typeof(x12n835qty), "dranerel");
   }
   #endregion
  
}




/// <summary>
/// Class representing table x12n835rdm:
/// This table contains all RDM segments from 835 batch transactions.
/// </summary>
[Serializable]
public sealed class x12n835rdm : DataObject
{
		// x12n835rdm table definition

		#region Columns class
	/// <summary>
	/// Class holding column metadata for x12n835rdm table.
	///</summary>
	public static class Columns
	{
		/// <summary>
		/// Batch transaction number (from transactions.datasource_id)
		public static readonly IntegerColumn BATCHNUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

		/// <summary>
		/// Transaction set number within the batch
		public static readonly IntegerColumn ST835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);

		/// <summary>
		/// Loop being read when this row was created
		public static readonly CharColumn LOOPID = (CharColumn)DatabaseColumn.Create<CharColumn>("loopid", _tableDef);

		/// <summary>
		/// Segment number of this row
		public static readonly IntegerColumn SEGPOSITION = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);

		/// <summary>
		/// Transaction set number within the file
		public static readonly IntegerColumn SETPOSITION = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);

		/// <summary>
		/// Communication number qualifier
		public static readonly CharColumn RDM01TRANSMITCODE = (CharColumn)DatabaseColumn.Create<CharColumn>("rdm01transmitcode", _tableDef);

		/// <summary>
		/// Name
		public static readonly CharColumn RDM02NAME = (CharColumn)DatabaseColumn.Create<CharColumn>("rdm02name", _tableDef);

		/// <summary>
		/// Communication number
		public static readonly CharColumn RDM03COMMNUMBERQ = (CharColumn)DatabaseColumn.Create<CharColumn>("rdm03commnumberq", _tableDef);

		/// <summary>
		/// The collection of all column metadata for x12n835rdm table.
		///</summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, LOOPID, SEGPOSITION, SETPOSITION, RDM01TRANSMITCODE, RDM02NAME, RDM03COMMNUMBERQ});
	}
	#endregion

	#region ColumnNames class
	/// <summary>
	/// Class holding column names for x12n835rdm table.
	/// These are useful when building DataIndices, but columns are strongly typed
	/// and modifications to these names do not propagate back to the database.
	///</summary>
	public static class ColumnNames
	{
		/// <summary>
		/// These must equal the column names in initTableDef, because changing a constant does not
		/// rename the database column.
		/// </summary>
		public const string BATCHNUM = "batchnum";

		public const string ST835NUM = "st835num";

		public const string LOOPID = "loopid";

		public const string SEGPOSITION = "segposition";

		public const string SETPOSITION = "setposition";

		public const string RDM01TRANSMITCODE = "rdm01transmitcode";

		public const string RDM02NAME = "rdm02name";

		public const string RDM03COMMNUMBERQ = "rdm03commnumberq";
	}
	#endregion

	#region Private Members

		/// <summary>
		/// As in the other tables, Columns reads this definition during its own initialization, so
		/// initTableDef must not reference Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

	#endregion

	#region Fields
	// Fields
	private long _batchnum;
	private long _st835num;
	/// <summary>
	/// The loop identifier is capped at 5 characters by its column definition. Defaults avoid null
	/// for unassigned string columns.
	/// </summary>
	private string _loopid = Common.Default.ONBASE_DEFAULT_STRING;
	private long _segposition;
	private long _setposition;
	private string _rdm01transmitcode = Common.Default.ONBASE_DEFAULT_STRING;
	private string _rdm02name = Common.Default.ONBASE_DEFAULT_STRING;
	/// <summary>
	/// The communication number column allows up to 255 characters, far wider than the 2-character
	/// rdm01transmitcode and the 60-character rdm02name.
	/// </summary>
	private string _rdm03commnumberq = Common.Default.ONBASE_DEFAULT_STRING;
	private static string _tableName;
	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a x12n835rdm with default values.
	/// </summary>
	public x12n835rdm()
	{
	}

	#endregion
	#region Public properties
	// Properties
	/// <summary>
	/// Batch transaction number (from transactions.datasource_id)
	/// </summary>
	public long batchnum
	{
		get
		{
			return this._batchnum;
		}
		set
		{
			// A change is recorded only when the new value differs. The name string must equal the
			// column name defined in initTableDef.
			setFieldIfDifferent(ref _batchnum, value, "batchnum"); 
		}
	}
		
	/// <summary>
	/// Transaction set number within the batch
	/// </summary>
	public long st835num
	{
		get
		{
			return this._st835num;
		}
		set
		{
			setFieldIfDifferent(ref _st835num, value, "st835num"); 
		}
	}
		
	/// <summary>
	/// Loop being read when this row was created
	/// </summary>
	public string loopid
	{
		get
		{
			return this._loopid;
		}
		set
		{
			setFieldIfDifferent(ref _loopid, value, "loopid"); 
		}
	}
		
	/// <summary>
	/// Segment number of this row
	/// </summary>
	public long segposition
	{
		get
		{
			return this._segposition;
		}
		set
		{
			setFieldIfDifferent(ref _segposition, value, "segposition"); 
		}
	}
		
	/// <summary>
	/// Transaction set number within the file
	/// </summary>
	public long setposition
	{
		get
		{
			return this._setposition;
		}
		set
		{
			setFieldIfDifferent(ref _setposition, value, "setposition"); 
		}
	}
		
	/// <summary>
	/// Communication number qualifier
	/// </summary>
	public string rdm01transmitcode
	{
		get
		{
			return this._rdm01transmitcode;
		}
		set
		{
			setFieldIfDifferent(ref _rdm01transmitcode, value, "rdm01transmitcode"); 
		}
	}
		
	/// <summary>
	/// Name
	/// </summary>
	public string rdm02name
	{
		get
		{
			return this._rdm02name;
		}
		set
		{
			setFieldIfDifferent(ref _rdm02name, value, "rdm02name"); 
		}
	}
		
	/// <summary>
	/// Communication number
	/// </summary>
	public string rdm03commnumberq
	{
		get
		{
			return this._rdm03commnumberq;
		}
		set
		{
			setFieldIfDifferent(ref _rdm03commnumberq, value, "rdm03commnumberq"); 
		}
	}
	#endregion

	#region Public Static Properties
	/// <summary>
	/// Gets the DB table name for x12n835rdm.
	/// </summary>
	public static string TableName
	{
		get
		{
			// A race here only repeats the assignment of the same literal.
			if (_tableName == null)
				_tableName = "x12n835rdm";
			return _tableName;
		}
	}
 
	#endregion	

	#region Protected methods

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Init columns which are mapped to table.
    /// </summary>
    /// <param name="builder">DatabaseColumnBuilder</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
		builder.SetMapAction
		(
			objectMapper =>
			{
				// Each field is paired with its column object. Keep this in step with
				// initTableDef, Columns and ColumnNames when adding a column.
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _rdm01transmitcode, Columns.RDM01TRANSMITCODE);
				objectMapper.MapColumn(ref _rdm02name, Columns.RDM02NAME);
				objectMapper.MapColumn(ref _rdm03commnumberq, Columns.RDM03COMMNUMBERQ);
			}
		);
	}

    /// <summary>
    /// This table has no generated key, so nothing is assigned.
    /// </summary>
    /// <param name="dataSourceName">DataSource name</param>
    public override void SetMaxnumKey(string dataSourceName) {
	}

    /// <summary>
    /// This table uses standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            // Standard key handling applies, and no key is generated here.
            return false;
        }
    }


   #endregion

	#region Internal Use Only

	/// <summary>
	/// Table definition
	/// </summary>
    internal static TableDefinition initTableDef()
    {
	// Positions matter. The indexes below use cols[1] (st835num) and cols[0] (batchnum), and this
	// table has no claim or service number columns, so its positions differ from the other two
	// tables.
	ColumnDefinition[] cols = new ColumnDefinition[]
	{
		new ColumnDefinition("batchnum", DataType.Long)
		{
			Property="_batchnum",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("st835num", DataType.Long)
		{
			Property="_st835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("loopid", DataType.Char, 5)
		{
			Property="_loopid",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("segposition", DataType.Long)
		{
			Property="_segposition",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("setposition", DataType.Long)
		{
			Property="_setposition",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("rdm01transmitcode", DataType.Char, 2)
		{
			Property="_rdm01transmitcode",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("rdm02name", DataType.Char, 60)
		{
			Property="_rdm02name",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("rdm03commnumberq", DataType.Char, 255)
		{
			Property="_rdm03commnumberq",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0}
	};
	// There are only two indexes, on st835num and batchnum. A query by loop or segment position
	// scans the table.
	IndexDefinition[] indices = new IndexDefinition[]
	{
		new IndexDefinition("x12n835rdm1", new ColumnDefinition[]{cols[1]}, DbSpace.Empty), 
		new IndexDefinition("x12n835rdm2", new ColumnDefinition[]{cols[0]}, DbSpace.Empty)
	};
	// The table name, the mapped type and the "dranerel" argument follow the same pattern as the
	// sibling tables, and the name must stay equal to TableName.
	return new TableDefinition("x12n835rdm", cols, indices, DbSpace.Empty, typeof(x12n835rdm), "dranerel");
   }
   #endregion
  
}




/// <summary>
/// Class representing table x12n835ref:
/// This table contains the reference identification (REF) segments from 835 batch transactions.
/// </summary>
[Serializable]
public sealed class x12n835ref : DataObject
{
		// x12n835ref table definition

		#region Columns class
	/// <summary>
	/// Class holding column metadata for x12n835ref table.
	///</summary>
	public static class Columns
	{
		/// <summary>
		/// Batch transaction number (from transactions.datasource_id)
		public static readonly IntegerColumn BATCHNUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("batchnum", _tableDef);

		/// <summary>
		/// Transaction set number within the batch
		public static readonly IntegerColumn ST835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("st835num", _tableDef);

		/// <summary>
		/// Claim payment number for the row
		public static readonly IntegerColumn CLP835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("clp835num", _tableDef);

		/// <summary>
		/// Service payment number for the row
		public static readonly IntegerColumn SVC835NUM = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("svc835num", _tableDef);

		/// <summary>
		/// Loop being read when this row was created
		public static readonly CharColumn LOOPID = (CharColumn)DatabaseColumn.Create<CharColumn>("loopid", _tableDef);

		/// <summary>
		/// Segment number of this row
		public static readonly IntegerColumn SEGPOSITION = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("segposition", _tableDef);

		/// <summary>
		/// Transaction set number within the file
		public static readonly IntegerColumn SETPOSITION = (IntegerColumn)DatabaseColumn.Create<IntegerColumn>("setposition", _tableDef);

		/// <summary>
		/// Reference identification qualifier
		public static readonly CharColumn REF01REFIDQ = (CharColumn)DatabaseColumn.Create<CharColumn>("ref01refidq", _tableDef);

		/// <summary>
		/// Reference identification
		public static readonly CharColumn REF02REFID = (CharColumn)DatabaseColumn.Create<CharColumn>("ref02refid", _tableDef);

		/// <summary>
		/// The collection of all column metadata for x12n835ref table.
		///</summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{BATCHNUM, ST835NUM, CLP835NUM, SVC835NUM, LOOPID, SEGPOSITION, SETPOSITION, REF01REFIDQ, REF02REFID});
	}
	#endregion

	#region ColumnNames class
	/// <summary>
	/// Class holding column names for x12n835ref table.
	/// These are useful when building DataIndices, but columns are strongly typed
	/// and modifications to these names do not propagate back to the database.
	///</summary>
	public static class ColumnNames
	{
		/// <summary>
		/// These must equal the column names in initTableDef. Changing one here does not rename the
		/// database column.
		/// </summary>
		public const string BATCHNUM = "batchnum";

		public const string ST835NUM = "st835num";

		public const string CLP835NUM = "clp835num";

		public const string SVC835NUM = "svc835num";

		public const string LOOPID = "loopid";

		public const string SEGPOSITION = "segposition";

		public const string SETPOSITION = "setposition";

		public const string REF01REFIDQ = "ref01refidq";

		public const string REF02REFID = "ref02refid";
	}
	#endregion

	#region Private Members

		/// <summary>
		/// Columns reads this field while initializing, which forces this initializer to run first.
		/// initTableDef must therefore not read Columns.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

	#endregion

	#region Fields
	// Fields
	private long _batchnum;
	private long _st835num;
	private long _clp835num;
	private long _svc835num;
	private string _loopid = Common.Default.ONBASE_DEFAULT_STRING;
	private long _segposition;
	private long _setposition;
	/// <summary>
	/// The qualifier column holds up to 3 characters and the identifier up to 50. String fields
	/// default to the shared default string, not null.
	/// </summary>
	private string _ref01refidq = Common.Default.ONBASE_DEFAULT_STRING;
	private string _ref02refid = Common.Default.ONBASE_DEFAULT_STRING;
	private static string _tableName;
	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a x12n835ref with default values.
	/// </summary>
	public x12n835ref()
	{
	}

	#endregion
	#region Public properties
	// Properties
	/// <summary>
	/// Batch transaction number (from transactions.datasource_id)
	/// </summary>
	public long batchnum
	{
		get
		{
			return this._batchnum;
		}
		set
		{
			// A change is recorded only when the value differs. The name must match the column
			// name in initTableDef.
			setFieldIfDifferent(ref _batchnum, value, "batchnum"); 
		}
	}
		
	/// <summary>
	/// Transaction set number within the batch
	/// </summary>
	public long st835num
	{
		get
		{
			return this._st835num;
		}
		set
		{
			setFieldIfDifferent(ref _st835num, value, "st835num"); 
		}
	}
		
	/// <summary>
	/// Claim payment number for the row
	/// </summary>
	public long clp835num
	{
		get
		{
			return this._clp835num;
		}
		set
		{
			setFieldIfDifferent(ref _clp835num, value, "clp835num"); 
		}
	}
		
	/// <summary>
	/// Service payment number for the row
	/// </summary>
	public long svc835num
	{
		get
		{
			return this._svc835num;
		}
		set
		{
			setFieldIfDifferent(ref _svc835num, value, "svc835num"); 
		}
	}
		
	/// <summary>
	/// Loop being read when this row was created
	/// </summary>
	public string loopid
	{
		get
		{
			return this._loopid;
		}
		set
		{
			setFieldIfDifferent(ref _loopid, value, "loopid"); 
		}
	}
		
	/// <summary>
	/// Segment number of this row
	/// </summary>
	public long segposition
	{
		get
		{
			return this._segposition;
		}
		set
		{
			setFieldIfDifferent(ref _segposition, value, "segposition"); 
		}
	}
		
	/// <summary>
	/// Transaction set number within the file
	/// </summary>
	public long setposition
	{
		get
		{
			return this._setposition;
		}
		set
		{
			setFieldIfDifferent(ref _setposition, value, "setposition"); 
		}
	}
		
	/// <summary>
	/// Reference identification qualifier
	/// </summary>
	public string ref01refidq
	{
		get
		{
			return this._ref01refidq;
		}
		set
		{
			setFieldIfDifferent(ref _ref01refidq, value, "ref01refidq"); 
		}
	}
		
	/// <summary>
	/// Reference identification
	/// </summary>
	public string ref02refid
	{
		get
		{
			return this._ref02refid;
		}
		set
		{
			setFieldIfDifferent(ref _ref02refid, value, "ref02refid"); 
		}
	}
	#endregion

	#region Public Static Properties
	/// <summary>
	/// Gets the DB table name for x12n835ref.
	/// </summary>
	public static string TableName
	{
		get
		{
			// Concurrent first calls both assign the same literal, so the result is the same.
			if (_tableName == null)
				_tableName = "x12n835ref";
			return _tableName;
		}
	}
 
	#endregion	

	#region Protected methods

    protected internal override TableDefinition GetTableDefinition()
    {
        return _tableDef;
    }

    /// <summary>
    /// Init columns which are mapped to table.
    /// </summary>
    /// <param name="builder">DatabaseColumnBuilder</param>
    protected override void InitializeColumns(DatabaseColumnBuilder builder)
    {
		builder.SetMapAction
		(
			objectMapper =>
			{
				// Each field is bound to its column object. Additions must also go into
				// initTableDef, Columns and ColumnNames.
				objectMapper.MapColumn(ref _batchnum, Columns.BATCHNUM);
				objectMapper.MapColumn(ref _st835num, Columns.ST835NUM);
				objectMapper.MapColumn(ref _clp835num, Columns.CLP835NUM);
				objectMapper.MapColumn(ref _svc835num, Columns.SVC835NUM);
				objectMapper.MapColumn(ref _loopid, Columns.LOOPID);
				objectMapper.MapColumn(ref _segposition, Columns.SEGPOSITION);
				objectMapper.MapColumn(ref _setposition, Columns.SETPOSITION);
				objectMapper.MapColumn(ref _ref01refidq, Columns.REF01REFIDQ);
				objectMapper.MapColumn(ref _ref02refid, Columns.REF02REFID);
			}
		);
	}

    /// <summary>
    /// This table has no generated key, so nothing is assigned.
    /// </summary>
    /// <param name="dataSourceName">DataSource name</param>
    public override void SetMaxnumKey(string dataSourceName) {
	}

    /// <summary>
    /// This table uses standard key generation.
    /// </summary>
    public override bool UseNonStandardKeyGeneration
    {
        get
        {
            // The standard path is used, and no key is generated for this table.
            return false;
        }
    }


   #endregion

	#region Internal Use Only

	/// <summary>
	/// Table definition
	/// </summary>
    internal static TableDefinition initTableDef()
    {
	// Positions matter. The indexes below take cols[1] (st835num) and cols[2] (clp835num), so
	// inserting a column before them shifts what is indexed.
	ColumnDefinition[] cols = new ColumnDefinition[]
	{
		new ColumnDefinition("batchnum", DataType.Long)
		{
			// Property names the backing field as text, so renaming a field means updating this
			// string.
			Property="_batchnum",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("st835num", DataType.Long)
		{
			Property="_st835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("clp835num", DataType.Long)
		{
			Property="_clp835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("svc835num", DataType.Long)
		{
			Property="_svc835num",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("loopid", DataType.Char, 5)
		{
			Property="_loopid",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("segposition", DataType.Long)
		{
			Property="_segposition",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("setposition", DataType.Long)
		{
			Property="_setposition",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("ref01refidq", DataType.Char, 3)
		{
			Property="_ref01refidq",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0},
		new ColumnDefinition("ref02refid", DataType.Char, 50)
		{
			Property="_ref02refid",
			IsPrimary=false,
			IsIdentity=false,
			MaxNumKey=0}
	};
	// Only the transaction set and claim numbers are indexed. Unlike the quantity table, this
	// table has no index on batchnum or svc835num.
	IndexDefinition[] indices = new IndexDefinition[]
	{
		new IndexDefinition("x12n835ref1", new ColumnDefinition[]{cols[1]}, DbSpace.Empty), 
		new IndexDefinition("x12n835ref2", new ColumnDefinition[]{cols[2]}, DbSpace.Empty)
	};
	// The name must stay equal to TableName, and the type must be this class.
	return new TableDefinition("x12n835ref", cols, indices, DbSpace.Empty, typeof(x12n835ref), "dranerel");
   }
   #endregion
  
}

}
