/*
 * Describes and maps the sigrelfields table: initTableDef builds a five-column definition with
 * three single-column indexes and no primary key, and the static _tableDef holds that one instance
 * for GetTableDefinition and the nested Columns entries alike. Each private field backs a property
 * whose setter passes the field by reference, with its column name, to setFieldIfDifferent.
 * InitializeColumns binds the same fields by reference to the Columns entries, so the mapper reads
 * and writes row values straight into this instance. SetMaxnumKey does nothing here because no
 * column is primary or carries a MaxNumKey.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigrelfields : DataObject
	{
		
		internal static TableDefinition initTableDef()
		{
			// Order matters here: the index definitions below select columns by array position, so
			// inserting or reordering an entry silently changes what each index covers. Every
			// column has IsPrimary false and MaxNumKey 0.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[]{
					new ColumnDefinition("sigfieldnum", DataType.Long){ Property = nameof(_sigfieldnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0}, 
					new ColumnDefinition("itrevnum", DataType.Long){ Property = nameof(_itrevnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("formitemnum", DataType.Long){ Property = nameof(_formitemnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("sigfieldname", DataType.StringFixedLength, 100){ Property = nameof(_sigfieldname), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("seqnum", DataType.Long){ Property = nameof(_seqnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
				};
			// Three separate indexes, on sigfieldnum (position 0), itrevnum (1) and formitemnum
			// (2); sigfieldname and seqnum are not indexed.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]{
					new IndexDefinition("sigrelfields1", new ColumnDefinition[] {columnDefinitions[0]},  DbSpace.ApplicationTable),
					new IndexDefinition("sigrelfields2", new ColumnDefinition[] {columnDefinitions[1]},  DbSpace.ApplicationTable),
					new IndexDefinition("sigrelfields3", new ColumnDefinition[] {columnDefinitions[2]},  DbSpace.ApplicationTable),
				};
			
			return new TableDefinition("sigrelfields", columnDefinitions, indexDefinitions, DbSpace.ApplicationTable, typeof(sigrelfields), "dranerel");
		}
	
		private long _sigfieldnum;
		private long _itrevnum;
		private long _formitemnum;
		/// <summary>
		/// The string field starts at Common.Default.ONBASE_DEFAULT_STRING, while the long fields
		/// start at 0.
		/// </summary>
		private string _sigfieldname = Common.Default.ONBASE_DEFAULT_STRING;
		private long _seqnum;
		
		/// <summary>
		/// Built once by the static initializer; the nested Columns class reads this field, and
		/// that first read runs this initializer before any column handle is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef(); 

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public long sigfieldnum { 
			get 
			{		
				return _sigfieldnum; 
			}
			set 
			{
				setFieldIfDifferent (ref _sigfieldnum, value, "sigfieldnum");
			}
		}
		public long itrevnum { 
			get 
			{		
				return _itrevnum; 
			}
			set 
			{
				setFieldIfDifferent (ref _itrevnum, value, "itrevnum");
			}
		}
		public long formitemnum { 
			get 
			{		
				return _formitemnum; 
			}
			set 
			{
				setFieldIfDifferent (ref _formitemnum, value, "formitemnum");
			}
		}
		public string sigfieldname { 
			get 
			{		
				return _sigfieldname; 
			}
			set 
			{
				setFieldIfDifferent (ref _sigfieldname, value, "sigfieldname");
			}
		}
		public long seqnum { 
			get 
			{		
				return _seqnum; 
			}
			set 
			{
				setFieldIfDifferent (ref _seqnum, value, "seqnum");
			}
		}
		
		/// <summary>
		/// Lazily cached class name; it matches the table name passed to TableDefinition only
		/// because the class and table share a name, so renaming the class changes this value.
		/// </summary>
		public static string TableName
		{ 
			get 
			{ 
				if(_tableName == null) 
				{
					_tableName = typeof(sigrelfields).Name;
				} 
				return _tableName;
			} 
		}	
		
		/// <summary>
		/// Each MapColumn call pairs a backing field, by reference, with its column; adding a
		/// column needs a matching ColumnDefinition, field, property, MapColumn call, Columns entry
		/// and ColumnNames constant.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _sigfieldnum, Columns.SIGFIELDNUM);
				objectMapper.MapColumn(ref _itrevnum, Columns.ITREVNUM);
				objectMapper.MapColumn(ref _formitemnum, Columns.FORMITEMNUM);
				objectMapper.MapColumn(ref _sigfieldname, Columns.SIGFIELDNAME);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
			});	
		}
		
		/// <summary>
		/// Typed handles built from _tableDef: long columns become IntegerColumn and fixed-length
		/// strings CharColumn, and All lists them in definition order.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn SIGFIELDNUM = DatabaseColumn.Create<IntegerColumn>("sigfieldnum", _tableDef);
			public static readonly IntegerColumn ITREVNUM = DatabaseColumn.Create<IntegerColumn>("itrevnum", _tableDef);
			public static readonly IntegerColumn FORMITEMNUM = DatabaseColumn.Create<IntegerColumn>("formitemnum", _tableDef);
			public static readonly CharColumn SIGFIELDNAME = DatabaseColumn.Create<CharColumn>("sigfieldname", _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>("seqnum", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SIGFIELDNUM, ITREVNUM, FORMITEMNUM, SIGFIELDNAME, SEQNUM });
		}
		
		public static class ColumnNames
		{
			public const string SIGFIELDNUM = "sigfieldnum";
			public const string ITREVNUM = "itrevnum";
			public const string FORMITEMNUM = "formitemnum";
			public const string SIGFIELDNAME = "sigfieldname";
			public const string SEQNUM = "seqnum";
		}
		
		/// <summary>
		/// Left empty since no column of this table draws a generated key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}

}
