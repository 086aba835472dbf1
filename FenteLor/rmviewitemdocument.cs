/*
 * Maps one row of the rmviewitemdocument table onto an object with six columns: an integer primary
 * key, one string column and four more integer columns, each held in a long or string field.
 * initTableDef builds the table definition once, when the type is first initialized, and the
 * nested Columns class then builds typed column handles from that same definition.
 * InitializeColumns binds each private field by reference to its handle, while the public setters
 * send each new value through setFieldIfDifferent with the column name. The ColumnDefinition
 * array, the Columns handles and ColumnNames must spell the same names, since nothing in this code
 * checks them against each other.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This is the DataObject that maps to table rmviewitemdocument.
	/// </summary>
	[Serializable]
	public sealed class rmviewitemdocument : DataObject
	{
		/// <summary>
		/// Returns the one shared static definition, so every instance reports the same columns and
		/// index.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		// When updating the data model, please ensure that the static column variables below match the columns of the table
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Fields

		private long _viewitemdocid;
		private long _attachfromsource;
		/// <summary>
		/// The string field starts at the shared default constant instead of null; the long fields
		/// start at 0, so a new instance has viewitemdocid 0.
		/// </summary>
		private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _viewitemid;
		private long _viewtype;
		private long _flags;
		private static string _tableName;

		public long viewitemdocid
		{
			get { return _viewitemdocid; }
			// Each setter passes the field by reference, the new value and a literal column name
			// that has to match the name used in initTableDef.
			set { setFieldIfDifferent(ref _viewitemdocid, value, "viewitemdocid"); }
		}

		public long attachfromsource
		{
			get { return _attachfromsource; }
			set { setFieldIfDifferent(ref _attachfromsource, value, "attachfromsource"); }
		}

		public string dataaddress
		{
			get { return _dataaddress; }
			set { setFieldIfDifferent(ref _dataaddress, value, "dataaddress"); }
		}

		public long viewitemid
		{
			get { return _viewitemid; }
			set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
		}

		public long viewtype
		{
			get { return _viewtype; }
			set { setFieldIfDifferent(ref _viewtype, value, "viewtype"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, "flags"); }
		}

		public static string TableName
		{
			get
			{
				// The name is worked out on first read and cached; it equals the table name only
				// because the class carries the table's name. Two threads may both fill it, but
				// they store the same string.
				if (_tableName == null)
				{
					_tableName = typeof(rmviewitemdocument).Name;
				}

				return _tableName;
			}
		}
		#endregion


		#region Mapping


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The delegate binds each field by reference to its Columns handle; a field left out
			// here has no column mapping.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _viewitemdocid, Columns.VIEWITEMDOCID);
				objectMapper.MapColumn(ref _attachfromsource, Columns.ATTACHFROMSOURCE);
				objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
				objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
				objectMapper.MapColumn(ref _viewtype, Columns.VIEWTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Left empty, so nothing is done here with the data source name for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration { get { return true;  } }

		#endregion

		#region Initialization

		internal static TableDefinition initTableDef()
		{
			// The array length must equal the number of columns set below; only index 0 is marked
			// primary.
			ColumnDefinition[] columns = new ColumnDefinition[6];
			columns[0] = new ColumnDefinition("viewitemdocid", DataType.Integer);
			columns[0].Property = "_viewitemdocid";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			columns[1] = new ColumnDefinition("attachfromsource", DataType.Integer);
			columns[1].Property = "_attachfromsource";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			// The only string column is WChar with a length of 255; the Integer columns take no
			// length.
			columns[2] = new ColumnDefinition("dataaddress", DataType.WChar, 255);
			columns[2].Property = "_dataaddress";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("viewitemid", DataType.Integer);
			columns[3].Property = "_viewitemid";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("viewtype", DataType.Integer);
			columns[4].Property = "_viewtype";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new ColumnDefinition("flags", DataType.Integer);
			columns[5].Property = "_flags";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			
			// The single index, rmviewitemdocument1, covers only column 0, and both it and the
			// table use DbSpace.Data.
			return new TableDefinition
				("rmviewitemdocument", columns, new IndexDefinition[]{
						new IndexDefinition("rmviewitemdocument1", new ColumnDefinition[]{columns[0]}, DbSpace.Data)},
				DbSpace.Data, 
				typeof(rmviewitemdocument), "dranerel");
		}
		#endregion

		#region Constructor

		public rmviewitemdocument()
		{	
		}
		#endregion
		
		public static class Columns
		{
			/// <summary>
			/// An explicit static constructor makes these fields initialize at the first use of
			/// Columns, not at a time the runtime picks.
			/// </summary>
			static Columns() { }
			/// <summary>
			/// Reading _tableDef here runs the outer type's initializer first, so the definition
			/// already exists when each handle is created.
			/// </summary>
			public static readonly IntegerColumn VIEWITEMDOCID = DatabaseColumn.Create<IntegerColumn>("viewitemdocid", _tableDef);
			public static readonly IntegerColumn ATTACHFROMSOURCE = DatabaseColumn.Create<IntegerColumn>("attachfromsource", _tableDef);
			public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
			public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
			public static readonly IntegerColumn VIEWTYPE = DatabaseColumn.Create<IntegerColumn>("viewtype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Field initializers run in textual order, so All sees the handles above; moving it
			/// above them would pass nulls.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { VIEWITEMDOCID, ATTACHFROMSOURCE, DATAADDRESS, VIEWITEMID, VIEWTYPE, FLAGS });
		}

		public static class ColumnNames
		{
			public const string VIEWITEMDOCID = "viewitemdocid";
			public const string ATTACHFROMSOURCE = "attachfromsource";
			public const string DATAADDRESS = "dataaddress";
			public const string VIEWITEMID = "viewitemid";
			public const string VIEWTYPE = "viewtype";
			public const string FLAGS = "flags";
		}

	}

		
}
