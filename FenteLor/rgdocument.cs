/*
 * Maps one row of the rgdocument table to a serializable data object. initTableDef builds the
 * 17-column schema and three indexes once, into a static definition that every instance shares.
 * The nested Columns class creates typed column handles against that definition. InitializeColumns
 * binds each handle to its private backing field for the base class's mapper. Every property
 * setter sends its assignment through the base class's setFieldIfDifferent with the column name.
 * SetMaxnumKey fills the primary key rgdocumentnum from the legacy key generator only while that
 * key is still 0.
 */
using System;
using System.Linq;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary> This class encapsulates a database record in the table "rgdocument", and has a set of properties 
	/// corresponding to all the fields in the table "rgdocument".
	/// 
	/// This table contains data for: rgdocument.</summary>
	/// <remarks>The following comments are from the XML definition of the class.
	/// "Database table with information about document instances actually included in a given reading group"
	///	</remarks>
	[Serializable()]
	public sealed class rgdocument : DataObject
	{

		/// <summary>Static property initializer.</summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = rgdocument.initTableDef();

		/// <summary>Holds the table name as it is defined in the XML IDL.</summary>
		private static string _tableName;

		/// <summary>Override the default implementation of this function in the DataObject base class.</summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Returns the single definition that initTableDef built when the type was first
			// initialized. All instances get the same object, so a change made to it would be seen
			// by every row of this type.
			return _tableDef;
		}

		/// <summary>
		/// Each handle is created from a column-name string and _tableDef. Renaming a column means
		/// changing the string here, in ColumnNames and in initTableDef together.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// Reading _tableDef from this nested class runs rgdocument's static initializer first,
			/// so the definition is already built when these handles are created.
			/// </summary>
			public static readonly IntegerColumn RGDOCUMENTNUM = DatabaseColumn.Create<IntegerColumn>("rgdocumentnum", _tableDef);
			public static readonly IntegerColumn READINGGROUPNUM = DatabaseColumn.Create<IntegerColumn>("readinggroupnum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn DOCREVNUM = DatabaseColumn.Create<IntegerColumn>("docrevnum", _tableDef);
			public static readonly IntegerColumn DOCUMENTSTATUS = DatabaseColumn.Create<IntegerColumn>("documentstatus", _tableDef);
			public static readonly IntegerColumn DECISIONSTATUS = DatabaseColumn.Create<IntegerColumn>("decisionstatus", _tableDef);
			public static readonly DateTimeColumn DECISIONDATE = DatabaseColumn.Create<DateTimeColumn>("decisiondate", _tableDef);
			public static readonly DateTimeColumn DATEACTIVATED = DatabaseColumn.Create<DateTimeColumn>("dateactivated", _tableDef);
			public static readonly DateTimeColumn DATEDEACTIVATED = DatabaseColumn.Create<DateTimeColumn>("datedeactivated", _tableDef);
			public static readonly IntegerColumn SUBMITUSERNUM = DatabaseColumn.Create<IntegerColumn>("submitusernum", _tableDef);
			public static readonly IntegerColumn SUBMITSTATUS = DatabaseColumn.Create<IntegerColumn>("submitstatus", _tableDef);
			public static readonly DateTimeColumn DEADLINEDATE = DatabaseColumn.Create<DateTimeColumn>("deadlinedate", _tableDef);
			public static readonly DateTimeColumn AVAILABLEDATE = DatabaseColumn.Create<DateTimeColumn>("availabledate", _tableDef);
			public static readonly DateTimeColumn EXPIREDATE = DatabaseColumn.Create<DateTimeColumn>("expiredate", _tableDef);
			public static readonly IntegerColumn ACKLIFETIME = DatabaseColumn.Create<IntegerColumn>("acklifetime", _tableDef);
			public static readonly VarcharColumn ADMINCOMMENT = DatabaseColumn.Create<VarcharColumn>("admincomment", _tableDef);
			public static readonly IntegerColumn TSTESTNUM = DatabaseColumn.Create<IntegerColumn>("tstestnum", _tableDef);
			/// <summary>
			/// All bundles the 17 handles in the same order as the columns array in initTableDef
			/// and the mapper calls in InitializeColumns. A new column would need adding here as
			/// well as in those two places.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create
			(
				RGDOCUMENTNUM,
				READINGGROUPNUM,
				ITEMNUM,
				DOCREVNUM,
				DOCUMENTSTATUS,
				DECISIONSTATUS,
				DECISIONDATE,
				DATEACTIVATED,
				DATEDEACTIVATED,
				SUBMITUSERNUM,
				SUBMITSTATUS,
				DEADLINEDATE,
				AVAILABLEDATE,
				EXPIREDATE,
				ACKLIFETIME,
				ADMINCOMMENT,
				TSTESTNUM
			);
		}

		/// <summary>
		/// Plain string constants for the same 17 column names, usable where a compile-time
		/// constant is required. They are not linked to the Columns handles, so the two sets must
		/// be kept in step by hand.
		/// </summary>
		public static class ColumnNames
		{
			public const string RGDOCUMENTNUM = "rgdocumentnum";
			public const string READINGGROUPNUM = "readinggroupnum";
			public const string ITEMNUM = "itemnum";
			public const string DOCREVNUM = "docrevnum";
			public const string DOCUMENTSTATUS = "documentstatus";
			public const string DECISIONSTATUS = "decisionstatus";
			public const string DECISIONDATE = "decisiondate";
			public const string DATEACTIVATED = "dateactivated";
			public const string DATEDEACTIVATED = "datedeactivated";
			public const string SUBMITUSERNUM = "submitusernum";
			public const string SUBMITSTATUS = "submitstatus";
			public const string DEADLINEDATE = "deadlinedate";
			public const string AVAILABLEDATE = "availabledate";
			public const string EXPIREDATE = "expiredate";
			public const string ACKLIFETIME = "acklifetime";
			public const string ADMINCOMMENT = "admincomment";
			public const string TSTESTNUM = "tstestnum";
		}

		/// <summary>
		/// Every integer column is held as a long. Every setter hands its backing field by ref, the
		/// new value and the column name to the base class's setFieldIfDifferent instead of
		/// assigning directly.
		/// </summary>
		private long _rgdocumentnum;
		public long rgdocumentnum
		{
			get { return _rgdocumentnum; }
			set { setFieldIfDifferent(ref _rgdocumentnum, value, "rgdocumentnum"); }
		}

		private long _readinggroupnum;
		public long readinggroupnum
		{
			get { return _readinggroupnum; }
			set { setFieldIfDifferent(ref _readinggroupnum, value, "readinggroupnum"); }
		}

		private long _itemnum;
		public long itemnum
		{
			get { return _itemnum; }
			set { setFieldIfDifferent(ref _itemnum, value, "itemnum"); }
		}

		private long _docrevnum;
		public long docrevnum
		{
			get { return _docrevnum; }
			set { setFieldIfDifferent(ref _docrevnum, value, "docrevnum"); }
		}

		private long _documentstatus;
		public long documentstatus
		{
			get { return _documentstatus; }
			set { setFieldIfDifferent(ref _documentstatus, value, "documentstatus"); }
		}

		private long _decisionstatus;
		public long decisionstatus
		{
			get { return _decisionstatus; }
			set { setFieldIfDifferent(ref _decisionstatus, value, "decisionstatus"); }
		}

		/// <summary>
		/// Date fields start at Common.Default.ONBASE_DEFAULT_DATETIME rather than the DateTime
		/// default, so a new row that never sets a date carries that shared value. The same holds
		/// for every date field below.
		/// </summary>
		private System.DateTime _decisiondate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime decisiondate
		{
			get { return _decisiondate; }
			set { setFieldIfDifferent(ref _decisiondate, value, "decisiondate"); }
		}

		private System.DateTime _dateactivated = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime dateactivated
		{
			get { return _dateactivated; }
			set { setFieldIfDifferent(ref _dateactivated, value, "dateactivated"); }
		}

		private System.DateTime _datedeactivated = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime datedeactivated
		{
			get { return _datedeactivated; }
			set { setFieldIfDifferent(ref _datedeactivated, value, "datedeactivated"); }
		}

		private long _submitusernum;
		public long submitusernum
		{
			get { return _submitusernum; }
			set { setFieldIfDifferent(ref _submitusernum, value, "submitusernum"); }
		}

		private long _submitstatus;
		public long submitstatus
		{
			get { return _submitstatus; }
			set { setFieldIfDifferent(ref _submitstatus, value, "submitstatus"); }
		}

		private System.DateTime _deadlinedate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime deadlinedate
		{
			get { return _deadlinedate; }
			set { setFieldIfDifferent(ref _deadlinedate, value, "deadlinedate"); }
		}

		private System.DateTime _availabledate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime availabledate
		{
			get { return _availabledate; }
			set { setFieldIfDifferent(ref _availabledate, value, "availabledate"); }
		}

		private System.DateTime _expiredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		public System.DateTime expiredate
		{
			get { return _expiredate; }
			set { setFieldIfDifferent(ref _expiredate, value, "expiredate"); }
		}

		private long _acklifetime;
		public long acklifetime
		{
			get { return _acklifetime; }
			set { setFieldIfDifferent(ref _acklifetime, value, "acklifetime"); }
		}

		/// <summary>
		/// Starts at the shared default string and maps to a VAR_CHAR column declared with length
		/// 64000 in initTableDef. The setter does no length check of its own.
		/// </summary>
		private string _admincomment = Common.Default.ONBASE_DEFAULT_STRING;
		public string admincomment
		{
			get { return _admincomment; }
			set { setFieldIfDifferent(ref _admincomment, value, "admincomment"); }
		}

		private long _tstestnum;
		public long tstestnum
		{
			get { return _tstestnum; }
			set { setFieldIfDifferent(ref _tstestnum, value, "tstestnum"); }
		}


		/// <summary>Gets the name of the table as it is defined in the XML IDL.  This is the name of the
		/// table that is actually created in the database.</summary>
		public static String TableName
		{
			// Derives the name from the class name and caches it on first read, giving
			// "rgdocument", the same string passed to the TableDefinition in initTableDef.
			// Renaming the class would change this value but not that definition.
			get { if (_tableName == null) { _tableName = typeof(rgdocument).Name; } return _tableName; }
		}


		/// <summary>Initialize the DatabaseColumns.</summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Registers one callback with the builder instead of mapping at once. The lambda
			// captures this instance and passes each backing field by ref, so the mapper can read
			// or assign the fields directly without going through the property setters.
			builder.SetMapAction((objectMapper) =>
			{
				// One call per column, pairing each private field with the handle of the same
				// name. The list covers all 17 columns in the order of Columns.All.
				objectMapper.MapColumn(ref this._rgdocumentnum, Columns.RGDOCUMENTNUM);
				objectMapper.MapColumn(ref this._readinggroupnum, Columns.READINGGROUPNUM);
				objectMapper.MapColumn(ref this._itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref this._docrevnum, Columns.DOCREVNUM);
				objectMapper.MapColumn(ref this._documentstatus, Columns.DOCUMENTSTATUS);
				objectMapper.MapColumn(ref this._decisionstatus, Columns.DECISIONSTATUS);
				objectMapper.MapColumn(ref this._decisiondate, Columns.DECISIONDATE);
				objectMapper.MapColumn(ref this._dateactivated, Columns.DATEACTIVATED);
				objectMapper.MapColumn(ref this._datedeactivated, Columns.DATEDEACTIVATED);
				objectMapper.MapColumn(ref this._submitusernum, Columns.SUBMITUSERNUM);
				objectMapper.MapColumn(ref this._submitstatus, Columns.SUBMITSTATUS);
				objectMapper.MapColumn(ref this._deadlinedate, Columns.DEADLINEDATE);
				objectMapper.MapColumn(ref this._availabledate, Columns.AVAILABLEDATE);
				objectMapper.MapColumn(ref this._expiredate, Columns.EXPIREDATE);
				objectMapper.MapColumn(ref this._acklifetime, Columns.ACKLIFETIME);
				objectMapper.MapColumn(ref this._admincomment, Columns.ADMINCOMMENT);
				objectMapper.MapColumn(ref this._tstestnum, Columns.TSTESTNUM); 
			});
		}

		/// <summary>Default constructor.</summary>
		public rgdocument()
		{
		}



		/// <summary>If the column that is primary key, is the primary key for the table, and the max num key needs
		/// to be set, then we will set the number. This uses the numbers.xlocal file</summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A zero key is treated as not yet assigned. For example, a new rgdocument with
			// rgdocumentnum 0 receives a generated legacy key, while a row loaded with key 42
			// keeps 42 and the call does nothing. A negative value is also left untouched.
			if (this.rgdocumentnum == 0)
			{
				// The generated key is assigned through the property, so it passes through
				// setFieldIfDifferent like any other assignment. dataSourceName is handed to the
				// generator unchanged.
				this.rgdocumentnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RGDocumentNum);
			}
		}


		/// <summary>
		/// Fixed at false for this type; the only key generation shown for it is the legacy one in
		/// SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get { return false; }
		}

		/// <summary>
		/// Builds the schema once per type. It creates 17 column definitions whose Property strings
		/// name the private backing fields, then three indexes that refer to entries of the same
		/// array by position.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[17];
			// Column 0 is the only primary-key column and the only one with a nonzero MaxNumKey.
			// It is marked as not an identity column, and the shown code fills it through
			// SetMaxnumKey.
			columns[0] = new Meldanix.Data.ColumnDefinition("rgdocumentnum", Meldanix.Data.DataType.INTEGER);
			// Property holds the private field name with its underscore, not the public property
			// name. Every column follows this pattern, so renaming a field means updating its
			// string here too.
			columns[0].Property = "_rgdocumentnum";
			columns[0].IsPrimary = true;
			columns[0].IsIdentity = false;
			columns[0].MaxNumKey = 163;
			columns[1] = new Meldanix.Data.ColumnDefinition("readinggroupnum", Meldanix.Data.DataType.INTEGER);
			columns[1].Property = "_readinggroupnum";
			columns[1].IsPrimary = false;
			columns[1].IsIdentity = false;
			columns[1].MaxNumKey = 0;
			columns[2] = new Meldanix.Data.ColumnDefinition("itemnum", Meldanix.Data.DataType.INTEGER);
			columns[2].Property = "_itemnum";
			columns[2].IsPrimary = false;
			columns[2].IsIdentity = false;
			columns[2].MaxNumKey = 0;
			columns[3] = new Meldanix.Data.ColumnDefinition("docrevnum", Meldanix.Data.DataType.INTEGER);
			columns[3].Property = "_docrevnum";
			columns[3].IsPrimary = false;
			columns[3].IsIdentity = false;
			columns[3].MaxNumKey = 0;
			columns[4] = new Meldanix.Data.ColumnDefinition("documentstatus", Meldanix.Data.DataType.INTEGER);
			columns[4].Property = "_documentstatus";
			columns[4].IsPrimary = false;
			columns[4].IsIdentity = false;
			columns[4].MaxNumKey = 0;
			columns[5] = new Meldanix.Data.ColumnDefinition("decisionstatus", Meldanix.Data.DataType.INTEGER);
			columns[5].Property = "_decisionstatus";
			columns[5].IsPrimary = false;
			columns[5].IsIdentity = false;
			columns[5].MaxNumKey = 0;
			columns[6] = new Meldanix.Data.ColumnDefinition("decisiondate", Meldanix.Data.DataType.DATETIME);
			columns[6].Property = "_decisiondate";
			columns[6].IsPrimary = false;
			columns[6].IsIdentity = false;
			columns[6].MaxNumKey = 0;
			columns[7] = new Meldanix.Data.ColumnDefinition("dateactivated", Meldanix.Data.DataType.DATETIME);
			columns[7].Property = "_dateactivated";
			columns[7].IsPrimary = false;
			columns[7].IsIdentity = false;
			columns[7].MaxNumKey = 0;
			columns[8] = new Meldanix.Data.ColumnDefinition("datedeactivated", Meldanix.Data.DataType.DATETIME);
			columns[8].Property = "_datedeactivated";
			columns[8].IsPrimary = false;
			columns[8].IsIdentity = false;
			columns[8].MaxNumKey = 0;
			columns[9] = new Meldanix.Data.ColumnDefinition("submitusernum", Meldanix.Data.DataType.INTEGER);
			columns[9].Property = "_submitusernum";
			columns[9].IsPrimary = false;
			columns[9].IsIdentity = false;
			columns[9].MaxNumKey = 0;
			columns[10] = new Meldanix.Data.ColumnDefinition("submitstatus", Meldanix.Data.DataType.INTEGER);
			columns[10].Property = "_submitstatus";
			columns[10].IsPrimary = false;
			columns[10].IsIdentity = false;
			columns[10].MaxNumKey = 0;
			columns[11] = new Meldanix.Data.ColumnDefinition("deadlinedate", Meldanix.Data.DataType.DATETIME);
			columns[11].Property = "_deadlinedate";
			columns[11].IsPrimary = false;
			columns[11].IsIdentity = false;
			columns[11].MaxNumKey = 0;
			columns[12] = new Meldanix.Data.ColumnDefinition("availabledate", Meldanix.Data.DataType.DATETIME);
			columns[12].Property = "_availabledate";
			columns[12].IsPrimary = false;
			columns[12].IsIdentity = false;
			columns[12].MaxNumKey = 0;
			columns[13] = new Meldanix.Data.ColumnDefinition("expiredate", Meldanix.Data.DataType.DATETIME);
			columns[13].Property = "_expiredate";
			columns[13].IsPrimary = false;
			columns[13].IsIdentity = false;
			columns[13].MaxNumKey = 0;
			columns[14] = new Meldanix.Data.ColumnDefinition("acklifetime", Meldanix.Data.DataType.INTEGER);
			columns[14].Property = "_acklifetime";
			columns[14].IsPrimary = false;
			columns[14].IsIdentity = false;
			columns[14].MaxNumKey = 0;
			// admincomment is the only VAR_CHAR column and the only one here given an explicit
			// length, 64000.
			columns[15] = new Meldanix.Data.ColumnDefinition("admincomment", Meldanix.Data.DataType.VAR_CHAR, 64000);
			columns[15].Property = "_admincomment";
			columns[15].IsPrimary = false;
			columns[15].IsIdentity = false;
			columns[15].MaxNumKey = 0;
			columns[16] = new Meldanix.Data.ColumnDefinition("tstestnum", Meldanix.Data.DataType.INTEGER);
			columns[16].Property = "_tstestnum";
			columns[16].IsPrimary = false;
			columns[16].IsIdentity = false;
			columns[16].MaxNumKey = 0;
			// Indexes pick their columns by array position, so reordering the columns array above
			// would silently change which columns each index covers.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[3];
			// The only index marked unique; it covers rgdocumentnum alone, matching that column's
			// role as the single-column primary key.
			indexes[0] = new Meldanix.Data.IndexDefinition("rgdocument1", new Meldanix.Data.ColumnDefinition[] { columns[0] }, Meldanix.Data.DbSpace.TABLE);
			indexes[0].IsUnique = true;
			// Covers readinggroupnum followed by documentstatus and is not marked unique here.
			indexes[1] = new Meldanix.Data.IndexDefinition("rgdocument2", new Meldanix.Data.ColumnDefinition[] { columns[1], columns[4] }, Meldanix.Data.DbSpace.TABLE);
			// Covers readinggroupnum, itemnum and docrevnum in that order and is not marked unique
			// here.
			indexes[2] = new Meldanix.Data.IndexDefinition("rgdocument3", new Meldanix.Data.ColumnDefinition[] { columns[1], columns[2], columns[3] }, Meldanix.Data.DbSpace.TABLE);
			// Registers the definition under the table name "rgdocument" together with this
			// class's type, so the name here and TableName agree only while the class keeps its
			// name.
			return new Meldanix.Data.TableDefinition("rgdocument", columns, indexes, Meldanix.Data.DbSpace.TABLE, typeof(rgdocument), "dranerel");
		}
	}
}
