/*
 * Maps rows of the ihesubmissionsetxcode table to objects with three numeric fields, one per
 * column. initTableDef builds the table definition once during static initialization. The Columns
 * constants are created against that definition, and InitializeColumns binds each backing field by
 * reference to its constant. Property setters pass new values through setFieldIfDifferent together
 * with the column's name. No column draws a generated number, so callers set all three values
 * themselves.
 */
using System;
using System.ComponentModel;
using Meldanix.Data;


namespace FenteLor
{
/// <summary>
/// Row type for ihesubmissionsetxcode, which links a submission set to coded values by
/// iheregistryobjnum, ihecodedvaluenum and iheattributenum.
/// </summary>
[Serializable]
public sealed class ihesubmissionsetxcode : DataObject
{
	public static class Columns
	{
		/// <summary>
		/// Each constant is created against _tableDef, so the outer type's definition has to exist
		/// first; reading _tableDef from here runs the outer static initializer if it has not
		/// already run.
		/// </summary>
		public static readonly IntegerColumn IHEREGISTRYOBJNUM = DatabaseColumn.Create<IntegerColumn>("iheregistryobjnum", _tableDef);
		public static readonly IntegerColumn IHECODEDVALUENUM = DatabaseColumn.Create<IntegerColumn>("ihecodedvaluenum", _tableDef);
		public static readonly IntegerColumn IHEATTRIBUTENUM = DatabaseColumn.Create<IntegerColumn>("iheattributenum", _tableDef);
		/// <summary>
		/// All lists the three columns in the same order that initTableDef defines them.
		/// </summary>
		public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {IHEREGISTRYOBJNUM, IHECODEDVALUENUM, IHEATTRIBUTENUM});
	} // Columns
	public static class ColumnNames
	{
		public const string IHEREGISTRYOBJNUM = "iheregistryobjnum";
		public const string IHECODEDVALUENUM = "ihecodedvaluenum";
		public const string IHEATTRIBUTENUM = "iheattributenum";
	} // ColumnNames

	private long _iheregistryobjnum;
	private long _ihecodedvaluenum;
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
			this.setFieldIfDifferent(ref this._iheregistryobjnum, value, "iheregistryobjnum");
		}
	}

	public long ihecodedvaluenum
	{
		get
		{
			return this._ihecodedvaluenum;
		}
		set	
		{
			this.setFieldIfDifferent(ref this._ihecodedvaluenum, value, "ihecodedvaluenum");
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
			// The cached name is the class name, which is the same text initTableDef passes as the
			// table name, so renaming the class would make the two differ.
			if (_tableName == null)
				_tableName = typeof(ihesubmissionsetxcode).Name;
			return _tableName;
		}
	}

	public ihesubmissionsetxcode()
	{}

	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
		{
			// Each call pairs one backing field with its own column constant; binding a field to
			// the wrong constant would load one column's value into another property.
			objectMapper.MapColumn(
				ref _iheregistryobjnum,
				Columns.IHEREGISTRYOBJNUM
			);
			objectMapper.MapColumn(
				ref _ihecodedvaluenum,
				Columns.IHECODEDVALUENUM
			);
			objectMapper.MapColumn(
				ref _iheattributenum,
				Columns.IHEATTRIBUTENUM
			);
		});
	}

	/// <summary>
	/// Left empty: this link table has no key of its own to generate.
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
		// No column is marked primary, so the same combination of numbers can appear more than
		// once unless the caller prevents it.
		var columns = new ColumnDefinition[] {
			new ColumnDefinition("iheregistryobjnum", DataType.Int) {Property="_iheregistryobjnum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("ihecodedvaluenum", DataType.Int) {Property="_ihecodedvaluenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0},
			new ColumnDefinition("iheattributenum", DataType.Int) {Property="_iheattributenum", IsPrimary=false, IsIdentity=false, MaxNumKey=0}
		};
		// The only index covers position 0 of the columns array, which is iheregistryobjnum, and
		// it is not marked unique; lookups by ihecodedvaluenum or iheattributenum alone get no
		// index from this definition, and reordering the array would change which column is
		// indexed.
		var indices = new IndexDefinition[] {
			new IndexDefinition("ihesubmissionsetxcode1", new[] { columns[0] }, DbSpace.@default) {}
		};
		return new TableDefinition("ihesubmissionsetxcode", columns, indices, DbSpace.@default, typeof(ihesubmissionsetxcode), "dranerel");
	}
}
}
