/*
 * Describes and maps the sigtssettings table: two fixed-length 255-character string columns and
 * one long flags column. initTableDef stores the definition in the static _tableDef, shared by
 * GetTableDefinition and the nested Columns entries, and InitializeColumns binds the backing
 * fields by reference to those entries. Property setters route through setFieldIfDifferent with
 * the column name. The table has no primary key and no index, so SetMaxnumKey has nothing to
 * generate.
 */
using Meldanix.Data;
using System;

namespace FenteLor
{
	[Serializable]
	public sealed class sigtssettings : DataObject
	{
		
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[]{
					new ColumnDefinition("serverurl", DataType.StringFixedLength, 255){ Property = nameof(_serverurl), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("testurl", DataType.StringFixedLength, 255){ Property = nameof(_testurl), IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
					new ColumnDefinition("flags", DataType.Long){ Property = nameof(_flags), IsPrimary = false, IsIdentity = false, MaxNumKey = 0}
				};
			// An empty array rather than null, since this table defines no index at all.
			IndexDefinition[] indexDefinitions = new IndexDefinition[]{
				};
			
			return new TableDefinition("sigtssettings", columnDefinitions, indexDefinitions, DbSpace.ApplicationTable, typeof(sigtssettings), "dranerel");
		}
	
		/// <summary>
		/// Both string fields start at Common.Default.ONBASE_DEFAULT_STRING and flags starts at 0.
		/// </summary>
		private string _serverurl = Common.Default.ONBASE_DEFAULT_STRING;
		private string _testurl = Common.Default.ONBASE_DEFAULT_STRING;
		private long _flags;
		
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef(); 

		private static string _tableName;

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		public string serverurl { 
			get 
			{		
				return _serverurl; 
			}
			set 
			{
				setFieldIfDifferent (ref _serverurl, value, "serverurl");
			}
		}
		public string testurl { 
			get 
			{		
				return _testurl; 
			}
			set 
			{
				setFieldIfDifferent (ref _testurl, value, "testurl");
			}
		}
		public long flags { 
			get 
			{		
				return _flags; 
			}
			set 
			{
				setFieldIfDifferent (ref _flags, value, "flags");
			}
		}
		
		/// <summary>
		/// Lazily cached class name, which matches the table name only because both are spelled the
		/// same.
		/// </summary>
		public static string TableName
		{ 
			get 
			{ 
				if(_tableName == null) 
				{
					_tableName = typeof(sigtssettings).Name;
				} 
				return _tableName;
			} 
		}	
		
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _serverurl, Columns.SERVERURL);
				objectMapper.MapColumn(ref _testurl, Columns.TESTURL);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});	
		}
		
		public static class Columns
		{
			public static readonly CharColumn SERVERURL = DatabaseColumn.Create<CharColumn>("serverurl", _tableDef);
			public static readonly CharColumn TESTURL = DatabaseColumn.Create<CharColumn>("testurl", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { SERVERURL, TESTURL, FLAGS });
		}
		
		public static class ColumnNames
		{
			public const string SERVERURL = "serverurl";
			public const string TESTURL = "testurl";
			public const string FLAGS = "flags";
		}
		
		/// <summary>
		/// Empty because no column here is primary or carries a MaxNumKey.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration => false;
	}

}
