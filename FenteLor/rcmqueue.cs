/*
 * Maps rows of the rcmqueue table to objects with a long key, a name string and a long seqnum. A
 * static initializer calls initTableDef once to build the table definition that every instance
 * shares. The nested Columns class then binds a column object to that definition for each name,
 * and InitializeColumns pairs each backing field with its column. Before an insert, SetMaxnumKey
 * fills a zero key from KeyGenerator. Each column name appears as a literal in Columns,
 * ColumnNames and initTableDef, so all three must change together.
 */
using Meldanix.Data;
using FenteLor.Common;

namespace FenteLor
{
	/// <summary> Auto-generated serializable data class for table "rcmqueue" in the database. </summary>
	[System.Serializable]
	public sealed class rcmqueue : DataObject
	{
		#region IDataObjectInfo Methods

		/// <summary>
		/// Returns the one static definition that every instance shares, so no table metadata is
		/// built per object.
		/// </summary>
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion IDataObjectInfo Methods
		#region Public Property Accessors

		public long rcmqueuenum
		{
			get
			{
				return _rcmqueuenum;
			}
			set
			{
				// Writes go through the base helper, with the field passed by reference, instead
				// of a direct assignment; the other setters follow the same pattern.
				setFieldIfDifferent(ref _rcmqueuenum, value);
			}
		}

		public string rcmqueuename
		{
			get
			{
				return _rcmqueuename;
			}
			set
			{
				setFieldIfDifferent(ref _rcmqueuename, value);
			}
		}

		public long seqnum
		{
			get
			{
				return _seqnum;
			}
			set
			{
				setFieldIfDifferent(ref _seqnum, value);
			}
		}

		/// <summary>
		/// Computed lazily from the type name, which gives "rcmqueue" and so matches the tableName
		/// passed in initTableDef; renaming the class would break that match.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmqueue).Name;
				}
				return _tableName;
			}
		}

		#endregion Public Property Accessors
		#region Local Variables

		/// <summary>
		/// Set by a static initializer, so the definition exists before any Columns member is
		/// created against it.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmqueuenum;
		/// <summary>
		/// Starts at the shared default string constant rather than the language default for a
		/// string.
		/// </summary>
		private string _rcmqueuename = Default.ONBASE_DEFAULT_STRING;
		private long _seqnum;
		private static string _tableName = null;

		#endregion Local Variables
		#region Columns Definition

		public static class Columns
		{
			/// <summary>
			/// Each column object is bound to _tableDef by name, so the string must equal a
			/// columnName in initTableDef.
			/// </summary>
			public static readonly IntegerColumn  RCMQUEUENUM  = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmqueuenum",  _tableDef);
			public static readonly CharColumn     RCMQUEUENAME = Meldanix.Data.DatabaseColumn.Create<CharColumn>    ("rcmqueuename", _tableDef);
			public static readonly IntegerColumn  SEQNUM       = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("seqnum",       _tableDef);

			public static readonly AllColumns     All          = Meldanix.Data.DatabaseColumn.Create(RCMQUEUENUM,
			                                                                                      RCMQUEUENAME,
			                                                                                      SEQNUM);
		}

		/// <summary>
		/// Constants that repeat the names used in Columns and initTableDef, for places that need a
		/// compile-time value.
		/// </summary>
		public static class ColumnNames
		{
			public const string RCMQUEUENUM  = "rcmqueuenum";
			public const string RCMQUEUENAME = "rcmqueuename";
			public const string SEQNUM       = "seqnum";
		}

		#endregion Columns Definition
		#region Column Initializer

		/// <summary>
		/// Hands the builder a lambda that pairs each backing field, by reference, with its column
		/// object. A new column needs a line here as well as a field, a property and a definition.
		/// </summary>
		protected override void InitializeColumns (DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn (ref _rcmqueuenum,  Columns.RCMQUEUENUM);
				objectMapper.MapColumn (ref _rcmqueuename, Columns.RCMQUEUENAME);
				objectMapper.MapColumn (ref _seqnum,       Columns.SEQNUM);
			});
		}

		#endregion Column Initializer
		#region MaxnumKey Implementation

		/// <summary>
		/// Only a zero key, the default for a new object, is replaced. For example, a new instance
		/// with rcmqueuenum 0 gets a generated value, while one whose caller set 42 keeps 42.
		/// </summary>
		public override void SetMaxnumKey (string dataSourceName)
		{
// Primary keys not set by OnBase during insert and this table has a single
// primary key, so attempt to respect its max num key.
if (rcmqueuenum == 0)
{
rcmqueuenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementQueueNum);
}
		}

		#endregion MaxnumKey Implementation
		#region NonStandardKeyGeneration Implementation

		/// <summary>
		/// Always false for this table.
		/// </summary>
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
			// Order matters: the index below refers to columns[0], so reordering the entries would
			// move the index to another column. Only the primary key column carries MaxNumKey.
			var columns =
				new ColumnDefinition[]
				{
					new ColumnDefinition
					(
						columnName:         "rcmqueuenum",
						dataType:          DataType.Long) { Property = "_rcmqueuenum", IsPrimary = true, IsIdentity = false, MaxNumKey = 1188 },
					new ColumnDefinition
					(
						columnName:        "rcmqueuename",
						dataType:         DataType.Char,
						columnLength:         100) { Property = "_rcmqueuename", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:         "seqnum",
						dataType:          DataType.Long) { Property = "_seqnum", IsPrimary = false, IsIdentity = false }
				};

			// One unique index, rcmqueue1, on the primary key column rcmqueuenum.
			var indexes = new IndexDefinition[]
				{
					new IndexDefinition
					(
						columns: new ColumnDefinition[]
						{
							columns[0],
						},
						dbspace:    DbSpace.Data,
						indexName:      "rcmqueue1"
					) { IsUnique = true },
				};

			// The table is placed in the data dbspace under the given schema name, as its index
			// is.
			return new TableDefinition(tableName:        "rcmqueue",
			                                   columns:      columns,
			                                   indexes:      indexes,
			                                   dbspace:      DbSpace.Data,
			                                   dataObjectType:    typeof(rcmqueue),
			                                   schemaName:       "dranerel");
		}

		#endregion Initialize Table Definition
	}
}
