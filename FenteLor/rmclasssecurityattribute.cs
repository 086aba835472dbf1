/*
 * Maps one row of the rmclasssecurityattribute table onto a DataObject subclass, with five integer
 * columns and two fixed-width character columns, keyed by classsecurityattributeid. initTableDef
 * builds the static TableDefinition once. The nested Columns class creates typed handles against
 * it, CharColumn for the two strings and IntegerColumn for the rest. InitializeColumns binds those
 * handles to the private fields for row mapping. Setters funnel every change through
 * setFieldIfDifferent with the column name. The string fields start at a shared default string
 * instead of null.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Xml.Serialization;

using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// Summary description for rmclasssecurityattribute.
	/// </summary>
	[Serializable]
	public sealed class rmclasssecurityattribute : DataObject
	{
		
		/// <summary>
		/// Primary key; supplied by the caller, since no key generation happens in this class.
		/// </summary>
		private long _classsecurityattributeid;

		/// <summary>
		/// Built once when the type is first touched and shared by all instances and by the Columns
		/// handles.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef=initTableDef();
		private long _classid;
		/// <summary>
		/// Starts at the shared default string from Common.Default, so a newly created object does
		/// not carry null here before any assignment.
		/// </summary>
		private string _dataaddress = Common.Default.ONBASE_DEFAULT_STRING;
		private long _rmoperator;
		private long _sequenceid;
		/// <summary>
		/// Same default as dataaddress. Nothing in this class trims the value or checks it against
		/// the column width of 100.
		/// </summary>
		private string _tokenname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		
		
		private static string _tableName;

		
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		
		
		public long classsecurityattributeid
		{
			get{return _classsecurityattributeid;}
			set
			{
				this.setFieldIfDifferent(ref _classsecurityattributeid,value,ColumnNames.CLASSSECURITYATTRIBUTEID);
			}
		}
		
		
		public long classid
		{
			get{return _classid;}
			set
			{
				this.setFieldIfDifferent(ref _classid,value,ColumnNames.CLASSID);
			}
		}
		
		
		public string dataaddress
		{
			get{return _dataaddress;}
			set
			{
				// String and long fields share the same helper pattern; only the ref field and the
				// column name differ.
				this.setFieldIfDifferent(ref _dataaddress,value,ColumnNames.DATAADDRESS);
			}
		}
		
		
		public long rmoperator
		{
			get{return _rmoperator;}
			set
			{
				// Holds a long code; this class stores it without checking it against any set of
				// allowed values.
				this.setFieldIfDifferent(ref _rmoperator,value,ColumnNames.RMOPERATOR);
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
		
		
		public string tokenname
		{
			get{return _tokenname;}
			set
			{
				this.setFieldIfDifferent(ref _tokenname,value,ColumnNames.TOKENNAME);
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
			// Lazily caches typeof(rmclasssecurityattribute).Name, which is identical to the table
			// name passed to TableDefinition below.
			get { return _tableName ?? (_tableName = typeof(rmclasssecurityattribute).Name); }
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// The seven MapColumn calls pair each private field with its handle in definition
			// order; a field left out here would not be mapped.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _classsecurityattributeid, Columns.CLASSSECURITYATTRIBUTEID);
				objectMapper.MapColumn( ref _classid, Columns.CLASSID);
				objectMapper.MapColumn( ref _dataaddress, Columns.DATAADDRESS);
				objectMapper.MapColumn( ref _rmoperator, Columns.RMOPERATOR);
				objectMapper.MapColumn( ref _sequenceid, Columns.SEQUENCEID);
				objectMapper.MapColumn( ref _tokenname, Columns.TOKENNAME);
				objectMapper.MapColumn( ref _flags, Columns.FLAGS);
			});
		}
		
		/// <summary>
		/// Empty override, so no maximum-key value is looked up or assigned for this table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			
		}

		/// <summary>
		/// Always true for this type, paired with the empty SetMaxnumKey above.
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
		
		// The third argument on the two Char columns gives their width: 255 for dataaddress and
		// 100 for tokenname.
		_Columns=new ColumnDefinition[]{
		
		
		new ColumnDefinition("classsecurityattributeid",DataType.Integer),
		new ColumnDefinition("classid",DataType.Integer),
		new ColumnDefinition("dataaddress",DataType.Char,255),
		new ColumnDefinition("rmoperator",DataType.Integer),
		new ColumnDefinition("sequenceid",DataType.Integer),
		new ColumnDefinition("tokenname",DataType.Char,100),
		new ColumnDefinition("flags",DataType.Integer)};
		
		// Only index 0, classsecurityattributeid, is primary; every Property string names the
		// matching private field.
		_Columns[0].IsPrimary=true;
		_Columns[0].IsIdentity=false;
		_Columns[0].MaxNumKey=0;
		
		_Columns[0].Property="_classsecurityattributeid";
		_Columns[1].IsPrimary=false;
		_Columns[1].IsIdentity=false;
		_Columns[1].MaxNumKey=0;
		
		_Columns[1].Property="_classid";
		_Columns[2].IsPrimary=false;
		_Columns[2].IsIdentity=false;
		_Columns[2].MaxNumKey=0;
		
		_Columns[2].Property="_dataaddress";
		_Columns[3].IsPrimary=false;
		_Columns[3].IsIdentity=false;
		_Columns[3].MaxNumKey=0;
		
		_Columns[3].Property="_rmoperator";
		_Columns[4].IsPrimary=false;
		_Columns[4].IsIdentity=false;
		_Columns[4].MaxNumKey=0;
		
		_Columns[4].Property="_sequenceid";
		_Columns[5].IsPrimary=false;
		_Columns[5].IsIdentity=false;
		_Columns[5].MaxNumKey=0;
		
		_Columns[5].Property="_tokenname";
		_Columns[6].IsPrimary=false;
		_Columns[6].IsIdentity=false;
		_Columns[6].MaxNumKey=0;
		
		_Columns[6].Property="_flags";
		// One index on the key column alone; no IsUnique assignment follows, so the
		// IndexDefinition default applies.
		_indexes=new IndexDefinition[]{
		new IndexDefinition("rmclasssecurityattribute1",new ColumnDefinition[]{_Columns[0]},DbSpace.Default)};
		_tableDefinition=new TableDefinition("rmclasssecurityattribute",_Columns,_indexes,DbSpace.Default,typeof(rmclasssecurityattribute),"dranerel");
		
		return _tableDefinition;
		}
		#endregion

		public static class Columns
		{
			/// <summary>
			/// Each handle reads _tableDef, which forces the outer static initializer to run first.
			/// </summary>
			public static readonly IntegerColumn CLASSSECURITYATTRIBUTEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSSECURITYATTRIBUTEID, _tableDef);
			public static readonly IntegerColumn CLASSID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CLASSID, _tableDef);
			/// <summary>
			/// CharColumn matches the Char type given to dataaddress in initTableDef; a handle type
			/// that disagrees with the definition would misdescribe the column.
			/// </summary>
			public static readonly CharColumn DATAADDRESS = DatabaseColumn.Create<CharColumn>(ColumnNames.DATAADDRESS, _tableDef);
			public static readonly IntegerColumn RMOPERATOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RMOPERATOR, _tableDef);
			public static readonly IntegerColumn SEQUENCEID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQUENCEID, _tableDef);
			public static readonly CharColumn TOKENNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.TOKENNAME, _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			/// <summary>
			/// All gathers the seven handles in the order of the definition array.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(CLASSSECURITYATTRIBUTEID, CLASSID, DATAADDRESS, RMOPERATOR, SEQUENCEID, TOKENNAME, FLAGS);
		}

		public static class ColumnNames
		{
			public const string CLASSSECURITYATTRIBUTEID = "classsecurityattributeid";
			public const string CLASSID = "classid";
			public const string DATAADDRESS = "dataaddress";
			public const string RMOPERATOR = "rmoperator";
			public const string SEQUENCEID = "sequenceid";
			public const string TOKENNAME = "tokenname";
			public const string FLAGS = "flags";
		}
		
	}

}
