/*
 * Maps one row of the ufattachmapping table to an object. Nine private fields hold the column
 * values, and the public properties send every write through the base class's setFieldIfDifferent
 * along with the column name. InitializeColumns binds each field to its column object. The table
 * shape is built once by initTableDef and kept in the static _tableDef. GetTableDefinition returns
 * that instance, and the nested Columns class creates its column objects against it, so fields,
 * columns and schema all share one TableDefinition. ColumnNames repeats the column names as
 * constants.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{   
	[Serializable]
	public sealed class ufattachmapping : DataObject
	{
		#region Fields

		/// <summary>
		/// InitializeColumns hands each backing field to the mapper by ref. This lets the mapper
		/// reach the field directly, without going through the property setters.
		/// </summary>
		private long _ufattachdtnum;

		private long _ufformnum;

		private long _formrevnum;

		private long _keytypenum;

		private long _keysettablenum;

		private long _sourcetype;

		/// <summary>
		/// The two string columns start at the shared default string from Common.Default rather
		/// than null. The long columns start at 0.
		/// </summary>
		private string _sourcestaticvalue = Common.Default.ONBASE_DEFAULT_STRING;

		private string _sourceuffieldkey = Common.Default.ONBASE_DEFAULT_STRING;

		private long _sourcekeytypenum;

	

		/// <summary>
		/// Built once by initTableDef when the type is initialized. GetTableDefinition returns this
		/// same instance, and every Columns entry is created against it.
		/// </summary>
		[NonSerialized]

		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Stays null until TableName is first read, and is then reused.
		/// </summary>
		private static string _tableName = null;

		#endregion


		#region Overrides

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion

		#region Properties

		public long ufattachdtnum
		{
			get { return this._ufattachdtnum; }
			set {
				// Each setter passes the column name as a string, here "ufattachdtnum". It must
				// match the names in Columns, ColumnNames and initTableDef.
				base.setFieldIfDifferent(ref this._ufattachdtnum, value, "ufattachdtnum");
			}
		}

		public long ufformnum
		{
			get { return this._ufformnum; }
			set {
				base.setFieldIfDifferent(ref this._ufformnum, value, "ufformnum");
			}
		}

		public long formrevnum
		{
			get { return this._formrevnum; }
			set {
				base.setFieldIfDifferent(ref this._formrevnum, value, "formrevnum");
			}
		}

		public long keytypenum
		{
			get { return this._keytypenum; }
			set {
				base.setFieldIfDifferent(ref this._keytypenum, value, "keytypenum");
			}
		}

		public long keysettablenum
		{
			get { return this._keysettablenum; }
			set {
				base.setFieldIfDifferent(ref this._keysettablenum, value, "keysettablenum");
			}
		}

		public long sourcetype
		{
			get { return this._sourcetype; }
			set {
				base.setFieldIfDifferent(ref this._sourcetype, value, "sourcetype");
			}
		}

		public string sourcestaticvalue
		{
			get { return this._sourcestaticvalue; }
			set {
				base.setFieldIfDifferent(ref this._sourcestaticvalue, value, "sourcestaticvalue");
			}
		}

		public string sourceuffieldkey
		{
			get { return this._sourceuffieldkey; }
			set {
				base.setFieldIfDifferent(ref this._sourceuffieldkey, value, "sourceuffieldkey");
			}
		}

		public long sourcekeytypenum
		{
			get { return this._sourcekeytypenum; }
			set {
				base.setFieldIfDifferent(ref this._sourcekeytypenum, value, "sourcekeytypenum");
			}
		}

		

		#region Design Mode Methods
		public static string TableName
		{
			// The ?? assignment computes typeof(ufattachmapping).Name only on the first read,
			// giving "ufattachmapping", and caches it in _tableName.
			get { return _tableName ?? (_tableName = typeof(ufattachmapping).Name); }
		}
		#endregion

		#endregion

		
		protected override void InitializeColumns(DatabaseColumnBuilder builder) { 
			// The delegate captures this instance, so the mapper works on this object's fields.
			// The nine calls follow the same column order as Columns.All and initTableDef.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref this._ufattachdtnum, Columns.UFATTACHDTNUM);
				objectMapper.MapColumn(ref this._ufformnum, Columns.UFFORMNUM);
				objectMapper.MapColumn(ref this._formrevnum, Columns.FORMREVNUM);
				objectMapper.MapColumn(ref this._keytypenum, Columns.KEYTYPENUM);
				objectMapper.MapColumn(ref this._keysettablenum, Columns.KEYSETTABLENUM);
				objectMapper.MapColumn(ref this._sourcetype, Columns.SOURCETYPE);
				objectMapper.MapColumn(ref this._sourcestaticvalue, Columns.SOURCESTATICVALUE);
				objectMapper.MapColumn(ref this._sourceuffieldkey, Columns.SOURCEUFFIELDKEY);
				objectMapper.MapColumn(ref this._sourcekeytypenum, Columns.SOURCEKEYTYPENUM);
								
			});
		}

		/// <summary>
		/// Does nothing for any data source name. UseNonStandardKeyGeneration returns false, and in
		/// initTableDef no column is primary or identity and each has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}
		
		#region Public static holder for TableContents and Classes

		public static class Columns
		{
			/// <summary>
			/// Each column object is created against _tableDef, so reading Columns depends on the
			/// definition that initTableDef built. Its name strings must match the ColumnDefinition
			/// names there.
			/// </summary>
			public static readonly IntegerColumn UFATTACHDTNUM = DatabaseColumn.Create<IntegerColumn>("ufattachdtnum", _tableDef);
			public static readonly IntegerColumn UFFORMNUM = DatabaseColumn.Create<IntegerColumn>("ufformnum", _tableDef);
			public static readonly IntegerColumn FORMREVNUM = DatabaseColumn.Create<IntegerColumn>("formrevnum", _tableDef);
			public static readonly IntegerColumn KEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("keytypenum", _tableDef);
			public static readonly IntegerColumn KEYSETTABLENUM = DatabaseColumn.Create<IntegerColumn>("keysettablenum", _tableDef);
			public static readonly IntegerColumn SOURCETYPE = DatabaseColumn.Create<IntegerColumn>("sourcetype", _tableDef);
			public static readonly VarcharColumn SOURCESTATICVALUE = DatabaseColumn.Create<VarcharColumn>("sourcestaticvalue", _tableDef);
			public static readonly CharColumn SOURCEUFFIELDKEY = DatabaseColumn.Create<CharColumn>("sourceuffieldkey", _tableDef);
			public static readonly IntegerColumn SOURCEKEYTYPENUM = DatabaseColumn.Create<IntegerColumn>("sourcekeytypenum", _tableDef);
			/// <summary>
			/// All groups the nine columns in definition order, from UFATTACHDTNUM through
			/// SOURCEKEYTYPENUM.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { UFATTACHDTNUM, UFFORMNUM, FORMREVNUM
				, KEYTYPENUM, KEYSETTABLENUM, SOURCETYPE, SOURCESTATICVALUE, SOURCEUFFIELDKEY
				, SOURCEKEYTYPENUM });
		}
		
		public static class ColumnNames
		{
			/// <summary>
			/// These constants repeat the name strings used in Columns, initTableDef and the
			/// property setters. Renaming a column means changing every one of those places.
			/// </summary>
			public const string UFATTACHDTNUM = "ufattachdtnum";
			public const string UFFORMNUM = "ufformnum";
			public const string FORMREVNUM = "formrevnum";
			public const string KEYTYPENUM = "keytypenum";
			public const string KEYSETTABLENUM = "keysettablenum";
			public const string SOURCETYPE = "sourcetype";
			public const string SOURCESTATICVALUE = "sourcestaticvalue";
			public const string SOURCEUFFIELDKEY = "sourceuffieldkey";
			public const string SOURCEKEYTYPENUM = "sourcekeytypenum";
		}
		
		#endregion

		#region Init TableDef

		internal static TableDefinition initTableDef()
		{

			// Each Property string names a private backing field, for example "_ufformnum" for
			// _ufformnum. Renaming a field therefore means changing it here too. Array order
			// matters, because the index below picks entries by position.
			ColumnDefinition[] ufattachmapping_columns = new ColumnDefinition[] {
				new ColumnDefinition("ufattachdtnum", DataType.Integer) { Property = "_ufattachdtnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("ufformnum", DataType.Integer) { Property = "_ufformnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("formrevnum", DataType.Integer) { Property = "_formrevnum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keytypenum", DataType.Integer) { Property = "_keytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("keysettablenum", DataType.Integer) { Property = "_keysettablenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("sourcetype", DataType.Integer) { Property = "_sourcetype", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("sourcestaticvalue", DataType.Varchar, 64000) { Property = "_sourcestaticvalue", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("sourceuffieldkey", DataType.Char, 75) { Property = "_sourceuffieldkey", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition("sourcekeytypenum", DataType.Integer) { Property = "_sourcekeytypenum", IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
			};

						// Positions 1 and 2 of the zero-based array are ufformnum and formrevnum,
						// so ufattachmapping1 indexes that pair in that order. Inserting or moving
						// an entry ahead of them would change which columns it covers.
						IndexDefinition[] ufattachmapping_indexDefs = new IndexDefinition[] {
				new IndexDefinition("ufattachmapping1", new ColumnDefinition[] { ufattachmapping_columns[1],ufattachmapping_columns[2] }, dbspace: DbSpace.DefaultPERM),
			};
			// Created in the default permanent space under owner "dranerel". The name string must equal
			// the class name that TableName returns.
			return new TableDefinition("ufattachmapping", ufattachmapping_columns, ufattachmapping_indexDefs, DbSpace.DefaultPERM, typeof(ufattachmapping), schemaName: "dranerel");
		}

		#endregion
	}
}
