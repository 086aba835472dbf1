/*
 * Maps one row of the businessprocess table to an object with the same pattern of column handles,
 * name constants, field-backed properties, a map action and a static schema. bpnum is the primary
 * key and has a unique index. SetMaxnumKey fills bpnum from the legacy key generator only while it
 * still holds its initial zero, so an object whose key is already set keeps it.
 */
using Meldanix.Data;
using System;
using FenteLor.Common;

namespace FenteLor {
[Serializable]
public sealed class businessprocess : DataObject {
	public static class Columns {
		public static readonly IntegerColumn BPNUM = DatabaseColumn.Create<IntegerColumn>("bpnum", _tableDef);
		public static readonly CharColumn BPNAME = DatabaseColumn.Create<CharColumn>("bpname", _tableDef);
		public static readonly CharColumn BPDESCRIPTION = DatabaseColumn.Create<CharColumn>("bpdescription", _tableDef);
		public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
		public static readonly AllColumns All = DatabaseColumn.Create(BPNUM, BPNAME, BPDESCRIPTION, FLAGS);
	}
	public static class ColumnNames {
		public const string BPNUM = "bpnum";
		public const string BPNAME = "bpname";
		public const string BPDESCRIPTION = "bpdescription";
		public const string FLAGS = "flags";
	}

	protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

	long _bpnum = 0;
	public long bpnum { 
		get { return _bpnum; }
		set { setFieldIfDifferent(ref _bpnum, value, ColumnNames.BPNUM); }
	}

	/// <summary>
	/// bpname and bpdescription start from the shared Default string rather than null.
	/// </summary>
	string _bpname = Default.ONBASE_DEFAULT_STRING;
	public string bpname { 
		get { return _bpname; }
		set { setFieldIfDifferent(ref _bpname, value, ColumnNames.BPNAME); }
	}

	string _bpdescription = Default.ONBASE_DEFAULT_STRING;
	public string bpdescription { 
		get { return _bpdescription; }
		set { setFieldIfDifferent(ref _bpdescription, value, ColumnNames.BPDESCRIPTION); }
	}

	long _flags = 0;
	public long flags { 
		get { return _flags; }
		set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
	}

	static string _tableName;
	public static string TableName {
		get { return _tableName != null ? _tableName : (_tableName = typeof(businessprocess).Name); }
	}

	[NonSerialized]
	static TableDefinition _tableDef = initTableDef();
	protected override void InitializeColumns(DatabaseColumnBuilder builder)
	{
		builder.SetMapAction((IDataObjectMapper objectMapper) => 
		{
			objectMapper.MapColumn(ref _bpnum, Columns.BPNUM);
			objectMapper.MapColumn(ref _bpname, Columns.BPNAME);
			objectMapper.MapColumn(ref _bpdescription, Columns.BPDESCRIPTION);
			objectMapper.MapColumn(ref _flags, Columns.FLAGS);
		});
	}

	public override void SetMaxnumKey(string dataSourceName)
	{
			// Zero is the field's initial value, so it stands for no key yet. A new object with
			// bpnum 0 gets a generated key, while one with bpnum 42 keeps 42. Assigning through
			// the property sends the new key through setFieldIfDifferent.
			if ( bpnum == 0 )
			{
				bpnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.BPNum);
			}
	}

	public override bool UseNonStandardKeyGeneration
	{
		get { return false; }
	}

	internal static TableDefinition initTableDef()
	{
		// Only bpnum is primary and carries a nonzero MaxNumKey. bpname and bpdescription are
		// capped at 128 and 255 characters.
		ColumnDefinition[] columns = new ColumnDefinition[]
		{
			new ColumnDefinition("bpnum", DataType.Integer) { Property = "_bpnum", IsPrimary = true, IsIdentity = false, MaxNumKey = 533 },
			new ColumnDefinition("bpname", DataType.VarChar, 128L) { Property = "_bpname", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("bpdescription", DataType.VarChar, 255L) { Property = "_bpdescription", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			new ColumnDefinition("flags", DataType.Integer) { Property = "_flags", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
		};
		// Unlike the holiday table's index, this one is unique, on columns[0], the bpnum column,
		// in line with its primary-key role.
		IndexDefinition[] indexes = new IndexDefinition[]
		{
			new IndexDefinition("businessprocess1", new ColumnDefinition[] { columns[0] }, DbSpace.Index) { IsUnique = true },
		};
		return new TableDefinition("businessprocess", columns, indexes, DbSpace.Index, typeof(businessprocess), "dranerel");
	}
}
}
