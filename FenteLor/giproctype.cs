using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace FenteLor
{
	#region Class giproctype

	/// <summary>
	/// This class models the giproctype table and will only contain the columns
	/// of the giproctype table that you have specified in your schema configuration
	/// file, Schema.config.
	/// See DataObject for help on retrieving, saving, deleting, attaching and
	/// querying data.
	/// </summary>
	[Serializable]
	public sealed class giproctype : DataObject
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
		/// Backing field for the primary key. Zero means unassigned and triggers key generation in
		/// SetMaxnumKey.
		/// </summary>
		private long _giproctypenum;
		/// <summary>
		/// This property represents the column db_giproctypenum in the database, which is a column of type NUMERIC.
		/// This column is part of the primary key for the corresponding table.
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

		/// <summary>
		/// Defaults to the shared default string, so an unset procedure type is not null. The
		/// column holds up to 50 characters.
		/// </summary>
		private string _proctype = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_proctype in the database, which is a column of type CHAR.
		/// </summary>
		public string proctype
		{
			get
			{
				return _proctype;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _proctype, value, "proctype");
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

		private long _itemtypenum;
		/// <summary>
		/// This property represents the column db_itemtypenum in the database, which is a column of type NUMERIC.
		/// </summary>
		public long itemtypenum
		{
			get
			{
				return _itemtypenum;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _itemtypenum, value, "itemtypenum");
			}
		}

		private string _giordercode = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_giordercode in the database, which is a column of type CHAR.
		/// </summary>
		public string giordercode
		{
			get
			{
				return _giordercode;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _giordercode, value, "giordercode");
			}
		}

		/// <summary>
		/// The description column is the widest one here, at 150 characters, and the order code and
		/// system name are 50 each.
		/// </summary>
		private string _giorderdescription = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_giorderdescription in the database, which is a column of type CHAR.
		/// </summary>
		public string giorderdescription
		{
			get
			{
				return _giorderdescription;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _giorderdescription, value, "giorderdescription");
			}
		}

		private string _systemname = Common.Default.ONBASE_DEFAULT_STRING;
		/// <summary>
		/// This property represents the column db_systemname in the database, which is a column of type CHAR.
		/// </summary>
		public string systemname
		{
			get
			{
				return _systemname;
			}

			set
			{
				this.setFieldIfDifferent<string>(ref _systemname, value, "systemname");
			}
		}

		private long _isreporting;
		/// <summary>
		/// This property represents the column db_isreporting in the database, which is a column of type NUMERIC.
		/// </summary>
		public long isreporting
		{
			get
			{
				return _isreporting;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _isreporting, value, "isreporting");
			}
		}

		private long _maxvideolength;
		/// <summary>
		/// This property represents the column db_maxvideolength in the database, which is a column of type NUMERIC.
		/// </summary>
		public long maxvideolength
		{
			get
			{
				return _maxvideolength;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _maxvideolength, value, "maxvideolength");
			}
		}

		/// <summary>
		/// This static property represents the name of the giproctype table
		/// in the database. You should use this instead of hard-coding the table
		/// name in your queries.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The cached name is the class name, so the class must keep the exact table name
				// used in initTableDef.
				if (_tableName == null)
					_tableName = typeof(giproctype).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Required no-arg constructor.
		/// </summary>
		public giproctype()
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
			// Mapping goes directly to the backing fields. Keep this list in step with the column
			// definitions when adding or removing a column.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
				objectMapper.MapColumn(ref _proctype, Columns.PROCTYPE);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _itemtypenum, Columns.ITEMTYPENUM);
				objectMapper.MapColumn(ref _giordercode, Columns.GIORDERCODE);
				objectMapper.MapColumn(ref _giorderdescription, Columns.GIORDERDESCRIPTION);
				objectMapper.MapColumn(ref _systemname, Columns.SYSTEMNAME);
				objectMapper.MapColumn(ref _isreporting, Columns.ISREPORTING);
				objectMapper.MapColumn(ref _maxvideolength, Columns.MAXVIDEOLENGTH);
			});
		}

		/// <summary>
		/// Initializes the max num key for any primary key that is a legacy key 
		/// and has not been initialized yet.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key is generated only when none has been set. A nonzero value assigned by the
			// caller is kept.
			if( this.giproctypenum == 0 )
			{
				// This uses its own legacy counter, separate from the one used for procedures, so
				// the two tables number independently.
				this.giproctypenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.GIProcTypeNum);
			}
		}

		/// <summary>
		/// Determines if this table requires non-standard key generation, such as composite legacy keys
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// The single generated key column needs no special handling.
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
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[9];

			// ColumnDefinition for db_giproctypenum
			columnDefinitions[0] = new ColumnDefinition( "giproctypenum", DataType.Integer );
			columnDefinitions[0].Property = "_giproctypenum";
			columnDefinitions[0].IsPrimary = true;
			columnDefinitions[0].IsIdentity = false;
			// A nonzero MaxNumKey marks this as the legacy-keyed column, and it must agree with
			// the counter used in SetMaxnumKey.
			columnDefinitions[0].MaxNumKey = 690;

			// ColumnDefinition for db_proctype
			columnDefinitions[1] = new ColumnDefinition( "proctype", DataType.StringFixedLength , 50);
			columnDefinitions[1].Property = "_proctype";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;

			// ColumnDefinition for db_flags
			columnDefinitions[2] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefinitions[2].Property = "_flags";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;

			// ColumnDefinition for db_itemtypenum
			columnDefinitions[3] = new ColumnDefinition( "itemtypenum", DataType.Integer );
			columnDefinitions[3].Property = "_itemtypenum";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;

			// ColumnDefinition for db_giordercode
			columnDefinitions[4] = new ColumnDefinition( "giordercode", DataType.StringFixedLength , 50);
			columnDefinitions[4].Property = "_giordercode";
			columnDefinitions[4].IsPrimary = false;
			columnDefinitions[4].IsIdentity = false;
			columnDefinitions[4].MaxNumKey = 0;

			// ColumnDefinition for db_giorderdescription
			columnDefinitions[5] = new ColumnDefinition( "giorderdescription", DataType.StringFixedLength , 150);
			columnDefinitions[5].Property = "_giorderdescription";
			columnDefinitions[5].IsPrimary = false;
			columnDefinitions[5].IsIdentity = false;
			columnDefinitions[5].MaxNumKey = 0;

			// ColumnDefinition for db_systemname
			columnDefinitions[6] = new ColumnDefinition( "systemname", DataType.StringFixedLength , 50);
			columnDefinitions[6].Property = "_systemname";
			columnDefinitions[6].IsPrimary = false;
			columnDefinitions[6].IsIdentity = false;
			columnDefinitions[6].MaxNumKey = 0;

			// ColumnDefinition for db_isreporting
			columnDefinitions[7] = new ColumnDefinition( "isreporting", DataType.Integer );
			columnDefinitions[7].Property = "_isreporting";
			columnDefinitions[7].IsPrimary = false;
			columnDefinitions[7].IsIdentity = false;
			columnDefinitions[7].MaxNumKey = 0;

			// ColumnDefinition for db_maxvideolength
			columnDefinitions[8] = new ColumnDefinition( "maxvideolength", DataType.Integer );
			columnDefinitions[8].Property = "_maxvideolength";
			columnDefinitions[8].IsPrimary = false;
			columnDefinitions[8].IsIdentity = false;
			columnDefinitions[8].MaxNumKey = 0;

			#endregion // Column Definitions


			#region Index Definitions

			// The following statements create each of the individual index
			// definitions for this table. Each IndexDefinition specifies the
			// name of the index and the columns that make up the index. The
			// name of the index does not have to match the name of the index
			// in the underlying database.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];

			// IndexDefinition for db_giproctypepk
			indexDefinitions[0] = new IndexDefinition( "giproctype1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.sysmgmt );
			// Unique on the key column alone, so each procedure type number appears once.
			indexDefinitions[0].IsUnique = true;

			#endregion // Index Definitions


			// now create the table definition
			return new TableDefinition( "giproctype"
				, columnDefinitions
				, indexDefinitions
				, DbSpace.sysmgmt
				, typeof(giproctype)
				, "dranerel"
			);
		}
		#endregion // Data and Index Definitions

		#region Columns

		/// <summary>
		/// These column objects read _tableDef when this nested class is first used, so they need
		/// the outer static initializer to have run.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
			public static readonly CharColumn PROCTYPE = DatabaseColumn.Create<CharColumn>("proctype", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);
			public static readonly IntegerColumn ITEMTYPENUM = DatabaseColumn.Create<IntegerColumn>("itemtypenum", _tableDef);
			public static readonly CharColumn GIORDERCODE = DatabaseColumn.Create<CharColumn>("giordercode", _tableDef);
			public static readonly CharColumn GIORDERDESCRIPTION = DatabaseColumn.Create<CharColumn>("giorderdescription", _tableDef);
			public static readonly CharColumn SYSTEMNAME = DatabaseColumn.Create<CharColumn>("systemname", _tableDef);
			public static readonly IntegerColumn ISREPORTING = DatabaseColumn.Create<IntegerColumn>("isreporting", _tableDef);
			public static readonly IntegerColumn MAXVIDEOLENGTH = DatabaseColumn.Create<IntegerColumn>("maxvideolength", _tableDef);

			/// <summary>
			/// Same order as the column definitions, with each column listed exactly once.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				GIPROCTYPENUM,
				PROCTYPE,
				FLAGS,
				ITEMTYPENUM,
				GIORDERCODE,
				GIORDERDESCRIPTION,
				SYSTEMNAME,
				ISREPORTING,
				MAXVIDEOLENGTH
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
			/// This constant represents the name of "giproctypenum" for the
			/// associated database table.
			/// </summary>
			public const string GIPROCTYPENUM = "giproctypenum";

			/// <summary>
			/// This constant represents the name of "proctype" for the
			/// associated database table.
			/// </summary>
			public const string PROCTYPE = "proctype";

			/// <summary>
			/// This constant represents the name of "flags" for the
			/// associated database table.
			/// </summary>
			public const string FLAGS = "flags";

			/// <summary>
			/// This constant represents the name of "itemtypenum" for the
			/// associated database table.
			/// </summary>
			public const string ITEMTYPENUM = "itemtypenum";

			/// <summary>
			/// This constant represents the name of "giordercode" for the
			/// associated database table.
			/// </summary>
			public const string GIORDERCODE = "giordercode";

			/// <summary>
			/// This constant represents the name of "giorderdescription" for the
			/// associated database table.
			/// </summary>
			public const string GIORDERDESCRIPTION = "giorderdescription";

			/// <summary>
			/// This constant represents the name of "systemname" for the
			/// associated database table.
			/// </summary>
			public const string SYSTEMNAME = "systemname";

			/// <summary>
			/// This constant represents the name of "isreporting" for the
			/// associated database table.
			/// </summary>
			public const string ISREPORTING = "isreporting";

			/// <summary>
			/// This constant represents the name of "maxvideolength" for the
			/// associated database table.
			/// </summary>
			public const string MAXVIDEOLENGTH = "maxvideolength";
		}

		#endregion // Columns		

	} // end of giproctype class
	#endregion // Class giproctype

} // end of FenteLor namespace
