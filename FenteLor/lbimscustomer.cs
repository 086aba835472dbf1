using System;
using Meldanix.Data;

using FenteLor.Common;

namespace FenteLor
{
	/// <summary>
	/// This is the generated data type for the lbimscustomer table.
	/// </summary>
	[Serializable]
	public sealed class lbimscustomer : DataObject
	{
		/// <summary>
		/// Overrides the GetTableDefinition function to return the generated table definition.
		/// </summary>
		/// <returns>The generated TableDefinition.</returns>
		protected internal override TableDefinition GetTableDefinition()
		{
			// The same static definition is returned for every instance, so every customer record
			// shares one column, index and space layout.
			return _tableDef;
		}
		#region privates
		private long _customernum;
		/// <summary>
		/// The name starts at the shared default string rather than null, so a record that is never
		/// assigned a name still holds a string value. The column holds at most 200 characters
		/// (VARCHAR 200 below), and this class does not trim longer values.
		/// </summary>
		private System.String _customername = Default.ONBASE_DEFAULT_STRING;
		private long _usernum;
		private long _maxcustomerusers;
		/// <summary>
		/// flags and passwordflags are plain long values. This class defines no bit meanings for
		/// them and does no validation, so callers must interpret them consistently.
		/// </summary>
		private long _flags;
		private long _passwordflags;
		/// <summary>
		/// The length limits are stored as independent integers. Nothing here checks that
		/// minpasswordlen is at most maxpasswordlen, or that any of them is non-negative.
		/// </summary>
		private long _minusernamelen;
		private long _minpasswordlen;
		private long _maxpasswordlen;
		private long _passwordexpires;
		private long _maxnologon;
		/// <summary>
		/// The two chunk sizes are stored as-is. A zero or negative value passes through this class
		/// unchanged to whatever reads it.
		/// </summary>
		private long _resultschunk;
		private long _docresultschunk;
		private long _usergroupnum;
		private static string _tableName = null;
		[NonSerialized]
		private static TableDefinition _tableDef = initTableDef();

		#endregion privates

		#region properties
		/// <summary>
		/// Gets and sets the _customernum field in the lbimscustomer table
		/// </summary>
		/// <value>
		/// Constraints:
		/// Natural Key
		/// PRIMARY KEY
		/// </value>
		public long customernum
		{
			get { return _customernum; }
			// Every setter passes the column-name constant along with the new value, so the name
			// must stay in step with ColumnNames if a column is renamed.
			set { setFieldIfDifferent(ref _customernum, value, ColumnNames.CUSTOMERNUM); }
		}

		/// <summary>
		/// Gets and sets the _customername field in the lbimscustomer table
		/// </summary>
		public System.String customername
		{
			get { return _customername; }
			set { setFieldIfDifferent(ref _customername, value, ColumnNames.CUSTOMERNAME); }
		}

		/// <summary>
		/// Gets and sets the _usernum field in the lbimscustomer table
		/// </summary>
		public long usernum
		{
			get { return _usernum; }
			set { setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM); }
		}

		/// <summary>
		/// Gets and sets the _maxcustomerusers field in the lbimscustomer table
		/// </summary>
		public long maxcustomerusers
		{
			get { return _maxcustomerusers; }
			set { setFieldIfDifferent(ref _maxcustomerusers, value, ColumnNames.MAXCUSTOMERUSERS); }
		}

		/// <summary>
		/// Gets and sets the _flags field in the lbimscustomer table
		/// </summary>
		public long flags
		{
			get { return _flags; }
			set { setFieldIfDifferent(ref _flags, value, ColumnNames.FLAGS); }
		}

		/// <summary>
		/// Gets and sets the _passwordflags field in the lbimscustomer table
		/// </summary>
		public long passwordflags
		{
			get { return _passwordflags; }
			set { setFieldIfDifferent(ref _passwordflags, value, ColumnNames.PASSWORDFLAGS); }
		}

		/// <summary>
		/// Gets and sets the _minusernamelen field in the lbimscustomer table
		/// </summary>
		public long minusernamelen
		{
			get { return _minusernamelen; }
			set { setFieldIfDifferent(ref _minusernamelen, value, ColumnNames.MINUSERNAMELEN); }
		}

		/// <summary>
		/// Gets and sets the _minpasswordlen field in the lbimscustomer table
		/// </summary>
		public long minpasswordlen
		{
			get { return _minpasswordlen; }
			set { setFieldIfDifferent(ref _minpasswordlen, value, ColumnNames.MINPASSWORDLEN); }
		}

		/// <summary>
		/// Gets and sets the _maxpasswordlen field in the lbimscustomer table
		/// </summary>
		public long maxpasswordlen
		{
			get { return _maxpasswordlen; }
			set { setFieldIfDifferent(ref _maxpasswordlen, value, ColumnNames.MAXPASSWORDLEN); }
		}

		/// <summary>
		/// Gets and sets the _passwordexpires field in the lbimscustomer table
		/// </summary>
		public long passwordexpires
		{
			get { return _passwordexpires; }
			set { setFieldIfDifferent(ref _passwordexpires, value, ColumnNames.PASSWORDEXPIRES); }
		}

		/// <summary>
		/// Gets and sets the _maxnologon field in the lbimscustomer table
		/// </summary>
		public long maxnologon
		{
			get { return _maxnologon; }
			set { setFieldIfDifferent(ref _maxnologon, value, ColumnNames.MAXNOLOGON); }
		}

		/// <summary>
		/// Gets and sets the _resultschunk field in the lbimscustomer table
		/// </summary>
		public long resultschunk
		{
			get { return _resultschunk; }
			set { setFieldIfDifferent(ref _resultschunk, value, ColumnNames.RESULTSCHUNK); }
		}

		/// <summary>
		/// Gets and sets the _docresultschunk field in the lbimscustomer table
		/// </summary>
		public long docresultschunk
		{
			get { return _docresultschunk; }
			set { setFieldIfDifferent(ref _docresultschunk, value, ColumnNames.DOCRESULTSCHUNK); }
		}

		/// <summary>
		/// Gets and sets the _usergroupnum field in the lbimscustomer table
		/// </summary>
		public long usergroupnum
		{
			get { return _usergroupnum; }
			set { setFieldIfDifferent(ref _usergroupnum, value, ColumnNames.USERGROUPNUM); }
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
					_tableName = typeof(lbimscustomer).Name;
				}
				return _tableName;
			}
		}
		#endregion

		protected override void InitializeColumns(DatabaseColumnBuilder builder)
		{
			// Each field is mapped by reference to its typed column. The order follows the column
			// definitions below, so a new column needs a field, a definition, a Columns entry, a
			// ColumnNames constant and a mapping line.
			builder.SetMapAction(objectMapper =>
			{
				objectMapper.MapColumn(ref _customernum, Columns.CUSTOMERNUM);
				// The name maps to a CharColumn while its definition is VARCHAR with length 200.
				objectMapper.MapColumn(ref _customername, Columns.CUSTOMERNAME);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _maxcustomerusers, Columns.MAXCUSTOMERUSERS);
				objectMapper.MapColumn(ref _flags, Columns.FLAGS);
				objectMapper.MapColumn(ref _passwordflags, Columns.PASSWORDFLAGS);
				objectMapper.MapColumn(ref _minusernamelen, Columns.MINUSERNAMELEN);
				objectMapper.MapColumn(ref _minpasswordlen, Columns.MINPASSWORDLEN);
				objectMapper.MapColumn(ref _maxpasswordlen, Columns.MAXPASSWORDLEN);
				objectMapper.MapColumn(ref _passwordexpires, Columns.PASSWORDEXPIRES);
				objectMapper.MapColumn(ref _maxnologon, Columns.MAXNOLOGON);
				objectMapper.MapColumn(ref _resultschunk, Columns.RESULTSCHUNK);
				objectMapper.MapColumn(ref _docresultschunk, Columns.DOCRESULTSCHUNK);
				objectMapper.MapColumn(ref _usergroupnum, Columns.USERGROUPNUM);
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
			// keep the first key, and a customer deliberately given zero receives a generated key
			// instead.
			if (customernum == default(long))
			{
				// The key comes from the Customer legacy counter for the given data source, not
				// from a database identity, which matches IsIdentity being false on customernum.
				customernum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.Customer);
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
		///  Generates the TableDefinition for the lbimscustomer table. This TableDefinition is to be used when constructing
		///  new DataObjects. Each DataObject must have a TableDefinition. If the same TableDefinition is used for multiple
		///  DataObjects then it should be set to a static variable on the class as demonstrated below.
		/// </summary>
		/// <example>
		/// private static TableDefinition _tableDef = initTableDef();
		/// </example>
		/// <returns>The TableDefinition for generic column names based on the Physical Name of the table.</returns>
		internal static TableDefinition initTableDef()
		{
			// Definition order matters: the index below picks a column by array position, and
			// Columns.All repeats this order. customernum must stay first.
			ColumnDefinition[] _colDefs = new ColumnDefinition[]
				{
					new ColumnDefinition("customernum", DataType.INTEGER)
					{
						// Property names the private field this column binds to. Renaming the
						// field without updating this string breaks the binding.
						Property="_customernum",
						IsPrimary=true,
						IsIdentity=false,
						MaxNumKey=117,
					},
					new ColumnDefinition("customername", DataType.StringFixedLength, 200)
					{
						Property="_customername",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("usernum", DataType.INTEGER)
					{
						Property="_usernum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("maxcustomerusers", DataType.INTEGER)
					{
						Property="_maxcustomerusers",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("flags", DataType.INTEGER)
					{
						Property="_flags",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("passwordflags", DataType.INTEGER)
					{
						Property="_passwordflags",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("minusernamelen", DataType.INTEGER)
					{
						Property="_minusernamelen",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("minpasswordlen", DataType.INTEGER)
					{
						Property="_minpasswordlen",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("maxpasswordlen", DataType.INTEGER)
					{
						Property="_maxpasswordlen",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("passwordexpires", DataType.INTEGER)
					{
						Property="_passwordexpires",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("maxnologon", DataType.INTEGER)
					{
						Property="_maxnologon",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("resultschunk", DataType.INTEGER)
					{
						Property="_resultschunk",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("docresultschunk", DataType.INTEGER)
					{
						Property="_docresultschunk",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
					new ColumnDefinition("usergroupnum", DataType.INTEGER)
					{
						Property="_usergroupnum",
						IsPrimary=false,
						IsIdentity=false,
						MaxNumKey=0,
					},
				};
			// The index covers position 0 only, which is customernum, the primary key. Moving
			// another definition to the front would index that column instead.
			IndexDefinition[] _idxDefs = new IndexDefinition[]
				{
					new IndexDefinition("lbimscustomer1", new ColumnDefinition[]
						{
							_colDefs[0],
						}, DbSpace.CUSTOMERS),
				};

			// Unlike lbimsconsolidate, both table and index live in DbSpace.CUSTOMERS. The typeof
			// argument ties this definition to lbimscustomer.
			return new TableDefinition("lbimscustomer", _colDefs, _idxDefs, DbSpace.CUSTOMERS, typeof(lbimscustomer), "dranerel");
		}
		#endregion
		#region Convenience Classes (Columns, ColumnNames)
		/// <summary>Convenience class to access typed table columns.</summary>
		public static class Columns
		{
			/// Name of the column customernum.
			public static readonly IntegerColumn CUSTOMERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.CUSTOMERNUM, _tableDef);
			///  Name of the column customername.
			public static readonly CharColumn CUSTOMERNAME = DatabaseColumn.Create<CharColumn>(ColumnNames.CUSTOMERNAME, _tableDef);
			///  Name of the column usernum.
			public static readonly IntegerColumn USERNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERNUM, _tableDef);
			///  Name of the column maxcustomerusers.
			public static readonly IntegerColumn MAXCUSTOMERUSERS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXCUSTOMERUSERS, _tableDef);
			///  Name of the column flags.
			public static readonly IntegerColumn FLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.FLAGS, _tableDef);
			///  Name of the column passwordflags.
			public static readonly IntegerColumn PASSWORDFLAGS = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PASSWORDFLAGS, _tableDef);
			///  Name of the column minusernamelen.
			public static readonly IntegerColumn MINUSERNAMELEN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MINUSERNAMELEN, _tableDef);
			///  Name of the column minpasswordlen.
			public static readonly IntegerColumn MINPASSWORDLEN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MINPASSWORDLEN, _tableDef);
			///  Name of the column maxpasswordlen.
			public static readonly IntegerColumn MAXPASSWORDLEN = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXPASSWORDLEN, _tableDef);
			///  Name of the column passwordexpires.
			public static readonly IntegerColumn PASSWORDEXPIRES = DatabaseColumn.Create<IntegerColumn>(ColumnNames.PASSWORDEXPIRES, _tableDef);
			///  Name of the column maxnologon.
			public static readonly IntegerColumn MAXNOLOGON = DatabaseColumn.Create<IntegerColumn>(ColumnNames.MAXNOLOGON, _tableDef);
			///  Name of the column resultschunk.
			public static readonly IntegerColumn RESULTSCHUNK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.RESULTSCHUNK, _tableDef);
			///  Name of the column docresultschunk.
			public static readonly IntegerColumn DOCRESULTSCHUNK = DatabaseColumn.Create<IntegerColumn>(ColumnNames.DOCRESULTSCHUNK, _tableDef);
			///  Name of the column usergroupnum.
			public static readonly IntegerColumn USERGROUPNUM = DatabaseColumn.Create<IntegerColumn>(ColumnNames.USERGROUPNUM, _tableDef);
			/// Static AllColumns object. All Columns count and order matches <see cref="ColumnNames"/>
			public static readonly AllColumns All = DatabaseColumn.Create(CUSTOMERNUM, CUSTOMERNAME, USERNUM, MAXCUSTOMERUSERS, FLAGS, PASSWORDFLAGS, MINUSERNAMELEN, MINPASSWORDLEN, MAXPASSWORDLEN, PASSWORDEXPIRES, MAXNOLOGON, RESULTSCHUNK, DOCRESULTSCHUNK, USERGROUPNUM);
		}

		/// <summary>Static phyiscal column names for use in constructing generic TableDefinitions for this data object.</summary>
		public static class ColumnNames
		{
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string CUSTOMERNUM = "customernum";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string CUSTOMERNAME = "customername";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string USERNUM = "usernum";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string MAXCUSTOMERUSERS = "maxcustomerusers";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string FLAGS = "flags";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string PASSWORDFLAGS = "passwordflags";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string MINUSERNAMELEN = "minusernamelen";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string MINPASSWORDLEN = "minpasswordlen";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string MAXPASSWORDLEN = "maxpasswordlen";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string PASSWORDEXPIRES = "passwordexpires";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string MAXNOLOGON = "maxnologon";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string RESULTSCHUNK = "resultschunk";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string DOCRESULTSCHUNK = "docresultschunk";
			/// Appropriate database specific name based on the first five characters of the physical column name.
			public const string USERGROUPNUM = "usergroupnum";
		}
		#endregion
	}
}
