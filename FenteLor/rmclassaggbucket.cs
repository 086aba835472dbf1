/*
 * Maps one row of the rmclassaggbucket table to a serializable object with six fields, linked to a
 * parent aggregate row through classaggregateid. initTableDef builds the table schema once, when
 * the type is first used. The Columns objects are bound to that schema. InitializeColumns gives
 * the base class a delegate that pairs each private field, by reference, with its column, so
 * loading and saving a row both use one field list. Each property setter passes its field, the new
 * value and the column name to the base class helper setFieldIfDifferent.
 */
using System;
using Meldanix.Data;
using FenteLor;

namespace FenteLor
{
	[Serializable]
	public sealed class rmclassaggbucket: DataObject	{

		protected internal override TableDefinition     GetTableDefinition()	{ return _tableDef; }


		/// <summary>
		/// Each column object is created against _tableDef, so the outer type's static initializer,
		/// and with it initTableDef, runs before any column object is first used.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn CLASSAGGBUCKETID = DatabaseColumn.Create<IntegerColumn>(	"classaggbucketid", _tableDef );
			public static readonly IntegerColumn CLASSAGGREGATEID = DatabaseColumn.Create<IntegerColumn>(	"classaggregateid", _tableDef );
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(	"sequenceid", _tableDef );
			public static readonly CharColumn TESTVALUE = DatabaseColumn.Create<CharColumn>(	"testvalue", _tableDef );
			public static readonly CharColumn TARGETADDRESS = DatabaseColumn.Create<CharColumn>(	"targetaddress", _tableDef );
			public static readonly IntegerColumn TESTOPERATOR = DatabaseColumn.Create<IntegerColumn>(	"testoperator", _tableDef );
			public static readonly AllColumns All = DatabaseColumn.Create(
				CLASSAGGBUCKETID, 
				CLASSAGGREGATEID, 
				SEQUENCEID, 
				TESTVALUE, 
				TARGETADDRESS, 
				TESTOPERATOR);
		}

		/// <summary>
		/// Compile-time string constants that repeat the column names used in Columns and
		/// initTableDef; renaming a column means changing all three places.
		/// </summary>
		public static class ColumnNames
		{
			public const string CLASSAGGBUCKETID = "classaggbucketid";
			public const string CLASSAGGREGATEID = "classaggregateid";
			public const string SEQUENCEID = "sequenceid";
			public const string TESTVALUE = "testvalue";
			public const string TARGETADDRESS = "targetaddress";
			public const string TESTOPERATOR = "testoperator";
		}

		private long  _classaggbucketid;
		private long  _classaggregateid;
		private long  _sequenceid;
		/// <summary>
		/// Both string fields start from the shared default string rather than null, so a new
		/// object that has not been loaded already holds a value for each string column.
		/// </summary>
		private string  _testvalue = Common.Default.ONBASE_DEFAULT_STRING;
		private string  _targetaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long  _testoperator;

		/// <summary>
		/// One table definition is shared by every instance of the type; it is static, so it is not
		/// part of any instance's serialized state.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		public long classaggbucketid
		{
			get { return _classaggbucketid; }
			set { setFieldIfDifferent<long> (ref _classaggbucketid, value, "classaggbucketid"); }
		}

		public long classaggregateid
		{
			get { return _classaggregateid; }
			set { setFieldIfDifferent<long> (ref _classaggregateid, value, "classaggregateid"); }
		}

		public long sequenceid
		{
			get { return _sequenceid; }
			set { setFieldIfDifferent<long> (ref _sequenceid, value, "sequenceid"); }
		}

		public string testvalue
		{
			get { return _testvalue; }
			set { setFieldIfDifferent<string> (ref _testvalue, value, "testvalue"); }
		}

		public string targetaddress
		{
			get { return _targetaddress; }
			set { setFieldIfDifferent<string> (ref _targetaddress, value, "targetaddress"); }
		}

		public long testoperator
		{
			get { return _testoperator; }
			set { setFieldIfDifferent<long> (ref _testoperator, value, "testoperator"); }
		}

		private static string _tableName;

		public static string TableName
		{
			get
			{
				// The name comes from the class name, not from the "rmclassaggbucket" literal
				// passed to TableDefinition in initTableDef. The two match only because the class
				// and the table share a name, so renaming the class changes this value alone.
				// Concurrent first reads both compute the same string.
				if(_tableName == null)
				{
					_tableName = typeof(rmclassaggbucket).Name;
				}
				return _tableName;
			}
		}

		/// <summary>
		/// Because the mapper receives each field by reference, the one delegate can both fill the
		/// fields from a row and read them for a write. A new column needs its field, property,
		/// Columns and ColumnNames entries, a line here and a ColumnDefinition.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(
				delegate(IDataObjectMapper objectMapper)
				{
					objectMapper.MapColumn(ref _classaggbucketid, Columns.CLASSAGGBUCKETID);
					objectMapper.MapColumn(ref _classaggregateid, Columns.CLASSAGGREGATEID);
					objectMapper.MapColumn(ref _sequenceid, Columns.SEQUENCEID);
					objectMapper.MapColumn(ref _testvalue, Columns.TESTVALUE);
					objectMapper.MapColumn(ref _targetaddress, Columns.TARGETADDRESS);
					objectMapper.MapColumn(ref _testoperator, Columns.TESTOPERATOR);
				});
		}

		/// <summary>
		/// The body is empty, so a call leaves classaggbucketid and all other fields unchanged.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}

		internal static TableDefinition initTableDef()
		{
			// classaggbucketid is the only primary key and is not an identity column, so its value
			// is held by the object, not generated by the database. Both string columns are
			// VarChar with length 255, and every integer column is held in a long field.
			ColumnDefinition[] cols = new ColumnDefinition[] {
 				new ColumnDefinition("classaggbucketid", DataType.Integer) {Property = "_classaggbucketid", IsIdentity = false, IsPrimary = true , MaxNumKey = 0},
				new ColumnDefinition("classaggregateid", DataType.Integer) {Property = "_classaggregateid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("sequenceid", DataType.Integer) {Property = "_sequenceid", IsIdentity = false, IsPrimary = false , MaxNumKey = 0},
				new ColumnDefinition("testvalue", DataType.VarChar, 255) {Property = "_testvalue", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("targetaddress", DataType.VarChar, 255) {Property = "_targetaddress", IsIdentity = false, IsPrimary = false, MaxNumKey = 0},
				new ColumnDefinition("testoperator", DataType.Integer) {Property = "_testoperator", IsIdentity = false, IsPrimary = false , MaxNumKey = 0}};
			// The single unique index covers cols[0], which is classaggbucketid, so it depends on
			// that column staying first in the array.
			IndexDefinition[] indices = new IndexDefinition[] {
				new IndexDefinition("rmclassaggbucket1", new ColumnDefinition[] { cols[0] }, DbSpace.WorkView) {IsUnique = true }
				};
			return new TableDefinition( "rmclassaggbucket", cols, indices, DbSpace.WorkView, typeof(rmclassaggbucket), "dranerel") { };
		}

		public rmclassaggbucket() : base()
		{
		}

	}
}
