using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace FenteLor
{
	#region Class giprocedure

	/// <summary>
	/// This class models the giprocedure table and will only contain the columns
	/// of the giprocedure table that you have specified in your schema configuration
	/// file, Schema.config.
	/// See DataObject for help on retrieving, saving, deleting, attaching and
	/// querying data.
	/// </summary>
	[Serializable]
	public sealed class giprocedure : DataObject
	{
		#region Data Members

		/// <summary>
		/// This private static member stores the table definition.
		/// </summary>
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion // Data Members

		#region Protected Methods

		/// <summary>
		/// Returns the TableDefinition for this database table.
		/// </summary>
		/// <returns>TableDefinition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion // Protected Methods

		#region Properties

		/// <summary>
		/// Backing field for the primary key. Zero means no key has been assigned yet, and
		/// SetMaxnumKey relies on that to decide whether to generate one.
		/// </summary>
		private long _giprocedurenum;
		/// <summary>
		/// This property represents the column db_giprocedurenum in the database, which is a column of type NUMERIC.
		/// This column is part of the primary key for the corresponding table.
		/// </summary>
		public long giprocedurenum
		{
			get
			{
				return _giprocedurenum;
			}

			set
			{
				// The string passed here must stay equal to the property name. Rename both
				// together, or the change is reported under a stale name.
				this.setFieldIfDifferent<long>(ref _giprocedurenum, value, "giprocedurenum");
			}
		}

		private long _chtnum;
		/// <summary>
		/// This property represents the column db_chtnum in the database, which is a column of type NUMERIC.
		/// </summary>
		public long chtnum
		{
			get
			{
				return _chtnum;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _chtnum, value, "chtnum");
			}
		}

		private long _maxrptrevnum;
		/// <summary>
		/// This property represents the column db_maxrptrevnum in the database, which is a column of type NUMERIC.
		/// </summary>
		public long maxrptrevnum
		{
			get
			{
				return _maxrptrevnum;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _maxrptrevnum, value, "maxrptrevnum");
			}
		}

		/// <summary>
		/// Starts at the shared default date rather than DateTime.MinValue, so an unset procedure
		/// date has the same value as other unset dates in the schema.
		/// </summary>
		private DateTime _proceduredate = Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// This property represents the column db_proceduredate in the database, which is a column of type DATE.
		/// </summary>
		public DateTime proceduredate
		{
			get
			{
				return _proceduredate;
			}

			set
			{
				this.setFieldIfDifferent<DateTime>(ref _proceduredate, value, "proceduredate");
			}
		}

		private long _giproctypenum;
		/// <summary>
		/// This property represents the column db_giproctypenum in the database, which is a column of type NUMERIC.
		/// </summary>
		public long giproctypenum
		{
			get
			{
				return _giproctypenum;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _giproctypenum, value, "giproctypenum");
			}
		}

		private long _flags;
		/// <summary>
		/// This property represents the column db_flags in the database, which is a column of type NUMERIC.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _flags, value, "flags");
			}
		}

		/// <summary>
		/// Defaults to the shared default string rather than null, so an unset visit number still
		/// maps to a non-null value. The column holds at most 24 characters.
		/// </summary>
		private string _visitnumber = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_visitnumber in the database, which is a column of type CHAR.
		/// </summary>
		public string visitnumber
		{
			get
			{
				return _visitnumber;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _visitnumber, value, "visitnumber");
			}
		}

		private long _status;
		/// <summary>
		/// This property represents the column db_status in the database, which is a column of type NUMERIC.
		/// </summary>
		public long status
		{
			get
			{
				return _status;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _status, value, "status");
			}
		}

		private string _inscompanyid = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_inscompanyid in the database, which is a column of type CHAR.
		/// </summary>
		public string inscompanyid
		{
			get
			{
				return _inscompanyid;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _inscompanyid, value, "inscompanyid");
			}
		}

		private string _inscompanyname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_inscompanyname in the database, which is a column of type CHAR.
		/// </summary>
		public string inscompanyname
		{
			get
			{
				return _inscompanyname;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _inscompanyname, value, "inscompanyname");
			}
		}

		/// <summary>
		/// This static property represents the name of the giprocedure table
		/// in the database. You should use this instead of hard-coding the table
		/// name in your queries.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The cache is filled on first use from the class name. The class name must
				// therefore stay identical to the table name given in initTableDef. If two threads
				// race here, both write the same value, so the outcome does not change.
				if (_tableName == null)
					_tableName = typeof(giprocedure).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Required no-arg constructor.
		/// </summary>
		public giprocedure()
		{
		}

		#endregion // Constructor

		#region Class Methods

		/// <summary>
		/// Initializes the columns and column mapping for the object
		/// </summary>
		/// <param name="builder"></param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is mapped by ref to its column, so reads and writes go straight into the
			// backing fields and skip the property setters. Every field added to the class needs a
			// matching line here and an entry in initTableDef.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _giprocedurenum, Columns.GIPROCEDURENUM);
				objectMapper.MapColumn(ref _chtnum, Columns.CHTNUM);
				objectMapper.MapColumn(ref _maxrptrevnum, Columns.MAXRPTREVNUM);
				objectMapper.MapColumn(ref _proceduredate, Columns.PROCEDUREDATE);
				objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _visitnumber, Columns.VISITNUMBER);
				objectMapper.MapColumn(ref _status, Columns.STATUS);
				objectMapper.MapColumn(ref _inscompanyid, Columns.INSCOMPANYID);
				objectMapper.MapColumn(ref _inscompanyname, Columns.INSCOMPANYNAME);
			});
		}

		/// <summary>
		/// Initializes the max num key for any primary key that is a legacy key 
		/// and has not been initialized yet.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero is treated as unassigned. A caller that sets a nonzero key before saving keeps
			// that key. A row whose real key is 0 would be given a new one.
			if( this.giprocedurenum == 0 )
			{
				// The key comes from the legacy counter for this table, not from a database
				// identity. This is why IsIdentity is false on the key column.
				this.giprocedurenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIProcedureNum);
			}
		}

		/// <summary>
		/// Determines if this table requires non-standard key generation, such as composite legacy keys
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// A single key column is filled by SetMaxnumKey, so the standard key path is
				// enough.
				return false;
			}
		}

		#endregion // Class Methods

		#region Data and Index Definitions

		/// <summary>
		/// Initializes the table definition for this table.
		/// </summary>
		internal static TableDefinition initTableDef()
		{
			#region Column Definitions

			// The following statements create each of the individual column
			// definitions for this table. Each ColumnDefinition specifies
			// the name of the column and its type.
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[10];

			// ColumnDefinition for db_giprocedurenum
			columnDefinitions[0] = new ColumnDefinition( "giprocedurenum", DataType.Integer );
			columnDefinitions[0].Property = "_giprocedurenum";
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			// Only the primary key column carries a nonzero MaxNumKey, which ties it to the legacy
			// key counter. Every other column uses 0.
			columnDefinitions[0].MaxNumKey = 691;

			// ColumnDefinition for db_chtnum
			columnDefinitions[1] = new ColumnDefinition( "chtnum", DataType.Integer );
			columnDefinitions[1].Property = "_chtnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;

			// ColumnDefinition for db_maxrptrevnum
			columnDefinitions[2] = new ColumnDefinition( "maxrptrevnum", DataType.Integer );
			columnDefinitions[2].Property = "_maxrptrevnum";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;

			// ColumnDefinition for db_proceduredate
			columnDefinitions[3] = new ColumnDefinition( "proceduredate", DataType.DateTime );
			columnDefinitions[3].Property = "_proceduredate";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;

			// ColumnDefinition for db_giproctypenum
			columnDefinitions[4] = new ColumnDefinition( "giproctypenum", DataType.Integer );
			columnDefinitions[4].Property = "_giproctypenum";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;

			// ColumnDefinition for db_flags
			columnDefinitions[5] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefinitions[5].Property = "_flags";
			columnDefinitions[5].IsPrimary = false;
			columnDefinitions[5].IsIdentity = false;
			columnDefinitions[5].MaxNumKey = 0;

			// ColumnDefinition for db_visitnumber
			columnDefinitions[6] = new ColumnDefinition( "visitnumber", DataType.StringFixedLength , 24);
			columnDefinitions[6].Property = "_visitnumber";
			columnDefinitions[6].IsPrimary = false;
			columnDefinitions[6].IsIdentity = false;
			columnDefinitions[6].MaxNumKey = 0;

			// ColumnDefinition for db_status
			columnDefinitions[7] = new ColumnDefinition( "status", DataType.Integer );
			columnDefinitions[7].Property = "_status";
			columnDefinitions[7].IsPrimary = false;
			columnDefinitions[7].IsIdentity = false;
			columnDefinitions[7].MaxNumKey = 0;

			// ColumnDefinition for db_inscompanyid
			columnDefinitions[8] = new ColumnDefinition( "inscompanyid", DataType.StringFixedLength , 20);
			columnDefinitions[8].Property = "_inscompanyid";
			columnDefinitions[8].IsPrimary = false;
			columnDefinitions[8].IsIdentity = false;
			columnDefinitions[8].MaxNumKey = 0;

			// ColumnDefinition for db_inscompanyname
			columnDefinitions[9] = new ColumnDefinition( "inscompanyname", DataType.StringFixedLength , 100);
			columnDefinitions[9].Property = "_inscompanyname";
			columnDefinitions[9].IsPrimary = false;
			columnDefinitions[9].IsIdentity = false;
			columnDefinitions[9].MaxNumKey = 0;

			#endregion // Column Definitions


			#region Index Definitions

			// The following statements create each of the individual index
			// definitions for this table. Each IndexDefinition specifies the
			// name of the index and the columns that make up the index. The
			// name of the index does not have to match the name of the index
			// in the underlying database.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];

			// IndexDefinition for db_giprocedurepk
			indexDefinitions[0] = new IndexDefinition( "giprocedure1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.dranerel );
			// Unique on the key column alone, so two procedures can never share a giprocedurenum.
			indexDefinitions[0].IsUnique = true;

			#endregion // Index Definitions


			// now create the table definition
			return new TableDefinition( "giprocedure"
				, columnDefinitions
				, indexDefinitions
				, DbSpace.dranerel
				, typeof(giprocedure)
				, "dranerel"
			);
		}
		#endregion // Data and Index Definitions

		#region Columns

		/// <summary>
		/// These column objects are built from _tableDef. The first use of this class therefore
		/// depends on the outer static initializer having built the table definition.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GIPROCEDURENUM = DatabaseColumn.Create<IntegerColumn>("giprocedurenum", _tableDef);
			public static readonly IntegerColumn CHTNUM = DatabaseColumn.Create<IntegerColumn>("chtnum", _tableDef);
			public static readonly IntegerColumn MAXRPTREVNUM = DatabaseColumn.Create<IntegerColumn>("maxrptrevnum", _tableDef);
			public static readonly DateTimeColumn PROCEDUREDATE = DatabaseColumn.Create<DateTimeColumn>("proceduredate", _tableDef);
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly CharColumn VISITNUMBER = DatabaseColumn.Create<CharColumn>("visitnumber", _tableDef);
			public static readonly IntegerColumn STATUS = DatabaseColumn.Create<IntegerColumn>("status", _tableDef);
			public static readonly CharColumn INSCOMPANYID = DatabaseColumn.Create<CharColumn>("inscompanyid", _tableDef);
			public static readonly CharColumn INSCOMPANYNAME = DatabaseColumn.Create<CharColumn>("inscompanyname", _tableDef);

			/// <summary>
			/// The All list follows the same order as the column definitions and must list every
			/// column once.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				GIPROCEDURENUM,
				CHTNUM,
				MAXRPTREVNUM,
				PROCEDUREDATE,
				GIPROCTYPENUM,
				FLAGS,
				VISITNUMBER,
				STATUS,
				INSCOMPANYID,
				INSCOMPANYNAME
			});
		}

		/// <summary>
		/// This nested static class contains the names of the columns for the
		/// corresponding table.  It is always a good idea to use these fields
		/// when building queries where you need the name of a column.
		/// </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// This constant represents the name of "giprocedurenum" for the
			/// associated database table.
			/// </summary>
			public const string GIPROCEDURENUM = "giprocedurenum";

			/// <summary>
			/// This constant represents the name of "chtnum" for the
			/// associated database table.
			/// </summary>
			public const string CHTNUM = "chtnum";

			/// <summary>
			/// This constant represents the name of "maxrptrevnum" for the
			/// associated database table.
			/// </summary>
			public const string MAXRPTREVNUM = "maxrptrevnum";

			/// <summary>
			/// This constant represents the name of "proceduredate" for the
			/// associated database table.
			/// </summary>
			public const string PROCEDUREDATE = "proceduredate";

			/// <summary>
			/// This constant represents the name of "giproctypenum" for the
			/// associated database table.
			/// </summary>
			public const string GIPROCTYPENUM = "giproctypenum";

			/// <summary>
			/// This constant represents the name of "flags" for the
			/// associated database table.
			/// </summary>
			public const string FLAGS = "flags";

			/// <summary>
			/// This constant represents the name of "visitnumber" for the
			/// associated database table.
			/// </summary>
			public const string VISITNUMBER = "visitnumber";

			/// <summary>
			/// This constant represents the name of "status" for the
			/// associated database table.
			/// </summary>
			public const string STATUS = "status";

			/// <summary>
			/// This constant represents the name of "inscompanyid" for the
			/// associated database table.
			/// </summary>
			public const string INSCOMPANYID = "inscompanyid";

			/// <summary>
			/// This constant represents the name of "inscompanyname" for the
			/// associated database table.
			/// </summary>
			public const string INSCOMPANYNAME = "inscompanyname";
		}

		#endregion // Columns		

	} // end of giprocedure class
	#endregion // Class giprocedure

} // end of FenteLor namespace
