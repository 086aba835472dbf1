/*
 * Maps rows of the rarejectxfacilitytype table, each holding two integers, rafacilitytypenum and
 * rarejectreasonnum; the second shares its name with the primary key column of rarejectionreason.
 * The same pattern applies: initTableDef builds the static schema, Columns derives handles from
 * it, InitializeColumns binds both fields, and setters go through setFieldIfDifferent. Neither
 * column is primary, so SetMaxnumKey does nothing and the caller must set both values.
 */
using System;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// The rarejectxfacilitytype DataObject.
	/// </summary>
	[Serializable]
	public sealed class rarejectxfacilitytype : DataObject {
		public static class Columns {
			public static readonly IntegerColumn RAFACILITYTYPENUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.RAFACILITYTYPENUM, rarejectxfacilitytype._tableDef );
			public static readonly IntegerColumn RAREJECTREASONNUM = DatabaseColumn.Create<IntegerColumn>( ColumnNames.RAREJECTREASONNUM, rarejectxfacilitytype._tableDef );
			/// <summary>
			/// All keeps the order of the column definitions in initTableDef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( RAFACILITYTYPENUM, RAREJECTREASONNUM );
		}

		public static class ColumnNames {
			public const String RAFACILITYTYPENUM = "rafacilitytypenum";
			public const String RAREJECTREASONNUM = "rarejectreasonnum";
		}

		private long _rafacilitytypenum;
		private long _rarejectreasonnum;

		public rarejectxfacilitytype() {
		}

		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private static String _tableName;
		protected internal override TableDefinition GetTableDefinition() {
			return _tableDef;
		}

		public Int64 rafacilitytypenum {
			get { return _rafacilitytypenum; }
			set { setFieldIfDifferent( ref _rafacilitytypenum, value, "rafacilitytypenum" ); }
		}
		public Int64 rarejectreasonnum {
			get { return _rarejectreasonnum; }
			set { setFieldIfDifferent( ref _rarejectreasonnum, value, "rarejectreasonnum" ); }
		}

		public static String TableName {
			get {
				if (_tableName == null) {
					_tableName = typeof(rarejectxfacilitytype).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			builder.SetMapAction((objectMapper) => {
				objectMapper.MapColumn(ref _rafacilitytypenum, Columns.RAFACILITYTYPENUM);
				objectMapper.MapColumn(ref _rarejectreasonnum, Columns.RAREJECTREASONNUM);
			});
		}

		/// <summary>
		/// Empty because no column here is primary or has a MaxNumKey; both fields stay as they
		/// are, even when zero.
		/// </summary>
		public override void SetMaxnumKey(String dataSourceName) {
		}

		/// <summary>
		/// Set to true to support more advanced key generation.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }

		internal static TableDefinition initTableDef() {
			ColumnDefinition[]  columnDefs = new ColumnDefinition[2];
			// Both columns have IsPrimary false, so the table has no key, and nothing in this
			// class prevents two rows holding the same pair.
			columnDefs[0] = new ColumnDefinition("rafacilitytypenum", DataType.Integer);
			columnDefs[0].Property = "_rafacilitytypenum";
			columnDefs[0].IsPrimary = false;
			columnDefs[0].IsIdentity = false;
			columnDefs[0].MaxNumKey = 0;

			columnDefs[1] = new ColumnDefinition("rarejectreasonnum", DataType.Integer);
			columnDefs[1].Property = "_rarejectreasonnum";
			columnDefs[1].IsPrimary = false;
			columnDefs[1].IsIdentity = false;
			columnDefs[1].MaxNumKey = 0;

			// Two single-column indexes, one per column; neither sets IsUnique, unlike the primary
			// key index of rarejectionreason.
			IndexDefinition[]  indexDefs = new IndexDefinition[2];
			indexDefs[0] = new IndexDefinition("rarejectxfacilitytype1",  new ColumnDefinition[]{columnDefs[0]},DbSpace.CombinedDataIndex);
			indexDefs[1] = new IndexDefinition("rarejectxfacilitytype2",  new ColumnDefinition[]{columnDefs[1]},DbSpace.CombinedDataIndex);

			return new TableDefinition("rarejectxfacilitytype", columnDefs, indexDefs, DbSpace.CombinedDataIndex, typeof(rarejectxfacilitytype),"dranerel");
		}
	}
}
