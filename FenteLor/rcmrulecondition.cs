using System;
using Meldanix.Data;

namespace FenteLor
{
	/// <summary>
	/// This class is used to map to the database table rcmrulecondition.
	/// </summary>
	[Serializable()]
	public sealed class rcmrulecondition  : DataObject
	{
		private static string _tableName;

		/// <summary>
		/// This static initializer runs before Columns can bind its column objects, because they
		/// all read _tableDef.
		/// </summary>
		[NonSerialized()] private static TableDefinition _tableDef = initTableDef();
		//This method is used to define the database table and all its columns (with the desired types) and indexes along with some
		//book keeping values for syncing with the database.
		protected internal override TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}
		//This class defines the column names and their types that are used by the database methods when querying.
		public static class Columns
		{
			public static readonly IntegerColumn RCMRULECONDNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRULECONDNUM, _tableDef);
			public static readonly IntegerColumn RCMVALRULENUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMVALRULENUM, _tableDef);
			public static readonly IntegerColumn RCMRULECONDTYPE = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRULECONDTYPE, _tableDef);
			public static readonly IntegerColumn CONNECTOR = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONNECTOR, _tableDef);
			public static readonly IntegerColumn SEQNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.SEQNUM, _tableDef);
			public static readonly IntegerColumn RCMRULECONDPARENTNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RCMRULECONDPARENTNUM, _tableDef);
			//This collection define all columns in this table to be used for constructing simple queries
			public static readonly AllColumns All = DatabaseColumn.Create(RCMRULECONDNUM, RCMVALRULENUM, RCMRULECONDTYPE, CONNECTOR, SEQNUM, RCMRULECONDPARENTNUM);
		}

		//This class defines the column names themselves
		public static class ColumnNames
		{
			public const string RCMRULECONDNUM = "rcmrulecondnum";
			public const string RCMVALRULENUM = "rcmvalrulenum";
			public const string RCMRULECONDTYPE = "rcmrulecondtype";
			public const string CONNECTOR = "connector";
			public const string SEQNUM = "seqnum";
			public const string RCMRULECONDPARENTNUM = "rcmrulecondparentnum";
		}
		/// <summary>
		/// Called automatically from the Constructor in DataObject.  This is 
		/// used to map all of the columns in this table to the
		/// object fields.
		/// </summary>
		/// <param name="builder">The columns builder to which to add columns.</param>
		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// A column that is defined in initTableDef but not mapped here is never copied between
			// the row and the object.
			builder.SetMapAction((objectMapper) =>
			{
				objectMapper.MapColumn(ref _rcmrulecondnum, Columns.RCMRULECONDNUM);
				objectMapper.MapColumn(ref _rcmvalrulenum, Columns.RCMVALRULENUM);
				objectMapper.MapColumn(ref _rcmrulecondtype, Columns.RCMRULECONDTYPE);
				objectMapper.MapColumn(ref _connector, Columns.CONNECTOR);
				objectMapper.MapColumn(ref _seqnum, Columns.SEQNUM);
				objectMapper.MapColumn(ref _rcmrulecondparentnum, Columns.RCMRULECONDPARENTNUM);
			});
		}

		/// <summary>
		/// Assigns a newly generated key to the primary key column when it is not yet set.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// A key of 0 marks an unsaved row. Keys that were already assigned are left alone, so
			// this call can safely be repeated.
			if (this.rcmrulecondnum == 0)
			{
				this.rcmrulecondnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.RevenueCycleManagementCustomConditionNum);
			}
		}
		/// <summary>
		/// This method needed to turn off the hard coded max num key implementation and use the base class instead
		/// </summary>
		public override bool UseNonStandardKeyGeneration { get { return false; } }
		internal static TableDefinition initTableDef()
		{
			ColumnDefinition[] columnDefinitions = new ColumnDefinition[6];
			// This is the only column with a nonzero MaxNumKey. The Property string must match the
			// private field name below.
			columnDefinitions[0] = new ColumnDefinition("rcmrulecondnum", DataType.INTEGER)
			{
				Property = "_rcmrulecondnum",
				IsPrimary = true,
				IsIdentity = false,
				MaxNumKey = 1085
			};
			columnDefinitions[1] = new ColumnDefinition("rcmvalrulenum", DataType.INTEGER)
			{
				Property = "_rcmvalrulenum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[2] = new ColumnDefinition("rcmrulecondtype", DataType.INTEGER)
			{
				Property = "_rcmrulecondtype",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[3] = new ColumnDefinition("connector", DataType.INTEGER)
			{
				Property = "_connector",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[4] = new ColumnDefinition("seqnum", DataType.INTEGER)
			{
				Property = "_seqnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			columnDefinitions[5] = new ColumnDefinition("rcmrulecondparentnum", DataType.INTEGER)
			{
				Property = "_rcmrulecondparentnum",
				IsPrimary = false,
				IsIdentity = false,
				MaxNumKey = 0
			};
			// The only index is the unique primary key. Lookups by rcmvalrulenum,
			// rcmrulecondparentnum or seqnum have no index in this definition.
			IndexDefinition[] indexDefinitions = new IndexDefinition[1];
			indexDefinitions[0] = new IndexDefinition("rcmrulecondition1", new ColumnDefinition[] { columnDefinitions[0] }, DbSpace.Application)
			{
				IsUnique = true
			};
			return new TableDefinition(TableName, columnDefinitions, indexDefinitions, Meldanix.Data.DbSpace.Application, typeof(rcmrulecondition), "dranerel");
		}
		public static string TableName
		{
			get
			{
				// The name is built lazily, so initTableDef can read it during static
				// initialization.
				if (_tableName == null)
					_tableName = typeof(rcmrulecondition).Name;
				return _tableName;
			}
		}

		private long _rcmrulecondnum;
		private long _rcmvalrulenum;
		private long _rcmrulecondtype;
		private long _connector;
		private long _seqnum;
		private long _rcmrulecondparentnum;

		public rcmrulecondition() {}
		public long rcmrulecondnum
		{
			get 
			{
				return _rcmrulecondnum;
			}
			set
			{
				// The name string passed to setFieldIfDifferent must match
				// ColumnNames.RCMRULECONDNUM.
				setFieldIfDifferent(ref _rcmrulecondnum, value, "rcmrulecondnum");
			}
		}
		public long rcmvalrulenum
		{
			get 
			{
				return _rcmvalrulenum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmvalrulenum, value, "rcmvalrulenum");
			}
		}
		public long rcmrulecondtype
		{
			get 
			{
				return _rcmrulecondtype;
			}
			set
			{
				setFieldIfDifferent(ref _rcmrulecondtype, value, "rcmrulecondtype");
			}
		}
		public long connector
		{
			get 
			{
				return _connector;
			}
			set
			{
				setFieldIfDifferent(ref _connector, value, "connector");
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
				setFieldIfDifferent(ref _seqnum, value, "seqnum");
			}
		}
		public long rcmrulecondparentnum
		{
			get 
			{
				return _rcmrulecondparentnum;
			}
			set
			{
				setFieldIfDifferent(ref _rcmrulecondparentnum, value, "rcmrulecondparentnum");
			}
		}
	}
}
