/*
 * Maps one stored initialization vector for each pair of data identifier and encrypted data type,
 * with the vector held as text of up to 255 characters. initTableDef builds the definition once
 * during static initialization. Columns creates its constants from that definition, and
 * InitializeColumns binds the three backing fields by reference to those constants. Setters pass
 * changes through setFieldIfDifferent with the column name. SetMaxnumKey is empty, so the caller
 * sets both key values.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The initialization vector stored for one piece of encrypted data, keyed by the data's
	/// identifier and its encrypted data type (as encryptionkey rows are).
	/// </summary>
	[System.Serializable()]
	public sealed class initvector : DataObject
	{
		private long _dataidentifier1;
		private long _encryptdatatype;
		/// <summary>
		/// The vector is held as a string rather than bytes, so any conversion to and from text
		/// happens outside this type; the field starts at the shared default string.
		/// </summary>
		private string _initvectordata = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private static string _tableName;
		[NonSerializedAttribute()]
		private static TableDefinition _tableDef = initTableDef();

		public static class Columns
		{
			public static readonly IntegerColumn DATAIDENTIFIER1 = DatabaseColumn.Create<IntegerColumn>("dataidentifier1", _tableDef);
			public static readonly IntegerColumn ENCRYPTDATATYPE = DatabaseColumn.Create<IntegerColumn>("encryptdatatype", _tableDef);
			public static readonly CharColumn INITVECTORDATA = DatabaseColumn.Create<CharColumn>("initvectordata", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { DATAIDENTIFIER1, ENCRYPTDATATYPE, INITVECTORDATA });
		}

		public static class ColumnNames
		{
			public const string DATAIDENTIFIER1 = "dataidentifier1";
			public const string ENCRYPTDATATYPE = "encryptdatatype";
			public const string INITVECTORDATA = "initvectordata";
		}

		protected internal override TableDefinition GetTableDefinition(){
			return _tableDef;
		}

	public long dataidentifier1 {
		get { return _dataidentifier1; }
		set { setFieldIfDifferent<long>(ref _dataidentifier1, value, "dataidentifier1"); }
	}
	public long encryptdatatype {
		get { return _encryptdatatype; }
		set { setFieldIfDifferent<long>(ref _encryptdatatype, value, "encryptdatatype"); }
	}
	public string initvectordata {
		get { return _initvectordata; }
		set { setFieldIfDifferent<string>(ref _initvectordata, value, "initvectordata"); }
	}

	public static string TableName {
		get { if (_tableName  == null) {_tableName = typeof(initvector).Name; } return _tableName; }
	}

	protected override void InitializeColumns(DatabaseColumnBuilder builder) {
		builder.SetMapAction(objectMapper => {
			objectMapper.MapColumn(ref _dataidentifier1, Columns.DATAIDENTIFIER1);
			objectMapper.MapColumn(ref _encryptdatatype, Columns.ENCRYPTDATATYPE);
			objectMapper.MapColumn(ref _initvectordata, Columns.INITVECTORDATA);
		});
	}

	/// <summary>
	/// Empty: the key columns are given by the caller.
	/// </summary>
	public override void SetMaxnumKey(string dataSourceName) {
	}

	public override bool UseNonStandardKeyGeneration {
		get { return false; }
	}

	internal static TableDefinition initTableDef() {
		// Both numeric columns are primary. For example, dataidentifier1 5 with encryptdatatype 1
		// and dataidentifier1 5 with encryptdatatype 2 are separate rows, while a second row for 5
		// and 1 would repeat an existing key.
		var columns = new ColumnDefinition[3] {
				new ColumnDefinition("dataidentifier1",DataType.Integer) {Property = "_dataidentifier1", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("encryptdatatype",DataType.Integer) {Property = "_encryptdatatype", IsPrimary = true, IsIdentity = false, MaxNumKey = 0},
				new ColumnDefinition("initvectordata",DataType.Char,255) {Property = "_initvectordata", IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			};
		// The index array is empty, so the table relies only on its two-column key.
		return new TableDefinition("initvector", columns, new IndexDefinition[0], DbSpace.None, typeof(initvector), "dranerel");
	}

	public initvector() {
	}
  }
}
