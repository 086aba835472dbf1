/*
 * Maps rows of the rcmqueuexusergroup table, which links an rcmqueuenum and a usergroupnum and
 * holds a long flags value. As in the other table classes here, a static definition is built once
 * and Columns binds column objects to it. InitializeColumns then pairs each backing field with its
 * column. There is no primary key and SetMaxnumKey is empty, so all three values come from the
 * caller, and two non-unique indexes each cover one of the number columns.
 */
using Meldanix.Data;

namespace FenteLor
{
	/// <summary> Auto-generated serializable data class for table "rcmqueuexusergroup" in the database. </summary>
	[System.Serializable]
	public sealed class rcmqueuexusergroup : DataObject
	{
		#region IDataObjectInfo Methods

		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		#endregion IDataObjectInfo Methods
		#region Public Property Accessors

		/// <summary>
		/// Shares its column name with the key of rcmqueue, though no constraint in this definition
		/// joins the two.
		/// </summary>
		public long rcmqueuenum
		{
			get
			{
				return _rcmqueuenum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmqueuenum, value);
			}
		}

		public long usergroupnum
		{
			get
			{
				return _usergroupnum;
			}
			set
			{
				setFieldIfDifferent(ref _usergroupnum, value);
			}
		}

		/// <summary>
		/// Stored as a plain long; no bit meanings are defined here.
		/// </summary>
		public long flags
		{
			get
			{
				return _flags;
			}
			set
			{
				setFieldIfDifferent(ref _flags, value);
			}
		}

		/// <summary>
		/// Gives "rcmqueuexusergroup", which matches the tableName in initTableDef.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					_tableName = typeof(rcmqueuexusergroup).Name;
				}
				return _tableName;
			}
		}

		#endregion Public Property Accessors
		#region Local Variables

		/// <summary>
		/// Created before any Columns member, because Columns reads it when building its column
		/// objects.
		/// </summary>
		[System.NonSerialized]
		private static TableDefinition _tableDef = initTableDef();
		private long _rcmqueuenum;
		private long _usergroupnum;
		private long _flags;
		private static string _tableName = null;

		#endregion Local Variables
		#region Columns Definition

		public static class Columns
		{
			/// <summary>
			/// Each string must equal a columnName in initTableDef, since the column is looked up
			/// in _tableDef by that name.
			/// </summary>
			public static readonly IntegerColumn  RCMQUEUENUM  = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("rcmqueuenum",  _tableDef);
			public static readonly IntegerColumn  USERGROUPNUM = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("usergroupnum", _tableDef);
			public static readonly IntegerColumn  FLAGS        = Meldanix.Data.DatabaseColumn.Create<IntegerColumn> ("flags",        _tableDef);

			public static readonly AllColumns     All          = Meldanix.Data.DatabaseColumn.Create(RCMQUEUENUM,
			                                                                                      USERGROUPNUM,
			                                                                                      FLAGS);
		}

		public static class ColumnNames
		{
			public const string RCMQUEUENUM  = "rcmqueuenum";
			public const string USERGROUPNUM = "usergroupnum";
			public const string FLAGS        = "flags";
		}

		#endregion Columns Definition
		#region Column Initializer

		/// <summary>
		/// Fields are paired with columns by reference, in the same order as the definition array.
		/// </summary>
		protected override void InitializeColumns (DatabaseColumnBuilder builder)
		{
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn (ref _rcmqueuenum,  Columns.RCMQUEUENUM);
				objectMapper.MapColumn (ref _usergroupnum, Columns.USERGROUPNUM);
				objectMapper.MapColumn (ref _flags,        Columns.FLAGS);
			});
		}

		#endregion Column Initializer
		#region MaxnumKey Implementation

		/// <summary>
		/// Empty because no column is primary, so a zero in any field is left unchanged.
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
			// The index definitions below depend on this order: columns[0] is rcmqueuenum and
			// columns[1] is usergroupnum.
			var columns =
				new ColumnDefinition[]
				{
					new ColumnDefinition
					(
						columnName:         "rcmqueuenum",
						dataType:          DataType.Long) { Property = "_rcmqueuenum", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:         "usergroupnum",
						dataType:          DataType.Long) { Property = "_usergroupnum", IsPrimary = false, IsIdentity = false },
					new ColumnDefinition
					(
						columnName:         "flags",
						dataType:          DataType.Long) { Property = "_flags", IsPrimary = false, IsIdentity = false }
				};

			// Index 1 covers usergroupnum and index 2 covers rcmqueuenum. Neither is unique, so
			// this definition allows the same queue and group pair to appear more than once.
			var indexes = new IndexDefinition[]
				{
					new IndexDefinition
					(
						columns: new ColumnDefinition[]
						{
							columns[1],
						},
						dbspace:   DbSpace.Data,
						indexName:      "rcmqueuexusergroup1"
					),
					new IndexDefinition
					(
						columns: new ColumnDefinition[]
						{
							columns[0],
						},
						dbspace:   DbSpace.Data,
						indexName:      "rcmqueuexusergroup2"
					),
				};

			// The table and both indexes go in the data dbspace.
			return new TableDefinition(tableName:        "rcmqueuexusergroup",
			                                   columns:      columns,
			                                   indexes:      indexes,
			                                   dbspace:      DbSpace.Data,
			                                   dataObjectType:    typeof(rcmqueuexusergroup),
			                                   schemaName:       "dranerel");
		}

		#endregion Initialize Table Definition
	}
}
