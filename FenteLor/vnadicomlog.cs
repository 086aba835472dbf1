using System;
using System.Collections.Generic;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// A class that represents a record in the vnadicomlog table.
	/// </summary>
	[Serializable()]
	public sealed class vnadicomlog : DataObject
	{
		#region Fields

		/// <summary>
		/// Every numeric field starts at zero. For this field, zero means no record number has been
		/// assigned yet, and SetMaxnumKey tests for exactly that.
		/// </summary>
		private long _vnadicomlognum;
		private long _usernum;
		private long _registernum;
		/// <summary>
		/// String and date fields start at the shared defaults rather than null, so a new record
		/// maps defined values for columns that were never set.
		/// </summary>
		private DateTime _logdate = Common.Default.ONBASE_DEFAULT_DATETIME;
		private long _severityflag;
		private long _actionnum;
		private long _subactionnum;
		private long _tracelvl;
		private string _messagetext = Common.Default.ONBASE_DEFAULT_STRING;

		/// <summary>
		/// The table definition is built once, when the type is first used. The nested Columns
		/// class reads it, so it must exist before any column object is created.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion //Fields

		#region Constructors

		public vnadicomlog()
		{
		}

		#endregion //Constructors

		#region DataObject Overrides

		/// <summary>
		/// Returns the the table definition
		/// </summary>
		/// <returns>The table definition</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// Every instance returns the same shared definition, so nothing here may change it per
			// record.
			return _tableDef;
		}

		/// <summary>
		/// Indicates whether keys are generated in a non-standard way.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// False leaves key assignment to SetMaxnumKey below rather than to a custom
				// scheme.
				return false;
			}
		}

		#endregion //DataObject Overrides

		#region Table Definition

		/// <summary>
		/// Builds the definition of the vnadicomlog table.
		/// </summary>
		/// <returns>The table definition</returns>
		internal static TableDefinition initTableDef()
		{
			// The position of each entry matters. The index below takes its column by array
			// position, so inserting or reordering entries changes which column is indexed.
			ColumnDefinition[] columns = new ColumnDefinition[]
			{
				new ColumnDefinition(ColumnNames.VNADICOMLOGNUM, DataType.Integer) { Property = nameof(_vnadicomlognum), IsPrimary = true, IsIdentity = false, MaxNumKey = 942 },
				new ColumnDefinition(ColumnNames.USERNUM, DataType.Integer) { Property = nameof(_usernum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.REGISTERNUM, DataType.Integer) { Property = nameof(_registernum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.LOGDATE, DataType.DateTime) { Property = nameof(_logdate), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.SEVERITYFLAG, DataType.Integer) { Property = nameof(_severityflag), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.ACTIONNUM, DataType.Integer) { Property = nameof(_actionnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.SUBACTIONNUM, DataType.Integer) { Property = nameof(_subactionnum), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.TRACELVL, DataType.Integer) { Property = nameof(_tracelvl), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 },
				new ColumnDefinition(ColumnNames.MESSAGETEXT, DataType.Char, 200) { Property = nameof(_messagetext), IsPrimary = false, IsIdentity = false, MaxNumKey = 0 }
			};

			// A unique index on the record number column, so two log rows cannot share one number.
			// It is placed in the logging space, like the table itself.
			IndexDefinition[] indexes = new IndexDefinition[]
			{
				new IndexDefinition("vnadicomlog1", new ColumnDefinition[] { columns[0] }, DbSpace.Logging) { IsUnique = true }
			};

			// The table name given here matches the class name, which TableName returns. Renaming
			// the class would make the two differ.
			return new TableDefinition("vnadicomlog", columns, indexes, DbSpace.Logging, typeof(vnadicomlog), "dranerel");
		}

		#endregion //Table Definition

		#region Properties

		/// <summary>
		/// The value of the vnadicomlognum column.
		/// </summary>
		/// <value>A long representing the vnadicomlognum value.</value>
		public long vnadicomlognum
		{
			get
			{
				return _vnadicomlognum;
			}
			set
			{
				// Every setter passes its column name along with the value, so a change stays tied
				// to the column it belongs to.
				setFieldIfDifferent(ref _vnadicomlognum, value, ColumnNames.VNADICOMLOGNUM);
			}
		}
		
		/// <summary>
		/// The value of the usernum column.
		/// </summary>
		/// <value>A long representing the usernum value.</value>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
			}
		}
		
		/// <summary>
		/// The value of the registernum column.
		/// </summary>
		/// <value>A long representing the registernum value.</value>
		public long registernum
		{
			get
			{
				return _registernum;
			}
			set
			{
				setFieldIfDifferent(ref _registernum, value, ColumnNames.REGISTERNUM);
			}
		}
		
		/// <summary>
		/// The value of the logdate column.
		/// </summary>
		/// <value>A date-time representing the logdate value.</value>
		public DateTime logdate
		{
			get
			{
				return _logdate;
			}
			set
			{
				setFieldIfDifferent(ref _logdate, value, ColumnNames.LOGDATE);
			}
		}
		
		/// <summary>
		/// The value of the severityflag column.
		/// </summary>
		/// <value>A long representing the severityflag value.</value>
		public long severityflag
		{
			get
			{
				return _severityflag;
			}
			set
			{
				setFieldIfDifferent(ref _severityflag, value, ColumnNames.SEVERITYFLAG);
			}
		}
		
		/// <summary>
		/// The value of the actionnum column.
		/// </summary>
		/// <value>A long representing the actionnum value.</value>
		public long actionnum
		{
			get
			{
				return _actionnum;
			}
			set
			{
				setFieldIfDifferent(ref _actionnum, value, ColumnNames.ACTIONNUM);
			}
		}
		
		/// <summary>
		/// The value of the subactionnum column.
		/// </summary>
		/// <value>A long representing the subactionnum value.</value>
		public long subactionnum
		{
			get
			{
				return _subactionnum;
			}
			set
			{
				setFieldIfDifferent(ref _subactionnum, value, ColumnNames.SUBACTIONNUM);
			}
		}
		
		/// <summary>
		/// The value of the tracelvl column.
		/// </summary>
		/// <value>A long representing the tracelvl value.</value>
		public long tracelvl
		{
			get
			{
				return _tracelvl;
			}
			set
			{
				setFieldIfDifferent(ref _tracelvl, value, ColumnNames.TRACELVL);
			}
		}
		
		/// <summary>
		/// The value of the messagetext column.
		/// </summary>
		/// <value>A string representing the messagetext value.</value>
		public string messagetext
		{
			get
			{
				return _messagetext;
			}
			set
			{
				setFieldIfDifferent(ref _messagetext, value, ColumnNames.MESSAGETEXT);
			}
		}
		

		/// <summary>
		/// Filled on first read of TableName and reused afterwards.
		/// </summary>
		private static string _tableName;
		
		/// <summary>
		/// The name of the table in the database to which this type is mapped.
		/// </summary>
		/// <value>A string containing the name of the table in the database.</value>
		public static string TableName
		{
			get
			{
				// The class name is used as the table name. Racing first reads can only store the
				// same string.
				if( _tableName == null )
					_tableName = typeof(vnadicomlog).Name;
					
				return _tableName;

			}
		}
		

		#endregion // Properties

		#region Key Generation

		/// <summary>
		/// Initializes the properties that represent columns
		/// </summary>
		/// <param name="builder">The builder in use.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Create the map to map between database columns and object properties
			builder.SetMapAction(objectMapper =>
			{
				// Map each column in the table to the corresponding object property
				objectMapper.MapColumn(ref _vnadicomlognum, Columns.VNADICOMLOGNUM);
				// Each field is paired with its column object here. A field left out of this map
				// is not copied between the record and its row.
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _registernum, Columns.REGISTERNUM);
				objectMapper.MapColumn(ref _logdate, Columns.LOGDATE);
				objectMapper.MapColumn(ref _severityflag, Columns.SEVERITYFLAG);
				objectMapper.MapColumn(ref _actionnum, Columns.ACTIONNUM);
				objectMapper.MapColumn(ref _subactionnum, Columns.SUBACTIONNUM);
				objectMapper.MapColumn(ref _tracelvl, Columns.TRACELVL);
				objectMapper.MapColumn(ref _messagetext, Columns.MESSAGETEXT);
			});
		}

		/// <summary>
		/// Generates a legacy maxnum key.
		/// </summary>
		/// <param name="dataSourceName">The datasource name.</param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is treated as unassigned. A number already set by a caller or loaded from a row
			// is kept, and only a new record draws a fresh number from the legacy key generator.
			if( vnadicomlognum == 0 )
				vnadicomlognum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.VNADICOMLogNum);
		}

		#endregion // Key Generation

		#region Columns

		/// <summary>
		/// The columns of the vnadicomlog table.
		/// </summary>
		public static class Columns
		{
			/// <summary>
			/// These column objects are built from the shared table definition, so each name must
			/// match an entry in initTableDef.
			/// </summary>
			public static readonly IntegerColumn VNADICOMLOGNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.VNADICOMLOGNUM, _tableDef);
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			public static readonly IntegerColumn REGISTERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.REGISTERNUM, _tableDef);
			public static readonly DateTimeColumn LOGDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.LOGDATE, _tableDef);
			public static readonly IntegerColumn SEVERITYFLAG = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEVERITYFLAG, _tableDef);
			public static readonly IntegerColumn ACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.ACTIONNUM, _tableDef);
			public static readonly IntegerColumn SUBACTIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SUBACTIONNUM, _tableDef);
			public static readonly IntegerColumn TRACELVL = DatabaseColumn.Create<IntegerColumn>(ColumnNames.TRACELVL, _tableDef);
			public static readonly CharColumn MESSAGETEXT = DatabaseColumn.Create<CharColumn>(ColumnNames.MESSAGETEXT, _tableDef);
			/// <summary>
			/// All lists every column in definition order. A column added to the table must also be
			/// added here to be included.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] { VNADICOMLOGNUM, USERNUM, REGISTERNUM, LOGDATE, SEVERITYFLAG, ACTIONNUM, SUBACTIONNUM, TRACELVL, MESSAGETEXT });
		}

		/// <summary>
		/// The column names of the vnadicomlog table.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These strings are the stored column names, shared by the definition, the setters and
			/// the column objects.
			/// </summary>
			public const string VNADICOMLOGNUM = "vnadicomlognum";
			public const string USERNUM = "usernum";
			public const string REGISTERNUM = "registernum";
			public const string LOGDATE = "logdate";
			public const string SEVERITYFLAG = "severityflag";
			public const string ACTIONNUM = "actionnum";
			public const string SUBACTIONNUM = "subactionnum";
			public const string TRACELVL = "tracelvl";
			public const string MESSAGETEXT = "messagetext";
		}

		#endregion // Columns
	}
}
