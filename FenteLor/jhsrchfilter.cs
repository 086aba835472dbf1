/*
 * Maps one search filter row to the jhsrchfilter table. initTableDef builds the table definition
 * once, when the type is first used, and the Columns class, GetTableDefinition and the field
 * mapping in InitializeColumns all rely on that one shared definition. Property setters all go
 * through setFieldIfDifferent. When SetMaxnumKey is called, it fills a 0 key from the legacy key
 * generator. jhsrchfilterxdoctype refers to rows here by jhsrchfilternum.
 */
using System;
using Meldanix.Data;
using Meldanix.ADCU;

namespace FenteLor
{
	#region Table Class
	/// <summary>
	/// Record for one search filter, laid out the same way as jhaddfilter. Its key comes from
	/// legacy key 1269 when it is 0.
	/// </summary>
	[Serializable()]
	public sealed class jhsrchfilter : DataObject
	{
		#region Table Reference Variables
		/// <summary>
		/// Columns below passes this field to every column it creates, so it has to be assigned
		/// first. Because it is static, all instances share one definition.
		/// </summary>
		[NonSerialized()]
		private static TableDefinition _tableDef = initTableDef();

		private static string _tableName;

		private long _jhsrchfilternum;
		private long _flags;
		#endregion

		#region Public Static Members
		/// <summary>
		/// Gets the name of the table.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Computed on the first read and cached after that. It yields "jhsrchfilter", the
				// same name passed to TableDefinition.
				if (_tableName == null)
				{
					_tableName = typeof(jhsrchfilter).Name;
				}

				return _tableName;
			}
		}
		#endregion

		#region Table Properties
		public long jhsrchfilternum
		{
			get { return _jhsrchfilternum; }
			set { setFieldIfDifferent( ref _jhsrchfilternum, value, "jhsrchfilternum" ); }
		}
		public string jhsrchfiltername
		{
			get { return _jhsrchfiltername; }
			set { setFieldIfDifferent( ref _jhsrchfiltername, value, "jhsrchfiltername" ); }
		}
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent( ref _flags, value, "flags" ); }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Each field is passed by reference, so the mapper can write into it without going through
		/// the property setters.
		/// </summary>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _jhsrchfilternum, Columns.JHSRCHFILTERNUM);
				objectMapper.MapColumn(ref _jhsrchfiltername, Columns.JHSRCHFILTERNAME);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}
		#endregion

		#nullable enable
		protected internal override TableDefinition? GetTableDefinition()
		{
			return _tableDef;
		}
		#nullable restore

		#region Table And Column Definitions
		#nullable enable
		internal static TableDefinition? initTableDef()
		{
			ColumnDefinition[] dal = new ColumnDefinition[3];

			dal[0] = new ColumnDefinition( "jhsrchfilternum", DataType.Integer );
			dal[0].Property="_jhsrchfilternum";
			dal[0].IsPrimary=true;
			dal[0].IsIdentity=false;
			// 1269 is this table's legacy key number. It sits below the 1270, 1271 and 1272 used
			// by jhindexname, jhaddfilter and jhaddfilterxdoctype, so all four stay distinct.
			dal[0].MaxNumKey=1269;

			dal[1] = new ColumnDefinition( "jhsrchfiltername", DataType.Char, 255 );
			dal[1].Property="_jhsrchfiltername";
			dal[1].IsPrimary=false;
			dal[1].IsIdentity=false;
			dal[1].MaxNumKey=0;

			dal[2] = new ColumnDefinition( "flags", DataType.Integer );
			dal[2].Property="_flags";
			dal[2].IsPrimary=false;
			dal[2].IsIdentity=false;
			dal[2].MaxNumKey=0;


			IndexDefinition[] idal = new IndexDefinition[2];

			// This unique index on the key alone keeps two rows from sharing a jhsrchfilternum.
			idal[0] = new IndexDefinition( "jhsrchfilter1", new ColumnDefinition[] { dal[0] }, DbSpace.USER_INDEX );
			idal[0].IsUnique = true;

			// This index is not unique, so search filter names may repeat.
			idal[1] = new IndexDefinition( "jhsrchfilter2", new ColumnDefinition[] { dal[1] }, DbSpace.USER_INDEX );

			return new TableDefinition( "jhsrchfilter", dal, idal, DbSpace.USER_INDEX, typeof(jhsrchfilter), "dranerel");
		}
		#nullable restore

		#endregion

		#region ColumnDefinition class
		public static class Columns
		{
			/// <summary>
			/// Each name must be spelled exactly as in initTableDef.
			/// </summary>
			public static readonly IntegerColumn JHSRCHFILTERNUM = DatabaseColumn.Create<IntegerColumn>("jhsrchfilternum", _tableDef);
			public static readonly CharColumn JHSRCHFILTERNAME = DatabaseColumn.Create<CharColumn>("jhsrchfiltername", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			/// <summary>
			/// Lists all three columns in the same order as the definition.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create(new DatabaseColumn[] { JHSRCHFILTERNUM, JHSRCHFILTERNAME, FLAGS });
		}

		public static class ColumnNames
		{
			public const string JHSRCHFILTERNUM = "jhsrchfilternum";
			public const string JHSRCHFILTERNAME = "jhsrchfiltername";
			public const string FLAGS = "flags";
		}

		#endregion


		
		/// <summary>
		/// A key that is already set is kept. Only a 0 key is replaced from the
		/// JackHenrySearchFilterNum sequence.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Set the legacy maxnum key for FenteLor.LegacyKeys.JackHenrySearchFilterNum if jhsrchfilternum is 0
			
			if( jhsrchfilternum == 0 )
			{
				// For example, a new filter left at 0 gets its key here, while one given
				// jhsrchfilternum 42 keeps 42.
				this.jhsrchfilternum = KeyGenerator.GenerateLegacyKey( dataSourceName, LegacyKeys.JackHenrySearchFilterNum );
			}
		}

		/// <summary>
		/// Starts at the shared default string rather than null.
		/// </summary>
		private string _jhsrchfiltername = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// Every table in these files returns false here.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}
	}
	#endregion
}
