/*
 * Maps a twelve-column record named intindexdef onto a sealed DataObject. The columns are the
 * owning table's qualifier, owner and name, a nonunique value, the index qualifier and name, a
 * datatype code, a sequence number, a column name, a one-character collation, a cardinality and a
 * page count. The class-wide TableDefinition from initTableDef is returned by GetTableDefinition
 * and underpins the typed Columns handles. Instance fields reach the mapper by reference through
 * the delegate set in InitializeColumns, while public setters route through the base helper.
 * Nothing is declared as a key or index, and key generation is left empty.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	[Serializable]
	[DoNotCreateTable(@"This table is a record")]
	public sealed class intindexdef : DataObject
	{
		/// <summary>
		/// Each handle reads the outer _tableDef. Touching that static field first runs the outer
		/// type's initializer, so the definition already exists here. If initTableDef ever read
		/// Columns, the start-up would become circular and these handles would receive null.
		/// </summary>
		public static class Columns
		{
			public static readonly CharColumn SZQUALIFIER = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.SZQUALIFIER, _tableDef);
			public static readonly CharColumn SZOWNER = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.SZOWNER, _tableDef);
			public static readonly CharColumn SZTABLENAME = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.SZTABLENAME, _tableDef);
			public static readonly IntegerColumn NONUNIQUE = DatabaseColumn.Create<IntegerColumn>(FenteLor.intindexdef.ColumnNames.NONUNIQUE, _tableDef);
			public static readonly CharColumn SZINDEXQUALIFIER = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.SZINDEXQUALIFIER, _tableDef);
			public static readonly CharColumn SZINDEXNAME = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.SZINDEXNAME, _tableDef);
			public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>(FenteLor.intindexdef.ColumnNames.DATATYPE, _tableDef);
			public static readonly IntegerColumn SEQUENCE = DatabaseColumn.Create<IntegerColumn>(FenteLor.intindexdef.ColumnNames.SEQUENCE, _tableDef);
			public static readonly CharColumn SZCOLNAME = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.SZCOLNAME, _tableDef);
			public static readonly CharColumn COLLATION = DatabaseColumn.Create<CharColumn>(FenteLor.intindexdef.ColumnNames.COLLATION, _tableDef);
			public static readonly IntegerColumn CARDINALITY = DatabaseColumn.Create<IntegerColumn>(FenteLor.intindexdef.ColumnNames.CARDINALITY, _tableDef);
			public static readonly IntegerColumn PAGES = DatabaseColumn.Create<IntegerColumn>(FenteLor.intindexdef.ColumnNames.PAGES, _tableDef);
			/// <summary>
			/// Keeps the twelve columns in the same order as initTableDef and the map delegate.
			/// szcolname sits ninth here, unlike its position in intcolumndef.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SZQUALIFIER, SZOWNER, SZTABLENAME, NONUNIQUE, SZINDEXQUALIFIER, SZINDEXNAME, DATATYPE, SEQUENCE, SZCOLNAME, COLLATION, CARDINALITY, PAGES });
		}

		/// <summary>
		/// These names feed both the Columns handles and the setter calls. They must stay equal to
		/// the separately written literals in initTableDef; for example "nonunique" appears in both
		/// places.
		/// </summary>
		public static class ColumnNames
		{
			public const string SZQUALIFIER = "szqualifier";
			public const string SZOWNER = "szowner";
			public const string SZTABLENAME = "sztablename";
			public const string NONUNIQUE = "nonunique";
			public const string SZINDEXQUALIFIER = "szindexqualifier";
			public const string SZINDEXNAME = "szindexname";
			public const string DATATYPE = "datatype";
			public const string SEQUENCE = "sequence";
			public const string SZCOLNAME = "szcolname";
			public const string COLLATION = "collation";
			public const string CARDINALITY = "cardinality";
			public const string PAGES = "pages";
		}

		/// <summary>
		/// String fields begin at the shared Default string constant, while each long field begins
		/// at zero.
		/// </summary>
		private string _szqualifier = Default.ONBASE_DEFAULT_STRING;

		public string	szqualifier 
		{ 
			get { return _szqualifier; } 
			set
			{ 
				// The setter passes the field by reference plus its column name to the base helper
				// instead of assigning it. Every property in this class follows the same shape.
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
		
		/// <summary>
		/// Declared DataType.Int in the table definition but held as a long. datatype, sequence,
		/// cardinality and pages follow the same pairing.
		/// </summary>
		private long _nonunique;

		public long	nonunique 
		{ 
			get { return _nonunique; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _nonunique, value, ColumnNames.NONUNIQUE); 
			} 
		}
		
		private string _szindexqualifier = Default.ONBASE_DEFAULT_STRING;

		public string	szindexqualifier 
		{ 
			get { return _szindexqualifier; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _szindexqualifier, value, ColumnNames.SZINDEXQUALIFIER); 
			} 
		}
		
		private string _szindexname = Default.ONBASE_DEFAULT_STRING;

		public string	szindexname 
		{ 
			get { return _szindexname; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _szindexname, value, ColumnNames.SZINDEXNAME); 
			} 
		}
		
		private long _datatype;

		public long	datatype 
		{ 
			get { return _datatype; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _datatype, value, ColumnNames.DATATYPE); 
			} 
		}
		
		private long _sequence;

		public long	sequence 
		{ 
			get { return _sequence; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _sequence, value, ColumnNames.SEQUENCE); 
			} 
		}
		
		private string _szcolname = Default.ONBASE_DEFAULT_STRING;

		public string	szcolname 
		{ 
			get { return _szcolname; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _szcolname, value, ColumnNames.SZCOLNAME); 
			} 
		}
		
		/// <summary>
		/// Also starts at the shared default string, but its ColumnDefinition allows a width of
		/// only 1, against 129 for the name columns.
		/// </summary>
		private string _collation = Default.ONBASE_DEFAULT_STRING;

		public string	collation 
		{ 
			get { return _collation; } 
			set
			{ 
				base.setFieldIfDifferent<string>(ref _collation, value, ColumnNames.COLLATION); 
			} 
		}
		
		private long _cardinality;

		public long	cardinality 
		{ 
			get { return _cardinality; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _cardinality, value, ColumnNames.CARDINALITY); 
			} 
		}
		
		private long _pages;

		public long	pages 
		{ 
			get { return _pages; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _pages, value, ColumnNames.PAGES); 
			} 
		}
		
		/// <summary>
		/// One TableDefinition per process, shared by all instances. GetTableDefinition hands it
		/// out, and every Columns entry is created from it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Filled on first read from typeof(intindexdef).Name, which yields "intindexdef". That is
		/// the same text passed as the table name to TableDefinition.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(FenteLor.intindexdef).Name;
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
			// The delegate pairs each private field, by reference, with its typed column. The
			// mapper can therefore read or overwrite the field without going through the property
			// setter or the base helper.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
			            			objectMapper.MapColumn(ref _szqualifier, FenteLor.intindexdef.Columns.SZQUALIFIER);
			            			objectMapper.MapColumn(ref _szowner, FenteLor.intindexdef.Columns.SZOWNER);
			            			objectMapper.MapColumn(ref _sztablename, FenteLor.intindexdef.Columns.SZTABLENAME);
			            			objectMapper.MapColumn(ref _nonunique, FenteLor.intindexdef.Columns.NONUNIQUE);
			            			objectMapper.MapColumn(ref _szindexqualifier, FenteLor.intindexdef.Columns.SZINDEXQUALIFIER);
			            			objectMapper.MapColumn(ref _szindexname, FenteLor.intindexdef.Columns.SZINDEXNAME);
			            			objectMapper.MapColumn(ref _datatype, FenteLor.intindexdef.Columns.DATATYPE);
			            			objectMapper.MapColumn(ref _sequence, FenteLor.intindexdef.Columns.SEQUENCE);
			            			objectMapper.MapColumn(ref _szcolname, FenteLor.intindexdef.Columns.SZCOLNAME);
			            			objectMapper.MapColumn(ref _collation, FenteLor.intindexdef.Columns.COLLATION);
			            			objectMapper.MapColumn(ref _cardinality, FenteLor.intindexdef.Columns.CARDINALITY);
			            			objectMapper.MapColumn(ref _pages, FenteLor.intindexdef.Columns.PAGES);
			            		});
		}
		
		/// <summary>
		/// Empty. This fits a definition where every column has MaxNumKey = 0 and none is primary
		/// or identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}
		
		internal static TableDefinition initTableDef()
		{
			// Widths are 129 for every name column and 1 for collation, and Int columns carry no
			// width. The IndexDefinition array is empty. Each Property string names a private
			// field exactly, so a field rename must be mirrored here.
			TableDefinition tableDef = new TableDefinition(@"intindexdef", new ColumnDefinition[]{
			 new ColumnDefinition(@"szqualifier", DataType.Char, 129) 
			 { Property = @"_szqualifier" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szowner", DataType.Char, 129) 
			 { Property = @"_szowner" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"sztablename", DataType.Char, 129) 
			 { Property = @"_sztablename" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"nonunique", DataType.Int) 
			 { Property = @"_nonunique" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szindexqualifier", DataType.Char, 129) 
			 { Property = @"_szindexqualifier" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szindexname", DataType.Char, 129) 
			 { Property = @"_szindexname" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"datatype", DataType.Int) 
			 { Property = @"_datatype" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"sequence", DataType.Int) 
			 { Property = @"_sequence" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szcolname", DataType.Char, 129) 
			 { Property = @"_szcolname" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"collation", DataType.Char, 1) 
			 { Property = @"_collation" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"cardinality", DataType.Int) 
			 { Property = @"_cardinality" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"pages", DataType.Int) 
			 { Property = @"_pages" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			},new IndexDefinition[]{			},DbSpace.Default, 
			typeof(FenteLor.intindexdef), "dranerel");
			return tableDef;
		}
	}
}
