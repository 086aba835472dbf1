/*
 * Maps one row of the vnaaccesscr table, twelve integer columns, onto a serializable DataObject
 * whose fields are all long. The static table definition is built once by initTableDef when the
 * class is first initialized. The nested Columns class then creates typed column handles against
 * that same definition, and InitializeColumns binds each handle to its backing field through a map
 * delegate. Setters pass every change to setFieldIfDifferent along with a column-name literal, so
 * ColumnNames, the Property strings and the map order must all agree. No column is primary or
 * identity, SetMaxnumKey does nothing, and UseNonStandardKeyGeneration reports false.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class vnaaccesscr : DataObject
	{
		
		/// <summary>
		/// This static field initializer builds the definition before any instance exists or the
		/// Columns class reads it. initTableDef touches only ColumnNames constants, which are
		/// compile-time values, so it does not loop back into this initializer.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// The map delegate in InitializeColumns binds the backing fields below by ref, and
		/// initTableDef repeats their exact names as Property strings, so renaming a field means
		/// changing both places.
		/// </summary>
		private long _vnaaccessnum;
		private long _vnaaccesscrtype;
		private long _itemnum;
		private long _itempagenum;
		private long _vnastudynum;
		private long _vnaseriesnum;
		private long _vnainstancenum;
		private long _vnaaccessnumitems;
		private long _vnaaccessnumsuccess;
		private long _vnaaccessnumwarnings;
		private long _vnaaccessnumfailures;
		private long _vnaaccessnumkbytes;
		/// <summary>
		/// This is filled on the first TableName read. If two threads race, both only assign the
		/// same string.
		/// </summary>
		private static string _tableName;
		/// <summary>
		/// Returns the shared static definition, so every instance reports the same columns and
		/// indexes.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Each setter hands a ref to its field and a literal column name to setFieldIfDifferent.
		/// The literal must equal the ColumnNames constant for the same column, for example
		/// "vnaaccessnum" here.
		/// </summary>
		public long vnaaccessnum { get { return _vnaaccessnum; } set { setFieldIfDifferent(ref this._vnaaccessnum, value, "vnaaccessnum"); } }
		public long vnaaccesscrtype { get { return _vnaaccesscrtype; } set { setFieldIfDifferent(ref this._vnaaccesscrtype, value, "vnaaccesscrtype"); } }
		public long itemnum { get { return _itemnum; } set { setFieldIfDifferent(ref this._itemnum, value, "itemnum"); } }
		public long itempagenum { get { return _itempagenum; } set { setFieldIfDifferent(ref this._itempagenum, value, "itempagenum"); } }
		public long vnastudynum { get { return _vnastudynum; } set { setFieldIfDifferent(ref this._vnastudynum, value, "vnastudynum"); } }
		public long vnaseriesnum { get { return _vnaseriesnum; } set { setFieldIfDifferent(ref this._vnaseriesnum, value, "vnaseriesnum"); } }
		public long vnainstancenum { get { return _vnainstancenum; } set { setFieldIfDifferent(ref this._vnainstancenum, value, "vnainstancenum"); } }
		public long vnaaccessnumitems { get { return _vnaaccessnumitems; } set { setFieldIfDifferent(ref this._vnaaccessnumitems, value, "vnaaccessnumitems"); } }
		public long vnaaccessnumsuccess { get { return _vnaaccessnumsuccess; } set { setFieldIfDifferent(ref this._vnaaccessnumsuccess, value, "vnaaccessnumsuccess"); } }
		public long vnaaccessnumwarnings { get { return _vnaaccessnumwarnings; } set { setFieldIfDifferent(ref this._vnaaccessnumwarnings, value, "vnaaccessnumwarnings"); } }
		public long vnaaccessnumfailures { get { return _vnaaccessnumfailures; } set { setFieldIfDifferent(ref this._vnaaccessnumfailures, value, "vnaaccessnumfailures"); } }
		public long vnaaccessnumkbytes { get { return _vnaaccessnumkbytes; } set { setFieldIfDifferent(ref this._vnaaccessnumkbytes, value, "vnaaccessnumkbytes"); } }
		/// <summary>
		/// Yields the CLR type name "vnaaccesscr", which equals the name given to TableDefinition
		/// in initTableDef. Renaming the class would change this value but not the table
		/// definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(vnaaccesscr).Name;
				}
				return _tableName;
			}
		}
		/// <summary>
		/// The new modifier hides an inherited member named Columns. The static constructor reads
		/// vnaaccesscr._tableDef, which forces the outer class's static initializer to run first,
		/// so every handle binds to a definition that has already been built.
		/// </summary>
		public new static class Columns
		{
			public static readonly IntegerColumn VNAACCESSNUM;
			public static readonly IntegerColumn VNAACCESSCRTYPE;
			public static readonly IntegerColumn ITEMNUM;
			public static readonly IntegerColumn ITEMPAGENUM;
			public static readonly IntegerColumn VNASTUDYNUM;
			public static readonly IntegerColumn VNASERIESNUM;
			public static readonly IntegerColumn VNAINSTANCENUM;
			public static readonly IntegerColumn VNAACCESSNUMITEMS;
			public static readonly IntegerColumn VNAACCESSNUMSUCCESS;
			public static readonly IntegerColumn VNAACCESSNUMWARNINGS;
			public static readonly IntegerColumn VNAACCESSNUMFAILURES;
			public static readonly IntegerColumn VNAACCESSNUMKBYTES;
			public static readonly AllColumns All;

			static Columns()
			{
				VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSNUM, vnaaccesscr._tableDef);
				VNAACCESSCRTYPE = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSCRTYPE, vnaaccesscr._tableDef);
				ITEMNUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.ITEMNUM, vnaaccesscr._tableDef);
				ITEMPAGENUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.ITEMPAGENUM, vnaaccesscr._tableDef);
				VNASTUDYNUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNASTUDYNUM, vnaaccesscr._tableDef);
				VNASERIESNUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNASERIESNUM, vnaaccesscr._tableDef);
				VNAINSTANCENUM = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAINSTANCENUM, vnaaccesscr._tableDef);
				VNAACCESSNUMITEMS = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSNUMITEMS, vnaaccesscr._tableDef);
				VNAACCESSNUMSUCCESS = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSNUMSUCCESS, vnaaccesscr._tableDef);
				VNAACCESSNUMWARNINGS = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSNUMWARNINGS, vnaaccesscr._tableDef);
				VNAACCESSNUMFAILURES = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSNUMFAILURES, vnaaccesscr._tableDef);
				VNAACCESSNUMKBYTES = DatabaseColumn.Create<IntegerColumn>(vnaaccesscr.ColumnNames.VNAACCESSNUMKBYTES, vnaaccesscr._tableDef);
				// All lists the twelve handles in the same order as the table definition and the
				// map delegate.
				All = DatabaseColumn.Create(VNAACCESSNUM, VNAACCESSCRTYPE, ITEMNUM, ITEMPAGENUM, VNASTUDYNUM, VNASERIESNUM, VNAINSTANCENUM, VNAACCESSNUMITEMS, VNAACCESSNUMSUCCESS, VNAACCESSNUMWARNINGS, VNAACCESSNUMFAILURES, VNAACCESSNUMKBYTES);
			}
		}
		/// <summary>
		/// Columns and initTableDef use these constants, while the property setters repeat the same
		/// values as literals.
		/// </summary>
		public new static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAACCESSCRTYPE = "vnaaccesscrtype";
			public const string ITEMNUM = "itemnum";
			public const string ITEMPAGENUM = "itempagenum";
			public const string VNASTUDYNUM = "vnastudynum";
			public const string VNASERIESNUM = "vnaseriesnum";
			public const string VNAINSTANCENUM = "vnainstancenum";
			public const string VNAACCESSNUMITEMS = "vnaaccessnumitems";
			public const string VNAACCESSNUMSUCCESS = "vnaaccessnumsuccess";
			public const string VNAACCESSNUMWARNINGS = "vnaaccessnumwarnings";
			public const string VNAACCESSNUMFAILURES = "vnaaccessnumfailures";
			public const string VNAACCESSNUMKBYTES = "vnaaccessnumkbytes";
		}
		/// <summary>
		/// This registers a delegate rather than mapping at once. When the mapper runs it, each
		/// field is passed by ref, so values are read and written on the backing fields directly
		/// rather than through the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// The MapColumn calls follow the table's column order, from vnaaccessnum through
				// vnaaccessnumkbytes.
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnaaccesscrtype, Columns.VNAACCESSCRTYPE);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _itempagenum, Columns.ITEMPAGENUM);
				objectMapper.MapColumn(ref _vnastudynum, Columns.VNASTUDYNUM);
				objectMapper.MapColumn(ref _vnaseriesnum, Columns.VNASERIESNUM);
				objectMapper.MapColumn(ref _vnainstancenum, Columns.VNAINSTANCENUM);
				objectMapper.MapColumn(ref _vnaaccessnumitems, Columns.VNAACCESSNUMITEMS);
				objectMapper.MapColumn(ref _vnaaccessnumsuccess, Columns.VNAACCESSNUMSUCCESS);
				objectMapper.MapColumn(ref _vnaaccessnumwarnings, Columns.VNAACCESSNUMWARNINGS);
				objectMapper.MapColumn(ref _vnaaccessnumfailures, Columns.VNAACCESSNUMFAILURES);
				objectMapper.MapColumn(ref _vnaaccessnumkbytes, Columns.VNAACCESSNUMKBYTES);
			});
		}
		/// <summary>
		/// Left empty: every column in initTableDef has MaxNumKey 0, and none is primary or
		/// identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// Reports false, which is consistent with a table that has no identity or primary
				// column.
				return false;
			}
		}
		/// <summary>
		/// Builds the column list, the three indexes and the "dranerel" owner for this table. Each
		/// column's Property string must name the backing field exactly.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Each column is created in its own one-element array and configured through index 0:
			// Integer type, a Property naming the backing field, not primary, not identity, and
			// MaxNumKey 0. The same pattern repeats for all twelve columns.
			Meldanix.Data.ColumnDefinition[] columnArray = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray[0].Property = "_vnaaccessnum";
			columnArray[0].IsPrimary = false;
			columnArray[0].IsIdentity = false;
			columnArray[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray2 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSCRTYPE, Meldanix.Data.DataType.Integer)}
			;
			columnArray2[0].Property = "_vnaaccesscrtype";
			columnArray2[0].IsPrimary = false;
			columnArray2[0].IsIdentity = false;
			columnArray2[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray3 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.ITEMNUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray3[0].Property = "_itemnum";
			columnArray3[0].IsPrimary = false;
			columnArray3[0].IsIdentity = false;
			columnArray3[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray4 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.ITEMPAGENUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray4[0].Property = "_itempagenum";
			columnArray4[0].IsPrimary = false;
			columnArray4[0].IsIdentity = false;
			columnArray4[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray5 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNASTUDYNUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray5[0].Property = "_vnastudynum";
			columnArray5[0].IsPrimary = false;
			columnArray5[0].IsIdentity = false;
			columnArray5[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray6 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNASERIESNUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray6[0].Property = "_vnaseriesnum";
			columnArray6[0].IsPrimary = false;
			columnArray6[0].IsIdentity = false;
			columnArray6[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray7 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAINSTANCENUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray7[0].Property = "_vnainstancenum";
			columnArray7[0].IsPrimary = false;
			columnArray7[0].IsIdentity = false;
			columnArray7[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray8 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMITEMS, Meldanix.Data.DataType.Integer)}
			;
			columnArray8[0].Property = "_vnaaccessnumitems";
			columnArray8[0].IsPrimary = false;
			columnArray8[0].IsIdentity = false;
			columnArray8[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray9 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMSUCCESS, Meldanix.Data.DataType.Integer)}
			;
			columnArray9[0].Property = "_vnaaccessnumsuccess";
			columnArray9[0].IsPrimary = false;
			columnArray9[0].IsIdentity = false;
			columnArray9[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray10 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMWARNINGS, Meldanix.Data.DataType.Integer)}
			;
			columnArray10[0].Property = "_vnaaccessnumwarnings";
			columnArray10[0].IsPrimary = false;
			columnArray10[0].IsIdentity = false;
			columnArray10[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray11 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMFAILURES, Meldanix.Data.DataType.Integer)}
			;
			columnArray11[0].Property = "_vnaaccessnumfailures";
			columnArray11[0].IsPrimary = false;
			columnArray11[0].IsIdentity = false;
			columnArray11[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray12 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMKBYTES, Meldanix.Data.DataType.Integer)}
			;
			columnArray12[0].Property = "_vnaaccessnumkbytes";
			columnArray12[0].IsPrimary = false;
			columnArray12[0].IsIdentity = false;
			columnArray12[0].MaxNumKey = 0;
			// These aliases copy array references, not columns, so the indexes and the table below
			// share the very same ColumnDefinition objects built above.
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
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray11 = columnArray11;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray12 = columnArray12;
			// Three indexes are built, all placed in DbSpace.Data.
			Meldanix.Data.IndexDefinition[] p = new Meldanix.Data.IndexDefinition[3];
			// vnaaccesscr1 covers vnaaccessnum alone.
			p[0] = new Meldanix.Data.IndexDefinition("vnaaccesscr1", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray[0]}
			, Meldanix.Data.DbSpace.Data);
			// vnaaccesscr2 is a composite index in the order vnastudynum, vnaseriesnum,
			// vnainstancenum (arrays 5, 6, 7). Reordering these entries changes the index key
			// order.
			p[1] = new Meldanix.Data.IndexDefinition("vnaaccesscr2", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray5[0],
			columnDefinitionArray6[0],
			columnDefinitionArray7[0]}
			, Meldanix.Data.DbSpace.Data);
			// vnaaccesscr3 pairs itemnum and then itempagenum (arrays 3 and 4).
			p[2] = new Meldanix.Data.IndexDefinition("vnaaccesscr3", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray3[0],
			columnDefinitionArray4[0]}
			, Meldanix.Data.DbSpace.Data);
			// The column order here, 1 through 12, matches Columns.All and the map delegate. The
			// type argument links the definition back to this class.
			Meldanix.Data.TableDefinition result = new Meldanix.Data.TableDefinition("vnaaccesscr", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray[0],
			columnDefinitionArray2[0],
			columnDefinitionArray3[0],
			columnDefinitionArray4[0],
			columnDefinitionArray5[0],
			columnDefinitionArray6[0],
			columnDefinitionArray7[0],
			columnDefinitionArray8[0],
			columnDefinitionArray9[0],
			columnDefinitionArray10[0],
			columnDefinitionArray11[0],
			columnDefinitionArray12[0]}
			, p, Meldanix.Data.DbSpace.Data, typeof(vnaaccesscr), "dranerel");
			return result;
		}
	}
}
