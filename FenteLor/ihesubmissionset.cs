/*
 * Maps one row of the ihesubmissionset table onto a serializable data object. The static
 * initializer builds the table definition first, and the nested Columns class then creates its
 * typed column handles against it. InitializeColumns hands the builder a delegate that binds each
 * handle to its private field by reference, so the mapper reads and writes the fields directly.
 * Property setters record changes through setFieldIfDifferent, and SetMaxnumKey assigns the
 * primary key from a legacy counter when it is still zero.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;


namespace FenteLor
{
/// <summary>
/// Row type for the ihesubmissionset table, keyed by iheregistryobjnum, with unique indexes on the
/// primary key, iheuniqueid and iheentryuuid.
/// </summary>
[Serializable]
public sealed class ihesubmissionset : DataObject
{
	/// <summary>
	/// Each handle is created from a string literal rather than a ColumnNames constant, so renaming
	/// a column means changing it here, in ColumnNames and in initTableDef.
	/// </summary>
	public static class Columns
	{
		public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
		public static readonly IntegerColumn IHECOMMUNITYNUM = DatabaseColumn.Create<IntegerColumn>("ihecommunitynum", _tableDef);
		public static readonly CharColumn IHEENTRYUUID = DatabaseColumn.Create<CharColumn>("iheentryuuid", _tableDef);
		public static readonly CharColumn IHEUNIQUEID = DatabaseColumn.Create<CharColumn>("iheuniqueid", _tableDef);
		public static readonly CharColumn IHEPATIENTID = DatabaseColumn.Create<CharColumn>("ihepatientid", _tableDef);
		public static readonly CharColumn IHESOURCEID = DatabaseColumn.Create<CharColumn>("ihesourceid", _tableDef);
		public static readonly DateTimeColumn CREATIONDATE = DatabaseColumn.Create<DateTimeColumn>("creationdate", _tableDef);
		public static readonly IntegerColumn IHEAVAILABILITYSTATUS = DatabaseColumn.Create<IntegerColumn>("iheavailabilitystatus", _tableDef);
		public static readonly IntegerColumn IHELIMITEDMETADATA = DatabaseColumn.Create<IntegerColumn>("ihelimitedmetadata", _tableDef);
		public static readonly IntegerColumn IHECONTENTTYPECODENUM = DatabaseColumn.Create<IntegerColumn>("ihecontenttypecodenum", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		/// <summary>
		/// Lists every column in the same order as the column definitions in initTableDef.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {IHEREGISTRYOBJNUM, IHECOMMUNITYNUM, IHEENTRYUUID, IHEUNIQUEID, IHEPATIENTID, IHESOURCEID, CREATIONDATE, IHEAVAILABILITYSTATUS, IHELIMITEDMETADATA, IHECONTENTTYPECODENUM, FLAGS});
	} // Columns
	/// <summary>
	/// These constants repeat the literals used in Columns and initTableDef; nothing in this class
	/// reads them, so they must be kept in step by hand.
	/// </summary>
	public static class ColumnNames
	{
		public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
		public const string IHECOMMUNITYNUM = "ihecommunitynum";
		public const string IHEENTRYUUID = "iheentryuuid";
		public const string IHEUNIQUEID = "iheuniqueid";
		public const string IHEPATIENTID = "ihepatientid";
		public const string IHESOURCEID = "ihesourceid";
		public const string CREATIONDATE = "creationdate";
		public const string IHEAVAILABILITYSTATUS = "iheavailabilitystatus";
		public const string IHELIMITEDMETADATA = "ihelimitedmetadata";
		public const string IHECONTENTTYPECODENUM = "ihecontenttypecodenum";
		public const string FLAGS = "flags";
	} // ColumnNames

	/// <summary>
	/// Numeric fields start at 0, and 0 in _iheregistryobjnum is the value SetMaxnumKey treats as
	/// having no key yet.
	/// </summary>
	private long _iheregistryobjnum;
	private long _ihecommunitynum;
	private long _iheavailabilitystatus;
	private long _ihelimitedmetadata;
	private long _ihecontenttypecodenum;
	private long _flags;
	/// <summary>
	/// Stays null until TableName is first read, then caches the class name.
	/// </summary>
	private static string _tableName;

	/// <summary>
	/// The static initializer for _tableDef must run before the Columns class reads it, since each
	/// column is created against this definition.
	/// </summary>
	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	/// <summary>
	/// Every instance returns the same static definition object, built once when the class is
	/// initialized.
	/// </summary>
	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	public long iheregistryobjnum
	{
		get
		{
			return this._iheregistryobjnum;
		}
		set	
		{
			// The string argument is the column name, spelled as in ColumnNames, and is passed
			// along with the new value on each set.
			this.setFieldIfDifferent(ref this._iheregistryobjnum, value, "iheregistryobjnum");
		}
	}

	public long ihecommunitynum
	{
		get
		{
			return this._ihecommunitynum;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._ihecommunitynum, value, "ihecommunitynum");
		}
	}

	/// <summary>
	/// Stored in a CHAR(80) column under the unique index ihesubmissionset3, so a second row with
	/// the same entry UUID cannot be saved.
	/// </summary>
	public string iheentryuuid
	{
		get
		{
			return this._iheentryuuid;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._iheentryuuid, value, "iheentryuuid");
		}
	}

	/// <summary>
	/// Stored in a CHAR(80) column under the unique index ihesubmissionset2, so unique ids may not
	/// repeat across rows.
	/// </summary>
	public string iheuniqueid
	{
		get
		{
			return this._iheuniqueid;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._iheuniqueid, value, "iheuniqueid");
		}
	}

	/// <summary>
	/// The patient id column is CHAR(20), narrower than the other text columns, which are CHAR(80).
	/// </summary>
	public string ihepatientid
	{
		get
		{
			return this._ihepatientid;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._ihepatientid, value, "ihepatientid");
		}
	}

	/// <summary>
	/// Stored in a CHAR(80) column with no index, so duplicate source ids are allowed.
	/// </summary>
	public string ihesourceid
	{
		get
		{
			return this._ihesourceid;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._ihesourceid, value, "ihesourceid");
		}
	}

	/// <summary>
	/// Backed by a DateTime column and starts at the shared default date until a value is set.
	/// </summary>
	public DateTime creationdate
	{
		get
		{
			return this._creationdate;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._creationdate, value, "creationdate");
		}
	}

	/// <summary>
	/// Backed by an integer column with no index; the value is stored as given.
	/// </summary>
	public long iheavailabilitystatus
	{
		get
		{
			return this._iheavailabilitystatus;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._iheavailabilitystatus, value, "iheavailabilitystatus");
		}
	}

	public long ihelimitedmetadata
	{
		get
		{
			return this._ihelimitedmetadata;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._ihelimitedmetadata, value, "ihelimitedmetadata");
		}
	}

	public long ihecontenttypecodenum
	{
		get
		{
			return this._ihecontenttypecodenum;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._ihecontenttypecodenum, value, "ihecontenttypecodenum");
		}
	}

	/// <summary>
	/// Backed by the integer flags column, which has no index.
	/// </summary>
	public long flags
	{
		get
		{
			return this._flags;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._flags, value, "flags");
		}
	}

	/// <summary>
	/// Returns the class name, which matches the "ihesubmissionset" table string in initTableDef
	/// only because the two are spelled alike; renaming the class would change this value but not
	/// the table.
	/// </summary>
	public static string TableName 
	{
		get
		{
			if (_tableName == null)
				_tableName = typeof(ihesubmissionset).Name;
			return _tableName;
		}
	}

	/// <summary>
	/// Fields take their declared initializers, so a new instance has a zero key and default
	/// strings and date.
	/// </summary>
	public ihesubmissionset()
	{}

	/// <summary>
	/// The MapColumn calls follow the same column order as initTableDef, and each passes a field by
	/// reference so the mapper can fill it when a row is read.
	/// </summary>
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(
				ref _iheregistryobjnum,
				Columns.IHEREGISTRYOBJNUM
			);
			objectMapper.MapColumn(
				ref _ihecommunitynum,
				Columns.IHECOMMUNITYNUM
			);
			objectMapper.MapColumn(
				ref _iheentryuuid,
				Columns.IHEENTRYUUID
			);
			objectMapper.MapColumn(
				ref _iheuniqueid,
				Columns.IHEUNIQUEID
			);
			objectMapper.MapColumn(
				ref _ihepatientid,
				Columns.IHEPATIENTID
			);
			objectMapper.MapColumn(
				ref _ihesourceid,
				Columns.IHESOURCEID
			);
			objectMapper.MapColumn(
				ref _creationdate,
				Columns.CREATIONDATE
			);
			objectMapper.MapColumn(
				ref _iheavailabilitystatus,
				Columns.IHEAVAILABILITYSTATUS
			);
			objectMapper.MapColumn(
				ref _ihelimitedmetadata,
				Columns.IHELIMITEDMETADATA
			);
			objectMapper.MapColumn(
				ref _ihecontenttypecodenum,
				Columns.IHECONTENTTYPECODENUM
			);
			objectMapper.MapColumn(
				ref _flags,
				Columns.FLAGS
			);
		});
	}

	public override void SetMaxnumKey(string dataSourceName)
	{
		// A key is generated only while iheregistryobjnum is still zero, so a row that already has
		// a key keeps it when this is called again.
		if (this.iheregistryobjnum == 0)
		{
			// Draws the next number from the IHERegistryObjectNum legacy counter of the named data
			// source and stores it through the property, so the change is recorded by
			// setFieldIfDifferent.
			long generatedKey = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.IHERegistryObjectNum);			this.iheregistryobjnum = generatedKey;
		}
	}

	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	/// <summary>
	/// Builds eleven column definitions whose Property strings must name the private fields exactly
	/// for mapping to work; only the primary key carries a nonzero MaxNumKey, and only it is marked
	/// primary.
	/// </summary>
	internal static TableDefinition initTableDef()
	{
		var columns = new ColumnDefinition[] {
			new ColumnDefinition("iheregistryobjnum", DataType.Int) {Property="_iheregistryobjnum", IsPrimary=true, IsIdentity=false, MaxNumKey=1277},
			new ColumnDefinition("ihecommunitynum", DataType.Int) {Property="_ihecommunitynum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("iheentryuuid", DataType.Char, 80) {Property="_iheentryuuid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("iheuniqueid", DataType.Char, 80) {Property="_iheuniqueid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("ihepatientid", DataType.Char, 20) {Property="_ihepatientid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("ihesourceid", DataType.Char, 80) {Property="_ihesourceid", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("creationdate", DataType.DateTime) {Property="_creationdate", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("iheavailabilitystatus", DataType.Int) {Property="_iheavailabilitystatus", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("ihelimitedmetadata", DataType.Int) {Property="_ihelimitedmetadata", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("ihecontenttypecodenum", DataType.Int) {Property="_ihecontenttypecodenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("flags", DataType.Int) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		};
		// The index columns are picked by position in the columns array, so reordering the column
		// definitions changes which columns are indexed.
		var indices = new IndexDefinition[] {
			new IndexDefinition("ihesubmissionset1", new[] { columns[0] }, DbSpace.@default) {IsUnique = true},
			new IndexDefinition("ihesubmissionset2", new[] { columns[3] }, DbSpace.@default) {IsUnique = true},
			new IndexDefinition("ihesubmissionset3", new[] { columns[2] }, DbSpace.@default) {IsUnique = true}
		};
		// The table and all three of its indexes are placed in the default db space, and the table
		// is bound to this type so rows read from it map back onto ihesubmissionset.
		return new TableDefinition("ihesubmissionset", columns, indices, DbSpace.@default, typeof(ihesubmissionset), "dranerel");
	}
	/// <summary>
	/// String and date fields start at the shared schema defaults rather than null, so a new row
	/// has a value for each column before anything is assigned.
	/// </summary>
	private string _iheentryuuid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _iheuniqueid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _ihepatientid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _ihesourceid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private DateTime _creationdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
}
}
