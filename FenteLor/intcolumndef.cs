/*
 * Maps a twelve-column record named intcolumndef onto a sealed DataObject: four name strings, a
 * type name, remarks and six integer attributes of a column. The static TableDefinition built by
 * initTableDef is created first, and every Columns entry is made from it, so queries can name
 * columns through typed objects. Each instance keeps one private field per column. Public setters
 * go through the base class helper, while the delegate registered in InitializeColumns hands those
 * same fields by reference to the mapper. No column is declared as a key, and the key-generation
 * override is empty.
 */
using System;
using System.Collections.Generic;
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// Sealed, so no subclass can add columns. Adding one here means changing six places together:
	/// a field, a property, a Columns entry, a ColumnNames constant, a map call and a
	/// ColumnDefinition.
	/// </summary>
	[Serializable]
	[DoNotCreateTable(@"This table is a record")]
	public sealed class intcolumndef : DataObject
	{
		/// <summary>
		/// Typed column handles. Each one reads the outer _tableDef, which is set before this
		/// nested class can read it, because touching a static field of intcolumndef runs that
		/// type's static initializer first. initTableDef must therefore never read Columns, or the
		/// circular start-up would give these entries a null definition.
		/// </summary>
		public static class Columns
		{
			public static readonly CharColumn SZQUALIFIER = DatabaseColumn.Create<CharColumn>(FenteLor.intcolumndef.ColumnNames.SZQUALIFIER, _tableDef);
			public static readonly CharColumn SZOWNER = DatabaseColumn.Create<CharColumn>(FenteLor.intcolumndef.ColumnNames.SZOWNER, _tableDef);
			public static readonly CharColumn SZTABLENAME = DatabaseColumn.Create<CharColumn>(FenteLor.intcolumndef.ColumnNames.SZTABLENAME, _tableDef);
			public static readonly CharColumn SZCOLNAME = DatabaseColumn.Create<CharColumn>(FenteLor.intcolumndef.ColumnNames.SZCOLNAME, _tableDef);
			public static readonly IntegerColumn DATATYPE = DatabaseColumn.Create<IntegerColumn>(FenteLor.intcolumndef.ColumnNames.DATATYPE, _tableDef);
			public static readonly CharColumn SZTYPENAME = DatabaseColumn.Create<CharColumn>(FenteLor.intcolumndef.ColumnNames.SZTYPENAME, _tableDef);
			public static readonly IntegerColumn PRECISION = DatabaseColumn.Create<IntegerColumn>(FenteLor.intcolumndef.ColumnNames.PRECISION, _tableDef);
			public static readonly IntegerColumn LENGTH = DatabaseColumn.Create<IntegerColumn>(FenteLor.intcolumndef.ColumnNames.LENGTH, _tableDef);
			public static readonly IntegerColumn SCALE = DatabaseColumn.Create<IntegerColumn>(FenteLor.intcolumndef.ColumnNames.SCALE, _tableDef);
			public static readonly IntegerColumn RADIX = DatabaseColumn.Create<IntegerColumn>(FenteLor.intcolumndef.ColumnNames.RADIX, _tableDef);
			public static readonly IntegerColumn NULLABLE = DatabaseColumn.Create<IntegerColumn>(FenteLor.intcolumndef.ColumnNames.NULLABLE, _tableDef);
			public static readonly CharColumn SZREMARKS = DatabaseColumn.Create<CharColumn>(FenteLor.intcolumndef.ColumnNames.SZREMARKS, _tableDef);
			/// <summary>
			/// Lists the twelve columns in the same order as the ColumnDefinition array and the map
			/// delegate.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { SZQUALIFIER, SZOWNER, SZTABLENAME, SZCOLNAME, DATATYPE, SZTYPENAME, PRECISION, LENGTH, SCALE, RADIX, NULLABLE, SZREMARKS });
		}

		/// <summary>
		/// Used both to create the Columns handles and to tag setter calls. Each value must equal
		/// the literal given to the matching ColumnDefinition in initTableDef, since the two are
		/// written separately.
		/// </summary>
		public static class ColumnNames
		{
			public const string SZQUALIFIER = "szqualifier";
			public const string SZOWNER = "szowner";
			public const string SZTABLENAME = "sztablename";
			public const string SZCOLNAME = "szcolname";
			public const string DATATYPE = "datatype";
			public const string SZTYPENAME = "sztypename";
			public const string PRECISION = "precision";
			public const string LENGTH = "length";
			public const string SCALE = "scale";
			public const string RADIX = "radix";
			public const string NULLABLE = "nullable";
			public const string SZREMARKS = "szremarks";
		}

		/// <summary>
		/// String fields start at the shared Default string constant instead of C#'s null. The long
		/// fields below keep the language default of zero.
		/// </summary>
		private string _szqualifier = Default.ONBASE_DEFAULT_STRING;

		public string	szqualifier 
		{ 
			get { return _szqualifier; } 
			set
			{ 
				// Writes go through the base helper with the column name rather than assigning
				// _szqualifier directly. Every setter below repeats this pattern.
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
		/// The column is declared DataType.Int in initTableDef, yet the field is a long. The same
		/// pairing holds for every integer column in this record.
		/// </summary>
		private long _datatype;

		public long	datatype 
		{ 
			get { return _datatype; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _datatype, value, ColumnNames.DATATYPE); 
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
		
		private long _precision;

		public long	precision 
		{ 
			get { return _precision; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _precision, value, ColumnNames.PRECISION); 
			} 
		}
		
		private long _length;

		public long	length 
		{ 
			get { return _length; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _length, value, ColumnNames.LENGTH); 
			} 
		}
		
		private long _scale;

		public long	scale 
		{ 
			get { return _scale; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _scale, value, ColumnNames.SCALE); 
			} 
		}
		
		private long _radix;

		public long	radix 
		{ 
			get { return _radix; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _radix, value, ColumnNames.RADIX); 
			} 
		}
		
		private long _nullable;

		public long	nullable 
		{ 
			get { return _nullable; } 
			set
			{ 
				base.setFieldIfDifferent<long>(ref _nullable, value, ColumnNames.NULLABLE); 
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
		
		/// <summary>
		/// Built once by the static initializer and shared by every instance. GetTableDefinition
		/// returns this object, and every Columns entry is created from it.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;
		/// <summary>
		/// Computed on first read from the CLR type name, giving "intcolumndef" without the
		/// namespace. That matches the first argument passed to TableDefinition in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(FenteLor.intcolumndef).Name;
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
			// Each backing field is passed by reference together with its Columns handle, so the
			// mapper can read or assign the field directly, bypassing the property setters and
			// setFieldIfDifferent.
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper) {
			            			objectMapper.MapColumn(ref _szqualifier, FenteLor.intcolumndef.Columns.SZQUALIFIER);
			            			objectMapper.MapColumn(ref _szowner, FenteLor.intcolumndef.Columns.SZOWNER);
			            			objectMapper.MapColumn(ref _sztablename, FenteLor.intcolumndef.Columns.SZTABLENAME);
			            			objectMapper.MapColumn(ref _szcolname, FenteLor.intcolumndef.Columns.SZCOLNAME);
			            			objectMapper.MapColumn(ref _datatype, FenteLor.intcolumndef.Columns.DATATYPE);
			            			objectMapper.MapColumn(ref _sztypename, FenteLor.intcolumndef.Columns.SZTYPENAME);
			            			objectMapper.MapColumn(ref _precision, FenteLor.intcolumndef.Columns.PRECISION);
			            			objectMapper.MapColumn(ref _length, FenteLor.intcolumndef.Columns.LENGTH);
			            			objectMapper.MapColumn(ref _scale, FenteLor.intcolumndef.Columns.SCALE);
			            			objectMapper.MapColumn(ref _radix, FenteLor.intcolumndef.Columns.RADIX);
			            			objectMapper.MapColumn(ref _nullable, FenteLor.intcolumndef.Columns.NULLABLE);
			            			objectMapper.MapColumn(ref _szremarks, FenteLor.intcolumndef.Columns.SZREMARKS);
			            		});
		}
		
		/// <summary>
		/// Left empty, consistent with every ColumnDefinition declaring MaxNumKey = 0 and none
		/// being primary or identity.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		public override bool UseNonStandardKeyGeneration { get { return false; }}
		
		internal static TableDefinition initTableDef()
		{
			// Char columns get an explicit width, 129 for the names and type name and 255 for
			// remarks, while Int columns take none. The empty IndexDefinition array and the lack
			// of any primary column mean the definition declares no key or index. Each Property
			// string spells a private field name exactly, so renaming a field means updating its
			// string here too.
			TableDefinition tableDef = new TableDefinition(@"intcolumndef", new ColumnDefinition[]{
			 new ColumnDefinition(@"szqualifier", DataType.Char, 129) 
			 { Property = @"_szqualifier" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szowner", DataType.Char, 129) 
			 { Property = @"_szowner" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"sztablename", DataType.Char, 129) 
			 { Property = @"_sztablename" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szcolname", DataType.Char, 129) 
			 { Property = @"_szcolname" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"datatype", DataType.Int) 
			 { Property = @"_datatype" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"sztypename", DataType.Char, 129) 
			 { Property = @"_sztypename" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"precision", DataType.Int) 
			 { Property = @"_precision" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"length", DataType.Int) 
			 { Property = @"_length" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"scale", DataType.Int) 
			 { Property = @"_scale" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"radix", DataType.Int) 
			 { Property = @"_radix" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"nullable", DataType.Int) 
			 { Property = @"_nullable" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			 new ColumnDefinition(@"szremarks", DataType.Char, 255) 
			 { Property = @"_szremarks" , IsPrimary = false, IsIdentity = false, MaxNumKey = 0},
			},new IndexDefinition[]{			},DbSpace.Default, 
			typeof(FenteLor.intcolumndef), "dranerel");
			return tableDef;
		}
	}
}
