/*
 * Maps one row of the eisserializationrule table, keyed on the integer eisserliznrulenum, with a
 * CHAR 250 eisgwnamespace and three more integer columns. The shared static table definition feeds
 * the Columns class. InitializeColumns binds those columns to the backing fields by reference.
 * Setters hand each change to the base helper with its ColumnNames constant. SetMaxnumKey
 * generates the key from KeyGenerator only while it is still zero; an assigned key is never
 * replaced.
 */
using System;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;

namespace FenteLor
{
	/// <summary>
	/// Data object for table: eisserializationrule
	/// </summary>
	[Serializable]
	public sealed partial class eisserializationrule : DataObject
	{
		public eisserializationrule()
		{
		}

		#region table definition
		[NonSerialized()]
		private static TableDefinition _tableDef = eisserializationrule.initTableDef();
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		#endregion  // table definition

		#region fields
		private long _eisserliznrulenum;
		/// <summary>
		/// The only string field, starting at the library's default constant; the four long fields
		/// start at 0.
		/// </summary>
		private string _eisgwnamespace = Common.Default.ONBASE_DEFAULT_STRING;
		private long _eisgwoperationnum;
		private long _formattype;
		private long _flags;
		#endregion  // fields

		#region properties
		public long eisserliznrulenum 
		{
			get
			{
				return _eisserliznrulenum;
			}
			set
			{
				// Passes the backing field by reference with the column name, so direct writes to
				// _eisserliznrulenum bypass the helper.
				setFieldIfDifferent<long>(ref _eisserliznrulenum, value, ColumnNames.EISSERLIZNRULENUM);
			}
		}
		
		public string eisgwnamespace 
		{
			get
			{
				return _eisgwnamespace;
			}
			set
			{
				setFieldIfDifferent<string>(ref _eisgwnamespace, value, ColumnNames.EISGWNAMESPACE);
			}
		}
		
		public long eisgwoperationnum 
		{
			get
			{
				return _eisgwoperationnum;
			}
			set
			{
				setFieldIfDifferent<long>(ref _eisgwoperationnum, value, ColumnNames.EISGWOPERATIONNUM);
			}
		}
		
		public long formattype 
		{
			get
			{
				return _formattype;
			}
			set
			{
				setFieldIfDifferent<long>(ref _formattype, value, ColumnNames.FORMATTYPE);
			}
		}
		
		public long flags 
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent<long>(ref _flags, value, ColumnNames.FLAGS);
			}
		}
		
		private static string _tableName;
		/// <summary>
		/// Returns the name of the underlying table to which this
		/// data object is mapped (default if not otherwise qualified).
		/// </summary>
		public static string TableName 
		{
			get 
			{
				if (_tableName == null)
				{
					// Cached after the first read; yields "eisserializationrule", which matches
					// the literal used in initTableDef only while the class keeps that name.
					_tableName = typeof(eisserializationrule).Name;
				}
				return _tableName;
			}
		}
		#endregion  // properties

		#region static columns
		/// <summary>
		/// All of the columns from this table.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn EISSERLIZNRULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EISSERLIZNRULENUM, _tableDef);

			/// <summary>
			/// CharColumn here matches the CHAR 250 type declared for this column in initTableDef.
			/// </summary>
			public static readonly CharColumn EISGWNAMESPACE = DatabaseColumn.Create<CharColumn>(ColumnNames.EISGWNAMESPACE, _tableDef);

			public static readonly IntegerColumn EISGWOPERATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.EISGWOPERATIONNUM, _tableDef);

			public static readonly IntegerColumn FORMATTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FORMATTYPE, _tableDef);

			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);

			/// <summary>
			/// Holds the five columns in the same order as cols and the map action.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[]{ EISSERLIZNRULENUM, EISGWNAMESPACE, EISGWOPERATIONNUM, FORMATTYPE, FLAGS });
		}
		#endregion // static columns

		#region Table Column Names
		public static class ColumnNames
		{
			public const string EISSERLIZNRULENUM = "eisserliznrulenum";
			public const string EISGWNAMESPACE = "eisgwnamespace";
			public const string EISGWOPERATIONNUM = "eisgwoperationnum";
			public const string FORMATTYPE = "formattype";
			public const string FLAGS = "flags";

		}
		#endregion

		//-------------------------------------
		// Overriden
		//-------------------------------------
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// map the database columns to the data members of the database object
			builder.SetMapAction(delegate(IDataObjectMapper objectMapper)
			{
				// Reading or writing a row goes through these by-reference bindings, not through
				// the property setters.
				objectMapper.MapColumn(ref _eisserliznrulenum, Columns.EISSERLIZNRULENUM);
				objectMapper.MapColumn(ref _eisgwnamespace, Columns.EISGWNAMESPACE);
				objectMapper.MapColumn(ref _eisgwoperationnum, Columns.EISGWOPERATIONNUM);
				objectMapper.MapColumn(ref _formattype, Columns.FORMATTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});

		}

		// Max key     1331 
		public override void SetMaxnumKey(string dataSourceName)
		{
			// For example, a rule created with eisserliznrulenum 0 is given a generated number
			// under this table's LegacyKeys entry, while a rule holding 7 keeps 7; the assignment
			// uses the property, so it also runs the setter helper.
			if (this.eisserliznrulenum == 0)
			{
				this.eisserliznrulenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.EISSerializationRuleNum);
			}
		}

		/// <summary>
		/// Returns false, the same value as the other three data objects.
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }


		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] cols = 
			{
			new ColumnDefinition("eisserliznrulenum", DataType.INTEGER)
			{
				// Primary key with MaxNumKey 1331; every other column has IsPrimary false and
				// MaxNumKey 0. The Property strings repeat the backing field names exactly.
				Property="_eisserliznrulenum" , 
				IsPrimary=true ,
				IsIdentity=false ,
				MaxNumKey=1331
			},
			new ColumnDefinition("eisgwnamespace", DataType.CHAR , 250){
				Property="_eisgwnamespace" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("eisgwoperationnum", DataType.INTEGER)
			{
				Property="_eisgwoperationnum" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("formattype", DataType.INTEGER)
			{
				Property="_formattype" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			},
			new ColumnDefinition("flags", DataType.INTEGER)
			{
				Property="_flags" , 
				IsPrimary=false ,
				IsIdentity=false ,
				MaxNumKey=0
			}
			};

			IndexDefinition[] indexes = 
			{
			new IndexDefinition("eisserializationrule1", new ColumnDefinition[]{ cols[0] }, DbSpace.Table){
				// Unique index on cols[0], the key column, so moving that column in the array
				// would change what is indexed.
				IsUnique=true
			}
			};

			// Same "dranerel" owner and DbSpace.Table storage area as the other integration tables.
			return new TableDefinition("eisserializationrule" ,  cols , indexes , DbSpace.Table , typeof( eisserializationrule ) , @"dranerel" );
		}
	}
}
