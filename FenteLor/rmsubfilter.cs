/*
 * Maps one row of the rmsubfilter table onto a DataObject with six fields: a primary key
 * subfilterid, four more integer columns and a name of up to 255 characters. initTableDef builds
 * one static TableDefinition that describes the columns and the key index. The nested Columns
 * class creates typed column objects from that definition. InitializeColumns gives the base class
 * a lambda that binds each private field by reference to its column. Property setters send every
 * change through setFieldIfDifferent together with the column name, so the base class sees each
 * update per field rather than as a bare assignment.
 */
using System;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <remarks>
	/// generated class for the rmsubfilter table
	/// </remarks>
	[Serializable]
	public sealed class rmsubfilter : DataObject
	{

		#region Variable Declarations

		private long _subfilterid;
		private long _filterid;
		private long _parentid;
		private long _parenttype;
		private long _sequenceid;
        /// <summary>
        /// The name starts at the shared default string constant rather than null, as the other
        /// string fields in these table classes do.
        /// </summary>
        private string _subfiltername = Default.ONBASE_DEFAULT_STRING;

		#endregion

		#region Class Lifecouse

		public rmsubfilter() {}

		#endregion

		#region DataObject Requirements

		/// <summary>
		/// Returns the one static definition, so every instance of this class shares a single
		/// schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }
		#endregion

		#region Public Parameters

		public long subfilterid
		{
			get {return _subfilterid;}
			// Each setter passes the field by reference along with its column name. That string is
			// the same text used in ColumnNames and initTableDef, so renaming a column means
			// changing it in all three places.
			set {setFieldIfDifferent<long>(ref _subfilterid, value, "subfilterid");}
		}
		public long filterid
		{
			get {return _filterid;}
			set {setFieldIfDifferent<long>(ref _filterid, value, "filterid");}
		}
		public long parentid
		{
			get {return _parentid;}
			set {setFieldIfDifferent<long>(ref _parentid, value, "parentid");}
		}
		public long parenttype
		{
			get {return _parenttype;}
			set {setFieldIfDifferent<long>(ref _parenttype, value, "parenttype");}
		}
		public long sequenceid
		{
			get {return _sequenceid;}
			set {setFieldIfDifferent<long>(ref _sequenceid, value, "sequenceid");}
		}
		public string subfiltername
		{
			get {return _subfiltername;}
			set {setFieldIfDifferent<string>(ref _subfiltername, value, "subfiltername");}
		}
		#endregion

		#region Public Static Parameters

		static string _tableName;
		
		/// <summary>
		/// Set on first read from the type name, which is the same "rmsubfilter" text passed to
		/// TableDefinition. Renaming the class would change this value but not the table
		/// definition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if ( _tableName == null )
				{
					_tableName = typeof(rmsubfilter).Name;
				}
				return _tableName;
			}
		}
		#endregion

		#region Public Columns Class

		/// <summary>
		/// These column objects are created from _tableDef. Reading that static field runs the
		/// outer class's static field initializers first, so initTableDef has finished before any
		/// column here exists.
		/// </summary>
		public static class Columns
		{
			public readonly static IntegerColumn SUBFILTERID = DatabaseColumn.Create<IntegerColumn>("subfilterid", _tableDef);
			public readonly static IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public readonly static IntegerColumn PARENTID = DatabaseColumn.Create<IntegerColumn>("parentid", _tableDef);
			public readonly static IntegerColumn PARENTTYPE = DatabaseColumn.Create<IntegerColumn>("parenttype", _tableDef);
			public readonly static IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>("sequenceid", _tableDef);
			public readonly static CharColumn SUBFILTERNAME = DatabaseColumn.Create<CharColumn>("subfiltername", _tableDef);
			/// <summary>
			/// All lists the six columns in the same order as colList in initTableDef.
			/// </summary>
			public readonly static AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] {SUBFILTERID, FILTERID, PARENTID, PARENTTYPE, SEQUENCEID, SUBFILTERNAME});
		}

		/// <summary>
		/// These are compile-time string constants with the same spellings as the column names, for
		/// places that need a constant, such as attribute arguments or switch cases.
		/// </summary>
		public static class ColumnNames
		{
			public const string SUBFILTERID = "subfilterid";
			public const string FILTERID = "filterid";
			public const string PARENTID = "parentid";
			public const string PARENTTYPE = "parenttype";
			public const string SEQUENCEID = "sequenceid";
			public const string SUBFILTERNAME = "subfiltername";
		}

		#endregion

		#region Methods

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The lambda is stored here, not run. When the mapper runs it, each MapColumn receives
			// a reference to the private field, so values are read or filled directly and never
			// pass through the property setters.
			builder.SetMapAction((IDataObjectMapper objectMapper) =>
			{
					objectMapper.MapColumn(ref _subfilterid, Columns.SUBFILTERID);
					objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
					objectMapper.MapColumn(ref _parentid, Columns.PARENTID);
					objectMapper.MapColumn(ref _parenttype, Columns.PARENTTYPE);
					objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
					objectMapper.MapColumn(ref _subfiltername, Columns.SUBFILTERNAME);
			});
		 }

		/// <summary>
		/// Left empty. No column in initTableDef is a maxnum key, so this class assigns no key
		/// value and subfilterid keeps whatever the caller sets.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		 }

		#endregion

		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Returns true for every instance; it goes together with the empty SetMaxnumKey above.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return true ; }
		}
		/// <summary>
		/// Builds the schema once. Each ColumnDefinition gives the column name, its type and, for
		/// Char, its length, and its Property names the private field that backs it. Column 0 is
		/// the only primary key, and the single index rmsubfilter1 declares just that column
		/// unique.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] colList = new ColumnDefinition[6];
			colList[0] = new ColumnDefinition("subfilterid", DataType.Integer);
			colList[0].Property = "_subfilterid";
			colList[0].IsPrimary = true;
			colList[0].IsIdentity = false;
			colList[0].MaxNumKey = 0; // not a maxnum key
			colList[1] = new ColumnDefinition("filterid", DataType.Integer);
			colList[1].Property = "_filterid";
			colList[1].IsPrimary = false;
			colList[1].IsIdentity = false;
			colList[1].MaxNumKey = 0; // not a maxnum key
			colList[2] = new ColumnDefinition("parentid", DataType.Integer);
			colList[2].Property = "_parentid";
			colList[2].IsPrimary = false;
			colList[2].IsIdentity = false;
			colList[2].MaxNumKey = 0; // not a maxnum key
			colList[3] = new ColumnDefinition("parenttype", DataType.Integer);
			colList[3].Property = "_parenttype";
			colList[3].IsPrimary = false;
			colList[3].IsIdentity = false;
			colList[3].MaxNumKey = 0; // not a maxnum key
			colList[4] = new ColumnDefinition("sequenceid", DataType.Integer);
			colList[4].Property = "_sequenceid";
			colList[4].IsPrimary = false;
			colList[4].IsIdentity = false;
			colList[4].MaxNumKey = 0; // not a maxnum key
			colList[5] = new ColumnDefinition("subfiltername", DataType.Char, 255);
			colList[5].Property = "_subfiltername";
			colList[5].IsPrimary = false;
			colList[5].IsIdentity = false;
			colList[5].MaxNumKey = 0; // not a maxnum key
			IndexDefinition[] indexDef = new IndexDefinition[1];
			indexDef[0] = new IndexDefinition("rmsubfilter1", new ColumnDefinition[1] {colList[0]}, DbSpace.Index1);
			indexDef[0].IsUnique = true;
			return new TableDefinition("rmsubfilter", colList, indexDef, DbSpace.Index1, typeof(rmsubfilter), "dranerel");
		}
	}
}
