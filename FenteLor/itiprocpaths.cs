/*
 * Maps the itiprocpaths row for an institution onto an object holding an institution number, four
 * path strings, a creditsfirst number and four dates. Properties read the private fields and send
 * writes through setFieldIfDifferent. InitializeColumns binds all ten fields by reference to typed
 * columns from the nested Columns class. A static table definition built at type initialization
 * makes institution the sole primary key and adds a unique index on it. String and date fields
 * start from shared defaults in FenteLor.Common.Default, so a new object starts with no null
 * string.
 */
using System;
using Meldanix.Data;
using FenteLor;
namespace FenteLor {
	[Serializable()]
	public sealed class itiprocpaths : DataObject
	{
		private long _institution;
		/// <summary>
		/// The four path strings share this default and are declared as CHAR 255 in initTableDef.
		/// </summary>
		private string _allitemspath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _statuspath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _reinstatepath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _checkmatchpath = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// A plain long starting at 0, mapped to an INTEGER column.
		/// </summary>
		private long _creditsfirst;
		/// <summary>
		/// The four date fields start from the shared default DateTime rather than
		/// default(DateTime).
		/// </summary>
		private DateTime _reinstatedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _repassdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _dailyitemsdate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _deletedate = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private static String _tableName;
		/// <summary>
		/// Assigned by initTableDef during type initialization; every field in the Columns class
		/// below reads it.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();

		protected internal override Meldanix.Data.TableDefinition GetTableDefinition() {
			return _tableDef;
		}
		public long institution
		{
			get
			{
				return _institution;
			}
			set
			{
				// Writes go through the base class with the field by reference and the property
				// name; the other nine setters do the same.
				setFieldIfDifferent<long>(ref _institution, value, "institution");
			} 
		}
		public string allitemspath
		{
			get
			{
				return _allitemspath;
			}
			set
			{
				// Accepts a string of any length; the 255-character size is declared only in
				// initTableDef.
				setFieldIfDifferent<string>(ref _allitemspath, value, "allitemspath");
			} 
		}
		public string statuspath
		{
			get
			{
				return _statuspath;
			}
			set
			{
				setFieldIfDifferent<string>(ref _statuspath, value, "statuspath");
			} 
		}
		public string reinstatepath
		{
			get
			{
				return _reinstatepath;
			}
			set
			{
				setFieldIfDifferent<string>(ref _reinstatepath, value, "reinstatepath");
			} 
		}
		public string checkmatchpath
		{
			get
			{
				return _checkmatchpath;
			}
			set
			{
				setFieldIfDifferent<string>(ref _checkmatchpath, value, "checkmatchpath");
			} 
		}
		public long creditsfirst
		{
			get
			{
				return _creditsfirst;
			}
			set
			{
				setFieldIfDifferent<long>(ref _creditsfirst, value, "creditsfirst");
			} 
		}
		public DateTime reinstatedate
		{
			get
			{
				return _reinstatedate;
			}
			set
			{
				// DateTime is a value type, so the field receives its own copy of value.
				setFieldIfDifferent<DateTime>(ref _reinstatedate, value, "reinstatedate");
			} 
		}
		public DateTime repassdate
		{
			get
			{
				return _repassdate;
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _repassdate, value, "repassdate");
			} 
		}
		public DateTime dailyitemsdate
		{
			get
			{
				return _dailyitemsdate;
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _dailyitemsdate, value, "dailyitemsdate");
			} 
		}
		public DateTime deletedate
		{
			get
			{
				return _deletedate;
			}
			set
			{
				setFieldIfDifferent<DateTime>(ref _deletedate, value, "deletedate");
			} 
		}
		public static String TableName
		{
			get
			{
				// Filled on first read with typeof(itiprocpaths).Name, which equals the table name
				// literal in initTableDef.
				if( _tableName == null )
				{
					_tableName = typeof(itiprocpaths).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(DatabaseColumnBuilder builder) {
			// Ten MapColumn calls, one per field, in the same order as Columns.All; each ref
			// targets this instance's field through the captured this.
			builder.SetMapAction(objectMapper =>{
				objectMapper.MapColumn( ref this._institution, Columns.INSTITUTION );
				objectMapper.MapColumn( ref this._allitemspath, Columns.ALLITEMSPATH );
				objectMapper.MapColumn( ref this._statuspath, Columns.STATUSPATH );
				objectMapper.MapColumn( ref this._reinstatepath, Columns.REINSTATEPATH );
				objectMapper.MapColumn( ref this._checkmatchpath, Columns.CHECKMATCHPATH );
				objectMapper.MapColumn( ref this._creditsfirst, Columns.CREDITSFIRST );
				objectMapper.MapColumn( ref this._reinstatedate, Columns.REINSTATEDATE );
				objectMapper.MapColumn( ref this._repassdate, Columns.REPASSDATE );
				objectMapper.MapColumn( ref this._dailyitemsdate, Columns.DAILYITEMSDATE );
				objectMapper.MapColumn( ref this._deletedate, Columns.DELETEDATE );
			});
		}
		/// <summary>
		/// Empty body; institution, the only key column, has MaxNumKey 0 and IsIdentity false.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName) {
		}
		public override bool UseNonStandardKeyGeneration {
			get {
				return false;
			}
		}
		public static class Columns
		{
			/// <summary>
			/// The column classes follow the DataType in initTableDef: INTEGER to IntegerColumn,
			/// CHAR to CharColumn, DATETIME to DateTimeColumn. Changing a column's type means
			/// editing both places.
			/// </summary>
			public static readonly IntegerColumn INSTITUTION = DatabaseColumn.Create<IntegerColumn>( nameof(itiprocpaths.institution), _tableDef );
			public static readonly CharColumn ALLITEMSPATH = DatabaseColumn.Create<CharColumn>( nameof(itiprocpaths.allitemspath), _tableDef );
			public static readonly CharColumn STATUSPATH = DatabaseColumn.Create<CharColumn>( nameof(itiprocpaths.statuspath), _tableDef );
			public static readonly CharColumn REINSTATEPATH = DatabaseColumn.Create<CharColumn>( nameof(itiprocpaths.reinstatepath), _tableDef );
			public static readonly CharColumn CHECKMATCHPATH = DatabaseColumn.Create<CharColumn>( nameof(itiprocpaths.checkmatchpath), _tableDef );
			public static readonly IntegerColumn CREDITSFIRST = DatabaseColumn.Create<IntegerColumn>( nameof(itiprocpaths.creditsfirst), _tableDef );
			public static readonly DateTimeColumn REINSTATEDATE = DatabaseColumn.Create<DateTimeColumn>( nameof(itiprocpaths.reinstatedate), _tableDef );
			public static readonly DateTimeColumn REPASSDATE = DatabaseColumn.Create<DateTimeColumn>( nameof(itiprocpaths.repassdate), _tableDef );
			public static readonly DateTimeColumn DAILYITEMSDATE = DatabaseColumn.Create<DateTimeColumn>( nameof(itiprocpaths.dailyitemsdate), _tableDef );
			public static readonly DateTimeColumn DELETEDATE = DatabaseColumn.Create<DateTimeColumn>( nameof(itiprocpaths.deletedate), _tableDef );
			/// <summary>
			/// All lists the ten columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create( new DatabaseColumn[] {
				INSTITUTION,
				ALLITEMSPATH,
				STATUSPATH,
				REINSTATEPATH,
				CHECKMATCHPATH,
				CREDITSFIRST,
				REINSTATEDATE,
				REPASSDATE,
				DAILYITEMSDATE,
				DELETEDATE,
			} );
		}

		public static class ColumnNames
		{
			/// <summary>
			/// These are compile-time constants, so they can appear where a constant is required,
			/// unlike the readonly Columns fields.
			/// </summary>
			public const string INSTITUTION = nameof(itiprocpaths.institution);
			public const string ALLITEMSPATH = nameof(itiprocpaths.allitemspath);
			public const string STATUSPATH = nameof(itiprocpaths.statuspath);
			public const string REINSTATEPATH = nameof(itiprocpaths.reinstatepath);
			public const string CHECKMATCHPATH = nameof(itiprocpaths.checkmatchpath);
			public const string CREDITSFIRST = nameof(itiprocpaths.creditsfirst);
			public const string REINSTATEDATE = nameof(itiprocpaths.reinstatedate);
			public const string REPASSDATE = nameof(itiprocpaths.repassdate);
			public const string DAILYITEMSDATE = nameof(itiprocpaths.dailyitemsdate);
			public const string DELETEDATE = nameof(itiprocpaths.deletedate);
		}

		internal static TableDefinition initTableDef()
		{
			var columns = new ColumnDefinition[] { 
				new ColumnDefinition("institution", DataType.INTEGER)
				{
					// Property names the private field as text, so renaming a field needs this
					// string changed; institution is the only column with IsPrimary true.
					Property = "_institution",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("allitemspath", DataType.CHAR, 255 )
				{
					Property = "_allitemspath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("statuspath", DataType.CHAR, 255 )
				{
					Property = "_statuspath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("reinstatepath", DataType.CHAR, 255 )
				{
					Property = "_reinstatepath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("checkmatchpath", DataType.CHAR, 255 )
				{
					Property = "_checkmatchpath",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("creditsfirst", DataType.INTEGER)
				{
					Property = "_creditsfirst",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("reinstatedate", DataType.DATETIME)
				{
					Property = "_reinstatedate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("repassdate", DataType.DATETIME)
				{
					Property = "_repassdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("dailyitemsdate", DataType.DATETIME)
				{
					Property = "_dailyitemsdate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new ColumnDefinition("deletedate", DataType.DATETIME)
				{
					Property = "_deletedate",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Unique index on columns[0] alone, which is institution, the same single column as
			// the primary key, so there is at most one row per institution value.
			var indexes = new IndexDefinition[] {
			new IndexDefinition("itiprocpaths1", new ColumnDefinition[]{ columns[0] }, DbSpace.DRANEREL_DATA_DEFAULT) { IsUnique = true }
			};
			// Passes the table name, the columns, the one index, the default data space, the class
			// type and the final "dranerel" argument.
			return new TableDefinition( "itiprocpaths", columns, indexes, DbSpace.DRANEREL_DATA_DEFAULT, typeof(itiprocpaths), "dranerel" );
		}
	}
}
