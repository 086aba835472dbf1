using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace FenteLor
{
	#region Class giproctypxcptproc

	/// <summary>
	/// This class models the giproctypxcptproc table and will only contain the columns
	/// of the giproctypxcptproc table that you have specified in your schema configuration
	/// file, Schema.config.
	/// See DataObject for help on retrieving, saving, deleting, attaching and
	/// querying data.
	/// </summary>
	[Serializable]
	public sealed class giproctypxcptproc : DataObject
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
		/// Not a key. Repeats once for each billing procedure linked to the same type.
		/// </summary>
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

		private long _cptprocnum;
		/// <summary>
		/// This property represents the column db_cptprocnum in the database, which is a column of type NUMERIC.
		/// </summary>
		public long cptprocnum
		{
			get
			{
				return _cptprocnum;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _cptprocnum, value, "cptprocnum");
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
		/// This static property represents the name of the giproctypxcptproc table
		/// in the database. You should use this instead of hard-coding the table
		/// name in your queries.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The class name doubles as the table name, so renaming the class changes the
				// table queried.
				if (_tableName == null)
					_tableName = typeof(giproctypxcptproc).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Required no-arg constructor.
		/// </summary>
		public giproctypxcptproc()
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
			// Maps all three columns. No column is a key, so the row is told apart only by its
			// values.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
				objectMapper.MapColumn(ref _cptprocnum, Columns.CPTPROCNUM);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
			});
		}

		/// <summary>
		/// Initializes the max num key for any primary key that is a legacy key 
		/// and has not been initialized yet.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
		}

		/// <summary>
		/// Determines if this table requires non-standard key generation, such as composite legacy keys
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				// No key is generated, so the standard path suffices.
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
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[3];

			// ColumnDefinition for db_giproctypenum
			columnDefinitions[0] = new ColumnDefinition( "giproctypenum", DataType.Integer );
			columnDefinitions[0].Property = "_giproctypenum";
			// No primary column is defined, so the pair of procedure type and billing procedure is
			// the only thing telling rows apart.
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;

			// ColumnDefinition for db_cptprocnum
			columnDefinitions[1] = new ColumnDefinition( "cptprocnum", DataType.Integer );
			columnDefinitions[1].Property = "_cptprocnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;

			// ColumnDefinition for db_flags
			columnDefinitions[2] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefinitions[2].Property = "_flags";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;

			#endregion // Column Definitions


			#region Index Definitions

			// The following statements create each of the individual index
			// definitions for this table. Each IndexDefinition specifies the
			// name of the index and the columns that make up the index. The
			// name of the index does not have to match the name of the index
			// in the underlying database.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// Non-unique index on the procedure type number, since a type may link to several
			// billing procedures.
			indexDefinitions[0] = new IndexDefinition( "giproctypxcptproc1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.sysmgmt );
			#endregion
			// now create the table definition
			return new TableDefinition( "giproctypxcptproc"
				, columnDefinitions
				, indexDefinitions
				, DbSpace.sysmgmt
				, typeof(giproctypxcptproc)
				, "dranerel"
			);
		}
		#endregion // Data and Index Definitions

		#region Columns

		/// <summary>
		/// These column objects read _tableDef and rely on the outer static initializer having
		/// built it.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
			public static readonly IntegerColumn CPTPROCNUM = DatabaseColumn.Create<IntegerColumn>("cptprocnum", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists all three columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				GIPROCTYPENUM,
				CPTPROCNUM,
				FLAGS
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
			/// This constant represents the name of "cptprocnum" for the
			/// associated database table.
			/// </summary>
			public const string CPTPROCNUM = "cptprocnum";

			/// <summary>
			/// This constant represents the name of "flags" for the
			/// associated database table.
			/// </summary>
			public const string FLAGS = "flags";
		}

		#endregion // Columns		

	} // end of giproctypxcptproc class
	#endregion // Class giproctypxcptproc

} // end of FenteLor namespace
