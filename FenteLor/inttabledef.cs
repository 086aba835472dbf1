/*
 * Maps a five-column record named inttabledef onto a sealed DataObject: qualifier, owner, table
 * name, type name and remarks, all strings. The static TableDefinition from initTableDef is
 * created with the type, backs the typed Columns handles and is what GetTableDefinition returns.
 * Setters route writes through the base helper, and InitializeColumns hands the same private
 * fields to the mapper by reference. No key, identity or index is declared.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	[DoNotCreateTable(@"This table is a record")]
	public sealed class inttabledef : DataObject
	{
		/// <summary>
		/// Each handle reads the outer _tableDef, which the outer static initializer sets before
		/// this class can read it. initTableDef must not read Columns, or the handles would see
		/// null.
		/// </summary>
		public static class Columns
		{
			public static readonly CharColumn SZQUALIFIER = DatabaseColumn.Create<CharColumn>(FenteLor.inttabledef.ColumnNames.SZQUALIFIER, _tableDef);
			public static readonly CharColumn SZOWNER = DatabaseColumn.Create<CharColumn>(FenteLor.inttabledef.ColumnNames.SZOWNER, _tableDef);
			public static readonly CharColumn SZTABLENAME = DatabaseColumn.Create<CharColumn>(FenteLor.inttabledef.ColumnNames.SZTABLENAME, _tableDef);
			public static readonly CharColumn SZTYPENAME = DatabaseColumn.Create<CharColumn>(FenteLor.inttabledef.ColumnNames.SZTYPENAME, _tableDef);
			public static readonly CharColumn SZREMARKS = DatabaseColumn.Create<CharColumn>(FenteLor.inttabledef.ColumnNames.SZREMARKS, _tableDef);
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SZQUALIFIER, SZOWNER, SZTABLENAME, SZTYPENAME, SZREMARKS });
		}

		public static class ColumnNames
		{
			public const string SZQUALIFIER = "szqualifier";
			public const string SZOWNER = "szowner";
			public const string SZTABLENAME = "sztablename";
			public const string SZTYPENAME = "sztypename";
			public const string SZREMARKS = "szremarks";
		}

		/// <summary>
		/// Starts at the shared Default string constant rather than null; all five fields do the
		/// same.
		/// </summary>
		private string _szqualifier = Default.ONBASE_DEFAULT_STRING;

		public string	szqualifier 
		{ 
			get { return _szqualifier; } 
			set
			{ 
				// Routes the write through the base helper keyed by the column name instead of
				// assigning the field.
				base.setFieldIfDifferent<string>(ref _szqualifier, value, ColumnNames.SZQUALIFIER); 
			} 
		}
		
		private string _szowner = Default.ONBASE_DEFAULT_STRING;

		public string	szowner 
		{ 
			get { return _szowner; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _szowner, value, ColumnNames.SZOWNER); 
			} 
		}
		
		private string _sztablename = Default.ONBASE_DEFAULT_STRING;

		public string	sztablename 
		{ 
			get { return _sztablename; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _sztablename, value, ColumnNames.SZTABLENAME); 
			} 
		}
		
		private string _sztypename = Default.ONBASE_DEFAULT_STRING;

		public string	sztypename 
		{ 
			get { return _sztypename; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _sztypename, value, ColumnNames.SZTYPENAME); 
			} 
		}
		
		private string _szremarks = Default.ONBASE_DEFAULT_STRING;

		public string	szremarks 
		{ 
			get { return _szremarks; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _szremarks, value, ColumnNames.SZREMARKS); 
			} 
		}
		
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Cached on first read as typeof(inttabledef).Name, which is "inttabledef", the same name
		/// given to TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(FenteLor.inttabledef).Name;
				}

				return _tableName;
			}
		}

		protected internal override TableDefinition GetTableDefinition() 
		{
			return _tableDef;
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Passing fields by reference lets the mapper fill or read them directly, skipping the
			// property setters.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
			            			objectMapper.MapColumn(ref _szqualifier, FenteLor.inttabledef.Columns.SZQUALIFIER);
			            			objectMapper.MapColumn(ref _szowner, FenteLor.inttabledef.Columns.SZOWNER);
			            			objectMapper.MapColumn(ref _sztablename, FenteLor.inttabledef.Columns.SZTABLENAME);
			            			objectMapper.MapColumn(ref _sztypename, FenteLor.inttabledef.Columns.SZTYPENAME);
			            			objectMapper.MapColumn(ref _szremarks, FenteLor.inttabledef.Columns.SZREMARKS);
			            		});
		}
		
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}
		
		internal static TableDefinition initTableDef()
		{
			// Returned directly without a local. Names and type name are 129 wide and remarks 255,
			// and the IndexDefinition array is empty. Each Property string must match a private
			// field name exactly.
			return new TableDefinition(@"inttabledef", new ColumnDefinition[]{
			 new ColumnDefinition(@"szqualifier", DataType.Char, 129) 
			 { Property = @"_szqualifier" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szowner", DataType.Char, 129) 
			 { Property = @"_szowner" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"sztablename", DataType.Char, 129) 
			 { Property = @"_sztablename" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"sztypename", DataType.Char, 129) 
			 { Property = @"_sztypename" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szremarks", DataType.Char, 255) 
			 { Property = @"_szremarks" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			},new IndexDefinition[]{			},DbSpace.Default, 
			typeof(FenteLor.inttabledef), "dranerel");
		}
	}
}
