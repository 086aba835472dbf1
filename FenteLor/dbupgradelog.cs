using System;
namespace FenteLor
{
#region DataObject class
	/// <summary>
    /// Provides an object-oriented representation of the Data layer concept of a(n) dbupgradelog.
    /// Database table: 'dbupgradelog'
    /// WARNING ONLY MODIFY THE LISTED SECTIONS IN THE FILE.
    /// </summary>
	[Serializable]
	public sealed class dbupgradelog : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Zero means no key has been assigned yet; SetMaxnumKey only draws a generated key while
		/// this field is still zero, so a value set before saving is kept.
		/// </summary>
		private long _dbupgradenum;
		/// <summary>
		/// String and date fields start at the shared schema defaults rather than null, so a new
		/// row written without setting them stores those defaults.
		/// </summary>
		private string _fromswversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _toswversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private DateTime _upgradestarttime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		private DateTime _upgradeendtime = FenteLor.Common.Default.ONBASE_DEFAULT_DATETIME;
		/// <summary>
		/// Stored in the numeric usernum column; nothing in this mapping ties it to another table,
		/// so any value is accepted here.
		/// </summary>
		private long _usernum;
		private string _dbusername = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _emailaddress = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _executableversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		#region Core
		#region Constructor
		/// <summary>Initializes a new instance of the dbupgradelog class.</summary>
		public dbupgradelog()
		{
			
		}
		#endregion Constructor
		#region Properties

		/// <summary>
		/// Gets or sets the value of dbupgradenum.
		/// </summary>
		public long dbupgradenum
		{
			get
			{
				return _dbupgradenum;
			}
			set
			{
				// Goes through setFieldIfDifferent with the column name, so an assignment of an
				// unchanged value should leave the field untouched rather than flagging the
				// column.
				setFieldIfDifferent(ref _dbupgradenum, value, ColumnNames.DBUPGRADENUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of fromswversion.
		/// </summary>
		public string fromswversion
		{
			get
			{
				return _fromswversion;
			}
			set
			{
				// The column is char(20); the setter does not trim or check length, so anything
				// longer is left to the data layer or the database to reject or cut.
				setFieldIfDifferent(ref _fromswversion, value, ColumnNames.FROMSWVERSION);
			}
		}

		/// <summary>
		/// Gets or sets the value of toswversion.
		/// </summary>
		public string toswversion
		{
			get
			{
				return _toswversion;
			}
			set
			{
				setFieldIfDifferent(ref _toswversion, value, ColumnNames.TOSWVERSION);
			}
		}

		/// <summary>
		/// Gets or sets the value of upgradestarttime.
		/// </summary>
		public DateTime upgradestarttime
		{
			get
			{
				return _upgradestarttime;
			}
			set
			{
				// Both times start at the shared default date; a row whose end time still equals
				// that default has no end time recorded.
				setFieldIfDifferent(ref _upgradestarttime, value, ColumnNames.UPGRADESTARTTIME);
			}
		}

		/// <summary>
		/// Gets or sets the value of upgradeendtime.
		/// </summary>
		public DateTime upgradeendtime
		{
			get
			{
				return _upgradeendtime;
			}
			set
			{
				setFieldIfDifferent(ref _upgradeendtime, value, ColumnNames.UPGRADEENDTIME);
			}
		}

		/// <summary>
		/// Gets or sets the value of usernum.
		/// </summary>
		public long usernum
		{
			get
			{
				return _usernum;
			}
			set
			{
				setFieldIfDifferent(ref _usernum, value, ColumnNames.USERNUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of dbusername.
		/// </summary>
		public string dbusername
		{
			get
			{
				return _dbusername;
			}
			set
			{
				setFieldIfDifferent(ref _dbusername, value, ColumnNames.DBUSERNAME);
			}
		}

		/// <summary>
		/// Gets or sets the value of emailaddress.
		/// </summary>
		public string emailaddress
		{
			get
			{
				return _emailaddress;
			}
			set
			{
				setFieldIfDifferent(ref _emailaddress, value, ColumnNames.EMAILADDRESS);
			}
		}

		/// <summary>
		/// Gets or sets the value of executableversion.
		/// </summary>
		public string executableversion
		{
			get
			{
				return _executableversion;
			}
			set
			{
				setFieldIfDifferent(ref _executableversion, value, ColumnNames.EXECUTABLEVERSION);
			}
		}
		/// <summary>
		/// Filled lazily from the class name, so renaming the class changes the table name reported
		/// here while initTableDef keeps the literal "dbupgradelog".
		/// </summary>
		private static string _tableName = null;
		/// <summary>
		/// Gets the name of the SQL table backing this object.
		/// </summary>
		public static string TableName
		{
			get
			{
				if (_tableName == null)
				{
					// Unsynchronized; two threads may both assign it, but both write the same
					// string, so the result is the same.
					_tableName = typeof(dbupgradelog).Name;
				}

				return _tableName;
			}
		}
#endregion Properties
		#endregion Core
		#region PrimaryKys.Attributes

		/// <summary>
		/// Gets the definition of this object's table.
		/// </summary>
		protected internal override Meldanix.Data.TableDefinition GetTableDefinition()
		{
			// Every instance shares the one static definition built by initTableDef when the type
			// is first used.
			return _tableDef;
		}

		/// <summary>
		/// InitializeColumns is used to set the Data layer definition of which columns are
		/// accessed from and mapped to the table.  Column objects are defined at the top for
		/// the table with its basic info (name/type) and exposed through the Columns class.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// Each mapping binds a private field by reference to its column object; the list must
			// keep one entry per column in Columns.All or that column is never read or written.
			builder.SetMapAction(objectMapper =>
			{
				// This code is automatically generated.
				objectMapper.MapColumn(ref _dbupgradenum, Columns.DBUPGRADENUM);
				// Columns are mapped in the same order as in the definition array and in
				// Columns.All; keep all three lists in step when a column is added.
				objectMapper.MapColumn(ref _fromswversion, Columns.FROMSWVERSION);
				objectMapper.MapColumn(ref _toswversion, Columns.TOSWVERSION);
				objectMapper.MapColumn(ref _upgradestarttime, Columns.UPGRADESTARTTIME);
				objectMapper.MapColumn(ref _upgradeendtime, Columns.UPGRADEENDTIME);
				objectMapper.MapColumn(ref _usernum, Columns.USERNUM);
				objectMapper.MapColumn(ref _dbusername, Columns.DBUSERNAME);
				objectMapper.MapColumn(ref _emailaddress, Columns.EMAILADDRESS);
				objectMapper.MapColumn(ref _executableversion, Columns.EXECUTABLEVERSION);
				// End of codegen-controlled section.
			});
		}
		/// <summary>
		/// Gets (and generates) the maxnum for the primary key the object's table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
			// Only a zero key is replaced, so calling this again after a key is assigned, or on a
			// row loaded from the database, does nothing.
			if (dbupgradenum == 0)
			{
				// This code is automatically generated.
				// Assigned through the property, so the new key is recorded as a changed field
				// like any other assignment.
				dbupgradenum = KeyGenerator.GenerateLegacyKey(dataSourceName, LegacyKeys.DBUpgradeNum);
				// End of codegen-controlled section.
			}
		}
	#endregion  PrimaryKeys.Attributes
	#region Specializations
		/// <summary>
		/// Specializes the NonStandardKeyGeneration by always returning false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// Keys here come from SetMaxnumKey and the legacy counter rather than a non-standard
			// scheme.
			get
			{
				// This code is automatically generated.
				return false;
				// End of codegen-controlled section.
			}
		}
	#endregion Specializations

	#region Schema
		/// <summary>
		/// Static class containing the schema for this object's underlying table.
		/// </summary>
		public static class Columns
		{

			/// <summary>
		/// Column dbupgradenum. 
		/// Generated from: dbupgradenum m, numeric   5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn DBUPGRADENUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dbupgradenum", _tableDef);
			/// <summary>
		/// Column fromswversion. 
		/// Generated from: fromswversion  char(20)  20
		/// </summary>
			public static readonly Meldanix.Data.CharColumn FROMSWVERSION =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fromswversion", _tableDef);
			/// <summary>
		/// Column toswversion. 
		/// Generated from: toswversion    char(20)  20
		/// </summary>
			public static readonly Meldanix.Data.CharColumn TOSWVERSION =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("toswversion", _tableDef);
			/// <summary>
		/// Column upgradestarttime. 
		/// Generated from: upgradestarttime datetime  16
		/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn UPGRADESTARTTIME =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("upgradestarttime", _tableDef);
			/// <summary>
		/// Column upgradeendtime. 
		/// Generated from: upgradeendtime datetime  16
		/// </summary>
			public static readonly Meldanix.Data.DateTimeColumn UPGRADEENDTIME =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.DateTimeColumn>("upgradeendtime", _tableDef);
			/// <summary>
		/// Column usernum. 
		/// Generated from: usernum         numeric   5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn USERNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("usernum", _tableDef);
			/// <summary>
		/// Column dbusername. 
		/// Generated from: dbusername     char(128) 128
		/// </summary>
			public static readonly Meldanix.Data.CharColumn DBUSERNAME =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("dbusername", _tableDef);
			/// <summary>
		/// Column emailaddress. 
		/// Generated from: emailaddress   char(255) 255
		/// </summary>
			public static readonly Meldanix.Data.CharColumn EMAILADDRESS =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("emailaddress", _tableDef);
			/// <summary>
		/// Column executableversion. 
		/// Generated from: executableversion char(25) 25
		/// </summary>
			public static readonly Meldanix.Data.CharColumn EXECUTABLEVERSION =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("executableversion", _tableDef);
		
		/// <summary>
		/// Gives access to all columns in this object in a single, enumerable collection for use with
		/// batch processing rows in this object.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    DBUPGRADENUM, FROMSWVERSION, TOSWVERSION, UPGRADESTARTTIME, UPGRADEENDTIME, USERNUM, DBUSERNAME, EMAILADDRESS, EXECUTABLEVERSION });
		}

		/// <summary>
		/// Static class containing the schema names (as strings) for this object's underlying table.
		/// </summary>
		public static class ColumnNames
		{
						/// <summary>Used to address column [dbupgradenum] in SQL scripts.</summary>
			public const string DBUPGRADENUM = "dbupgradenum";
			/// <summary>Used to address column [fromswversion] in SQL scripts.</summary>
			public const string FROMSWVERSION = "fromswversion";
			/// <summary>Used to address column [toswversion] in SQL scripts.</summary>
			public const string TOSWVERSION = "toswversion";
			/// <summary>Used to address column [upgradestarttime] in SQL scripts.</summary>
			public const string UPGRADESTARTTIME = "upgradestarttime";
			/// <summary>Used to address column [upgradeendtime] in SQL scripts.</summary>
			public const string UPGRADEENDTIME = "upgradeendtime";
			/// <summary>Used to address column [usernum] in SQL scripts.</summary>
			public const string USERNUM = "usernum";
			/// <summary>Used to address column [dbusername] in SQL scripts.</summary>
			public const string DBUSERNAME = "dbusername";
			/// <summary>Used to address column [emailaddress] in SQL scripts.</summary>
			public const string EMAILADDRESS = "emailaddress";
			/// <summary>Used to address column [executableversion] in SQL scripts.</summary>
			public const string EXECUTABLEVERSION = "executableversion";
		}
		/// <summary>
		/// Marks the static definition as not part of an instance's serialized state; each process
		/// rebuilds it through initTableDef.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// Builds the table schema once: column types and lengths, which column is the key, and the
		/// counter number used to generate it.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// Index positions in this array are used below, so columns[0] must stay dbupgradenum.
			var columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("dbupgradenum", Meldanix.Data.DataType.Integer)
				{
					// Property names the private backing field, so it must match the field name
					// exactly, underscore included.
					Property = "_dbupgradenum",
					IsPrimary = true,
					IsIdentity = false,
					MaxNumKey = 766,
				},
				new Meldanix.Data.ColumnDefinition("fromswversion", Meldanix.Data.DataType.Char, 20)
				{
					Property = "_fromswversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("toswversion", Meldanix.Data.DataType.Char, 20)
				{
					Property = "_toswversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("upgradestarttime", Meldanix.Data.DataType.DateTime)
				{
					Property = "_upgradestarttime",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("upgradeendtime", Meldanix.Data.DataType.DateTime)
				{
					Property = "_upgradeendtime",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("usernum", Meldanix.Data.DataType.Integer)
				{
					Property = "_usernum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("dbusername", Meldanix.Data.DataType.Char, 128)
				{
					Property = "_dbusername",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("emailaddress", Meldanix.Data.DataType.Char, 255)
				{
					Property = "_emailaddress",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("executableversion", Meldanix.Data.DataType.Char, 25)
				{
					Property = "_executableversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				// End of codegen-controlled section.
			};
			// A unique index on dbupgradenum alone, so two log rows can never share an upgrade
			// number.
			var indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("dbupgradelog1",
					new Meldanix.Data.ColumnDefinition[] {columns[0]},
						dbspace: Meldanix.Data.DbSpace.Primary)
				{
					IsUnique = true,
				},
			};

			// The table lives in the Primary dbspace and belongs to the "dranerel" module.
			return new Meldanix.Data.TableDefinition(
				tableName: "dbupgradelog",
						columns: columns,
						indexes: indexes,
						dbspace: Meldanix.Data.DbSpace.Primary,
						dataObjectType: typeof(FenteLor.dbupgradelog),
						schemaName: "dranerel");
		}
	#endregion  Schema
} // class dbupgradelog
#endregion DataObject class
} // Namespace
