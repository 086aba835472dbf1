/*
 * Describes the vnaaccesspartobject table and maps each row of it to an object with ten fields,
 * two strings and eight 64-bit integers. Loading the type runs initTableDef once to build the
 * shared table definition. The nested Columns class then builds its column objects from that
 * definition, and InitializeColumns binds each private field to one of those columns. The property
 * setters route every change through setFieldIfDifferent using the literal column name. The column
 * order is the same in four places: the fields, Columns.All, the map action and the column list in
 * initTableDef.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Row type for the vnaaccesspartobject table, one row per party taking part in an access. Rows
	/// are linked to the access by vnaaccessnum, and there can be many rows for one access.
	/// </summary>
	[Serializable]
	public sealed class vnaaccesspartobject : DataObject
	{
		
		/// <summary>
		/// Assigned once by the type initializer from initTableDef, so GetTableDefinition returns
		/// this one object to every instance.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Like the other long fields, this starts at 0 until it is set or loaded. It is the only
		/// column the table indexes.
		/// </summary>
		private long _vnaaccessnum;
		private long _vnapartobjdatalifecycle;
		/// <summary>
		/// Both string fields start at the shared default string rather than null, so a new row
		/// that is never assigned still has a value in the Char columns.
		/// </summary>
		private string _vnapartobjid = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _vnapartobjidtyperfc;
		private string _vnapartobjname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private long _vnapartobjrole;
		private long _vnapartobjtype;
		private long _vnapartobjidtypecode;
		private long _vnapartobjsubtype;
		private long _vnapartobjsubtypenum;
		/// <summary>
		/// Stays null until TableName is first read, because it has no initializer.
		/// </summary>
		private static string _tableName;
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns a reference to the shared static definition, not a per-row copy, so every
			// instance sees the same object.
			return _tableDef;
		}
		/// <summary>
		/// Each setter passes the column name as a literal. It must stay identical to the matching
		/// ColumnNames constant.
		/// </summary>
		public long vnaaccessnum { get { return _vnaaccessnum; } set { setFieldIfDifferent(ref this._vnaaccessnum, value, "vnaaccessnum"); } }
		public long vnapartobjdatalifecycle { get { return _vnapartobjdatalifecycle; } set { setFieldIfDifferent(ref this._vnapartobjdatalifecycle, value, "vnapartobjdatalifecycle"); } }
		/// <summary>
		/// For a row that was never set and never loaded, this returns the shared default string
		/// rather than null.
		/// </summary>
		public string vnapartobjid { get { return _vnapartobjid; } set { setFieldIfDifferent(ref this._vnapartobjid, value, "vnapartobjid"); } }
		public long vnapartobjidtyperfc { get { return _vnapartobjidtyperfc; } set { setFieldIfDifferent(ref this._vnapartobjidtyperfc, value, "vnapartobjidtyperfc"); } }
		public string vnapartobjname { get { return _vnapartobjname; } set { setFieldIfDifferent(ref this._vnapartobjname, value, "vnapartobjname"); } }
		public long vnapartobjrole { get { return _vnapartobjrole; } set { setFieldIfDifferent(ref this._vnapartobjrole, value, "vnapartobjrole"); } }
		public long vnapartobjtype { get { return _vnapartobjtype; } set { setFieldIfDifferent(ref this._vnapartobjtype, value, "vnapartobjtype"); } }
		public long vnapartobjidtypecode { get { return _vnapartobjidtypecode; } set { setFieldIfDifferent(ref this._vnapartobjidtypecode, value, "vnapartobjidtypecode"); } }
		public long vnapartobjsubtype { get { return _vnapartobjsubtype; } set { setFieldIfDifferent(ref this._vnapartobjsubtype, value, "vnapartobjsubtype"); } }
		public long vnapartobjsubtypenum { get { return _vnapartobjsubtypenum; } set { setFieldIfDifferent(ref this._vnapartobjsubtypenum, value, "vnapartobjsubtypenum"); } }
		/// <summary>
		/// Derived from the class name, so it equals the "vnaaccesspartobject" name given to
		/// TableDefinition only while the two are spelled the same.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Only the first read fills the field. Later reads return the cached string, so
				// the class name is looked up at most a few times even if threads race.
				if (_tableName == null)
				{
					_tableName = typeof(vnaaccesspartobject).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// The two string fields use CharColumn and the eight numeric fields use IntegerColumn. The
		/// column kind must match the field type mapped in InitializeColumns.
		/// </summary>
		public new static class Columns
		{
			/// <summary>
			/// The declaration order here matches the order of the fields and of the ColumnNames
			/// constants.
			/// </summary>
			public static readonly IntegerColumn VNAACCESSNUM;
			public static readonly IntegerColumn VNAPARTOBJDATALIFECYCLE;
			public static readonly CharColumn VNAPARTOBJID;
			public static readonly IntegerColumn VNAPARTOBJIDTYPERFC;
			public static readonly CharColumn VNAPARTOBJNAME;
			public static readonly IntegerColumn VNAPARTOBJROLE;
			public static readonly IntegerColumn VNAPARTOBJTYPE;
			public static readonly IntegerColumn VNAPARTOBJIDTYPECODE;
			public static readonly IntegerColumn VNAPARTOBJSUBTYPE;
			public static readonly IntegerColumn VNAPARTOBJSUBTYPENUM;
			/// <summary>
			/// All is assigned last in the static constructor, after the ten columns it groups have
			/// been created.
			/// </summary>
			public static readonly AllColumns All;

			/// <summary>
			/// Reading vnaaccesspartobject._tableDef makes the outer type's initializer run first,
			/// so the definition already exists when each column is created from it.
			/// </summary>
			static Columns()
			{
				VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAACCESSNUM, vnaaccesspartobject._tableDef);
				VNAPARTOBJDATALIFECYCLE = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJDATALIFECYCLE, vnaaccesspartobject._tableDef);
				// A CharColumn matches the Char column of length 64 that initTableDef declares for
				// the identifier. The name column at 395 is built the same way.
				VNAPARTOBJID = DatabaseColumn.Create<CharColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJID, vnaaccesspartobject._tableDef);
				VNAPARTOBJIDTYPERFC = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJIDTYPERFC, vnaaccesspartobject._tableDef);
				VNAPARTOBJNAME = DatabaseColumn.Create<CharColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJNAME, vnaaccesspartobject._tableDef);
				VNAPARTOBJROLE = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJROLE, vnaaccesspartobject._tableDef);
				VNAPARTOBJTYPE = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJTYPE, vnaaccesspartobject._tableDef);
				VNAPARTOBJIDTYPECODE = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJIDTYPECODE, vnaaccesspartobject._tableDef);
				VNAPARTOBJSUBTYPE = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJSUBTYPE, vnaaccesspartobject._tableDef);
				VNAPARTOBJSUBTYPENUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesspartobject.ColumnNames.VNAPARTOBJSUBTYPENUM, vnaaccesspartobject._tableDef);
				// The columns are listed in definition order, the same order as the map action and
				// the TableDefinition column list.
				All = DatabaseColumn.Create(VNAACCESSNUM, VNAPARTOBJDATALIFECYCLE, VNAPARTOBJID, VNAPARTOBJIDTYPERFC, VNAPARTOBJNAME, VNAPARTOBJROLE, VNAPARTOBJTYPE, VNAPARTOBJIDTYPECODE, VNAPARTOBJSUBTYPE, VNAPARTOBJSUBTYPENUM);
			}
		}
		/// <summary>
		/// These are const strings, so the compiler inlines them. That lets initTableDef use them
		/// while the outer type is still initializing, without touching another type initializer.
		/// </summary>
		public new static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAPARTOBJDATALIFECYCLE = "vnapartobjdatalifecycle";
			public const string VNAPARTOBJID = "vnapartobjid";
			public const string VNAPARTOBJIDTYPERFC = "vnapartobjidtyperfc";
			public const string VNAPARTOBJNAME = "vnapartobjname";
			public const string VNAPARTOBJROLE = "vnapartobjrole";
			public const string VNAPARTOBJTYPE = "vnapartobjtype";
			public const string VNAPARTOBJIDTYPECODE = "vnapartobjidtypecode";
			public const string VNAPARTOBJSUBTYPE = "vnapartobjsubtype";
			public const string VNAPARTOBJSUBTYPENUM = "vnapartobjsubtypenum";
		}
		/// <summary>
		/// Fields are bound by ref in this order. A column missing here is neither read nor
		/// written, whatever initTableDef declares.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate is only handed to SetMapAction here, not run. When it runs later it
			// uses the fields of the instance that registered it.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnapartobjdatalifecycle, Columns.VNAPARTOBJDATALIFECYCLE);
				// Passing the string field by ref lets the mapper replace the default string with
				// the stored value when a row is loaded.
				objectMapper.MapColumn(ref _vnapartobjid, Columns.VNAPARTOBJID);
				objectMapper.MapColumn(ref _vnapartobjidtyperfc, Columns.VNAPARTOBJIDTYPERFC);
				objectMapper.MapColumn(ref _vnapartobjname, Columns.VNAPARTOBJNAME);
				objectMapper.MapColumn(ref _vnapartobjrole, Columns.VNAPARTOBJROLE);
				objectMapper.MapColumn(ref _vnapartobjtype, Columns.VNAPARTOBJTYPE);
				objectMapper.MapColumn(ref _vnapartobjidtypecode, Columns.VNAPARTOBJIDTYPECODE);
				objectMapper.MapColumn(ref _vnapartobjsubtype, Columns.VNAPARTOBJSUBTYPE);
				objectMapper.MapColumn(ref _vnapartobjsubtypenum, Columns.VNAPARTOBJSUBTYPENUM);
			});
		}
		/// <summary>
		/// Empty because no column has a MaxNumKey counter.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Returns the constant false for every instance of this type.
				return false;
			}
		}
		/// <summary>
		/// Declares ten columns and a single index on vnaaccessnum; no column is primary or
		/// identity.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Each column is created inside a one-element array and then configured through index
			// 0. Only that element is passed to the index and table definitions.
			Meldanix.Data.ColumnDefinition[] columnArray = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUM, Meldanix.Data.DataType.Integer)}
			;
			// Property holds the backing field name with its underscore, not the public property
			// name. A renamed field must be renamed here too.
			columnArray[0].Property = "_vnaaccessnum";
			columnArray[0].IsPrimary = false;
			columnArray[0].IsIdentity = false;
			// Every MaxNumKey is 0, which is why SetMaxnumKey has nothing to set.
			columnArray[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray2 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJDATALIFECYCLE, Meldanix.Data.DataType.Integer)}
			;
			columnArray2[0].Property = "_vnapartobjdatalifecycle";
			columnArray2[0].IsPrimary = false;
			columnArray2[0].IsIdentity = false;
			// The Char columns that follow pass 64 as a third argument. The Integer columns give
			// no length.
			columnArray2[0].MaxNumKey = 0;
			// The identifier is a Char column of length 64. Longer values depend on the data
			// layer's handling of overflow, which is not enforced here.
			Meldanix.Data.ColumnDefinition[] columnArray3 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJID, Meldanix.Data.DataType.Char, 64)}
			;
			columnArray3[0].Property = "_vnapartobjid";
			columnArray3[0].IsPrimary = false;
			columnArray3[0].IsIdentity = false;
			columnArray3[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray4 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJIDTYPERFC, Meldanix.Data.DataType.Integer)}
			;
			// The Property string has the same odd spelling as the field it names. It has to match
			// the field character for character.
			columnArray4[0].Property = "_vnapartobjidtyperfc";
			columnArray4[0].IsPrimary = false;
			columnArray4[0].IsIdentity = false;
			columnArray4[0].MaxNumKey = 0;
			// The name column is also capped at 64 characters.
			Meldanix.Data.ColumnDefinition[] columnArray5 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJNAME, Meldanix.Data.DataType.Char, 64)}
			;
			columnArray5[0].Property = "_vnapartobjname";
			columnArray5[0].IsPrimary = false;
			columnArray5[0].IsIdentity = false;
			columnArray5[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray6 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJROLE, Meldanix.Data.DataType.Integer)}
			;
			columnArray6[0].Property = "_vnapartobjrole";
			columnArray6[0].IsPrimary = false;
			columnArray6[0].IsIdentity = false;
			columnArray6[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray7 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJTYPE, Meldanix.Data.DataType.Integer)}
			;
			columnArray7[0].Property = "_vnapartobjtype";
			columnArray7[0].IsPrimary = false;
			columnArray7[0].IsIdentity = false;
			columnArray7[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray8 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJIDTYPECODE, Meldanix.Data.DataType.Integer)}
			;
			columnArray8[0].Property = "_vnapartobjidtypecode";
			columnArray8[0].IsPrimary = false;
			columnArray8[0].IsIdentity = false;
			columnArray8[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray9 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJSUBTYPE, Meldanix.Data.DataType.Integer)}
			;
			columnArray9[0].Property = "_vnapartobjsubtype";
			columnArray9[0].IsPrimary = false;
			columnArray9[0].IsIdentity = false;
			columnArray9[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray10 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAPARTOBJSUBTYPENUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray10[0].Property = "_vnapartobjsubtypenum";
			columnArray10[0].IsPrimary = false;
			columnArray10[0].IsIdentity = false;
			columnArray10[0].MaxNumKey = 0;
			// These locals point to the same arrays as columnArray through columnArray10, not to
			// copies. The index and the table therefore hold the same ColumnDefinition objects.
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray = columnArray;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray2 = columnArray2;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray3 = columnArray3;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray4 = columnArray4;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray5 = columnArray5;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray6 = columnArray6;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray7 = columnArray7;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray8 = columnArray8;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray9 = columnArray9;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray10 = columnArray10;
			// The only index is on vnaaccessnum, because rows are read as the set of parties
			// belonging to one access.
			Meldanix.Data.IndexDefinition[] p = new Meldanix.Data.IndexDefinition[1];
			// The index name is the table name followed by 1. Its only column is the vnaaccessnum
			// definition.
			p[0] = new Meldanix.Data.IndexDefinition("vnaaccesspartobject1", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray[0]}
			, Meldanix.Data.DbSpace.Data);
			// The arguments are the table name, the ten column definitions in field order, the
			// index array, the data space, this row type and the "dranerel" string. Adding a
			// column means adding it here, in the field list, in Columns and in the map action.
			return new Meldanix.Data.TableDefinition("vnaaccesspartobject", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray[0],
			columnDefinitionArray2[0],
			columnDefinitionArray3[0],
			columnDefinitionArray4[0],
			columnDefinitionArray5[0],
			columnDefinitionArray6[0],
			columnDefinitionArray7[0],
			columnDefinitionArray8[0],
			columnDefinitionArray9[0],
			columnDefinitionArray10[0]}
			, p, Meldanix.Data.DbSpace.Data, typeof(vnaaccesspartobject), "dranerel");
		}
	}
}
