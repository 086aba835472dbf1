using System;
namespace FenteLor
{
#region DataObject class
	/// <summary>
    /// Provides an object-oriented representation of the Data layer concept of a(n) dbupgradexdbseclog.
    /// Database table: 'dbupgradexdbseclog'
    /// WARNING ONLY MODIFY THE LISTED SECTIONS IN THE FILE.
    /// </summary>
	[Serializable]
	public sealed class dbupgradexdbseclog : Meldanix.Data.DataObject
	{
		/// <summary>
		/// Neither column is marked primary in the definition below and SetMaxnumKey is empty, so
		/// the caller must set both numbers before saving.
		/// </summary>
		private long _dbupgradenum;
		private long _dbsectionnum;
		/// <summary>
		/// Version strings here fit char(8), much shorter than the char(20) software versions in
		/// dbupgradelog.
		/// </summary>
		private string _fromdbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;
		private string _todbversion = FenteLor.Common.Default.ONBASE_DEFAULT_STRING;

		#region Core
		#region Constructor
		/// <summary>Initializes a new instance of the dbupgradexdbseclog class.</summary>
		public dbupgradexdbseclog()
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
				// setFieldIfDifferent with the column name, as in every setter, so only real
				// changes are recorded.
				setFieldIfDifferent(ref _dbupgradenum, value, ColumnNames.DBUPGRADENUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of dbsectionnum.
		/// </summary>
		public long dbsectionnum
		{
			get
			{
				return _dbsectionnum;
			}
			set
			{
				setFieldIfDifferent(ref _dbsectionnum, value, ColumnNames.DBSECTIONNUM);
			}
		}

		/// <summary>
		/// Gets or sets the value of fromdbversion.
		/// </summary>
		public string fromdbversion
		{
			get
			{
				return _fromdbversion;
			}
			set
			{
				setFieldIfDifferent(ref _fromdbversion, value, ColumnNames.FROMDBVERSION);
			}
		}

		/// <summary>
		/// Gets or sets the value of todbversion.
		/// </summary>
		public string todbversion
		{
			get
			{
				return _todbversion;
			}
			set
			{
				setFieldIfDifferent(ref _todbversion, value, ColumnNames.TODBVERSION);
			}
		}
		/// <summary>
		/// Lazily set from the class name; concurrent first reads can race, but they all store the
		/// same string.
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
					_tableName = typeof(dbupgradexdbseclog).Name;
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
			// Returns the shared static definition; instances never hold their own copy.
			return _tableDef;
		}

		/// <summary>
		/// InitializeColumns is used to set the Data layer definition of which columns are
		/// accessed from and mapped to the table.  Column objects are defined at the top for
		/// the table with its basic info (name/type) and exposed through the Columns class.
		/// </summary>
		protected override void InitializeColumns(Meldanix.Data.DatabaseColumnBuilder builder)
		{
			// One mapping per column, in the same order as the definition array and Columns.All.
			builder.SetMapAction(objectMapper =>
			{
				// This code is automatically generated.
				objectMapper.MapColumn(ref _dbupgradenum, Columns.DBUPGRADENUM);
				// dbsectionnum has no generator; whatever the caller assigns is written as is.
				objectMapper.MapColumn(ref _dbsectionnum, Columns.DBSECTIONNUM);
				objectMapper.MapColumn(ref _fromdbversion, Columns.FROMDBVERSION);
				objectMapper.MapColumn(ref _todbversion, Columns.TODBVERSION);
				// End of codegen-controlled section.
			});
		}
		/// <summary>
		/// Gets (and generates) the maxnum for the primary key the object's table.
		/// </summary>
		public override void SetMaxnumKey(string dataSourceName)
        {
		}
	#endregion  PrimaryKeys.Attributes
	#region Specializations
		/// <summary>
		/// Specializes the NonStandardKeyGeneration by always returning false.
		/// </summary>
		public override bool UseNonStandardKeyGeneration
		{
			// No key is generated for this table in either the standard or non-standard way.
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
		/// Generated from: dbupgradenum numeric      5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn DBUPGRADENUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dbupgradenum", _tableDef);
			/// <summary>
		/// Column dbsectionnum. 
		/// Generated from: dbsectionnum     numeric      5
		/// </summary>
			public static readonly Meldanix.Data.IntegerColumn DBSECTIONNUM =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.IntegerColumn>("dbsectionnum", _tableDef);
			/// <summary>
		/// Column fromdbversion. 
		/// Generated from: fromdbversion    char(8)      8
		/// </summary>
			public static readonly Meldanix.Data.CharColumn FROMDBVERSION =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("fromdbversion", _tableDef);
			/// <summary>
		/// Column todbversion. 
		/// Generated from: todbversion      char(8)      8
		/// </summary>
			public static readonly Meldanix.Data.CharColumn TODBVERSION =
				Meldanix.Data.DatabaseColumn.Create<Meldanix.Data.CharColumn>("todbversion", _tableDef);
		
		/// <summary>
		/// Gives access to all columns in this object in a single, enumerable collection for use with
		/// batch processing rows in this object.
		/// </summary>
		public static readonly Meldanix.Data.AllColumns All =
				Meldanix.Data.DatabaseColumn.Create(new Meldanix.Data.DatabaseColumn[] {
                    DBUPGRADENUM, DBSECTIONNUM, FROMDBVERSION, TODBVERSION });
		}

		/// <summary>
		/// Static class containing the schema names (as strings) for this object's underlying table.
		/// </summary>
		public static class ColumnNames
		{
						/// <summary>Used to address column [dbupgradenum] in SQL scripts.</summary>
			public const string DBUPGRADENUM = "dbupgradenum";
			/// <summary>Used to address column [dbsectionnum] in SQL scripts.</summary>
			public const string DBSECTIONNUM = "dbsectionnum";
			/// <summary>Used to address column [fromdbversion] in SQL scripts.</summary>
			public const string FROMDBVERSION = "fromdbversion";
			/// <summary>Used to address column [todbversion] in SQL scripts.</summary>
			public const string TODBVERSION = "todbversion";
		}
		/// <summary>
		/// Excluded from serialization; the definition is rebuilt per process when the type is
		/// first used.
		/// </summary>
		[NonSerialized]
		private static Meldanix.Data.TableDefinition _tableDef = initTableDef();
		/// <summary>
		/// No column is flagged primary and every MaxNumKey is zero, so nothing in this table draws
		/// a generated key.
		/// </summary>
		internal static Meldanix.Data.TableDefinition initTableDef()
		{
			// columns[0] is used by the index below, so dbupgradenum must stay first.
			var columns = new Meldanix.Data.ColumnDefinition[]
			{
				new Meldanix.Data.ColumnDefinition("dbupgradenum", Meldanix.Data.DataType.Integer)
				{
					Property = "_dbupgradenum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("dbsectionnum", Meldanix.Data.DataType.Integer)
				{
					Property = "_dbsectionnum",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("fromdbversion", Meldanix.Data.DataType.Char, 8)
				{
					Property = "_fromdbversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				new Meldanix.Data.ColumnDefinition("todbversion", Meldanix.Data.DataType.Char, 8)
				{
					Property = "_todbversion",
					IsPrimary = false,
					IsIdentity = false,
					MaxNumKey = 0,
				},
				// End of codegen-controlled section.
			};
			// Index on dbupgradenum without IsUnique, so many section rows may share one upgrade
			// number, one per section changed in that run.
			var indexes = new Meldanix.Data.IndexDefinition[]
			{
				new Meldanix.Data.IndexDefinition("dbupgradexdbseclog1",
					new Meldanix.Data.ColumnDefinition[] {columns[0]},
						dbspace: Meldanix.Data.DbSpace.Primary),
			};

			// Kept in the same Primary dbspace and "dranerel" module as dbupgradelog.
			return new Meldanix.Data.TableDefinition(
				tableName: "dbupgradexdbseclog",
						columns: columns,
						indexes: indexes,
						dbspace: Meldanix.Data.DbSpace.Primary,
						dataObjectType: typeof(FenteLor.dbupgradexdbseclog),
						schemaName: "dranerel");
		}
	#endregion  Schema
} // class dbupgradexdbseclog
#endregion DataObject class
} // Namespace
