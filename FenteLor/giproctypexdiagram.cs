using Meldanix.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace FenteLor
{
	#region Class giproctypexdiagram

	/// <summary>
	/// This class models the giproctypexdiagram table and will only contain the columns
	/// of the giproctypexdiagram table that you have specified in your schema configuration
	/// file, Schema.config.
	/// See DataObject for help on retrieving, saving, deleting, attaching and
	/// querying data.
	/// </summary>
	[Serializable]
	public sealed class giproctypexdiagram : DataObject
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
		/// This is a plain column here, not a key. Many rows can share one procedure type number,
		/// one for each linked diagram item.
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

		private long _itemnum;
		/// <summary>
		/// This property represents the column db_itemnum in the database, which is a column of type NUMERIC.
		/// </summary>
		public long itemnum
		{
			get
			{
				return _itemnum;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _itemnum, value, "itemnum");
			}
		}

		private long _isenabled;
		/// <summary>
		/// This property represents the column db_isenabled in the database, which is a column of type NUMERIC.
		/// </summary>
		public long isenabled
		{
			get
			{
				return _isenabled;
			}

			set
			{
				this.setFieldIfDifferent<long>(ref _isenabled, value, "isenabled");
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
		/// This static property represents the name of the giproctypexdiagram table
		/// in the database. You should use this instead of hard-coding the table
		/// name in your queries.
		/// </summary>
		public static string TableName
		{
			get
			{
				// Uses the class name as the table name, so the two must stay identical.
				if (_tableName == null)
					_tableName = typeof(giproctypexdiagram).Name;
				return _tableName;
			}
		}
		private static string _tableName;

		#endregion // Properties

		#region Constructor

		/// <summary>
		/// Required no-arg constructor.
		/// </summary>
		public giproctypexdiagram()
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
			// Every column is mapped. With no primary key, a row is identified only by its column
			// values.
			builder.SetMapAction(objectMapper => 
			{
				objectMapper.MapColumn(ref _giproctypenum, Columns.GIPROCTYPENUM);
				objectMapper.MapColumn(ref _itemnum, Columns.ITEMNUM);
				objectMapper.MapColumn(ref _isenabled, Columns.ISENABLED);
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
				// No key is generated at all, so non-standard key generation is not needed either.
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
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[4];

			// ColumnDefinition for db_giproctypenum
			columnDefinitions[0] = new ColumnDefinition( "giproctypenum", DataType.Integer );
			columnDefinitions[0].Property = "_giproctypenum";
			// No column is marked primary, so this link table has no key of its own.
			columnDefinitions[0].IsPrimary = false;
			columnDefinitions[0].IsIdentity = false;
			columnDefinitions[0].MaxNumKey = 0;

			// ColumnDefinition for db_itemnum
			columnDefinitions[1] = new ColumnDefinition( "itemnum", DataType.Integer );
			columnDefinitions[1].Property = "_itemnum";
			columnDefinitions[1].IsPrimary = false;
			columnDefinitions[1].IsIdentity = false;
			columnDefinitions[1].MaxNumKey = 0;

			// ColumnDefinition for db_isenabled
			columnDefinitions[2] = new ColumnDefinition( "isenabled", DataType.Integer );
			columnDefinitions[2].Property = "_isenabled";
			columnDefinitions[2].IsPrimary = false;
			columnDefinitions[2].IsIdentity = false;
			columnDefinitions[2].MaxNumKey = 0;

			// ColumnDefinition for db_flags
			columnDefinitions[3] = new ColumnDefinition( "flags", DataType.Integer );
			columnDefinitions[3].Property = "_flags";
			columnDefinitions[3].IsPrimary = false;
			columnDefinitions[3].IsIdentity = false;
			columnDefinitions[3].MaxNumKey = 0;

			#endregion // Column Definitions


			#region Index Definitions

			// The following statements create each of the individual index
			// definitions for this table. Each IndexDefinition specifies the
			// name of the index and the columns that make up the index. The
			// name of the index does not have to match the name of the index
			// in the underlying database.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			// This index covers the procedure type number and, unlike the ones on the type and
			// procedure tables, is not marked unique. Duplicates are expected because one type
			// links to many items.
			indexDefinitions[0] = new IndexDefinition( "giproctypexdiagram1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.sysmgmt );
			#endregion
			// now create the table definition
			return new TableDefinition( "giproctypexdiagram"
				, columnDefinitions
				, indexDefinitions
				, DbSpace.sysmgmt
				, typeof(giproctypexdiagram)
				, "dranerel"
			);
		}
		#endregion // Data and Index Definitions

		#region Columns

		/// <summary>
		/// These columns are built from _tableDef and depend on the outer static initializer having
		/// run first.
		/// </summary>
		public static class Columns
		{
			public static readonly IntegerColumn GIPROCTYPENUM = DatabaseColumn.Create<IntegerColumn>("giproctypenum", _tableDef);
			public static readonly IntegerColumn ITEMNUM = DatabaseColumn.Create<IntegerColumn>("itemnum", _tableDef);
			public static readonly IntegerColumn ISENABLED = DatabaseColumn.Create<IntegerColumn>("isenabled", _tableDef);
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>("flags", _tableDef);

			/// <summary>
			/// Lists all four columns in definition order.
			/// </summary>
			public static readonly AllColumns All = DatabaseColumn.Create((IEnumerable<DatabaseColumn>)new DatabaseColumn[] {
				GIPROCTYPENUM,
				ITEMNUM,
				ISENABLED,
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
			/// This constant represents the name of "itemnum" for the
			/// associated database table.
			/// </summary>
			public const string ITEMNUM = "itemnum";

			/// <summary>
			/// This constant represents the name of "isenabled" for the
			/// associated database table.
			/// </summary>
			public const string ISENABLED = "isenabled";

			/// <summary>
			/// This constant represents the name of "flags" for the
			/// associated database table.
			/// </summary>
			public const string FLAGS = "flags";
		}

		#endregion // Columns		

	} // end of giproctypexdiagram class
	#endregion // Class giproctypexdiagram

} // end of FenteLor namespace
