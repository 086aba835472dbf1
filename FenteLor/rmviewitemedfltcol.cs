/*
 * Maps one row of the rmviewitemedfltcol table onto an object with five columns: an integer
 * primary key, one 255-character string column and three more integer columns. The table
 * definition is built once by initTableDef during static initialization and returned by every
 * instance, and the nested Columns class creates typed handles against that same definition.
 * InitializeColumns ties each private field to its handle by reference, while the public setters
 * pass each change to setFieldIfDifferent along with the column name. Names in the definition
 * array, Columns and ColumnNames must be kept identical by hand.
 */
using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This is the DataObject that maps to table rmviewitemedfltcol.
	/// </summary>
	[Serializable]
	public sealed class rmviewitemedfltcol : DataObject
	{
		/// <summary>
		/// Every instance returns the same static definition built when the type was first
		/// initialized.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition() { return _tableDef; }

		// When updating the data model, please ensure that the static column variables below match the columns of the table
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#region Fields

		private long _editablefiltcolid;
		/// <summary>
		/// Only this string field gets a non-null starting value from the shared default constant;
		/// the long fields start at 0.
		/// </summary>
		private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _filterid;
		private long _viewitemid;
		private long _flags;
		private static string _tableName;

		public long editablefiltcolid
		{
			get { return _editablefiltcolid; }
			// The string literal given to setFieldIfDifferent must match the column name in
			// initTableDef.
			set { setFieldIfDifferent(ref _editablefiltcolid, value, "editablefiltcolid"); }
		}

		public string dataaddress
		{
			get { return _dataaddress; }
			set { setFieldIfDifferent(ref _dataaddress, value, "dataaddress"); }
		}

		public long filterid
		{
			get { return _filterid; }
			set { setFieldIfDifferent(ref _filterid, value, "filterid"); }
		}

		public long viewitemid
		{
			get { return _viewitemid; }
			set { setFieldIfDifferent(ref _viewitemid, value, "viewitemid"); }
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
				// The type name is computed once and cached; it matches "rmviewitemedfltcol" only
				// because the class is named after its table.
				if (_tableName == null)
				{
					_tableName = typeof(rmviewitemedfltcol).Name;
				}

				return _tableName;
			}
		}
		#endregion


		#region Mapping


		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Mapping order follows the column order of initTableDef, binding each field by
			// reference to its handle.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				objectMapper.MapColumn(ref _editablefiltcolid, Columns.EDITABLEFILTCOLID);
				objectMapper.MapColumn(ref _dataaddress, Columns.DATAADDRESS);
				objectMapper.MapColumn(ref _filterid, Columns.FILTERID);
				objectMapper.MapColumn(ref _viewitemid, Columns.VIEWITEMID);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		public override void SetMaxnumKey(string dataSourceName) { }

		public override bool UseNonStandardKeyGeneration { get { return true;  } }

		#endregion

		#region Initialization

		internal static TableDefinition initTableDef()
		{
			// Five slots for five columns; adding a column means growing this array and the
			// Columns, ColumnNames and mapping lists together.
			ColumnDefinition[] columns = new ColumnDefinition[5];
			columns[0] = new ColumnDefinition("editablefiltcolid", DataType.Integer);
			columns[0].Property = "_editablefiltcolid";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 0;
			// The string column is WChar with a maximum length of 255.
			columns[1] = new ColumnDefinition("dataaddress", DataType.WChar, 255);
			columns[1].Property = "_dataaddress";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new ColumnDefinition("filterid", DataType.Integer);
			columns[2].Property = "_filterid";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new ColumnDefinition("viewitemid", DataType.Integer);
			columns[3].Property = "_viewitemid";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new ColumnDefinition("flags", DataType.Integer);
			columns[4].Property = "_flags";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			
			// One index, rmviewitemedfltcol1, is built on editablefiltcolid alone.
			return new TableDefinition
				("rmviewitemedfltcol", columns, new IndexDefinition[]{
						new IndexDefinition("rmviewitemedfltcol1", new ColumnDefinition[]{columns[0]}, DbSpace.Data)},
				DbSpace.Data, 
				typeof(rmviewitemedfltcol), "dranerel");
		}
		#endregion

		#region Constructor

		public rmviewitemedfltcol()
		{	
		}
		#endregion
		
		public static class Columns
		{
			static Columns() { }
			/// <summary>
			/// Reading _tableDef triggers the outer class's static initializer first, so the
			/// definition is ready for each handle.
			/// </summary>
			public static readonly IntegerColumn EDITABLEFILTCOLID = DatabaseColumn.Create<IntegerColumn>("editablefiltcolid", _tableDef);
			public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>("dataaddress", _tableDef);
			public static readonly IntegerColumn FILTERID = DatabaseColumn.Create<IntegerColumn>("filterid", _tableDef);
			public static readonly IntegerColumn VIEWITEMID = DatabaseColumn.Create<IntegerColumn>("viewitemid", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// All relies on the handles above having been set earlier in textual order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { EDITABLEFILTCOLID, DATAADDRESS, FILTERID, VIEWITEMID, FLAGS });
		}

		public static class ColumnNames
		{
			public const string EDITABLEFILTCOLID = "editablefiltcolid";
			public const string DATAADDRESS = "dataaddress";
			public const string FILTERID = "filterid";
			public const string VIEWITEMID = "viewitemid";
			public const string FLAGS = "flags";
		}

	}

		
}
