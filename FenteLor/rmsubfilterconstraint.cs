/*
 * Maps one row of the rmsubfilterconstraint table onto a DataObject. The row is keyed by
 * subfilterconstraintid and holds four more integer columns plus two character columns of 200 and
 * 255 characters. The class follows the same pattern as the other table classes here. initTableDef
 * builds a static TableDefinition once, the nested Columns class makes typed column objects from
 * it, and InitializeColumns registers a lambda that binds each private field by reference to its
 * column. Setters send each change through setFieldIfDifferent with the column name. The
 * subfilterid column has the same name as the key of rmsubfilter, but no index or link to that
 * table is declared here.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <remarks>
	/// generated class for the rmsubfilterconstraint table
	/// </remarks>
	[Serializable]
	public sealed class rmsubfilterconstraint : DataObject
	{

		#region Variable Declarations

		private long _subfilterconstraintid;
		private long _connectorflags;
		private long _groupingflags;
        /// <summary>
        /// Both address strings start at the shared default string constant, not null, so a new
        /// object holds a defined value before anything is loaded.
        /// </summary>
        private string _mappeddataaddress = Default.ONBASE_DEFAULT_STRING;
		private long _rmoperator;
		/// <summary>
		/// This is an ordinary integer column, not a key. Nothing in this class checks that its
		/// value matches an existing rmsubfilter row.
		/// </summary>
		private long _subfilterid;
        private string _valuedataaddress = Default.ONBASE_DEFAULT_STRING;

		#endregion

		#region Class Lifecouse

		public rmsubfilterconstraint() {}

		#endregion

		#region DataObject Requirements

		/// <summary>
		/// Returns the shared static definition built by initTableDef.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Parameters

		public long subfilterconstraintid
		{
			get {return _subfilterconstraintid;}
			set {setFieldIfDifferent<long>(ref _subfilterconstraintid, value, "subfilterconstraintid");}
		}
		public long connectorflags
		{
			get {return _connectorflags;}
			set {setFieldIfDifferent<long>(ref _connectorflags, value, "connectorflags");}
		}
		public long groupingflags
		{
			get {return _groupingflags;}
			set {setFieldIfDifferent<long>(ref _groupingflags, value, "groupingflags");}
		}
		public string mappeddataaddress
		{
			get {return _mappeddataaddress;}
			// The column name string passed here has to stay in step with
			// ColumnNames.MAPPEDDATAADDRESS and the matching entry in initTableDef.
			set {setFieldIfDifferent<string>(ref _mappeddataaddress, value, "mappeddataaddress");}
		}
		public long rmoperator
		{
			get {return _rmoperator;}
			set {setFieldIfDifferent<long>(ref _rmoperator, value, "rmoperator");}
		}
		public long subfilterid
		{
			get {return _subfilterid;}
			set {setFieldIfDifferent<long>(ref _subfilterid, value, "subfilterid");}
		}
		public string valuedataaddress
		{
			get {return _valuedataaddress;}
			set {setFieldIfDifferent<string>(ref _valuedataaddress, value, "valuedataaddress");}
		}
		#endregion

		#region Public Static Parameters

		static string _tableName;
		
		/// <summary>
		/// Filled on first read from the type name. It matches the table name passed to
		/// TableDefinition only as long as the class and the table share that name.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(rmsubfilterconstraint).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Public Columns Class

		/// <summary>
		/// Reading _tableDef triggers the outer class's static initialization, so the definition
		/// exists before these seven columns are created from it.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn SUBFILTERCONSTRAINTID = DatabaseColumn.Create<IntegerColumn>("subfilterconstraintid", _tableDef);
			public readonly static IntegerColumn CONNECTORFLAGS = DatabaseColumn.Create<IntegerColumn>("connectorflags", _tableDef);
			public readonly static IntegerColumn GROUPINGFLAGS = DatabaseColumn.Create<IntegerColumn>("groupingflags", _tableDef);
			/// <summary>
			/// Both address columns are CharColumn objects, which matches their DataType.Char
			/// entries in initTableDef.
			/// </summary>
			public readonly static CharColumn MAPPEDDATAADDRESS = DatabaseColumn.Create<CharColumn>("mappeddataaddress", _tableDef);
			public readonly static IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>("rmoperator", _tableDef);
			public readonly static IntegerColumn SUBFILTERID = DatabaseColumn.Create<IntegerColumn>("subfilterid", _tableDef);
			public readonly static CharColumn VALUEDATAADDRESS = DatabaseColumn.Create<CharColumn>("valuedataaddress", _tableDef);
			/// <summary>
			/// All keeps the seven columns in definition order, with the key first.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SUBFILTERCONSTRAINTID, CONNECTORFLAGS, GROUPINGFLAGS, MAPPEDDATAADDRESS, RMOPERATOR, SUBFILTERID, VALUEDATAADDRESS});
		}

		public static class ColumnNames
		{
			public const string SUBFILTERCONSTRAINTID = "subfilterconstraintid";
			public const string CONNECTORFLAGS = "connectorflags";
			public const string GROUPINGFLAGS = "groupingflags";
			public const string MAPPEDDATAADDRESS = "mappeddataaddress";
			public const string RMOPERATOR = "rmoperator";
			public const string SUBFILTERID = "subfilterid";
			public const string VALUEDATAADDRESS = "valuedataaddress";
		}

		#endregion

		#region Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The builder keeps this lambda. When it runs, each MapColumn receives a reference to
			// the private field, so loading writes the fields directly and does not go through
			// setFieldIfDifferent.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
					objectMapper.MapColumn(ref _subfilterconstraintid, Columns.SUBFILTERCONSTRAINTID);
					objectMapper.MapColumn(ref _connectorflags, Columns.CONNECTORFLAGS);
					objectMapper.MapColumn(ref _groupingflags, Columns.GROUPINGFLAGS);
					objectMapper.MapColumn(ref _mappeddataaddress, Columns.MAPPEDDATAADDRESS);
					objectMapper.MapColumn(ref _rmoperator, Columns.RMOPERATOR);
					objectMapper.MapColumn(ref _subfilterid, Columns.SUBFILTERID);
					objectMapper.MapColumn(ref _valuedataaddress, Columns.VALUEDATAADDRESS);
			});
		 }

		/// <summary>
		/// There is nothing to assign. Every column has MaxNumKey 0, so the key
		/// subfilterconstraintid is left to the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		 }

		#endregion

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Always true, which is consistent with the empty SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true ; }
		}
		/// <summary>
		/// Builds seven column definitions in the same order as the fields and the Columns class,
		/// and each Property string is the name of its backing private field. Only column 0 is
		/// primary, and index rmsubfilterconstraint1 declares that single column unique.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colList = new ColumnDefinition[7];
			colList[0] = new ColumnDefinition("subfilterconstraintid", DataType.Integer);
			colList[0].Property = "_subfilterconstraintid";
			colList[0].IsPrimary = true;
			colList[0].IsIdentity = false;
			colList[0].MaxNumKey = 0; // not a maxnum key
			colList[1] = new ColumnDefinition("connectorflags", DataType.Integer);
			colList[1].Property = "_connectorflags";
			colList[1].IsPrimary = false;
			colList[1].IsIdentity = false;
			colList[1].MaxNumKey = 0; // not a maxnum key
			colList[2] = new ColumnDefinition("groupingflags", DataType.Integer);
			colList[2].Property = "_groupingflags";
			colList[2].IsPrimary = false;
			colList[2].IsIdentity = false;
			colList[2].MaxNumKey = 0; // not a maxnum key
			// Char columns carry a fixed length: 200 here and 255 for valuedataaddress below.
			colList[3] = new ColumnDefinition("mappeddataaddress", DataType.Char, 200);
			colList[3].Property = "_mappeddataaddress";
			colList[3].IsPrimary = false;
			colList[3].IsIdentity = false;
			colList[3].MaxNumKey = 0; // not a maxnum key
			colList[4] = new ColumnDefinition("rmoperator", DataType.Integer);
			colList[4].Property = "_rmoperator";
			colList[4].IsPrimary = false;
			colList[4].IsIdentity = false;
			colList[4].MaxNumKey = 0; // not a maxnum key
			colList[5] = new ColumnDefinition("subfilterid", DataType.Integer);
			colList[5].Property = "_subfilterid";
			colList[5].IsPrimary = false;
			colList[5].IsIdentity = false;
			colList[5].MaxNumKey = 0; // not a maxnum key
			colList[6] = new ColumnDefinition("valuedataaddress", DataType.Char, 255);
			colList[6].Property = "_valuedataaddress";
			colList[6].IsPrimary = false;
			colList[6].IsIdentity = false;
			colList[6].MaxNumKey = 0; // not a maxnum key
			IndexDefinition[] indexDef = new IndexDefinition[1];
			indexDef[0] = new IndexDefinition("rmsubfilterconstraint1", new ColumnDefinition[1] {colList[0]}, DbSpace.Index1);
			indexDef[0].IsUnique = true;
			return new TableDefinition("rmsubfilterconstraint", colList, indexDef, DbSpace.Index1, typeof(rmsubfilterconstraint), "dranerel");
		}
	}
}
