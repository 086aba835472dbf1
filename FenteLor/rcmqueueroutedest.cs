/*
 * Maps rows of the rcmqueueroutedest table, each of which pairs two long values, rcmqueuefromnum
 * and rcmqueuetonum. A static initializer builds the table definition once, the nested Columns
 * class binds column objects to it, and InitializeColumns links the two backing fields to those
 * columns. No column is marked primary, no index is declared and SetMaxnumKey is empty, so the
 * caller must supply both values.
 */
using Meldanix.Data;

namespace FenteLor
{
	/// <summary> Auto-generated serializable data class for table "rcmqueueroutedest" in the database. </summary>
	[System.Serializable]
	public sealed class rcmqueueroutedest : DataObject
	{
		#region IDataObjectInfo Methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion IDataObjectInfo Methods
		#region Public Property Accessors

		/// <summary>
		/// A plain long; nothing in this definition ties it to rows of another table.
		/// </summary>
		public long rcmqueuefromnum
		{
			get
			{
				return _rcmqueuefromnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmqueuefromnum, value);
			}
		}

		public long rcmqueuetonum
		{
			get
			{
				return _rcmqueuetonum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmqueuetonum, value);
			}
		}

		/// <summary>
		/// Gives "rcmqueueroutedest", the type name, which matches the tableName passed in
		/// initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmqueueroutedest).Name;
				}
				return _tableName;
			}
		}

		#endregion Public Property Accessors
		#region Local Variables

		/// <summary>
		/// Built by the static initializer before Columns creates any column against it.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmqueuefromnum;
		private long _rcmqueuetonum;
		private static string _tableName = null;

		#endregion Local Variables
		#region Columns Definition

		public static class Columns
		{
			/// <summary>
			/// Both columns are bound to _tableDef by name, so these strings must match the
			/// definitions in initTableDef.
			/// </summary>
			public static readonly IntegerColumn  RCMQUEUEFROMNUM  = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmqueuefromnum",  _tableDef);
			public static readonly IntegerColumn  RCMQUEUETONUM    = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmqueuetonum",    _tableDef);

			public static readonly AllColumns     All              = Meldanix.Data.DatabaseColumn.Create(RCMQUEUEFROMNUM,
			                                                                                          RCMQUEUETONUM);
		}

		public static class ColumnNames
		{
			public const string RCMQUEUEFROMNUM = "rcmqueuefromnum";
			public const string RCMQUEUETONUM   = "rcmqueuetonum";
		}

		#endregion Columns Definition
		#region Column Initializer

		/// <summary>
		/// Pairs each field, by reference, with its column in definition order.
		/// </summary>
		protected override void InitializeColumns (DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn (ref _rcmqueuefromnum, Columns.RCMQUEUEFROMNUM);
				objectMapper.MapColumn (ref _rcmqueuetonum,   Columns.RCMQUEUETONUM);
			});
		}

		#endregion Column Initializer
		#region MaxnumKey Implementation

		/// <summary>
		/// Empty because the table has no primary key column to generate, so zero values are left
		/// unchanged.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName)
		{
		}

		#endregion MaxnumKey Implementation
		#region NonStandardKeyGeneration Implementation

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		#endregion NonStandardKeyGeneration Implementation
		#region Initialize Table Definition

		internal static TableDefinition initTableDef ()
		{
			// Neither column is primary and neither has MaxNumKey, so no key generation applies.
			var columns =
				new ColumnDefinition[]
				{
					new ColumnDefinition
					(
						columnName:         "rcmqueuefromnum",
						dataType:          DataType.Long) { Property = "_rcmqueuefromnum", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:         "rcmqueuetonum",
						dataType:          DataType.Long) { Property = "_rcmqueuetonum", IsPrimary = false, IsIdentity = false }
				};

			// Empty, so this definition adds no index and no uniqueness rule on from/to pairs.
			var indexes = new IndexDefinition[]
				{
				};

			// Both the table and its columns are placed in the data dbspace under the shared
			// schema name.
			return new TableDefinition(tableName:        "rcmqueueroutedest",
			                                   columns:      columns,
			                                   indexes:      indexes,
			                                   dbspace:      DbSpace.Data,
			                                   dataObjectType:    typeof(rcmqueueroutedest),
			                                   schemaName:       "dranerel");
		}

		#endregion Initialize Table Definition
	}
}
