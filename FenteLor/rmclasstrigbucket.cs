/*
 * Maps one row of the rmclasstrigbucket table onto a DataObject subclass. The row has five integer
 * columns and two 255-wide character columns, and classtrigbucketid is both primary key and the
 * sole member of a unique index. initTableDef builds the static TableDefinition once. The nested
 * Columns handles are created from it, and InitializeColumns binds them to the private fields.
 * Setters send every change through setFieldIfDifferent with the column name. The two string
 * fields start at a shared default string rather than null.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Summary description for rmclasstrigbucket.
	/// </summary>
	[Serializable]
	public sealed class rmclasstrigbucket : DataObject
	{
		
		/// <summary>
		/// Primary key; no code here generates it, so a new object holds 0 until the caller sets
		/// it.
		/// </summary>
		private long _classtrigbucketid;

		/// <summary>
		/// One definition per type, built before any Columns handle is created, because reading a
		/// handle runs this initializer first.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef=initTableDef();
		/// <summary>
		/// The name is spelled clastriggerid in the field, property, constant and column name
		/// alike; all of them must stay in step.
		/// </summary>
		private long _clastriggerid;
		private long _sequenceid;
		/// <summary>
		/// Starts at the shared default string from Common.Default, so reading testvalue on a new
		/// object does not give null.
		/// </summary>
		private string _testvalue = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// Same starting value as testvalue; the 255 width from initTableDef is not checked
		/// anywhere in this class.
		/// </summary>
		private string _targetaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _testoperator;
		private long _flags;
		
		
		private static string _tableName;

		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		
		public long classtrigbucketid
		{
			get{return _classtrigbucketid;}
			set
			{
				this.setFieldIfDifferent(ref _classtrigbucketid,value,ColumnNames.CLASSTRIGBUCKETID);
			}
		}
		
		
		public long clastriggerid
		{
			get{return _clastriggerid;}
			set
			{
				this.setFieldIfDifferent(ref _clastriggerid,value,ColumnNames.CLASTRIGGERID);
			}
		}
		
		
		public long sequenceid
		{
			get{return _sequenceid;}
			set
			{
				this.setFieldIfDifferent(ref _sequenceid,value,ColumnNames.SEQUENCEID);
			}
		}
		
		
		public string testvalue
		{
			get{return _testvalue;}
			set
			{
				// Each setter passes its own column name; copying a setter without changing that
				// constant would record changes under the wrong column.
				this.setFieldIfDifferent(ref _testvalue,value,ColumnNames.TESTVALUE);
			}
		}
		
		
		public string targetaddress
		{
			get{return _targetaddress;}
			set
			{
				this.setFieldIfDifferent(ref _targetaddress,value,ColumnNames.TARGETADDRESS);
			}
		}
		
		
		public long testoperator
		{
			get{return _testoperator;}
			set
			{
				// Kept as a plain long; this class attaches no meaning to the code and does not
				// check it.
				this.setFieldIfDifferent(ref _testoperator,value,ColumnNames.TESTOPERATOR);
			}
		}
		
		
		public long flags
		{
			get{return _flags;}
			set
			{
				this.setFieldIfDifferent(ref _flags,value,ColumnNames.FLAGS);
			}
		}
		
		
		public static string TableName
		{
			// The first call caches "rmclasstrigbucket", the class name, which is also the table
			// name used in initTableDef.
			get { return _tableName ?? (_tableName = typeof(rmclasstrigbucket).Name); }
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Every field appears once, in the same order as the definition array; MapColumn takes
			// it by ref so the mapper can both read and write it.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _classtrigbucketid, Columns.CLASSTRIGBUCKETID);
				objectMapper.MapColumn( ref _clastriggerid, Columns.CLASTRIGGERID);
				objectMapper.MapColumn( ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn( ref _testvalue, Columns.TESTVALUE);
				objectMapper.MapColumn( ref _targetaddress, Columns.TARGETADDRESS);
				objectMapper.MapColumn( ref _testoperator, Columns.TESTOPERATOR);
				objectMapper.MapColumn( ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Intentionally has no body here: no max-key value is fetched, so classtrigbucketid must
		/// come from the caller.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		/// <summary>
		/// Always true for this type, alongside the empty SetMaxnumKey.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return true;
			}
		}

		#region InitializeTableDef		
		internal static TableDefinition initTableDef()
		{
		ColumnDefinition[] _Columns;
		
		IndexDefinition[] _indexes;
		
		TableDefinition _tableDefinition;
		
		// Column order here fixes the indexes used below: 0 classtrigbucketid, 1 clastriggerid, 2
		// sequenceid, 3 testvalue, 4 targetaddress, 5 testoperator, 6 flags.
		_Columns=new ColumnDefinition[]{
		
		
		new ColumnDefinition("classtrigbucketid",DataType.Integer),
		new ColumnDefinition("clastriggerid",DataType.Integer),
		new ColumnDefinition("sequenceid",DataType.Integer),
		new ColumnDefinition("testvalue",DataType.Char,255),
		new ColumnDefinition("targetaddress",DataType.Char,255),
		new ColumnDefinition("testoperator",DataType.Integer),
		new ColumnDefinition("flags",DataType.Integer)};
		
		// Only column 0 is primary. Each Property string names the private field that column maps
		// to.
		_Columns[0].IsPrimary=true;
		_Columns[0].IsIdentity=false;
		_Columns[0].MaxNumKey=0;
		
		_Columns[0].Property="_classtrigbucketid";
		_Columns[1].IsPrimary=false;
		_Columns[1].IsIdentity=false;
		_Columns[1].MaxNumKey=0;
		
		_Columns[1].Property="_clastriggerid";
		_Columns[2].IsPrimary=false;
		_Columns[2].IsIdentity=false;
		_Columns[2].MaxNumKey=0;
		
		_Columns[2].Property="_sequenceid";
		_Columns[3].IsPrimary=false;
		_Columns[3].IsIdentity=false;
		_Columns[3].MaxNumKey=0;
		
		_Columns[3].Property="_testvalue";
		_Columns[4].IsPrimary=false;
		_Columns[4].IsIdentity=false;
		_Columns[4].MaxNumKey=0;
		
		_Columns[4].Property="_targetaddress";
		_Columns[5].IsPrimary=false;
		_Columns[5].IsIdentity=false;
		_Columns[5].MaxNumKey=0;
		
		_Columns[5].Property="_testoperator";
		_Columns[6].IsPrimary=false;
		_Columns[6].IsIdentity=false;
		_Columns[6].MaxNumKey=0;
		
		_Columns[6].Property="_flags";
		_indexes=new IndexDefinition[]{
		new IndexDefinition("rmclasstrigbucket1",new ColumnDefinition[]{_Columns[0]},DbSpace.Default)};
		// Marks the key index unique, so a database built from this definition allows one row per
		// classtrigbucketid.
		_indexes[0].IsUnique=true;
		_tableDefinition=new TableDefinition("rmclasstrigbucket",_Columns,_indexes,DbSpace.Default,typeof(rmclasstrigbucket),"dranerel");
		
		return _tableDefinition;
		}
		#endregion

		public static class Columns
		{
			/// <summary>
			/// Creating these handles reads _tableDef, which runs the outer static initializer
			/// first if it has not already run.
			/// </summary>
			public static readonly IntegerColumn CLASSTRIGBUCKETID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSTRIGBUCKETID, _tableDef);
			public static readonly IntegerColumn CLASTRIGGERID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASTRIGGERID, _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCEID, _tableDef);
			/// <summary>
			/// CharColumn matches the Char type of testvalue in the definition; targetaddress below
			/// follows the same rule.
			/// </summary>
			public static readonly CharColumn TESTVALUE = DatabaseColumn.Create<CharColumn>(ColumnNames.TESTVALUE, _tableDef);
			public static readonly CharColumn TARGETADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.TARGETADDRESS, _tableDef);
			public static readonly IntegerColumn TESTOPERATOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TESTOPERATOR, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All lists the seven handles in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CLASSTRIGBUCKETID, CLASTRIGGERID, SEQUENCEID, TESTVALUE, TARGETADDRESS, TESTOPERATOR, FLAGS);
		}

		public static class ColumnNames
		{
			public const string CLASSTRIGBUCKETID = "classtrigbucketid";
			public const string CLASTRIGGERID = "clastriggerid";
			public const string SEQUENCEID = "sequenceid";
			public const string TESTVALUE = "testvalue";
			public const string TARGETADDRESS = "targetaddress";
			public const string TESTOPERATOR = "testoperator";
			public const string FLAGS = "flags";
		}
		
	}

}
