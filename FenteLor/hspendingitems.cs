using System;
using System.Collections;
using FenteLor.Common;
using Meldanix.Data;

namespace FenteLor {

	/// <summary>
	/// A system table that is used for export packages to mark items that are pending export.
	/// </summary>
	[Serializable()]
	public sealed class hspendingitems : DataObject {

		/// <summary>
		/// Contains constant definitions for the columns in the hspendingitems table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Object ID of the object which will be exported to archive.
			/// </summary>
			public static readonly IntegerColumn OBJECTID = DatabaseColumn.Create<IntegerColumn>("objectid", _tableDef);
			/// <summary>
			/// The objects provider type id.  Possible values include: 
			/// 1 - ImageProDocument
			/// 2 - ImageProPage
			/// 3 - FormsProDocument
			/// 5 - GraphicsDocument
			/// 6 - GeneralOfficeDocument
			/// 7 - DirectoryListingFile
			/// 8 - ExternalOLEObject
			/// 9 - ExchangeOLEObject
			/// 10 - whip graphics
			/// 11 - ole2 graphics
			/// 12 - html graphics
			/// 13 - ims graphics
			/// 14 - clp graphics
			/// 15 - fp graphics
			/// 25 - DropFormDocument
			/// 29 - Work Queue Document
			/// 30 - Work Queue History Document
			/// 31 - Documents linked to Cases
			/// </summary>
			public static readonly IntegerColumn PROVIDERTYPE = DatabaseColumn.Create<IntegerColumn>("providertype", _tableDef);
			/// <summary>
			/// The hscatalog number of the object being exported.
			/// </summary>
			public static readonly IntegerColumn HSCATALOGNUM = DatabaseColumn.Create<IntegerColumn>("hscatalognum", _tableDef);
			/// <summary>
			/// The handler type of the item being exported.
			/// </summary>
			public static readonly IntegerColumn HANDLERTYPE = DatabaseColumn.Create<IntegerColumn>("handlertype", _tableDef);
			/// <summary>
			/// The handler auxiliary id  of the item being exported.
			/// </summary>
			public static readonly IntegerColumn HANDLERAUXID = DatabaseColumn.Create<IntegerColumn>("handlerauxid", _tableDef);
			/// <summary>
			/// Date/Time the object was last modified.
			/// </summary>
			public static readonly DateTimeColumn LASTMODIFIED = DatabaseColumn.Create<DateTimeColumn>("lastmodified", _tableDef);
			/// <summary>
			/// Used only during exports.  Contains the number of the workstation initiating an export if its exporting directly to this workstation.  
			/// </summary>
			public static readonly IntegerColumn WORKSTATIONNUM = DatabaseColumn.Create<IntegerColumn>("workstationnum", _tableDef);
			/// <summary>
			/// Used only during exports.  Tracks the completion stage of the export. 
			/// 1 = Audit Trail exported
			/// 4 = Pending Exports created
			/// 9 = Catalog, Pages and Handler Components Exported
			/// 10 = Document Index exported
			/// 12 = Thumbnail exported
			/// 100 = Export complete
			/// 
			/// </summary>
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			/// <summary>
			/// Internal Use Only
			/// </summary>
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Revision Number
			/// Revision number of hscatalog at the time
			/// as this hscatalog was exported.  Only populated for
			/// documents exported after the fix.  (Version 3.1.9.1)
			/// </summary>
			public static readonly IntegerColumn REVISIONNUM = DatabaseColumn.Create<IntegerColumn>("revisionnum", _tableDef);
			/// <summary>
			/// File Type Number
			/// File Type Num of hscatalog at the time
			/// as this hscatalog was exported.  Only populated for
			/// documents exported after the fix.  (Version 3.1.9.1)
			/// </summary>
			public static readonly IntegerColumn FILETYPENUM = DatabaseColumn.Create<IntegerColumn>("filetypenum", _tableDef);
			/// <summary>
			/// Used only during exports.  Contains the name of the workstation initiating an export if its exporting directly to this workstation. 
			/// </summary>
			public static readonly CharColumn WORKSTATIONNAME = DatabaseColumn.Create<CharColumn>("workstationname", _tableDef);
			/// <summary>
			/// All lists every column in the same order as the column array built in initTableDef.
			/// Keep the two lists in step when a column is added or removed.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
					OBJECTID
,					PROVIDERTYPE
,					HSCATALOGNUM
,					HANDLERTYPE
,					HANDLERAUXID
,					LASTMODIFIED
,					WORKSTATIONNUM
,					STATUS
,					FLAGS
,					REVISIONNUM
,					FILETYPENUM
,					WORKSTATIONNAME
				);
		}

		/// <summary>
		/// Contains constant definitions for the column names of the hspendingitems table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These names repeat the literals passed to ColumnDefinition in initTableDef and to
			/// DatabaseColumn.Create above. A rename has to change all three places, because
			/// nothing here ties them together.
			/// </summary>
			public const string OBJECTID = "objectid";
			public const string PROVIDERTYPE = "providertype";
			public const string HSCATALOGNUM = "hscatalognum";
			public const string HANDLERTYPE = "handlertype";
			public const string HANDLERAUXID = "handlerauxid";
			public const string LASTMODIFIED = "lastmodified";
			public const string WORKSTATIONNUM = "workstationnum";
			public const string STATUS = "status";
			public const string FLAGS = "flags";
			public const string REVISIONNUM = "revisionnum";
			public const string FILETYPENUM = "filetypenum";
			public const string WORKSTATIONNAME = "workstationname";
		}

		#region DatabaseSchema
		/// <summary>
		/// Every instance returns the single static definition, so all rows of this type share one
		/// TableDefinition.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		/// <summary>
		/// _tableDef is built by the type initializer. The Columns fields read it, so touching
		/// Columns first forces this class to initialize before any column object is created.
		/// initTableDef must not read Columns, or that ordering would turn into a cycle.
		/// </summary>
		[NonSerializedAttribute()]
		static TableDefinition _tableDef = initTableDef();
		#endregion

		#region Public Properties


		/// <summary>
		/// Every setter passes its own property name as a string. That string has to equal the
		/// property name for change tracking to report the right field.
		/// </summary>
		public long objectid
		{
			get { return _objectid; }
			set { setFieldIfDifferent<long>(ref _objectid, value, "objectid"); }
		}
		private long _objectid;

		public long providertype
		{
			get { return _providertype; }
			set { setFieldIfDifferent<long>(ref _providertype, value, "providertype"); }
		}
		private long _providertype;

		public long hscatalognum
		{
			get { return _hscatalognum; }
			set { setFieldIfDifferent<long>(ref _hscatalognum, value, "hscatalognum"); }
		}
		private long _hscatalognum;

		public long handlertype
		{
			get { return _handlertype; }
			set { setFieldIfDifferent<long>(ref _handlertype, value, "handlertype"); }
		}
		private long _handlertype;

		public long handlerauxid
		{
			get { return _handlerauxid; }
			set { setFieldIfDifferent<long>(ref _handlerauxid, value, "handlerauxid"); }
		}
		private long _handlerauxid;

		public DateTime lastmodified
		{
			get { return _lastmodified; }
			set { setFieldIfDifferent<DateTime>(ref _lastmodified, value, "lastmodified"); }
		}
		/// <summary>
		/// Starts at the library default date, not DateTime.MinValue, so an unloaded row carries
		/// the same value the data layer treats as empty.
		/// </summary>
		private DateTime _lastmodified = Default.ONBASE_DEFAULT_DATETIME;

		public long workstationnum
		{
			get { return _workstationnum; }
			set { setFieldIfDifferent<long>(ref _workstationnum, value, "workstationnum"); }
		}
		private long _workstationnum;

		/// <summary>
		/// Holds the export stage code listed on Columns.STATUS, where 100 marks a finished export.
		/// The setter does no range check, so any long value is stored.
		/// </summary>
		public long status
		{
			get { return _status; }
			set { setFieldIfDifferent<long>(ref _status, value, "status"); }
		}
		private long _status;

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long>(ref _flags, value, "flags"); }
		}
		private long _flags;

		public long revisionnum
		{
			get { return _revisionnum; }
			set { setFieldIfDifferent<long>(ref _revisionnum, value, "revisionnum"); }
		}
		private long _revisionnum;

		public long filetypenum
		{
			get { return _filetypenum; }
			set { setFieldIfDifferent<long>(ref _filetypenum, value, "filetypenum"); }
		}
		private long _filetypenum;

		public string workstationname
		{
			get { return _workstationname; }
			set { setFieldIfDifferent<string>(ref _workstationname, value, "workstationname"); }
		}
		/// <summary>
		/// Starts at the library default string, not null. The column is fixed at 40 characters in
		/// initTableDef.
		/// </summary>
		private string _workstationname = Default.ONBASE_DEFAULT_STRING;

		#endregion

		/// <summary>
		/// Built from the CLR type name, so renaming the class changes this value. It can differ
		/// from the "hspendingitems" literal given to TableDefinition.
		/// </summary>
		public static string TableName 
		{
			get
			{
				// Lazily cached. Concurrent first calls may each assign it, but they all write the
				// same string.
				if (_tableName == null)
				{
					_tableName = typeof(hspendingitems).Name;
				}
				return _tableName;
			}
		}
		private static string _tableName;

		/// <summary>
		/// Each MapColumn binds a private field by ref to its column. The field type must match the
		/// column kind: long for IntegerColumn, DateTime for DateTimeColumn, string for CharColumn.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
				{

					objectMapper.MapColumn(ref _objectid, Columns.OBJECTID);
					objectMapper.MapColumn(ref _providertype, Columns.PROVIDERTYPE);
					objectMapper.MapColumn(ref _hscatalognum, Columns.HSCATALOGNUM);
					objectMapper.MapColumn(ref _handlertype, Columns.HANDLERTYPE);
					objectMapper.MapColumn(ref _handlerauxid, Columns.HANDLERAUXID);
					objectMapper.MapColumn(ref _lastmodified, Columns.LASTMODIFIED);
					objectMapper.MapColumn(ref _workstationnum, Columns.WORKSTATIONNUM);
					objectMapper.MapColumn(ref _status, Columns.STATUS);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _revisionnum, Columns.REVISIONNUM);
					objectMapper.MapColumn(ref _filetypenum, Columns.FILETYPENUM);
					objectMapper.MapColumn(ref _workstationname, Columns.WORKSTATIONNAME);

				});
		}

		/// <summary>
		/// Empty, so no max-number key is prepared for this table. Together with
		/// UseNonStandardKeyGeneration returning false, no key is generated here.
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
			// Each Property string names the private backing field, underscore included, not the
			// public property. Renaming a field without updating it breaks the link.
			ColumnDefinition col0 = new ColumnDefinition(
				"objectid" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_objectid",
					};
			ColumnDefinition col1 = new ColumnDefinition(
				"providertype" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_providertype",
					};
			ColumnDefinition col2 = new ColumnDefinition(
				"hscatalognum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_hscatalognum",
					};
			ColumnDefinition col3 = new ColumnDefinition(
				"handlertype" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_handlertype",
					};
			ColumnDefinition col4 = new ColumnDefinition(
				"handlerauxid" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_handlerauxid",
					};
			ColumnDefinition col5 = new ColumnDefinition(
				"lastmodified" // Column Name
					, DataType.DateTime // Data type of column
					)
					{
						Property = "_lastmodified", // The PropertyName of the column
					};
			ColumnDefinition col6 = new ColumnDefinition(
				"workstationnum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_workstationnum",
					};
			ColumnDefinition col7 = new ColumnDefinition(
				"status" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_status",
					};
			ColumnDefinition col8 = new ColumnDefinition(
				"flags" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_flags",
					};
			ColumnDefinition col9 = new ColumnDefinition(
				"revisionnum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_revisionnum",
					};
			ColumnDefinition col10 = new ColumnDefinition(
				"filetypenum" // Column Name
					, DataType.Integer // Data type of column
					)
					{
						Property = "_filetypenum",
					};
			// Char width 40 limits workstationname. No truncation is done in the setter.
			ColumnDefinition col11 = new ColumnDefinition(
				"workstationname" // Column Name
					, DataType.Char, 40 // Data type & size of column
					)
					{
						Property = "_workstationname", // The PropertyName of the column
					};

			// The index order is providertype, hscatalognum, handlertype, objectid. Lookups that
			// filter on providertype first can use it, and objectid comes last. No column here is
			// marked IsPrimary, so this index is the only key structure the definition declares.
			IndexDefinition idx0 = new IndexDefinition("hspendingitems2",
							new ColumnDefinition[] {
								col1,
								col2,
								col3,
								col0
						},
						DbSpace.DATA);

			// "dranerel" and DbSpace.DATA are passed unchanged to TableDefinition. The column array
			// order here is the order used by All.
			TableDefinition def = new TableDefinition("hspendingitems", // Name of table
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
				col9,
				col10,
				col11
				},
				new IndexDefinition[] { // Indices
				idx0
				},
				DbSpace.DATA,
				typeof(hspendingitems),
				"dranerel"
 				);
			
			// Called only from the _tableDef initializer, which runs once per AppDomain.
			return def;
		}


		/// <summary>
		/// Constructs a new instance of the hspendingitems class.
		/// </summary>
		public hspendingitems() { }
	} // End hspendingitems
}
