/*
 * Maps one row of the rmclassaggregate table, keyed by classaggregateid, to a serializable object
 * with twenty-one fields. rmclassaggbucket rows point back to this key through their own
 * classaggregateid column. The structure matches that class: initTableDef builds a static schema
 * on first use, the Columns objects are bound to it, and InitializeColumns registers a delegate
 * that maps each private field by reference to its column. Property setters send every change
 * through the base class helper setFieldIfDifferent together with the column name, and the class
 * keeps no other state.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class rmclassaggregate: DataObject	{

		protected internal override TableDefinition     GetTableDefinition()	{ return _tableDef; }


		/// <summary>
		/// Creating these column objects reads _tableDef, which makes the outer class's static
		/// initializer run initTableDef first. sourcespec and rmdescription use VarcharColumn and
		/// match the VarCharMax definitions in initTableDef. The other string columns use
		/// CharColumn while their definitions are VarChar.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CLASSAGGREGATEID = DatabaseColumn.Create<IntegerColumn>(	"classaggregateid", _tableDef );
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(	"classid", _tableDef );
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(	"sequenceid", _tableDef );
			public static readonly IntegerColumn EVENTTYPE = DatabaseColumn.Create<IntegerColumn>(	"eventtype", _tableDef );
			public static readonly IntegerColumn AGGREGATETYPE = DatabaseColumn.Create<IntegerColumn>(	"aggregatetype", _tableDef );
			public static readonly VarcharColumn SOURCESPEC = DatabaseColumn.Create<VarcharColumn>(	"sourcespec", _tableDef );
			public static readonly CharColumn TARGETADDRESS = DatabaseColumn.Create<CharColumn>(	"targetaddress", _tableDef );
			public static readonly CharColumn TESTDATAADDRESS = DatabaseColumn.Create<CharColumn>(	"testdataaddress", _tableDef );
			public static readonly IntegerColumn TESTOPERATOR = DatabaseColumn.Create<IntegerColumn>(	"testoperator", _tableDef );
			public static readonly CharColumn TESTVALUE = DatabaseColumn.Create<CharColumn>(	"testvalue", _tableDef );
			public static readonly IntegerColumn TRIGGERATTRID = DatabaseColumn.Create<IntegerColumn>(	"triggerattrid", _tableDef );
			public static readonly VarcharColumn RMDESCRIPTION = DatabaseColumn.Create<VarcharColumn>(	"rmdescription", _tableDef );
			public static readonly CharColumn BUCKETSELECTADDR = DatabaseColumn.Create<CharColumn>(	"bucketselectaddr", _tableDef );
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(	"flags", _tableDef );
			public static readonly CharColumn RMNAME = DatabaseColumn.Create<CharColumn>(	"rmname", _tableDef );
			public static readonly IntegerColumn DISABLED = DatabaseColumn.Create<IntegerColumn>(	"disabled", _tableDef );
			public static readonly IntegerColumn TESTFILTERID = DatabaseColumn.Create<IntegerColumn>(	"testfilterid", _tableDef );
			public static readonly IntegerColumn TESTTYPE = DatabaseColumn.Create<IntegerColumn>(	"testtype", _tableDef );
			public static readonly IntegerColumn SOURCEFILTERID = DatabaseColumn.Create<IntegerColumn>(	"sourcefilterid", _tableDef );
			public static readonly IntegerColumn SOURCECLASSID = DatabaseColumn.Create<IntegerColumn>(	"sourceclassid", _tableDef );
			public static readonly CharColumn CONSTRAINTADDRESS = DatabaseColumn.Create<CharColumn>(	"constraintaddress", _tableDef );
			/// <summary>
			/// The order in All follows the field order, the map in InitializeColumns and the cols
			/// array in initTableDef. Keeping the four lists in step makes a missing column easy to
			/// spot when one is added.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(
				CLASSAGGREGATEID, 
				CLASSID, 
				SEQUENCEID, 
				EVENTTYPE, 
				AGGREGATETYPE, 
				SOURCESPEC, 
				TARGETADDRESS, 
				TESTDATAADDRESS, 
				TESTOPERATOR, 
				TESTVALUE, 
				TRIGGERATTRID, 
				RMDESCRIPTION, 
				BUCKETSELECTADDR, 
				FLAGS, 
				RMNAME, 
				DISABLED, 
				TESTFILTERID, 
				TESTTYPE, 
				SOURCEFILTERID, 
				SOURCECLASSID, 
				CONSTRAINTADDRESS);
		}

		/// <summary>
		/// Compile-time copies of the column name strings, usable where a constant expression is
		/// required. Each must equal the name given to the matching ColumnDefinition and
		/// DatabaseColumn.Create call.
		/// </summary>
		public static class ColumnNames
		{
			public const string CLASSAGGREGATEID = "classaggregateid";
			public const string CLASSID = "classid";
			public const string SEQUENCEID = "sequenceid";
			public const string EVENTTYPE = "eventtype";
			public const string AGGREGATETYPE = "aggregatetype";
			public const string SOURCESPEC = "sourcespec";
			public const string TARGETADDRESS = "targetaddress";
			public const string TESTDATAADDRESS = "testdataaddress";
			public const string TESTOPERATOR = "testoperator";
			public const string TESTVALUE = "testvalue";
			public const string TRIGGERATTRID = "triggerattrid";
			public const string RMDESCRIPTION = "rmdescription";
			public const string BUCKETSELECTADDR = "bucketselectaddr";
			public const string FLAGS = "flags";
			public const string RMNAME = "rmname";
			public const string DISABLED = "disabled";
			public const string TESTFILTERID = "testfilterid";
			public const string TESTTYPE = "testtype";
			public const string SOURCEFILTERID = "sourcefilterid";
			public const string SOURCECLASSID = "sourceclassid";
			public const string CONSTRAINTADDRESS = "constraintaddress";
		}

		/// <summary>
		/// Every integer column, including flags and disabled, is held as a long. No conversion to
		/// bool or to an enum happens in this class.
		/// </summary>
		private long  _classaggregateid;
		private long  _classid;
		private long  _sequenceid;
		private long  _eventtype;
		private long  _aggregatetype;
		/// <summary>
		/// All eight string fields start from the shared default string instead of null. An object
		/// that has not been loaded therefore still yields a value for every string column.
		/// </summary>
		private string  _sourcespec = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _targetaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _testdataaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _testoperator;
		private string  _testvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _triggerattrid;
		private string  _rmdescription = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _bucketselectaddr = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _flags;
		private string  _rmname = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _disabled;
		private long  _testfilterid;
		private long  _testtype;
		private long  _sourcefilterid;
		private long  _sourceclassid;
		private string  _constraintaddress = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The schema is static and shared by all instances, so serializing an object carries only
		/// its field values.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Each setter below passes the field by reference, the new value and the column name to
		/// the base class helper setFieldIfDifferent. A name string that does not match ColumnNames
		/// would report the change under the wrong column.
		/// </summary>
		public long classaggregateid
		{
			get { return _classaggregateid; }
			set { setFieldIfDifferent<long> (ref _classaggregateid, value, "classaggregateid"); }
		}

		public long classid
		{
			get { return _classid; }
			set { setFieldIfDifferent<long> (ref _classid, value, "classid"); }
		}

		public long sequenceid
		{
			get { return _sequenceid; }
			set { setFieldIfDifferent<long> (ref _sequenceid, value, "sequenceid"); }
		}

		public long eventtype
		{
			get { return _eventtype; }
			set { setFieldIfDifferent<long> (ref _eventtype, value, "eventtype"); }
		}

		public long aggregatetype
		{
			get { return _aggregatetype; }
			set { setFieldIfDifferent<long> (ref _aggregatetype, value, "aggregatetype"); }
		}

		public string sourcespec
		{
			get { return _sourcespec; }
			set { setFieldIfDifferent<string> (ref _sourcespec, value, "sourcespec"); }
		}

		public string targetaddress
		{
			get { return _targetaddress; }
			set { setFieldIfDifferent<string> (ref _targetaddress, value, "targetaddress"); }
		}

		public string testdataaddress
		{
			get { return _testdataaddress; }
			set { setFieldIfDifferent<string> (ref _testdataaddress, value, "testdataaddress"); }
		}

		public long testoperator
		{
			get { return _testoperator; }
			set { setFieldIfDifferent<long> (ref _testoperator, value, "testoperator"); }
		}

		public string testvalue
		{
			get { return _testvalue; }
			set { setFieldIfDifferent<string> (ref _testvalue, value, "testvalue"); }
		}

		public long triggerattrid
		{
			get { return _triggerattrid; }
			set { setFieldIfDifferent<long> (ref _triggerattrid, value, "triggerattrid"); }
		}

		public string rmdescription
		{
			get { return _rmdescription; }
			set { setFieldIfDifferent<string> (ref _rmdescription, value, "rmdescription"); }
		}

		public string bucketselectaddr
		{
			get { return _bucketselectaddr; }
			set { setFieldIfDifferent<string> (ref _bucketselectaddr, value, "bucketselectaddr"); }
		}

		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent<long> (ref _flags, value, "flags"); }
		}

		public string rmname
		{
			get { return _rmname; }
			set { setFieldIfDifferent<string> (ref _rmname, value, "rmname"); }
		}

		/// <summary>
		/// Held as a plain long; this class attaches no meaning to particular values.
		/// </summary>
		public long disabled
		{
			get { return _disabled; }
			set { setFieldIfDifferent<long> (ref _disabled, value, "disabled"); }
		}

		public long testfilterid
		{
			get { return _testfilterid; }
			set { setFieldIfDifferent<long> (ref _testfilterid, value, "testfilterid"); }
		}

		public long testtype
		{
			get { return _testtype; }
			set { setFieldIfDifferent<long> (ref _testtype, value, "testtype"); }
		}

		public long sourcefilterid
		{
			get { return _sourcefilterid; }
			set { setFieldIfDifferent<long> (ref _sourcefilterid, value, "sourcefilterid"); }
		}

		public long sourceclassid
		{
			get { return _sourceclassid; }
			set { setFieldIfDifferent<long> (ref _sourceclassid, value, "sourceclassid"); }
		}

		public string constraintaddress
		{
			get { return _constraintaddress; }
			set { setFieldIfDifferent<string> (ref _constraintaddress, value, "constraintaddress"); }
		}

		private static string _tableName;

		public static string TableName
		{
			get
			{
				// The result comes from typeof(rmclassaggregate).Name, so it equals the
				// "rmclassaggregate" table name in initTableDef only while the class keeps that
				// name. It is computed on the first read and then reused.
				if(_tableName == null)
				{
					_tableName = typeof(rmclassaggregate).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// The delegate is handed to the builder, not run here. Each MapColumn call pairs a field
		/// reference with its column object, so loads and saves share one mapping. A field without
		/// a line here is neither filled nor written.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _classaggregateid, Columns.CLASSAGGREGATEID);
					objectMapper.MapColumn(ref _classid, Columns.CLASSID);
					objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
					objectMapper.MapColumn(ref _eventtype, Columns.EVENTTYPE);
					objectMapper.MapColumn(ref _aggregatetype, Columns.AGGREGATETYPE);
					objectMapper.MapColumn(ref _sourcespec, Columns.SOURCESPEC);
					objectMapper.MapColumn(ref _targetaddress, Columns.TARGETADDRESS);
					objectMapper.MapColumn(ref _testdataaddress, Columns.TESTDATAADDRESS);
					objectMapper.MapColumn(ref _testoperator, Columns.TESTOPERATOR);
					objectMapper.MapColumn(ref _testvalue, Columns.TESTVALUE);
					objectMapper.MapColumn(ref _triggerattrid, Columns.TRIGGERATTRID);
					objectMapper.MapColumn(ref _rmdescription, Columns.RMDESCRIPTION);
					objectMapper.MapColumn(ref _bucketselectaddr, Columns.BUCKETSELECTADDR);
					objectMapper.MapColumn(ref _flags, Columns.FLAGS);
					objectMapper.MapColumn(ref _rmname, Columns.RMNAME);
					objectMapper.MapColumn(ref _disabled, Columns.DISABLED);
					objectMapper.MapColumn(ref _testfilterid, Columns.TESTFILTERID);
					objectMapper.MapColumn(ref _testtype, Columns.TESTTYPE);
					objectMapper.MapColumn(ref _sourcefilterid, Columns.SOURCEFILTERID);
					objectMapper.MapColumn(ref _sourceclassid, Columns.SOURCECLASSID);
					objectMapper.MapColumn(ref _constraintaddress, Columns.CONSTRAINTADDRESS);
				});
		}

		/// <summary>
		/// The body is empty, so a call does not change classaggregateid or any other field.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Always returns true for this type, as rmclassaggbucket does.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// classaggregateid is the only primary key and is not an identity column, so the key
			// value is set on the object, not produced by the database. sourcespec and
			// rmdescription are VarCharMax with a length of 1024. The other six string columns are
			// VarChar with length 255, and the remaining thirteen columns are Integer.
			ColumnDefinition[] cols = new ColumnDefinition[] {
 				new ColumnDefinition("classaggregateid", DataType.Integer) {Property = "_classaggregateid", IsIdentity = false, IsPrimary = true , MaxNumKey = 0},
				new ColumnDefinition("classid", DataType.Integer) {Property = "_classid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("sequenceid", DataType.Integer) {Property = "_sequenceid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("eventtype", DataType.Integer) {Property = "_eventtype", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("aggregatetype", DataType.Integer) {Property = "_aggregatetype", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("sourcespec", DataType.VarCharMax, 1024) {Property = "_sourcespec", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("targetaddress", DataType.VarChar, 255) {Property = "_targetaddress", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("testdataaddress", DataType.VarChar, 255) {Property = "_testdataaddress", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("testoperator", DataType.Integer) {Property = "_testoperator", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("testvalue", DataType.VarChar, 255) {Property = "_testvalue", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("triggerattrid", DataType.Integer) {Property = "_triggerattrid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("rmdescription", DataType.VarCharMax, 1024) {Property = "_rmdescription", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("bucketselectaddr", DataType.VarChar, 255) {Property = "_bucketselectaddr", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("flags", DataType.Integer) {Property = "_flags", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("rmname", DataType.VarChar, 255) {Property = "_rmname", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("disabled", DataType.Integer) {Property = "_disabled", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("testfilterid", DataType.Integer) {Property = "_testfilterid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("testtype", DataType.Integer) {Property = "_testtype", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("sourcefilterid", DataType.Integer) {Property = "_sourcefilterid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("sourceclassid", DataType.Integer) {Property = "_sourceclassid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("constraintaddress", DataType.VarChar, 255) {Property = "_constraintaddress", IsIdentity = false, IsPrimary = false, MaxNumKey = 0}};
			// The unique index rmclassaggregate1 covers only cols[0], the classaggregateid
			// definition, so reordering the array would move the index to a different column.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("rmclassaggregate1", new ColumnDefinition[] { cols[0] }, DbSpace.WorkView) {IsUnique = true }
				};
			// The table is placed in DbSpace.WorkView, the same space as its index. The class type
			// passed here links the schema back to this class.
			return new TableDefinition( "rmclassaggregate", cols, indices, DbSpace.WorkView, typeof(rmclassaggregate), "dranerel") { };
		}

		public rmclassaggregate() : base()
		{
		}

	}
}
