using System;
using Meldanix.Data;

using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This is the generated data type for the lbimsconsolidate table.
	/// </summary>
	[Serializable]
	public sealed class lbimsconsolidate : DataObject
	{
		/// <summary>
		/// Overrides the GetTableDefinition function to return the generated table definition.
		/// </summary>
		/// <returns>The generated TableDefinition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The same static definition is returned for every instance, so every record of this
			// type shares one column, index and space layout.
			return _tableDef;
		}
		#region privates
		private long _consolidationnum;
		private long _lockboxnum;
		private long _consolidationid;
		/// <summary>
		/// The date starts at the shared default date value rather than default(DateTime), so a
		/// record that is never assigned a date still holds that value.
		/// </summary>
		private System.DateTime _consolidationdate = Default.ONBASE_DEFAULT_DATETIME;
		private long _batchcount;
		private long _checkcount;
		private long _stubcount;
		/// <summary>
		/// The deposit total is a decimal here, and its column is exposed as a CurrencyColumn in
		/// Columns, not as an integer or float column.
		/// </summary>
		private decimal _deposittotal;
		private static string _tableName = null;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion privates

		#region properties
		/// <summary>
		/// Gets and sets the _consolidationnum field in the lbimsconsolidate table
		/// </summary>
		/// <value>
		/// Constraints:
		/// Natural Key
		/// </value>
		public long consolidationnum
		{
			get { return _consolidationnum; }
			// Every setter passes the column-name constant along with the new value, so the name
			// must stay in step with ColumnNames if a column is renamed.
			set { setFieldIfDifferent(ref _consolidationnum, value, ColumnNames.CONSOLIDATIONNUM); }
		}

		/// <summary>
		/// Gets and sets the _lockboxnum field in the lbimsconsolidate table
		/// </summary>
		public long lockboxnum
		{
			get { return _lockboxnum; }
			set { setFieldIfDifferent(ref _lockboxnum, value, ColumnNames.LOCKBOXNUM); }
		}

		/// <summary>
		/// Gets and sets the _consolidationid field in the lbimsconsolidate table
		/// </summary>
		public long consolidationid
		{
			get { return _consolidationid; }
			set { setFieldIfDifferent(ref _consolidationid, value, ColumnNames.CONSOLIDATIONID); }
		}

		/// <summary>
		/// Gets and sets the _consolidationdate field in the lbimsconsolidate table
		/// </summary>
		public System.DateTime consolidationdate
		{
			get { return _consolidationdate; }
			set { setFieldIfDifferent(ref _consolidationdate, value, ColumnNames.CONSOLIDATIONDATE); }
		}

		/// <summary>
		/// Gets and sets the _batchcount field in the lbimsconsolidate table
		/// </summary>
		public long batchcount
		{
			get { return _batchcount; }
			set { setFieldIfDifferent(ref _batchcount, value, ColumnNames.BATCHCOUNT); }
		}

		/// <summary>
		/// Gets and sets the _checkcount field in the lbimsconsolidate table
		/// </summary>
		public long checkcount
		{
			get { return _checkcount; }
			set { setFieldIfDifferent(ref _checkcount, value, ColumnNames.CHECKCOUNT); }
		}

		/// <summary>
		/// Gets and sets the _stubcount field in the lbimsconsolidate table
		/// </summary>
		public long stubcount
		{
			get { return _stubcount; }
			set { setFieldIfDifferent(ref _stubcount, value, ColumnNames.STUBCOUNT); }
		}

		/// <summary>
		/// Gets and sets the _deposittotal field in the lbimsconsolidate table
		/// </summary>
		public decimal deposittotal
		{
			get { return _deposittotal; }
			set { setFieldIfDifferent(ref _deposittotal, value, ColumnNames.DEPOSITTOTAL); }
		}

		/// <summary>
		/// Gets the name of the table that this properties represents.
		/// </summary>
		public static string TableName
		{
			get
			{
				// The name is cached on first read. Concurrent first reads can each assign it, but
				// they all assign the same type name string.
				if (_tableName == null)
				{
					_tableName = typeof(lbimsconsolidate).Name;
				}
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is mapped by reference to its typed column. The order follows the column
			// definitions below, so a new column needs a field, a definition and a mapping line.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _consolidationnum, Columns.CONSOLIDATIONNUM);
				objectMapper.MapColumn(ref _lockboxnum, Columns.LOCKBOXNUM);
				objectMapper.MapColumn(ref _consolidationid, Columns.CONSOLIDATIONID);
				objectMapper.MapColumn(ref _consolidationdate, Columns.CONSOLIDATIONDATE);
				objectMapper.MapColumn(ref _batchcount, Columns.BATCHCOUNT);
				objectMapper.MapColumn(ref _checkcount, Columns.CHECKCOUNT);
				objectMapper.MapColumn(ref _stubcount, Columns.STUBCOUNT);
				objectMapper.MapColumn(ref _deposittotal, Columns.DEPOSITTOTAL);
			});
		}

		/// <summary>
		///  Sets the primary key if it hasn't been set already.
		/// </summary>
		/// <param name="dataSourceName">
		/// Gets the Primary Key Max Num for the passed in database and table name.
		/// </param>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Zero means no key has been assigned yet. A key is drawn only then, so repeated calls
			// keep the first key, and a record deliberately given zero receives a generated key
			// instead.
			if (consolidationnum == default(long))
			{
				// The key comes from the ConsolidationNum legacy counter for the given data
				// source, not from a database identity, which matches IsIdentity being false.
				consolidationnum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ConsolidationNum);
			}
		}

		/// <summary>
		/// Return true if a NonStandardKeyGenerator must be used to SetMaxNumKey on this class. (Cannot be used when
		/// <see cref="IDataObject.SetMaxnumKey"/> is false.)
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// False keeps key assignment on the SetMaxnumKey path above.
			get { return false; }
		}

		#region Static Table Definition Builders
		/// <summary>
		///  Generates the TableDefinition for the lbimsconsolidate table. This TableDefinition is to be used when constructing
		///  new DataObjects. Each DataObject must have a TableDefinition. If the same TableDefinition is used for multiple
		///  DataObjects then it should be set to a static variable on the class as demonstrated below.
		/// </summary>
		/// <example>
		/// private static TableDefinition _tableDef = initTableDef();
		/// </example>
		/// <returns>The TableDefinition for generic column names based on the Physical Name of the table.</returns>
		internal static TableDefinition initTableDef()
		{
			// Definition order matters: the index below picks columns by array position, and
			// Columns.All repeats this order.
			ColumnDefinition[] _colDefs = new ColumnDefinition[]
				{
					new ColumnDefinition("consolidationnum", DataType.INTEGER)
					{
						Property="_consolidationnum",
						IsPrimary=true,
						IsIdentity=false,
						MaxNumKey=256,
					},
					new ColumnDefinition("lockboxnum", DataType.INTEGER)
					{
						Property="_lockboxnum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("consolidationid", DataType.INTEGER)
					{
						Property="_consolidationid",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("consolidationdate", DataType.DATETIME)
					{
						Property="_consolidationdate",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("batchcount", DataType.INTEGER)
					{
						Property="_batchcount",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("checkcount", DataType.INTEGER)
					{
						Property="_checkcount",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("stubcount", DataType.INTEGER)
					{
						Property="_stubcount",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("deposittotal", DataType.DECIMAL)
					{
						Property="_deposittotal",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
				};
			// The index references positions 1 and 3, which are lockboxnum and consolidationdate.
			// Inserting or reordering column definitions silently changes which columns it covers.
			IndexDefinition[] _idxDefs = new IndexDefinition[]
				{
					new IndexDefinition("lbimsconsolidate1", new ColumnDefinition[]
						{
							_colDefs[1],
							_colDefs[3],
						}, DbSpace.TABLE),
				};

			// Table and index are both placed in DbSpace.TABLE. The typeof argument ties this
			// definition to lbimsconsolidate.
			return new TableDefinition("lbimsconsolidate", _colDefs, _idxDefs, DbSpace.TABLE, typeof(lbimsconsolidate), "dranerel");
		}
		#endregion
		#region Convenience Classes (Columns, ColumnNames)
		/// <summary>Convenience class to access typed table columns.</summary>
		public static class Columns
		{
			/// Name of the column consolidationnum.
			public static readonly IntegerColumn CONSOLIDATIONNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONSOLIDATIONNUM, _tableDef);
			///  Name of the column lockboxnum.
			public static readonly IntegerColumn LOCKBOXNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.LOCKBOXNUM, _tableDef);
			///  Name of the column consolidationid.
			public static readonly IntegerColumn CONSOLIDATIONID = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CONSOLIDATIONID, _tableDef);
			///  Name of the column consolidationdate.
			public static readonly DateTimeColumn CONSOLIDATIONDATE = DatabaseColumn.Create<DateTimeColumn>(ColumnNames.CONSOLIDATIONDATE, _tableDef);
			///  Name of the column batchcount.
			public static readonly IntegerColumn BATCHCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.BATCHCOUNT, _tableDef);
			///  Name of the column checkcount.
			public static readonly IntegerColumn CHECKCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CHECKCOUNT, _tableDef);
			///  Name of the column stubcount.
			public static readonly IntegerColumn STUBCOUNT = DatabaseColumn.Create<IntegerColumn>(ColumnNames.STUBCOUNT, _tableDef);
			///  Name of the column deposittotal.
			public static readonly CurrencyColumn DEPOSITTOTAL = DatabaseColumn.Create<CurrencyColumn>(ColumnNames.DEPOSITTOTAL, _tableDef);
			/// Static AllColumns object. All Columns count and order matches <see cref="ColumnNames"/>
			public static readonly AllColumns All = DatabaseColumn.Create(CONSOLIDATIONNUM, LOCKBOXNUM, CONSOLIDATIONID, CONSOLIDATIONDATE, BATCHCOUNT, CHECKCOUNT, STUBCOUNT, DEPOSITTOTAL);
		}

		/// <summary>Static phyiscal column names for use in constructing generic TableDefinitions for this data object.</summary>
		public static class ColumnNames
		{
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string CONSOLIDATIONNUM = "consolidationnum";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string LOCKBOXNUM = "lockboxnum";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string CONSOLIDATIONID = "consolidationid";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string CONSOLIDATIONDATE = "consolidationdate";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string BATCHCOUNT = "batchcount";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string CHECKCOUNT = "checkcount";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string STUBCOUNT = "stubcount";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string DEPOSITTOTAL = "deposittotal";
		}
		#endregion
	}
}
