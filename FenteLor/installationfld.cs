/*
 * Maps one row of installationfld onto a DataObject: a name, a value and an integer flags field.
 * Properties pass writes to setFieldIfDifferent, and InitializeColumns binds each backing field by
 * reference to its column. A single static TableDefinition from initTableDef backs both
 * GetTableDefinition and the Columns objects. Both string fields start at the shared default
 * string rather than null.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;


namespace FenteLor
{
/// <summary>
/// Row type for the installationfld table, which stores installation settings as name and value
/// pairs.
/// </summary>
[Serializable]
public sealed class installationfld : DataObject
{
	public static class Columns
	{
		/// <summary>
		/// These column objects read the outer _tableDef, so the outer type's static initializer
		/// has already run initTableDef before any of them exist.
		/// </summary>
		public static readonly CharColumn INSTALLATIONNAME = DatabaseColumn.Create<CharColumn>("installationname", _tableDef);
		public static readonly CharColumn INSTALLATIONVAL = DatabaseColumn.Create<CharColumn>("installationval", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		/// <summary>
		/// All keeps the same column order as initTableDef and the map action.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {INSTALLATIONNAME, INSTALLATIONVAL, FLAGS});
	} // Columns
	public static class ColumnNames
	{
		public const string INSTALLATIONNAME = "installationname";
		public const string INSTALLATIONVAL = "installationval";
		public const string FLAGS = "flags";
	} // ColumnNames

	private long _flags;
	private static string _tableName;

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

	protected internal override TableDefinition GetTableDefinition()
	{
		return _tableDef;
	}

	public string installationname
	{
		get
		{
			return this._installationname;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._installationname, value, "installationname");
		}
	}

	public string installationval
	{
		get
		{
			return this._installationval;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._installationval, value, "installationval");
		}
	}

	public long flags
	{
		get
		{
			return this._flags;
		}
		set	
		{
			// As with the string properties, the name given here matches ColumnNames.FLAGS and the
			// column name in initTableDef.
			this.setFieldIfDifferent(ref this._flags, value, "flags");
		}
	}

	public static string TableName 
	{
		get
		{
			// Caches typeof(installationfld).Name, which yields the same text as the table name
			// passed in initTableDef.
			if (_tableName == null)
				_tableName = typeof(installationfld).Name;
			return _tableName;
		}
	}

	public installationfld()
	{}

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// The fields are mapped in column order (name, value, flags), each by reference, so the
		// mapper reads and writes them directly.
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(
				ref _installationname,
				Columns.INSTALLATIONNAME
			);
			objectMapper.MapColumn(
				ref _installationval,
				Columns.INSTALLATIONVAL
			);
			objectMapper.MapColumn(
				ref _flags,
				Columns.FLAGS
			);
		});
	}

	/// <summary>
	/// Left empty: installation rows are identified by installationname, not by a generated number.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName)
	{
	}

	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	internal static TableDefinition initTableDef()
	{
		// Both text columns are capped at 50 characters, and no column is marked primary or
		// identity or given a MaxNumKey.
		var columns = new ColumnDefinition[] {
			new ColumnDefinition("installationname", DataType.Char, 50) {Property="_installationname", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("installationval", DataType.Char, 50) {Property="_installationval", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("flags", DataType.Int) {Property="_flags", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		};
		var indices = new IndexDefinition[] {
			new IndexDefinition("installationfld1", new[] { columns[0] }, DbSpace.data01) {}
		};
		// Unlike the submission set tables, both this table and its index are placed in the data01
		// space.
		return new TableDefinition("installationfld", columns, indices, DbSpace.data01, typeof(installationfld), "dranerel");
	}
	private string _installationname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
	private string _installationval = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
}
}
