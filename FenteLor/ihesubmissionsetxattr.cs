/*
 * Maps one row of the ihesubmissionsetxattr table onto a DataObject. Three backing fields hold the
 * row, and each property passes writes to setFieldIfDifferent along with its column name.
 * InitializeColumns binds each field by reference to its column object. The static TableDefinition
 * built by initTableDef is created once, during type initialization, and is shared by
 * GetTableDefinition and by every column object in Columns.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;


namespace FenteLor
{
/// <summary>
/// Row type for ihesubmissionsetxattr, which holds attribute values linked to a submission set by
/// iheregistryobjnum.
/// </summary>
[Serializable]
public sealed class ihesubmissionsetxattr : DataObject
{
	public static class Columns
	{
		/// <summary>
		/// Reading Columns runs its static initializer, which reads the outer _tableDef, so
		/// initTableDef has already run before any column object here is created.
		/// </summary>
		public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
		public static readonly CharColumn IHEATTRIBUTEVALUE = DatabaseColumn.Create<CharColumn>("iheattributevalue", _tableDef);
		public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);
		/// <summary>
		/// All lists the columns in the same order as initTableDef and the map action: registry
		/// number, value, attribute number.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {IHEREGISTRYOBJNUM, IHEATTRIBUTEVALUE, IHEATTRIBUTENUM});
	} // Columns
	public static class ColumnNames
	{
		public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
		public const string IHEATTRIBUTEVALUE = "iheattributevalue";
		public const string IHEATTRIBUTENUM = "iheattributenum";
	} // ColumnNames

	private long _iheregistryobjnum;
	private long _iheattributenum;
	private static string _tableName;

	[NonSerialized]
	private static TableDefinition _tableDef = initTableDef();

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
			// The name passed here is the same text as ColumnNames.IHEREGISTRYOBJNUM and the
			// column name in initTableDef.
			this.setFieldIfDifferent(ref this._iheregistryobjnum, value, "iheregistryobjnum");
		}
	}

	public string iheattributevalue
	{
		get
		{
			return this._iheattributevalue;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._iheattributevalue, value, "iheattributevalue");
		}
	}

	public long iheattributenum
	{
		get
		{
			return this._iheattributenum;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._iheattributenum, value, "iheattributenum");
		}
	}

	public static string TableName 
	{
		get
		{
			// Built lazily from the class name, which is the same text as the table name in
			// initTableDef; two threads racing here both store that same string.
			if (_tableName == null)
				_tableName = typeof(ihesubmissionsetxattr).Name;
			return _tableName;
		}
	}

	public ihesubmissionsetxattr()
	{}

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		// Each MapColumn call takes the backing field by reference, so the mapper works on the
		// fields themselves rather than going through the property setters.
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			objectMapper.MapColumn(
				ref _iheregistryobjnum,
				Columns.IHEREGISTRYOBJNUM
			);
			objectMapper.MapColumn(
				ref _iheattributevalue,
				Columns.IHEATTRIBUTEVALUE
			);
			objectMapper.MapColumn(
				ref _iheattributenum,
				Columns.IHEATTRIBUTENUM
			);
		});
	}

	/// <summary>
	/// Left empty on purpose: this table has no generated key, and iheregistryobjnum is copied from
	/// the owning submission set.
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
		// No column is flagged as primary or identity and each has MaxNumKey 0, which fits the
		// empty SetMaxnumKey; the value column holds at most 255 characters.
		var columns = new ColumnDefinition[] {
			new ColumnDefinition("iheregistryobjnum", DataType.Int) {Property="_iheregistryobjnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("iheattributevalue", DataType.Char, 255) {Property="_iheattributevalue", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("iheattributenum", DataType.Int) {Property="_iheattributenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		};
		// The only index covers columns[0], iheregistryobjnum, the column that links each
		// attribute row to its submission set.
		var indices = new IndexDefinition[] {
			new IndexDefinition("ihesubmissionsetxattr1", new[] { columns[0] }, DbSpace.@default) {}
		};
		return new TableDefinition("ihesubmissionsetxattr", columns, indices, DbSpace.@default, typeof(ihesubmissionsetxattr), "dranerel");
	}
	/// <summary>
	/// Starts at the shared default string, so an unset value is saved as that default and not as
	/// null.
	/// </summary>
	private string _iheattributevalue = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
}
}
