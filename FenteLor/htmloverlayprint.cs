using System;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor {
	/// <summary>
	/// HTML Overlay Print Information
	/// </summary>
	/// <remarks>This table stores the inital template name, name and 
	/// global revision number on the workstation.</remarks>
	[Serializable()]
	public sealed class htmloverlayprint : DataObject {

		/// <summary>
		/// Contains constant definitions for the columns in the htmloverlayprint table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Item Type number for the htmloverlayprint row
			/// </summary>
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			/// <summary>
			/// HTML Overlay Number for the htmloverlayprint row
			/// </summary>
			public static readonly IntegerColumn HTMLOVERLAYNUM = DatabaseColumn.Create<IntegerColumn>("htmloverlaynum", _tableDef);
			/// <summary>
			/// Tag name that is used to mark the overlay bounds
			/// </summary>
			public static readonly CharColumn HTMLTAGNAME = DatabaseColumn.Create<CharColumn>("htmltagname", _tableDef);
			/// <summary>
			/// The Left Boundary in Inches
			/// </summary>
			public static readonly IntegerColumn HTMLLEFTINCHES = DatabaseColumn.Create<IntegerColumn>("htmlleftinches", _tableDef);
			/// <summary>
			/// The Top Boundary in Inches
			/// </summary>
			public static readonly IntegerColumn HTMLTOPINCHES = DatabaseColumn.Create<IntegerColumn>("htmltopinches", _tableDef);
			/// <summary>
			/// The Right Boundary in Inches
			/// </summary>
			public static readonly IntegerColumn HTMLRIGHTINCHES = DatabaseColumn.Create<IntegerColumn>("htmlrightinches", _tableDef);
			/// <summary>
			/// The Bottom Boundary in Inches
			/// </summary>
			public static readonly IntegerColumn HTMLBOTTOMINCHES = DatabaseColumn.Create<IntegerColumn>("htmlbottominches", _tableDef);
			/// <summary>
			/// Number of the font used for the overlay
			/// </summary>
			public static readonly IntegerColumn FONTNUM = DatabaseColumn.Create<IntegerColumn>("fontnum", _tableDef);
			/// <summary>
			/// The global revision num to get this template from the Gateway
			/// </summary>
			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
			/// <summary>
			/// The global revision num to get this template as of the Gateway while
			/// recording the value in Global
			/// </summary>
			public static readonly IntegerColumn MAXITREVNUM = DatabaseColumn.Create<IntegerColumn>("maxitrevnum", _tableDef);
			/// <summary>
			/// Same order as the column array in initTableDef. Keep both lists aligned.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
					ITEMTYPENUM
,					HTMLOVERLAYNUM
,					HTMLTAGNAME
,					HTMLLEFTINCHES
,					HTMLTOPINCHES
,					HTMLRIGHTINCHES
,					HTMLBOTTOMINCHES
,					FONTNUM
,					ITREVNUM
,					MAXITREVNUM
				);
		}

		/// <summary>
		/// Contains constant definitions for the column names of the htmloverlayprint table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These must equal the literals in initTableDef and in Columns. Nothing checks that
			/// they agree.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";
			public const string HTMLOVERLAYNUM = "htmloverlaynum";
			public const string HTMLTAGNAME = "htmltagname";
			public const string HTMLLEFTINCHES = "htmlleftinches";
			public const string HTMLTOPINCHES = "htmltopinches";
			public const string HTMLRIGHTINCHES = "htmlrightinches";
			public const string HTMLBOTTOMINCHES = "htmlbottominches";
			public const string FONTNUM = "fontnum";
			public const string ITREVNUM = "itrevnum";
			public const string MAXITREVNUM = "maxitrevnum";
		}

		#region DatabaseSchema
		/// <summary>
		/// Returns the shared static definition, so all instances see one schema object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// Built when the type initializes. Columns reads it, so this class initializes before any
		/// column object is created.
		/// </summary>
		[NonSerializedAttribute()]
		static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Public Properties


		public long itemtypenum
		{
			get { return _itemtypenum; }
			set { setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum"); }
		}
		private long _itemtypenum;

		public long htmloverlaynum
		{
			get { return _htmloverlaynum; }
			set { setFieldIfDifferent<long>(ref _htmloverlaynum, value, "htmloverlaynum"); }
		}
		private long _htmloverlaynum;

		public string htmltagname
		{
			get { return _htmltagname; }
			set { setFieldIfDifferent<string>(ref _htmltagname, value, "htmltagname"); }
		}
		/// <summary>
		/// Starts at the library default string, not null. The column allows up to 100 characters.
		/// </summary>
		private string _htmltagname = Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The four bounds are whole inches in a long. Fractions of an inch cannot be stored, and
		/// nothing checks that left is less than right or top less than bottom.
		/// </summary>
		public long htmlleftinches
		{
			get { return _htmlleftinches; }
			set { setFieldIfDifferent<long>(ref _htmlleftinches, value, "htmlleftinches"); }
		}
		private long _htmlleftinches;

		public long htmltopinches
		{
			get { return _htmltopinches; }
			set { setFieldIfDifferent<long>(ref _htmltopinches, value, "htmltopinches"); }
		}
		private long _htmltopinches;

		public long htmlrightinches
		{
			get { return _htmlrightinches; }
			set { setFieldIfDifferent<long>(ref _htmlrightinches, value, "htmlrightinches"); }
		}
		private long _htmlrightinches;

		public long htmlbottominches
		{
			get { return _htmlbottominches; }
			set { setFieldIfDifferent<long>(ref _htmlbottominches, value, "htmlbottominches"); }
		}
		private long _htmlbottominches;

		public long fontnum
		{
			get { return _fontnum; }
			set { setFieldIfDifferent<long>(ref _fontnum, value, "fontnum"); }
		}
		private long _fontnum;

		/// <summary>
		/// itrevnum is half of the primary key, with itemtypenum. Changing it on a loaded row
		/// changes which row the object identifies.
		/// </summary>
		public long itrevnum
		{
			get { return _itrevnum; }
			set { setFieldIfDifferent<long>(ref _itrevnum, value, "itrevnum"); }
		}
		private long _itrevnum;

		public long maxitrevnum
		{
			get { return _maxitrevnum; }
			set { setFieldIfDifferent<long>(ref _maxitrevnum, value, "maxitrevnum"); }
		}
		private long _maxitrevnum;

		#endregion

		/// <summary>
		/// Derived from the CLR type name, so a class rename changes it independently of the
		/// "htmloverlayprint" literal.
		/// </summary>
		public static string TableName 
		{
			get
			{
				// Lazily cached. A race between first callers only repeats the assignment of the
				// same string.
				if (_tableName == null)
				{
					_tableName = typeof(htmloverlayprint).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName;

		/// <summary>
		/// The field types must match the column kinds: long for each IntegerColumn, string for
		/// htmltagname.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{

					objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
					objectMapper.MapColumn(ref _htmloverlaynum, Columns.HTMLOVERLAYNUM);
					objectMapper.MapColumn(ref _htmltagname, Columns.HTMLTAGNAME);
					objectMapper.MapColumn(ref _htmlleftinches, Columns.HTMLLEFTINCHES);
					objectMapper.MapColumn(ref _htmltopinches, Columns.HTMLTOPINCHES);
					objectMapper.MapColumn(ref _htmlrightinches, Columns.HTMLRIGHTINCHES);
					objectMapper.MapColumn(ref _htmlbottominches, Columns.HTMLBOTTOMINCHES);
					objectMapper.MapColumn(ref _fontnum, Columns.FONTNUM);
					objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
					objectMapper.MapColumn(ref _maxitrevnum, Columns.MAXITREVNUM);

				});
		}

		/// <summary>
		/// Does nothing, and UseNonStandardKeyGeneration is false, so key values come from the
		/// caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}







		/// <summary>
		/// DO NOT CALL, initialized automatically.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			// IsPrimary is set on col0 and col8, making the key composite: itemtypenum plus
			// itrevnum. One item type can therefore hold several rows, each with a different
			// itrevnum.
			ColumnDefinition col0 = new ColumnDefinition(
				"itemtypenum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_itemtypenum", // The PropertyName of the column
						IsPrimary = true,
					};
			ColumnDefinition col1 = new ColumnDefinition(
				"htmloverlaynum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_htmloverlaynum",
					};
			// The Char size of 100 bounds htmltagname. The property setter does not enforce it.
			ColumnDefinition col2 = new ColumnDefinition(
				"htmltagname" // Column Name
					, DataType.Char, 100 // Data type & size of column
					)
					{
						Property = "_htmltagname", // The PropertyName of the column
					};
			ColumnDefinition col3 = new ColumnDefinition(
				"htmlleftinches" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_htmlleftinches",
					};
			ColumnDefinition col4 = new ColumnDefinition(
				"htmltopinches" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_htmltopinches",
					};
			ColumnDefinition col5 = new ColumnDefinition(
				"htmlrightinches" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_htmlrightinches",
					};
			ColumnDefinition col6 = new ColumnDefinition(
				"htmlbottominches" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_htmlbottominches",
					};
			ColumnDefinition col7 = new ColumnDefinition(
				"fontnum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_fontnum",
					};
			// The second primary key column. Leaving it at 0 for every row of an item type would
			// give duplicate keys.
			ColumnDefinition col8 = new ColumnDefinition(
				"itrevnum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_itrevnum", // The PropertyName of the column
						IsPrimary = true,
					};
			ColumnDefinition col9 = new ColumnDefinition(
				"maxitrevnum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_maxitrevnum",
					};

			// This index covers only itemtypenum, the leading key column. Lookups by item type use
			// it; itrevnum is not indexed by itself.
			IndexDefinition idx0 = new IndexDefinition("htmloverlayprint1",
							new ColumnDefinition[] {
								col0
						},
						DbSpace.DATA);

			// "dranerel" and DbSpace.DATA are handed to TableDefinition as given. The column array
			// order matches All.
			TableDefinition def = new TableDefinition("htmloverlayprint", // Name of table
				new ColumnDefinition[] { // Columns
				col0,
				col1,
				col2,
				col3,
				col4,
				col5,
				col6,
				col7,
				col8,
				col9
				},
				new IndexDefinition[] { // Indices
				idx0
				},
				DbSpace.DATA,
				typeof(htmloverlayprint),
				"dranerel"
 				);
			
			// Runs once, from the _tableDef initializer.
			return def;
		}


		/// <summary>
		/// Constructs a new instance of the htmloverlayprint class.
		/// </summary>
		public htmloverlayprint() { }
	} // End htmloverlayprint
}
