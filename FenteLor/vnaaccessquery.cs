/*
 * Maps the three-column vnaaccessquery table onto a serializable DataObject with long fields for
 * vnaaccessnum, vnaaccessnumitems and vnaaccessnumkbytes. It follows the same flow as vnaaccesscr:
 * initTableDef builds a static definition, column handles are created against it, and a map
 * delegate binds each handle to its field by ref.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	[Serializable]
	public sealed class vnaaccessquery : DataObject
	{
		
		/// <summary>
		/// This is built when the class is first initialized. The Columns static constructor reads
		/// it, so it is set before any handle is created.
		/// </summary>
		[System.NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		private long _vnaaccessnum;
		private long _vnaaccessnumitems;
		private long _vnaaccessnumkbytes;
		/// <summary>
		/// Set lazily to the type name "vnaaccessquery" on the first TableName read.
		/// </summary>
		private static string _tableName;
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// The literal passed to setFieldIfDifferent must equal the matching ColumnNames constant.
		/// </summary>
		public long vnaaccessnum { get { return _vnaaccessnum; } set { setFieldIfDifferent(ref this._vnaaccessnum, value, "vnaaccessnum"); } }
		public long vnaaccessnumitems { get { return _vnaaccessnumitems; } set { setFieldIfDifferent(ref this._vnaaccessnumitems, value, "vnaaccessnumitems"); } }
		public long vnaaccessnumkbytes { get { return _vnaaccessnumkbytes; } set { setFieldIfDifferent(ref this._vnaaccessnumkbytes, value, "vnaaccessnumkbytes"); } }
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(vnaaccessquery).Name;
				}
				return _tableName;
			}
		}
		public new static class Columns
		{
			public static readonly IntegerColumn VNAACCESSNUM;
			public static readonly IntegerColumn VNAACCESSNUMITEMS;
			public static readonly IntegerColumn VNAACCESSNUMKBYTES;
			/// <summary>
			/// All gathers the three handles in definition order.
			/// </summary>
			public static readonly AllColumns All;

			static Columns()
			{
				VNAACCESSNUM = DatabaseColumn.Create<IntegerColumn>(vnaaccessquery.ColumnNames.VNAACCESSNUM, vnaaccessquery._tableDef);
				VNAACCESSNUMITEMS = DatabaseColumn.Create<IntegerColumn>(vnaaccessquery.ColumnNames.VNAACCESSNUMITEMS, vnaaccessquery._tableDef);
				VNAACCESSNUMKBYTES = DatabaseColumn.Create<IntegerColumn>(vnaaccessquery.ColumnNames.VNAACCESSNUMKBYTES, vnaaccessquery._tableDef);
				All = DatabaseColumn.Create(VNAACCESSNUM, VNAACCESSNUMITEMS, VNAACCESSNUMKBYTES);
			}
		}
		public new static class ColumnNames
		{
			public const string VNAACCESSNUM = "vnaaccessnum";
			public const string VNAACCESSNUMITEMS = "vnaaccessnumitems";
			public const string VNAACCESSNUMKBYTES = "vnaaccessnumkbytes";
		}
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The mapper reads and writes the fields through these refs, not through the property
			// setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _vnaaccessnum, Columns.VNAACCESSNUM);
				objectMapper.MapColumn(ref _vnaaccessnumitems, Columns.VNAACCESSNUMITEMS);
				objectMapper.MapColumn(ref _vnaaccessnumkbytes, Columns.VNAACCESSNUMKBYTES);
			});
		}
		/// <summary>
		/// Left empty: no column is primary or identity, and each has MaxNumKey 0.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Uses the same one-element-array pattern for each column. Each Property must match
			// the field name used in the map delegate.
			Meldanix.Data.ColumnDefinition[] columnArray = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUM, Meldanix.Data.DataType.Integer)}
			;
			columnArray[0].Property = "_vnaaccessnum";
			columnArray[0].IsPrimary = false;
			columnArray[0].IsIdentity = false;
			columnArray[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray2 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMITEMS, Meldanix.Data.DataType.Integer)}
			;
			columnArray2[0].Property = "_vnaaccessnumitems";
			columnArray2[0].IsPrimary = false;
			columnArray2[0].IsIdentity = false;
			columnArray2[0].MaxNumKey = 0;
			Meldanix.Data.ColumnDefinition[] columnArray3 = new Meldanix.Data.ColumnDefinition[] {
			new Meldanix.Data.ColumnDefinition(ColumnNames.VNAACCESSNUMKBYTES, Meldanix.Data.DataType.Integer)}
			;
			columnArray3[0].Property = "_vnaaccessnumkbytes";
			columnArray3[0].IsPrimary = false;
			columnArray3[0].IsIdentity = false;
			columnArray3[0].MaxNumKey = 0;
			// These aliases share the ColumnDefinition objects, so the index and the table
			// reference the same instances.
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray = columnArray;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray2 = columnArray2;
			Meldanix.Data.ColumnDefinition[] columnDefinitionArray3 = columnArray3;
			// A single index, vnaaccessquery1, covers vnaaccessnum only, and the two count columns
			// are not indexed.
			Meldanix.Data.IndexDefinition[] p = new Meldanix.Data.IndexDefinition[1];
			p[0] = new Meldanix.Data.IndexDefinition("vnaaccessquery1", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray[0]}
			, Meldanix.Data.DbSpace.Data);
			// The column order matches Columns.All and the map delegate.
			return new Meldanix.Data.TableDefinition("vnaaccessquery", new Meldanix.Data.ColumnDefinition[] {
			columnDefinitionArray[0],
			columnDefinitionArray2[0],
			columnDefinitionArray3[0]}
			, p, Meldanix.Data.DbSpace.Data, typeof(vnaaccessquery), "dranerel");
		}
	}
}
