/*
 * Maps one row of the extmedintegration table to an object with ten column fields, each property
 * setter passing its column name to setFieldIfDifferent. A static table definition built once by
 * initTableDef holds the column types, widths, primary key and index. The nested Columns
 * descriptors look their columns up in that definition, and InitializeColumns pairs each backing
 * field with its descriptor through the mapper. SetMaxnumKey fills the primary key from a legacy
 * key counter, but only while the key still holds the default number.
 */
using System;

namespace FenteLor
{
	/// Auto generated class for table extmedintegration

	[Serializable]
	public sealed class extmedintegration : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Shared, non-serialized table definition; rebuilt per process from initTableDef.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();

		/// <summary>
		/// Every instance returns the same static definition, so any column change belongs in
		/// initTableDef, not in a single object.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			return _tableDef;
		}

		/// <summary>
		/// Primary key backing field. It keeps the default number until it is assigned, loaded or
		/// filled by SetMaxnumKey, which tests for exactly that value.
		/// </summary>
		private long _extmednum = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long extmednum
		{
			get
			{
				 return _extmednum; 
			}
			set
			{
				 setFieldIfDifferent(ref _extmednum, value, "extmednum"); 
			}
		}

		private string _extmedservicetype = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string extmedservicetype
		{
			get
			{
				 return _extmedservicetype; 
			}
			set
			{
				 setFieldIfDifferent(ref _extmedservicetype, value, "extmedservicetype"); 
			}
		}

		private string _connprotocol = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string connprotocol
		{
			get
			{
				 return _connprotocol; 
			}
			set
			{
				 setFieldIfDifferent(ref _connprotocol, value, "connprotocol"); 
			}
		}

		/// <summary>
		/// initTableDef declares this column 128 characters wide.
		/// </summary>
		private string _dbservername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string dbservername
		{
			get
			{
				 return _dbservername; 
			}
			set
			{
				 setFieldIfDifferent(ref _dbservername, value, "dbservername"); 
			}
		}

		/// <summary>
		/// initTableDef declares this column 512 characters wide, the widest in the table.
		/// </summary>
		private string _connectstring = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string connectstring
		{
			get
			{
				 return _connectstring; 
			}
			set
			{
				 setFieldIfDifferent(ref _connectstring, value, "connectstring"); 
			}
		}

		/// <summary>
		/// Starts at the shared default date, so an integration never polled can be told apart from
		/// one that has a recorded poll time.
		/// </summary>
		private System.DateTime _lastpolltime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;

		public System.DateTime lastpolltime
		{
			get
			{
				 return _lastpolltime; 
			}
			set
			{
				 setFieldIfDifferent(ref _lastpolltime, value, "lastpolltime"); 
			}
		}

		private string _defdirname = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string defdirname
		{
			get
			{
				 return _defdirname; 
			}
			set
			{
				 setFieldIfDifferent(ref _defdirname, value, "defdirname"); 
			}
		}

		/// <summary>
		/// initTableDef declares this column 61 characters wide; keep that length in step if the
		/// field's use changes.
		/// </summary>
		private string _deffilename = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		public string deffilename
		{
			get
			{
				 return _deffilename; 
			}
			set
			{
				 setFieldIfDifferent(ref _deffilename, value, "deffilename"); 
			}
		}

		/// <summary>
		/// processtype and extsystemnum are Number columns outside the table's only index, which
		/// covers extmednum alone.
		/// </summary>
		private long _processtype = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long processtype
		{
			get
			{
				 return _processtype; 
			}
			set
			{
				 setFieldIfDifferent(ref _processtype, value, "processtype"); 
			}
		}

		private long _extsystemnum = FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER;

		public long extsystemnum
		{
			get
			{
				 return _extsystemnum; 
			}
			set
			{
				 setFieldIfDifferent(ref _extsystemnum, value, "extsystemnum"); 
			}
		}


		public extmedintegration()
		{
		}

		/// <summary>
		/// Filled on the first read of TableName. Concurrent first reads may both assign it, but
		/// each stores the same string from typeof.
		/// </summary>
		private static string _tableName = null;

		/// <summary>  Gets the name of the table. </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// typeof(...).Name yields "extmedintegration", the same text passed as the
					// table name in initTableDef. Renaming the class would change TableName but
					// not the definition.
					_tableName = typeof(extmedintegration).Name;
				}
				return _tableName;
			}
		}

		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Fields are passed by ref, so the mapper can read and assign the backing fields
			// directly instead of going through the property setters. Each field added to the
			// class needs a matching line here.
			builder.SetMapAction((Meldanix.Data.IDataObjectMapper objectMapper) =>
			{
				objectMapper.MapColumn(ref this._extmednum, Columns.EXTMEDNUM);
				objectMapper.MapColumn(ref this._extmedservicetype, Columns.EXTMEDSERVICETYPE);
				objectMapper.MapColumn(ref this._connprotocol, Columns.CONNPROTOCOL);
				objectMapper.MapColumn(ref this._dbservername, Columns.DBSERVERNAME);
				objectMapper.MapColumn(ref this._connectstring, Columns.CONNECTSTRING);
				// lastpolltime is the only DateTime column. Its field type, its DataType.DateTime
				// definition and its DateTimeColumn descriptor must change together.
				objectMapper.MapColumn(ref this._lastpolltime, Columns.LASTPOLLTIME);
				objectMapper.MapColumn(ref this._defdirname, Columns.DEFDIRNAME);
				objectMapper.MapColumn(ref this._deffilename, Columns.DEFFILENAME);
				objectMapper.MapColumn(ref this._processtype, Columns.PROCESSTYPE);
				objectMapper.MapColumn(ref this._extsystemnum, Columns.EXTSYSTEMNUM);
			} );
		}

		/// <summary>
		/// Draws a key only while extmednum still holds the default number, so explicit or loaded
		/// keys are kept and repeated calls draw at most one key.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
		{
			// Worked case: a new object still holding the default number draws the next counter
			// value. An object whose extmednum was set to 42 keeps 42 unchanged.
			if (this.extmednum == FenteLor.Common.Default.ONBASE_DEFAULT_NUMBER)
			{
				// Uses the legacy counter LegacyKeys.ExtMedNum for the given data source, matching
				// MaxNumKey 436 on the primary key column.
				this.extmednum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.ExtMedNum);
			}
		}

		public override bool UseNonStandardKeyGeneration
		{
			get
			{
				return false;
			}
		}

		internal static new Meldanix.Data.TableDefinition initTableDef()
		{
			// Array position matters: index 0 is extmednum, which the index definition below
			// refers to as columns[0]. The Char widths declared here (100, 50, 128, 512, 200, 61)
			// fix the widths of the string columns.
			Meldanix.Data.ColumnDefinition[] columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("extmednum", Meldanix.Data.DataType.Number)
				{
					// Primary key column filled by SetMaxnumKey, since IsIdentity is false.
					Property = "_extmednum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 436,
				},
				new Meldanix.Data.ColumnDefinition("extmedservicetype", Meldanix.Data.DataType.Char, 100)
				{
					Property = "_extmedservicetype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("connprotocol", Meldanix.Data.DataType.Char, 50)
				{
					Property = "_connprotocol",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("dbservername", Meldanix.Data.DataType.Char, 128)
				{
					Property = "_dbservername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("connectstring", Meldanix.Data.DataType.Char, 512)
				{
					Property = "_connectstring",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("lastpolltime", Meldanix.Data.DataType.DateTime)
				{
					Property = "_lastpolltime",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("defdirname", Meldanix.Data.DataType.Char, 200)
				{
					Property = "_defdirname",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("deffilename", Meldanix.Data.DataType.Char, 61)
				{
					Property = "_deffilename",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("processtype", Meldanix.Data.DataType.Number)
				{
					Property = "_processtype",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("extsystemnum", Meldanix.Data.DataType.Number)
				{
					Property = "_extsystemnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
			};
			// Unique index on extmednum; a second row with the same key is rejected by the
			// database.
			Meldanix.Data.IndexDefinition[] indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("extmedintegration1", new Meldanix.Data.ColumnDefinition[]{columns[0]}, Meldanix.Data.DbSpace.INDEX) { IsUnique = true },
			};
			// The table and its index both use the INDEX space, and the class type passed here
			// ties the definition back to this object type.
			return new Meldanix.Data.TableDefinition("extmedintegration", columns, indexes, Meldanix.Data.DbSpace.INDEX, typeof(extmedintegration), "dranerel");
		}

		/// Contains definitions for columns on the table 'extmedintegration'</summary>
		public static class Columns
		{
			/// <summary>
			/// Each descriptor is created from its column name and _tableDef, so the name string
			/// must match a name in initTableDef exactly. IntegerColumn pairs with Number,
			/// CharColumn with Char and DateTimeColumn with DateTime.
			/// </summary>
			public static readonly Meldanix.Data.IntegerColumn EXTMEDNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extmednum", extmedintegration._tableDef);

			public static readonly Meldanix.Data.CharColumn EXTMEDSERVICETYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("extmedservicetype", extmedintegration._tableDef);

			public static readonly Meldanix.Data.CharColumn CONNPROTOCOL = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("connprotocol", extmedintegration._tableDef);

			public static readonly Meldanix.Data.CharColumn DBSERVERNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("dbservername", extmedintegration._tableDef);

			public static readonly Meldanix.Data.CharColumn CONNECTSTRING = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("connectstring", extmedintegration._tableDef);

			public static readonly Meldanix.Data.DateTimeColumn LASTPOLLTIME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("lastpolltime", extmedintegration._tableDef);

			public static readonly Meldanix.Data.CharColumn DEFDIRNAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("defdirname", extmedintegration._tableDef);

			public static readonly Meldanix.Data.CharColumn DEFFILENAME = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("deffilename", extmedintegration._tableDef);

			public static readonly Meldanix.Data.IntegerColumn PROCESSTYPE = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("processtype", extmedintegration._tableDef);

			public static readonly Meldanix.Data.IntegerColumn EXTSYSTEMNUM = Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("extsystemnum", extmedintegration._tableDef);

			/// <summary>
			/// All lists the ten descriptors in the same order as the definition array, so a new
			/// column must be added here as well as to initTableDef and InitializeColumns.
			/// </summary>
			public static readonly Meldanix.Data.AllColumns All = Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[]
			{
				extmedintegration.Columns.EXTMEDNUM,
				extmedintegration.Columns.EXTMEDSERVICETYPE,
				extmedintegration.Columns.CONNPROTOCOL,
				extmedintegration.Columns.DBSERVERNAME,
				extmedintegration.Columns.CONNECTSTRING,
				extmedintegration.Columns.LASTPOLLTIME,
				extmedintegration.Columns.DEFDIRNAME,
				extmedintegration.Columns.DEFFILENAME,
				extmedintegration.Columns.PROCESSTYPE,
				extmedintegration.Columns.EXTSYSTEMNUM});
		}

		/// Contains string constants for the columns. </summary>
		public static class ColumnNames
		{
			/// <summary>
			/// These constants repeat the names used in initTableDef, in the Columns descriptors
			/// and in the setters. Renaming a column means changing the name in all four places.
			/// </summary>
			public const string EXTMEDNUM = "extmednum";

			public const string EXTMEDSERVICETYPE = "extmedservicetype";

			public const string CONNPROTOCOL = "connprotocol";

			public const string DBSERVERNAME = "dbservername";

			public const string CONNECTSTRING = "connectstring";

			public const string LASTPOLLTIME = "lastpolltime";

			public const string DEFDIRNAME = "defdirname";

			public const string DEFFILENAME = "deffilename";

			public const string PROCESSTYPE = "processtype";

			public const string EXTSYSTEMNUM = "extsystemnum";
		}
	}
}
